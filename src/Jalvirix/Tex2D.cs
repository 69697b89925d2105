/*
 * Draws one textured screen-space quad from a four-vertex, pre-transformed Direct3D buffer. The
 * texture is picked at draw time from four sources. Script_V.Tex[GlobalTexNum] is used when
 * IsUseGlobalGraph is false, and SystemTexture[GlobalTexNum] when GlobalTexNum is set. Otherwise
 * the shared EditTexture or the instance's own OrigTexture is used. Each instance holds NumUseVert
 * UV rectangles, filled by SetTexUV and chosen by UseVertNum, so one object can step through
 * frames. Setters store values and set IsChangeStatus; Draw rebuilds the buffer through ParamSet
 * when that flag is set, then passes the object to the chosen TexData's Draw.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jalvirix
{
    //画像１枚かける用クラス
    public class Tex2D : IDisposable
    {
        /// <summary>
        /// Rebuilt by ParamSet with four TransformedColoredTextured vertices and released in End.
        /// </summary>
        public Microsoft.DirectX.Direct3D.VertexBuffer vertexBuffer;
        public TexData OrigTexture;
        private bool _IsDrawWhenCapture;//ストップモーション作成で命令を記録するかどうか
        public bool IsDrawWhenCapture//ストップモーション作成で命令を記録するかどうか
        {
            get
            {
                return _IsDrawWhenCapture;
            }
            set
            {
                _IsDrawWhenCapture = value;
            }
        }
        /// <summary>
        /// Set only by the edit-texture constructor; selects GV.VARIABLE.EditTexture when
        /// GlobalTexNum is -1.
        /// </summary>
        private bool IsUseEditTex;
        /// <summary>
        /// Fixes the length of the four UV arrays; valid slot numbers are 0 to NumUseVert-1.
        /// </summary>
        private int NumUseVert;//使用する頂点の数はインスタンスの時点で決まってしまうねごめんね
        //使用する頂点番号（中じゃなくて外から変えられる値）
        private int UseVertNum;
        private float Posi_X;
        private float Posi_Y;
        private int Width;
        private int Height;

        /// <summary>
        /// Per-slot UV rectangle: start u/v and end u/v in 0..1 texture space, defaulting to the
        /// whole texture, (0,0) to (1,1).
        /// </summary>
        private float[] tex_su;
        private float[] tex_sv;
        private float[] tex_eu;
        private float[] tex_ev;
        /// <summary>
        /// cut_width and cut_height give the quad size used for the vertices and the rotation
        /// centre. Width and Height feed Draw's off-screen test, and ChangeSize updates both pairs.
        /// </summary>
        private int cut_width;
        private int cut_height;

        private float Rote;
        private Color TexColor;
        /// <summary>
        /// -1 means no global texture; otherwise this indexes SystemTexture or Script_V.Tex,
        /// depending on IsUseGlobalGraph.
        /// </summary>
        private int GlobalTexNum = -1;
        //透過情報関連
        public bool dest_one;
        /// <summary>
        /// Vertex alpha; ParamSet clamps it into 0..255 and stores the clamped value back.
        /// </summary>
        private int alpha = 255;

        /// <summary>
        /// Dirty flag: true after construction and after the position, size, angle, colour, alpha
        /// and slot setters, and cleared by ParamSet. Outside alpha animation, Draw rebuilds the
        /// buffer only while it is true.
        /// </summary>
        private bool IsChangeStatus;
        /// <summary>
        /// False only from the script constructor, which makes Draw use Script_V.Tex ahead of every
        /// other source.
        /// </summary>
        private bool IsUseGlobalGraph = true;

        //描画モードの切り替え
        //0:通常　1:光らせる
        public int Mode;

        //コンストラクタ
        //（グラフィック配列の番号、つかう頂点の数、（左上）Ｘ座標、（左上）Ｙ座標、横幅、高さ）
        public Tex2D(int g_texnum, int numvert, float p_x, float p_y, int width, int height)
        {
            // Global-texture constructor: draws SystemTexture[g_texnum], and every UV slot starts
            // as the full texture.
            IsUseGlobalGraph = true;
            GlobalTexNum = g_texnum;
            NumUseVert = numvert;
            Posi_X = p_x;
            Posi_Y = p_y;
            Width = width;
            Height = height;

            cut_height = Height;
            cut_width = Width;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];
            for (int a = 0; a < NumUseVert; a++)
            {
                tex_su[a] = 0;
                tex_sv[a] = 0;
                tex_eu[a] = 1;
                tex_ev[a] = 1;
            }
            IsChangeStatus = true;

            Mode = 0;
            //明るさ
            Alpha_Control = 0.0f;
            TexColor = Color.FromArgb(255, 255, 255);
        }
        //（層、グラフィック配列の番号、つかう頂点の数、（左上）Ｘ座標、（左上）Ｙ座標、横幅、高さ）層は使わない
        public Tex2D(int layer, int g_texnum, int numvert, float p_x, float p_y, int width, int height)
            : this(g_texnum, numvert, p_x, p_y, width, height)
        {
        }

        /// <summary>
        /// GlobalTexNum keeps its -1 default here, so Draw and SetTexUV go to
        /// GV.VARIABLE.EditTexture.
        /// </summary>
        public Tex2D(bool edittex, int numvert, float p_x, float p_y, int width, int height)
        {
            IsUseEditTex = true;
            IsUseGlobalGraph = true;

            NumUseVert = numvert;
            Posi_X = p_x;
            Posi_Y = p_y;
            Width = width;
            Height = height;

            cut_height = Height;
            cut_width = Width;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];
            for (int a = 0; a < NumUseVert; a++)
            {
                tex_su[a] = 0;
                tex_sv[a] = 0;
                tex_eu[a] = 1;
                tex_ev[a] = 1;
            }
            IsChangeStatus = true;

            Mode = 0;
            //明るさ
            Alpha_Control = 0.0f;
            TexColor = Color.FromArgb(255, 255, 255);
        }

        //コンストラクタ２
        //（つかう頂点の数、テクスチャのパス、オリジナルサイズＸ、オリジナルサイズＹ、（左上）Ｘ座標、（左上）Ｙ座標、貼り付けサイズX、貼り付けサイズY）
        public Tex2D(int numvert, string texpath, int origtex_width, int origtex_height,
            float p_x, float p_y, int s_x, int s_y)
        {
            // Loads its own TexData from texpath with the given original size; s_x and s_y set the
            // on-screen size, and End releases that TexData.
            IsUseGlobalGraph = true;
            OrigTexture = new TexData(texpath, origtex_width, origtex_height);
            GlobalTexNum = -1;
            NumUseVert = numvert;
            Posi_X = p_x;
            Posi_Y = p_y;
            Width = s_x;
            Height = s_y;

            cut_height = Height;
            cut_width = Width;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];
            for (int a = 0; a < NumUseVert; a++)
            {
                tex_su[a] = 0;
                tex_sv[a] = 0;
                tex_eu[a] = 1;
                tex_ev[a] = 1;
            }
            IsChangeStatus = true;
            TexColor = Color.FromArgb(255, 255, 255);
        }

        //コンストラクタ３
        //ScriptGraphを使用する
        //（グラフィック配列の番号、つかう頂点の数、（左上）Ｘ座標、（左上）Ｙ座標、横幅、高さ）
        public Tex2D(int g_texnum, int numvert, float p_x, float p_y, int width, int height, bool isscript)
        {
            // Script constructor: UVs and drawing go to GV.Script_V.Tex[g_texnum] instead of the
            // system textures.
            IsUseGlobalGraph = false;
            GlobalTexNum = g_texnum;
            NumUseVert = numvert;
            Posi_X = p_x;
            Posi_Y = p_y;
            Width = width;
            Height = height;

            cut_height = Height;
            cut_width = Width;
            tex_su = new float[NumUseVert];
            tex_sv = new float[NumUseVert];
            tex_eu = new float[NumUseVert];
            tex_ev = new float[NumUseVert];
            for (int a = 0; a < NumUseVert; a++)
            {
                tex_su[a] = 0;
                tex_sv[a] = 0;
                tex_eu[a] = 1;
                tex_ev[a] = 1;
            }
            IsChangeStatus = true;
            TexColor = Color.FromArgb(255, 255, 255);
        }


        //アニメーション用
        private float AnimTimeSpan;
        /// <summary>
        /// Time accumulated toward the next slot step in frame animation, or the current point of
        /// the wave in alpha animation.
        /// </summary>
        private float CurrentAnimTime;
        private bool IsAlphaAnim;
        /// <summary>
        /// isanim 0 cycles UV slots every span, 1 cross-fades slot 1 over slot 0 with a period of
        /// 2×span, and any other value stops animation by zeroing the span.
        /// </summary>
        public void SetAnimParam(int isanim, float span)
        {
            switch (isanim)
            {
                case 0:
                    AnimTimeSpan = span;
                    IsAlphaAnim = false;
                    break;
                case 1:
                    AnimTimeSpan = span;
                    IsAlphaAnim = true;
                    break;
                default:
                    AnimTimeSpan = 0;
                    IsAlphaAnim = false;
                    break;
            }
        }

        //頂点バッファー作成
        public void ParamSet()
        {
            //先にバッファークリア
            if (vertexBuffer != null)
            {
                // The previous buffer is released before a new one is made, so ParamSet can be
                // called repeatedly.
                vertexBuffer.Dispose();
            }

            // Pre-transformed vertices: X and Y are screen pixels with Rhw 1, and no world, view
            // or projection transform applies.
            vertexBuffer = new VertexBuffer(typeof(CustomVertex.TransformedColoredTextured)
                , 4, GV.VARIABLE.GraphicDevice, 0, CustomVertex.TransformedColoredTextured.Format
                , Pool.Default);
            // Offsets 0 and 0 lock the whole buffer.
            GraphicsStream stm = vertexBuffer.Lock(0, 0, LockFlags.None);

            //頂点１
            CustomVertex.TransformedColoredTextured[] verts = new CustomVertex.TransformedColoredTextured[4];
            if (alpha > 255)
            {
                alpha = 255;
            }
            else if (alpha < 0)
            {
                alpha = 0;
            }

            // Corners run top-left, top-right, bottom-left, bottom-right, each taking the start or
            // end u and v of the current slot. Every corner gets TexColor with the clamped alpha.
            if (Rote == 0)
            {
                verts[0].X = Posi_X;
                verts[0].Y = Posi_Y;
                verts[0].Z = 0.5f;
                verts[0].Rhw = 1.0f;
                verts[0].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[0].Tu = tex_su[UseVertNum];
                verts[0].Tv = tex_sv[UseVertNum];

                //頂点２
                verts[1].X = Posi_X + cut_width;
                verts[1].Y = Posi_Y;
                verts[1].Z = 0.5f;
                verts[1].Rhw = 1.0f;
                verts[1].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[1].Tu = tex_eu[UseVertNum];
                verts[1].Tv = tex_sv[UseVertNum];

                //頂点３
                verts[2].X = Posi_X;
                verts[2].Y = Posi_Y + cut_height;
                verts[2].Z = 0.5f;
                verts[2].Rhw = 1.0f;
                verts[2].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[2].Tu = tex_su[UseVertNum];
                verts[2].Tv = tex_ev[UseVertNum];

                //頂点４
                verts[3].X = Posi_X + cut_width;
                verts[3].Y = Posi_Y + cut_height;
                verts[3].Z = 0.5f;
                verts[3].Rhw = 1.0f;
                verts[3].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[3].Tu = tex_eu[UseVertNum];
                verts[3].Tv = tex_ev[UseVertNum];
            }
            else//回転を含む場合
            {
                //頂点１
                Microsoft.DirectX.Vector2 pos = RotePoint(Posi_X, Posi_Y);
                // Same corner order, with each corner turned about the quad centre by RotePoint.
                verts[0].X = pos.X;
                verts[0].Y = pos.Y;
                verts[0].Z = 0.5f;
                verts[0].Rhw = 1.0f;
                verts[0].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[0].Tu = tex_su[UseVertNum];
                verts[0].Tv = tex_sv[UseVertNum];

                //頂点２
                pos = RotePoint(Posi_X + cut_width, Posi_Y);
                verts[1].X = pos.X;
                verts[1].Y = pos.Y;
                verts[1].Z = 0.5f;
                verts[1].Rhw = 1.0f;
                verts[1].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[1].Tu = tex_eu[UseVertNum];
                verts[1].Tv = tex_sv[UseVertNum];

                //頂点３
                pos = RotePoint(Posi_X, Posi_Y + cut_height);
                verts[2].X = pos.X;
                verts[2].Y = pos.Y;
                verts[2].Z = 0.5f;
                verts[2].Rhw = 1.0f;
                verts[2].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[2].Tu = tex_su[UseVertNum];
                verts[2].Tv = tex_ev[UseVertNum];

                //頂点４
                pos = RotePoint(Posi_X + cut_width, Posi_Y + cut_height);
                verts[3].X = pos.X;
                verts[3].Y = pos.Y;
                verts[3].Z = 0.5f;
                verts[3].Rhw = 1.0f;
                verts[3].Color = Color.FromArgb(alpha, TexColor).ToArgb();
                verts[3].Tu = tex_eu[UseVertNum];
                verts[3].Tv = tex_ev[UseVertNum];
            }


            //座標値書き込み
            stm.Write(verts);
            //ロック解除
            vertexBuffer.Unlock();

            // Clearing the flag here lets Draw skip rebuilding until a setter changes something.
            IsChangeStatus = false;
        }

        /// <summary>
        /// Rotates (x, y) by Rote radians about the quad centre. Subtracting the two translation
        /// matrices leaves only the offset in row 4; the Z rotation turns it, and adding the centre
        /// back puts the result in M41 and M42. Example: with Posi (100,100), size 64×32 and Rote
        /// π/2, the centre is (132,116). The top-left offset (-32,-16) becomes (16,-32), so that
        /// corner lands at (148,84).
        /// </summary>
        protected Microsoft.DirectX.Vector2 RotePoint(float x, float y)//回転する座標をもらい、回転後の座標を戻す
        {
            Microsoft.DirectX.Matrix currentPoint = Microsoft.DirectX.Matrix.Identity;
            currentPoint.Translate(x, y, 0.5f);

            Microsoft.DirectX.Matrix toCenter = Microsoft.DirectX.Matrix.Identity;
            // cut_width / 2 is integer division, so for a width of 65 the centre offset is 32.
            toCenter.Translate(Posi_X + cut_width / 2, Posi_Y + cut_height / 2, 0.5f);

            currentPoint -= toCenter;

            Microsoft.DirectX.Matrix RoteMat = Microsoft.DirectX.Matrix.Identity;
            RoteMat.RotateZ(Rote);

            currentPoint *= RoteMat;

            currentPoint += toCenter;

            Microsoft.DirectX.Vector2 output = Microsoft.DirectX.Vector2.Empty;
            output.X = currentPoint.M41;
            output.Y = currentPoint.M42;

            return output;
        }

        //頂点Uとテクスチャー座標を関連付ける
        //不必要なはみ出しを防ぐためにバランバラで使ってくだされ　0:左上＿1:右上　2:左下　3:右下
        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            // vertnum must be 0..NumUseVert-1; a bad value brings up a message box.
            if (vertnum >= tex_eu.Length || vertnum < 0)
            {
                MessageBox.Show("SetTexUVにおけるバーテックス番号が不正です");
            }
            // Converts a pixel rectangle to UV by dividing each edge by the source texture's size.
            // Example: on a 256×256 texture, te_su 64, te_sv 32, wid 32, hei 32 give u 0.25..0.375
            // and v 0.125..0.25.
            if (GlobalTexNum != -1)//グローバル（スクリプトのグラフィックならスクリプト側）から取ってくる
            {
                TexData g_tex = IsUseGlobalGraph ? GV.VARIABLE.SystemTexture[GlobalTexNum] : GV.Script_V.Tex[GlobalTexNum];
                tex_su[vertnum] = (float)te_su / (float)g_tex.GetWidth();
                tex_sv[vertnum] = (float)te_sv / (float)g_tex.GetHeight();
                tex_eu[vertnum] = (((float)te_su + (float)wid) / (float)g_tex.GetWidth());
                tex_ev[vertnum] = (((float)te_sv + (float)hei) / (float)g_tex.GetHeight());
            }
            else
            {
                // IsChangeStatus is not set here, so new UVs reach the buffer at the next
                // ParamSet. That call is triggered by the constructors' initial flag or by any
                // setter.
                if (IsUseEditTex)
                {
                    tex_su[vertnum] = (float)te_su / (float)GV.VARIABLE.EditTexture.GetWidth();
                    tex_sv[vertnum] = (float)te_sv / (float)GV.VARIABLE.EditTexture.GetHeight();
                    tex_eu[vertnum] = (((float)te_su + (float)wid) / (float)GV.VARIABLE.EditTexture.GetWidth());
                    tex_ev[vertnum] = (((float)te_sv + (float)hei) / (float)GV.VARIABLE.EditTexture.GetHeight());
                }
                else
                {
                    tex_su[vertnum] = (float)te_su / (float)OrigTexture.GetWidth();
                    tex_sv[vertnum] = (float)te_sv / (float)OrigTexture.GetHeight();
                    tex_eu[vertnum] = (((float)te_su + (float)wid) / (float)OrigTexture.GetWidth());
                    tex_ev[vertnum] = (((float)te_sv + (float)hei) / (float)OrigTexture.GetHeight());
                }
            }
        }
        /// <summary>alpha値の変更</summary>
        public void ChangeAlpha(int a)
        {
            // Not clamped here; ParamSet brings values outside 0..255 back into range.
            alpha = a;
            IsChangeStatus = true;
        }
        /// <summary>alpha値の取得</summary>
        public int GetAlpha()
        {
            return alpha;
        }
        /// <summary>色の変更</summary>
        public void SetTexColor(int red, int green, int blue)
        {
            TexColor = Color.FromArgb(red, green, blue);
            IsChangeStatus = true;
        }
        /// <summary>
        /// The alpha of the given Color is not used, because ParamSet rebuilds the colour with the
        /// separate alpha field.
        /// </summary>
        public void SetTexColor(Color color)
        {
            TexColor = color;
            IsChangeStatus = true;
        }

        /// <summary>位置の変更</summary>
        public void ChangePosition(float x, float y)
        {
            Posi_X = x;
            Posi_Y = y;
            IsChangeStatus = true;
        }
        /// <summary>位置の変更（複数回呼んだら複数回動く）</summary>
        public void ChangePositionPlus(float dx, float dy)
        {
            Posi_X += dx;
            Posi_Y += dy;
            IsChangeStatus = true;
        }

        /// <summary>回転（ラジアン指定）</summary>
        public void ChangeRoteAngle(float angle)
        {
            // Any nonzero angle sends ParamSet through RotePoint; exactly 0 uses the plain
            // axis-aligned path.
            Rote = angle;
            IsChangeStatus = true;
        }

        public void ChangeRoteAnglePlus(float dangle)
        {
            Rote += dangle;
            IsChangeStatus = true;
        }

        public float GetAngle()
        {
            return Rote;
        }

        /// <summary>X座標の取得</summary>
        public int GetPosi_X()
        {
            // Truncates the float position toward zero.
            return (int)Posi_X;
        }
        /// <summary>使用頂点番号の取得</summary>
        public int GetVertNum()
        {
            return UseVertNum;
        }

        /// <summary>Y座標の取得</summary>
        public int GetPosi_Y()
        {
            return (int)Posi_Y;
        }

        /// <summary>使用するバーテックスの切り替え</summary>
        public void ChangeUseVertexNum(int num)
        {
            // An out-of-range num shows a message box, and the value is still stored.
            if (NumUseVert <= num || num < 0)
            {
                MessageBox.Show("使用するバーテックスの数字が異常です");
            }
            UseVertNum = num;
            IsChangeStatus = true;
        }
        /// <summary>サイズの変更　　－１で変更なし</summary>
        public void ChangeSize(int x, int y)
        {
            // -1 leaves that axis unchanged; any other value sets both the culling size and the
            // quad size.
            if (x != -1)
            {
                Width = x;
                cut_width = x;
            }
            if (y != -1)
            {
                Height = y;
                cut_height = y;
            }

            IsChangeStatus = true;
        }

        public void Draw()
        {
            //画面外の場合描画しない
            if (Posi_X >= GV.VARIABLE.Width_Window || Posi_Y >= GV.VARIABLE.Height_Window ||
                Posi_X + Width <= 0 || Posi_Y + Height <= 0)
            {
                // Culling uses the unrotated rectangle. With Width_Window 800, Posi_X 800 skips
                // drawing, and so does Posi_X -64 with Width 64; a skipped call advances no
                // animation.
                return;
            }

            int alpha_worker = 0;
            // Frame animation: GetDeltaTime(true) accumulates, and each full span moves to the
            // next slot, wrapping after the last. The span is subtracted rather than reset, which
            // keeps the remainder, but one Draw advances at most one slot. Example: with 3 slots,
            // the order is 0, 1, 2, 0.
            if (AnimTimeSpan != 0 && IsAlphaAnim == false)
            {
                CurrentAnimTime += GV.P_System.GetDeltaTime(true);
                if (CurrentAnimTime >= AnimTimeSpan)
                {
                    CurrentAnimTime -= AnimTimeSpan;
                    if (UseVertNum != NumUseVert - 1)
                    {
                        ChangeUseVertexNum(UseVertNum + 1);
                    }
                    else
                    {
                        ChangeUseVertexNum(0);
                    }
                }

            }
            else if (AnimTimeSpan != 0 && IsAlphaAnim == true)
            {
                // Alpha animation: a triangle wave over 2×span taken from the total time. Example:
                // with span 2, a total of 5 gives cycletime 1 and alpha 127. A total of 6 gives
                // 255, and a total of 7 falls back to 127.
                float cycletime = (float)GV.P_System.GetAllTime() % (AnimTimeSpan * 2.0f);
                if (cycletime < AnimTimeSpan)
                {
                    CurrentAnimTime = cycletime;
                }
                else
                {
                    CurrentAnimTime = AnimTimeSpan * 2.0f - cycletime;
                }
                alpha_worker = (int)(CurrentAnimTime / AnimTimeSpan * 255.0f);
            }
            if (IsAlphaAnim == false)
            {
                //初期化が必要な場合初期化大きさを取得しなおし
                if (IsChangeStatus == true)
                {
                    ParamSet();
                }
                //スクリプト側のグラフィック
                if (IsUseGlobalGraph == false)
                {
                    GV.Script_V.Tex[GlobalTexNum].Draw(this);
                }
                else if (GlobalTexNum != -1)//２Dさんから持ってくる場合
                {
                    GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
                }
                else
                {
                    if (IsUseEditTex)
                    {
                        GV.VARIABLE.EditTexture.Draw(this);
                    }
                    else
                    {
                        OrigTexture.Draw(this);
                    }
                }
            }
            else
            {
                // Cross-fade: slot 0 is drawn fully opaque, then slot 1 on top at the wave's
                // alpha. Both passes rebuild the buffer, and the object is left on slot 1 with
                // that alpha.
                ChangeUseVertexNum(0);
                ChangeAlpha(255);
                ParamSet();
                if (IsUseGlobalGraph == false)
                {
                    GV.Script_V.Tex[GlobalTexNum].Draw(this);
                }
                else if (GlobalTexNum != -1)//２Dさんから持ってくる場合
                {
                    GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
                }
                else
                {
                    if (IsUseEditTex)
                    {
                        GV.VARIABLE.EditTexture.Draw(this);
                    }
                    else
                    {
                        OrigTexture.Draw(this);
                    }
                }
                ChangeUseVertexNum(1);
                ChangeAlpha(alpha_worker);
                ParamSet();
                if (IsUseGlobalGraph == false)
                {
                    GV.Script_V.Tex[GlobalTexNum].Draw(this);
                }
                else if (GlobalTexNum != -1)//２Dさんから持ってくる場合
                {
                    GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
                }
                else
                {
                    if (IsUseEditTex)
                    {
                        GV.VARIABLE.EditTexture.Draw(this);
                    }
                    else
                    {
                        OrigTexture.Draw(this);
                    }
                }
            }
        }

        /// <summary>何もしない</summary>
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Releases the vertex buffer and the TexData loaded by the path constructor.
        /// </summary>
        public void End()
        {
            if (vertexBuffer != null)
            {
                vertexBuffer.Dispose();
            }
            if (OrigTexture != null)
            {
                OrigTexture.End();
            }
            Dispose();
        }

        public float Alpha_Control;//αコントロール用の変数（グローバル描画の際にも使用する可能性）
    }
}
