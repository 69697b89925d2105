/*
 * Draws one textured quad in 3-D space. The constructor loads a square texture and a table of
 * cells that each cover the whole texture; SetTexUV narrows a cell to a pixel rectangle, and
 * ChangeUseVertexNum picks the cell shown. Position, size, scale, alpha and blend mode are only
 * stored by the setters and are read when Draw runs. Each Draw rebuilds a four-vertex buffer from
 * them, either facing the camera or along world X and Y, and passes this object to TexData.Draw.
 * End frees the buffer and texture, after which Draw returns without drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
	/// <summary>
	/// 3D空間に置く板ポリ１枚（Tex2Dの3D版）。
	/// テクスチャを升目(セル)に切って、そのうち１つを位置(x,y,z)を中心に幅w×高さhで描く。
	/// </summary>
	public class BillBoard
	{
		public VertexBuffer vertexBuffer;
		//trueで加算合成（TexData.Drawが見る）
		public bool dest_one;

		private TexData OrigTexture;

		private int NumUseVert;		//セルの数
		private int UseVertNum;		//今使っているセル

		private float Posi_X;		//板の中心
		private float Posi_Y;
		private float Posi_Z;
		private float Width;		//板の大きさ（拡大率1の時）
		private float Height;
		private float Scale = 1.0f;
		private int alpha = 255;

		private float[] tex_su;
		private float[] tex_sv;
		private float[] tex_eu;
		private float[] tex_ev;

		//コンストラクタの最後の２つのbool。呼び出し側は全部 (false, true) で渡していて、
		//そこからは意味が決められないので、値を持っておくだけで使っていない。
		private bool Flag1;
		private bool Flag2;

		/// <summary>
		/// （テクスチャのパス、テクスチャの大きさ（正方形）、セルの数、中心X、中心Y、中心Z、幅、高さ、不明、不明）
		/// </summary>
		public BillBoard(string texpath, int texsize, int numvert,
			float p_x, float p_y, float p_z, float width, float height, bool flag1, bool flag2)
		{
			OrigTexture = new TexData(texpath, texsize, texsize);
			NumUseVert = numvert;
			UseVertNum = 0;
			Posi_X = p_x;
			Posi_Y = p_y;
			Posi_Z = p_z;
			Width = width;
			Height = height;
			Flag1 = flag1;
			Flag2 = flag2;
			dest_one = false;

			tex_su = new float[NumUseVert];
			tex_sv = new float[NumUseVert];
			tex_eu = new float[NumUseVert];
			tex_ev = new float[NumUseVert];
			// Until SetTexUV is called for a cell, that cell spans the full texture, from UV (0,0)
			// to (1,1).
			for (int a = 0; a < NumUseVert; a++)
			{
				tex_su[a] = 0;
				tex_sv[a] = 0;
				tex_eu[a] = 1;
				tex_ev[a] = 1;
			}
		}

		/// <summary>
		/// セルとテクスチャの範囲（ピクセル）を関連付ける
		/// </summary>
		public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
		{
			// tex_eu.Length equals NumUseVert, so the valid cells are 0 to NumUseVert-1; a bad
			// index is reported in a message box and the table is left unchanged.
			if (vertnum >= tex_eu.Length || vertnum < 0)
			{
				MessageBox.Show("SetTexUVにおけるバーテックス番号が不正です");
				return;
			}
			// Pixel coordinates become fractions of the texture size: with a 256-pixel texture,
			// te_su 64 and wid 32 give su 0.25 and eu 0.375.
			tex_su[vertnum] = (float)te_su / (float)OrigTexture.GetWidth();
			tex_sv[vertnum] = (float)te_sv / (float)OrigTexture.GetHeight();
			tex_eu[vertnum] = (((float)te_su + (float)wid) / (float)OrigTexture.GetWidth());
			tex_ev[vertnum] = (((float)te_sv + (float)hei) / (float)OrigTexture.GetHeight());
		}

		/// <summary>
		/// 使用するセルの切り替え
		/// 毎フレーム呼ばれるので、範囲外の番号はメッセージを出さずに無視する
		/// </summary>
		public void ChangeUseVertexNum(int num)
		{
			// An out-of-range number keeps the cell that was chosen before.
			if (NumUseVert <= num || num < 0)
			{
				return;
			}
			UseVertNum = num;
		}

		/// <summary>位置（板の中心）の変更</summary>
		public void ChangePosition(float x, float y, float z)
		{
			Posi_X = x;
			Posi_Y = y;
			Posi_Z = z;
		}

		/// <summary>alpha値の変更（0～255）</summary>
		public void SetAlpha(int a)
		{
			// The value is not checked here; ParamSet clamps it to 0–255 on the next draw and
			// stores the clamped value back in this field.
			alpha = a;
		}

		/// <summary>拡大率の変更（幅と高さにかかる）</summary>
		public void SetScale(float scale)
		{
			Scale = scale;
		}

		/// <summary>trueで加算合成にする</summary>
		public void SetIsDest(bool isdest)
		{
			dest_one = isdest;
		}

		/// <summary>
		/// カメラの方を向けて描く（Draw(true)と同じ）
		/// </summary>
		public void Draw()
		{
			Draw(true);
		}

		/// <summary>
		/// 描く。呼び出し側からは引数の意味が決められないので、
		/// true:カメラの方を向ける（ビルボード） false:XY平面に置いたまま とした。
		/// 頂点は PositionColoredTextured（頂点色でアルファを持たせる）で、TexData.Draw(BillBoard)で描く。
		/// （TexData.DrawBillの PositionTextured には色がなく、SetAlphaが効かなくなるので使わない）
		/// </summary>
		/// <param name="isbill">カメラの方を向けるか</param>
		public void Draw(bool isbill)
		{
			// Nothing is built while there is no device, or after End has cleared the texture.
			if (GV.VARIABLE.GraphicDevice == null)
			{
				return;
			}
			if (OrigTexture == null)
			{
				return;
			}

			//板の右向きと上向き（ワールド座標）
			float rx = 1, ry = 0, rz = 0;
			float ux = 0, uy = 1, uz = 0;
			// With isbill false the right and up axes stay world X and Y, so the quad does not
			// turn with the camera.
			if (isbill)
			{
				//ビュー行列の1列目がカメラの右、2列目がカメラの上
				Matrix view = GV.VARIABLE.GraphicDevice.Transform.View;
				rx = view.M11;
				ry = view.M21;
				rz = view.M31;
				ux = view.M12;
				uy = view.M22;
				uz = view.M32;
			}

			ParamSet(rx, ry, rz, ux, uy, uz);

			//頂点はワールド座標で作っているので、ワールド行列は単位行列
			GV.VARIABLE.GraphicDevice.Transform.World = Matrix.Identity;
			// ParamSet must run first, because the buffer handed over here is the one it just
			// filled.
			OrigTexture.Draw(this);
		}

		//頂点バッファー作成（Drawのたびに作り直す）
		//r:板の右向き u:板の上向き
		private void ParamSet(float rx, float ry, float rz, float ux, float uy, float uz)
		{
			//先にバッファークリア
			if (vertexBuffer != null)
			{
				// Each draw frees the previous buffer before it allocates a new one, so a board
				// holds one buffer at a time.
				vertexBuffer.Dispose();
			}

			vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColoredTextured)
				, 4, GV.VARIABLE.GraphicDevice, 0, CustomVertex.PositionColoredTextured.Format
				, Pool.Default);
			GraphicsStream stm = vertexBuffer.Lock(0, 0, LockFlags.None);

			CustomVertex.PositionColoredTextured[] verts = new CustomVertex.PositionColoredTextured[4];
			if (alpha > 255)
			{
				alpha = 255;
			}
			else if (alpha < 0)
			{
				alpha = 0;
			}
			// The colour is white with the given alpha, so the vertex colour carries only
			// transparency; alpha 128 gives 0x80FFFFFF.
			int color = Color.FromArgb(alpha, Color.White).ToArgb();

			//中心からの半分の大きさ
			float hw = Width * Scale / 2;
			float hh = Height * Scale / 2;

			//頂点１（左上）
			verts[0].X = Posi_X - rx * hw + ux * hh;
			verts[0].Y = Posi_Y - ry * hw + uy * hh;
			verts[0].Z = Posi_Z - rz * hw + uz * hh;
			verts[0].Color = color;
			verts[0].Tu = tex_su[UseVertNum];
			verts[0].Tv = tex_sv[UseVertNum];

			//頂点２（右上）
			verts[1].X = Posi_X + rx * hw + ux * hh;
			verts[1].Y = Posi_Y + ry * hw + uy * hh;
			verts[1].Z = Posi_Z + rz * hw + uz * hh;
			verts[1].Color = color;
			verts[1].Tu = tex_eu[UseVertNum];
			verts[1].Tv = tex_sv[UseVertNum];

			//頂点３（左下）
			verts[2].X = Posi_X - rx * hw - ux * hh;
			verts[2].Y = Posi_Y - ry * hw - uy * hh;
			verts[2].Z = Posi_Z - rz * hw - uz * hh;
			verts[2].Color = color;
			verts[2].Tu = tex_su[UseVertNum];
			verts[2].Tv = tex_ev[UseVertNum];

			//頂点４（右下）
			verts[3].X = Posi_X + rx * hw - ux * hh;
			verts[3].Y = Posi_Y + ry * hw - uy * hh;
			verts[3].Z = Posi_Z + rz * hw - uz * hh;
			verts[3].Color = color;
			verts[3].Tu = tex_eu[UseVertNum];
			verts[3].Tv = tex_ev[UseVertNum];

			//座標値書き込み
			stm.Write(verts);
			//ロック解除
			vertexBuffer.Unlock();
		}

		/// <summary>
		/// 頂点バッファーとテクスチャの解放
		/// </summary>
		public void End()
		{
			// Both fields are set to null, so a second End does nothing and later Draw calls
			// return early.
			if (vertexBuffer != null)
			{
				vertexBuffer.Dispose();
				vertexBuffer = null;
			}
			if (OrigTexture != null)
			{
				OrigTexture.End();
				OrigTexture = null;
			}
		}
	}

	/// <summary>
	/// 板ポリ（TexData.Draw(BillBoardFix)が頂点バッファーと加算合成の有無を読む）。
	/// 作っている所はない。頂点は CustomVertex.PositionTextured。
	/// </summary>
	public class BillBoardFix
	{
		public VertexBuffer vertexBuffer;
		//trueで加算合成
		public bool dest_one;
	}
}
