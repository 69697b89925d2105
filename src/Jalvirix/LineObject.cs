/*
 * Draws one colored line segment between two 3D points through Direct3D. Any change to the points
 * or the color rebuilds a two-vertex buffer on the device. Draw then sends that buffer as a single
 * line-list primitive, using an identity world transform and no texture.
 */
using System;

using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3DX;

using static Jalvirix.GV;

namespace Jalvirix
{
	public class LineObject : System.IDisposable
	{
		private VertexBuffer vertexBuffer;

		
		private Vector3 FirstPoint = new Vector3();
		private Vector3 EndPoint = new Vector3();

		private System.Drawing.Color LineColor = System.Drawing.Color.White;



		public LineObject(Vector3 p1, Vector3 p2)
		{
			SetPosition(p1, p2);
		}

		public void SetPosition(Vector3 p1, Vector3 p2)
		{
			FirstPoint = p1;
			EndPoint = p2;

			BufferSet();
		}

		public void SetColor(System.Drawing.Color color)
		{
			LineColor = color;
			BufferSet();
		}

		/// <summary>
		/// Each call disposes the previous buffer and creates a new one, so the vertex data always
		/// matches the latest points and color; both vertices get the same color.
		/// </summary>
		private void BufferSet()
		{
			if (vertexBuffer != null)
			{
				vertexBuffer.Dispose();
			}

			// Pool.Default buffers belong to the device, which needs the device to exist when the
			// constructor, SetPosition or SetColor is called.
			this.vertexBuffer = new VertexBuffer(typeof(CustomVertex.PositionColored),
				2, VARIABLE.GraphicDevice, Usage.None, CustomVertex.PositionColored.Format, Pool.Default);

			GraphicsStream stream = this.vertexBuffer.Lock(0, 0, 0);
			CustomVertex.PositionColored[] v = new CustomVertex.PositionColored[2];

			v[0].X = FirstPoint.X;
			v[0].Y = FirstPoint.Y;
			v[0].Z = FirstPoint.Z;
			v[0].Color = LineColor.ToArgb();

			v[1].X = EndPoint.X;
			v[1].Y = EndPoint.Y;
			v[1].Z = EndPoint.Z;
			v[1].Color = LineColor.ToArgb();

			stream.Write(v);

			this.vertexBuffer.Unlock();
		}



		//---------------------------------メインデータ関数--------------------------------

		public void Draw()
		{
			//デバイスロスト対策
			if (VARIABLE.GraphicDevice == null)
			{
				return;
			}


			// Clearing texture stage 0 lets the vertex color show. The identity world matrix means
			// the stored points are used directly as world coordinates.
			VARIABLE.GraphicDevice.SetTexture(0, null);
			// ワールド変換行列を単位行列にリセット
			VARIABLE.GraphicDevice.Transform.World = Matrix.Identity;
			VARIABLE.GraphicDevice.VertexFormat = CustomVertex.PositionColored.Format;
			VARIABLE.GraphicDevice.SetStreamSource(0, vertexBuffer, 0);

			
			
			// Draws one primitive from vertex 0, which in a line list uses exactly the two stored
			// vertices.
			VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.LineList, 0, 1);
		}

		#region 解放関数
		/// <summary>
		/// 解放
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void End()
		{
			if (vertexBuffer != null)
			{
				vertexBuffer.Dispose();
			}
		}
		#endregion
	}
}
