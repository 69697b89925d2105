/*
 * Sets up a Direct3D device and its render states from shared global state in GV.VARIABLE. It also
 * loads system and editor textures, reads a comma-separated interface file, and keeps the camera's
 * position, target and rotation. From those it builds view and projection matrices, presents each
 * frame with optional capture and device-lost recovery, splits model text lines into tokens, and
 * stores fade state. Init must run first, because it creates GraphicDevice and allocates the
 * two-element CameraParam array that every other camera and matrix method indexes. GetViewMatrix
 * and SetCamera recompute the target from the rotation, replacing any target set directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace Jalvirix
{
	/// <summary>
	/// 画像処理に関する克里
	/// </summary>
	public class GRAPHICSYSTEM
	{
		/// <summary>
		/// 画像処理初期化
		/// </summary>
		public void Init(string[] texname)
		{
			//プレゼンテーションパラメータの作成
			GV.VARIABLE.PresentParams = new PresentParameters();

			//ウィンドウ設定
			if (GV.P_System.GetIsWindow())
			{
				GV.VARIABLE.PresentParams.Windowed = true;
			}//if
			else
			{
				GV.VARIABLE.PresentParams.Windowed = false;
			}//else

			//ステンシルを使用
			GV.VARIABLE.PresentParams.SwapEffect = SwapEffect.Discard;//ステンシルバッファの使用
			GV.VARIABLE.PresentParams.EnableAutoDepthStencil = true;//自動深度ステンシル設定
			GV.VARIABLE.PresentParams.AutoDepthStencilFormat = DepthFormat.D16;//16bitの深度バッファ

			//パフォーマンス向上設定
			if (GV.VARIABLE.Width_Window > 2000)
			{
				// The back buffer size is set only when the window is wider than 2000; otherwise
				// it keeps its zero default, and in windowed mode Direct3D then takes the size
				// from the window.
				GV.VARIABLE.PresentParams.BackBufferHeight = GV.VARIABLE.Height_Window;//表示領域の高さ
				GV.VARIABLE.PresentParams.BackBufferWidth = GV.VARIABLE.Width_Window;//表示領域の幅
			}//if

			//フルスクリーン時処理
			if (!GV.P_System.GetIsWindow())
			{
				//ウィンドウボーダー
				GV.VARIABLE.Window.FormBorderStyle = FormBorderStyle.None;
				//ステンシルバッファ使用設定
				GV.VARIABLE.PresentParams.EnableAutoDepthStencil = true;
				//16bit
				GV.VARIABLE.PresentParams.AutoDepthStencilFormat = DepthFormat.D16;

				//60Hzの設定・指定解像度の探索
				bool isFindMode = false;
				// Only adapter 0 is searched, and the first mode whose width and height match the
				// draw area at exactly 60 Hz is taken, along with that mode's pixel format.
				foreach (DisplayMode mode in Manager.Adapters[0].SupportedDisplayModes)
				{
					if (mode.Width == GV.P_System.GetDrawAreaWidth() && mode.Height == GV.P_System.GetDrawAreaHeight() && mode.RefreshRate == 60)
					{
						//描画領域の幅
						GV.VARIABLE.PresentParams.BackBufferWidth = GV.P_System.GetDrawAreaWidth();
						//描画領域の高さ
						GV.VARIABLE.PresentParams.BackBufferHeight = GV.P_System.GetDrawAreaHeight();
						//ピクセルデータの形式
						GV.VARIABLE.PresentParams.BackBufferFormat = mode.Format;
						//フルスクリーンのリフレッシュレート
						GV.VARIABLE.PresentParams.FullScreenRefreshRateInHz = 60;
						//指定解像度あり
						isFindMode = true;
						break;
					}//if
				}//foreach

				//指定解像度がない場合エラーで終了
				if (!isFindMode)
				{
					MessageBox.Show("指定したディプレイモードは見つかりませんでした。");
					// Returning here skips creating the device, textures, camera array and sprite,
					// so nothing after this point may use them once the end flag is set.
					GV.P_System.SetEndFlag();
					return;
				}//if
			}//if

			//グラフィックデバイスを作る処理
			GV.VARIABLE.GraphicDevice = new Device(0, DeviceType.Hardware, GV.VARIABLE.Window, CreateFlags.SoftwareVertexProcessing, GV.VARIABLE.PresentParams);
			
			//射影変換行列の作成
			GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((0.20943952f), (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);

			//耐精度スキニングの設定
			GV.VARIABLE.GraphicDevice.RenderState.IndexedVertexBlendEnable = true;
			//カリングの設定
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.None;
			//Z-BufferとAlphaBlendGameObjの設定
			GV.VARIABLE.GraphicDevice.RenderState.ZBufferEnable = true;
			//よくわからない
			GV.VARIABLE.GraphicDevice.RenderState.Lighting = false;
			//アルファブレンドの有効化
			GV.VARIABLE.GraphicDevice.RenderState.AlphaBlendEnable = true;
			//アルファブレンドの設定
			GV.VARIABLE.GraphicDevice.RenderState.SourceBlend = Blend.SourceAlpha;
			// Blending gives source*alpha + destination*(1-alpha); with alpha 0.25 the result is
			// 25% new colour and 75% of what was already drawn.
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			//アルファテストの有効化
			GV.VARIABLE.GraphicDevice.RenderState.AlphaTestEnable = true;
			//比較の基準値
			GV.VARIABLE.GraphicDevice.RenderState.ReferenceAlpha = 0x08;
			//比較関数
			GV.VARIABLE.GraphicDevice.RenderState.AlphaFunction = Compare.GreaterEqual;
			//カラー成分の書き込み設定
			GV.VARIABLE.GraphicDevice.RenderState.ColorWriteEnable = ColorWriteEnable.RedGreenBlueAlpha;
			//テクスチャの設定
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorOperation = TextureOperation.Modulate;
			// Stage 0 colour is texture colour times diffuse colour per channel, so a white
			// diffuse leaves the texture unchanged and a black one gives black.
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;
			//アルファ成分の設定
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaOperation = TextureOperation.Modulate;
			// Only the first alpha argument is set here, so the second keeps whatever setting the
			// device already has; the alpha test above then discards pixels whose alpha is below
			// 8.
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
			//テクスチャの番号
			GV.VARIABLE.GraphicDevice.TextureState[0].TextureCoordinateIndex = 0;

			//イベントハンドラ使用解除
			Device.IsUsingEventHandlers = false;

			//システムが使用するテクスチャの読み込み
            if (texname != null)
            {
                // When texname is null, loading is skipped and SystemTexture is left as it was;
                // otherwise each name is loaded from data/tex/ at 1024 by 1024, in the same order
                // as the array.
                GV.VARIABLE.SystemTexture = new TexData[texname.Length];
                for (int i = 0; i < texname.Length; i++)
                {
                    GV.VARIABLE.SystemTexture[i] = new TexData("data/tex/" + texname[i], 1024, 1024);
                }
            }

			//カメラパラメータの初期化
			GV.VARIABLE.CameraParam = new Vector3[2];

			//----------------
			// スプライトデバイス作成
			try
			{
				// The sprite needs the device created above; if this fails, a message is shown and
				// Init goes on with SpriteDevice unset.
				GV.VARIABLE.SpriteDevice = new Sprite(GV.VARIABLE.GraphicDevice);
			}//try
			catch
			{
				System.Windows.Forms.MessageBox.Show("失敗");
			}//catch


		}//InitDirectGraphics

		/// <summary>
		/// 画像処理初期化
		/// </summary>
		public void LoadEditTexture(string path , int width , int height)
		{
			//エディタ用テクスチャの読み込み
			GV.VARIABLE.EditTexture = new TexData(path, height, width);
		}//LoadEditTexture

		/// <summary>
		/// 画像をBMPデータの形式で保存
		/// </summary>
		public static void SaveCaptureBMP(String filename)
		{
			//サーフェースの作成
			Microsoft.DirectX.Direct3D.Surface back = GV.VARIABLE.GraphicDevice.GetBackBuffer(0, 0, BackBufferType.Mono);

			//ファイル形式を指定して書き込む
			SurfaceLoader.Save(filename, ImageFileFormat.Bmp, back);

			//行列の開放
			back.Dispose();
		}//SaveCaptureBMP

		/// <summary>
		/// ディレイ中に行う画像処理
		/// </summary>
		public void DrawGraphicForTailTask()
		{
			//一時的にシーン描画終了
			GV.VARIABLE.GraphicDevice.EndScene();

			// EndScene closes the scene that is open so Present can show the frame; this method
			// does not begin a new scene.
			try
			{
				//フリップ実行
				GV.VARIABLE.GraphicDevice.Present();

				// Capture happens only when IsCapture is 0 and after Present has succeeded. The
				// back buffer goes to capture.bmp in the working directory, and IsCapture is set
				// to -1 so it runs once per request.
				if (GV.P_Debug.IsCapture.Val == 0)
				{
					//画像を保存する
					GRAPHICSYSTEM.SaveCaptureBMP("capture.bmp");
					System.Windows.Forms.MessageBox.Show("capture.bmpの名前で画面データを保存しました。");
					GV.P_Debug.IsCapture.Set(-1, "キャプチャ完了");
				}//if

			}//try
			catch (DeviceLostException)
			{
				//デバイスロスト時処理
				// 動作に問題あり
				int result;
				// The device is polled until CheckCooperativeLevel reports it usable. For one
				// result code the loop waits 20 ms. For a second it tries Reset with the saved
				// PresentParams, waiting 20 ms if the call is rejected. For any other code it
				// leaves the loop.
				while (!GV.VARIABLE.GraphicDevice.CheckCooperativeLevel(out result))
				{//回復の確認
					if (result == -2005530520)
					{
						//ループ
						System.Threading.Thread.Sleep(20);
					}//if
					else if (result == -2005530519)
					{
						try
						{
							//デバイスリセット
							GV.VARIABLE.GraphicDevice.Reset(GV.VARIABLE.PresentParams);
						}//try
						catch (InvalidCallException)
						{
							System.Threading.Thread.Sleep(20);
						}//catch
					}//else if
					else
					{
						//回復できないエラーなのでループを抜ける
						break;
					}//else
				}//while

			}//catch
		}//DrawGraphicForTailTask

		/// <summary>
		/// インターフェースデータの取得
		/// </summary>
		public void LoadInterfaceFile(String filepath)
		{

			//インターフェースデータ読み込み
			System.IO.StreamReader sr = new System.IO.StreamReader("data/" + filepath, System.Text.Encoding.GetEncoding("shift_jis"));

			//変数の初期化ここから
			GV.VARIABLE.InterfaceData = new List<String[]>();
			// Each line of the file, read as Shift_JIS from under data/, is split on commas and
			// stored unchanged in InterfaceData.
			String read = "";
			String[] tempCharlist = null;
			//変数の初期化ここまで

			//読み込み・分割処理ここから
			while ((read = sr.ReadLine()) != null)
			{
				//行ごとに読み込んで分割を行おう
				tempCharlist = read.Split(',');

				//テンポラリに入れた分割データをリストに追加
				GV.VARIABLE.InterfaceData.Add(tempCharlist);
			}//while
			//読み込み・分割処理ここまで

			//後始末ここから
			sr.Close();
			sr.Dispose();
			//後始末ここまで

			//フラグの抜き出し処理ここから
			GV.VARIABLE.InterfaceFlagData = new List<int[]>();
			// Second pass: the fields after a "###" marker are parsed as integers. Rows with no
			// marker add nothing, so an index into InterfaceFlagData need not match the same index
			// in InterfaceData.
			for (int i = 0; i < GV.VARIABLE.InterfaceData.Count; i++)
			{
				String[] tempString = GV.VARIABLE.InterfaceData[i];
				int[] tempInt = null;
				Boolean tempFlag = false;
				int tempIndex = 0;
				for (int j = 0; j < tempString.Length; j++)
				{
					if (tempFlag == true)
					{
						tempInt[tempIndex] = int.Parse(tempString[j]);
						tempIndex++;
					}//if
					if (tempString[j] == "###")
					{
						tempFlag = true;
						// The array has one slot more than the fields after the marker, so its
						// last element stays 0; for "a,b,###,1,2", j is 2, the length is 3 and the
						// result is {1,2,0}. int.Parse throws on a non-numeric field.
						tempInt = new int[tempString.Length - j];
					}//else
				}//for

				if (tempInt != null)
				{
					GV.VARIABLE.InterfaceFlagData.Add(tempInt);
				}//if
			}//フラグの抜き出し処理ここまで

		}//LoadI

		/// <summary>
		/// カメラの情報を取得
		/// </summary>
		public Vector3 GetCameraParam(CAMERADATA camera)
		{
			// Index 0 holds the position and index 1 the target; any other enum value shows a
			// message and returns the position.
			if (camera == CAMERADATA.POSITION)
			{
				//位置情報の取得
				return GV.VARIABLE.CameraParam[0];
			}//if
			else if (camera == CAMERADATA.TARGET)
			{
				//注視点情報の取得
				return GV.VARIABLE.CameraParam[1];
			}//else
			else
			{
				System.Windows.Forms.MessageBox.Show("無効な値が入力されました:GetCameraParam");
				return GV.VARIABLE.CameraParam[0];
			}//else

		}//GetCameraParam

		/// <summary>
		/// カメラの情報を変更
		/// </summary>
		public void SetCameraParam(CAMERADATA camera, Vector3 vec)
		{
			//カメラの情報を取得
			switch (camera)
			{
				case CAMERADATA.POSITION:
					{
						//位置情報のセット
						GV.VARIABLE.CameraParam[0] = vec;
						break;
					}//case
				case CAMERADATA.TARGET:
					{
						//注視点情報のセット
						GV.VARIABLE.CameraParam[1] = vec;
						break;
					}//case
				default:
					{
						System.Windows.Forms.MessageBox.Show("無効な値が入力されました:SetCameraParam");
						break;
					}//case
			}//switch

		}//SetCameraParam

		/// <summary>
		/// カメラの情報を変更
		/// </summary>
		public void SetCameraParam(CAMERADATA camera, float x, float y, float z)
		{

			//カメラの情報を取得
			switch (camera)
			{
				case CAMERADATA.POSITION:
					{
						//位置情報のセット
						GV.VARIABLE.CameraParam[0].X = x;
						GV.VARIABLE.CameraParam[0].Y = y;
						GV.VARIABLE.CameraParam[0].Z = z;
						break;
					}//case
				case CAMERADATA.TARGET:
					{
						//注視点情報のセット
						GV.VARIABLE.CameraParam[1].X = x;
						GV.VARIABLE.CameraParam[1].Y = y;
						GV.VARIABLE.CameraParam[1].Z = z;
						break;
					}//case
				default:
					{
						System.Windows.Forms.MessageBox.Show("無効な値が入力されました:SetCameraParam");
						break;
					}//case
			}//switch

		}//SetCameraParam

		/// <summary>
		/// カメラの情報を変更
		/// </summary>
		public void SetCameraAngleParam(float x, float y, float z)
		{
			//回転角度の変更
			GV.VARIABLE.CameraRotateParam.X = x;
			// X is used as yaw, Y as pitch and Z as roll when GetViewMatrix or SetCamera builds
			// the rotation.
			GV.VARIABLE.CameraRotateParam.Y = y;
			GV.VARIABLE.CameraRotateParam.Z = z;
		}//SetCameraParam

		/// <summary>
		/// カメラの情報を変更
		/// </summary>
		public void SetCameraAngleParamPlus(float dx, float dy, float dz)
		{
			//回転角度の変更
			GV.VARIABLE.CameraRotateParam.X += dx;
			// Adds to the current angles rather than replacing them, so repeated calls build up
			// the rotation.
			GV.VARIABLE.CameraRotateParam.Y += dy;
			GV.VARIABLE.CameraRotateParam.Z += dz;
		}//SetCameraParamPlus

		/// <summary>
		/// カメラの情報を変更
		/// </summary>
		public void SetCameraParamPlus(CAMERADATA camera, float dx, float dy, float dz)
		{
			//カメラの情報を取得
			switch (camera)
			{
				case CAMERADATA.POSITION:
					{
						//位置情報のセット
						GV.VARIABLE.CameraParam[0].X += dx;
						GV.VARIABLE.CameraParam[0].Y += dy;
						GV.VARIABLE.CameraParam[0].Z += dz;
						break;
					}//case
				case CAMERADATA.TARGET:
					{
						//注視点情報のセット
						GV.VARIABLE.CameraParam[1].X += dx;
						GV.VARIABLE.CameraParam[1].Y += dy;
						GV.VARIABLE.CameraParam[1].Z += dz;
						break;
					}//case
				default:
					{
						System.Windows.Forms.MessageBox.Show("無効な値が入力されました:SetCameraParam");
						break;
					}//case
			}//switch

		}//SetCameraParamPlus

		/// <summary>
		/// ビュー変換行列を呼び出し
		/// </summary>
		public Matrix GetViewMatrix()
		{
			//カメラの回転行列の作成
			Matrix mat = Matrix.RotationYawPitchRoll(GV.VARIABLE.CameraRotateParam.X, GV.VARIABLE.CameraRotateParam.Y, GV.VARIABLE.CameraRotateParam.Z);

			//回転行列から、カメラが向いている方向の作成
			GV.VARIABLE.CameraParam[1] = Vector3.TransformCoordinate(new Vector3(0, 0.0f, 1.0f), mat);
			// The target is the position plus the forward vector (0,0,1) rotated by yaw, pitch and
			// roll, so it stays one unit ahead; with no rotation and the position at (5,0,0), the
			// target is (5,0,1).
			GV.VARIABLE.CameraParam[1] += GV.VARIABLE.CameraParam[0];


			//ビュー変換行列の作成
			GV.VARIABLE.GraphicDevice.Transform.View = Matrix.LookAtLH(GV.VARIABLE.CameraParam[0], GV.VARIABLE.CameraParam[1], new Vector3(0, 1.0f, 0.0f));
			// The device's View transform is set as well, so the returned matrix is also the one
			// used for drawing.
			return GV.VARIABLE.GraphicDevice.Transform.View;
		}//GetViewMatrix

		/// <summary>
		/// プロジェクション変換行列を呼び出し
		/// </summary>
		public Matrix GetProjMatrix()
		{
			//射影変換行列の作成
			GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((0.20943952f), (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);
			// Same projection as Init. The aspect is width over height as a float (800/600 gives
			// about 1.333), with the near plane at 1 and the far plane at 1800.
			return GV.VARIABLE.GraphicDevice.Transform.Projection;
		}//GetViewMatrix

		/// <summary>
		/// ワールド変換行列を呼び出し
		/// </summary>
		public Matrix GetWorldMatrix()
		{
			//単位行列で埋める
			GV.VARIABLE.GraphicDevice.Transform.World = Matrix.Identity;
			// Calling this also resets the device's world transform to identity, which undoes any
			// world transform set earlier.
			return GV.VARIABLE.GraphicDevice.Transform.World;
		}//GetWorldMatrix

		/// <summary>
		/// ViewPortを呼び出し
		/// </summary>
		public Viewport GetViewPort()
		{
			return GV.VARIABLE.GraphicDevice.Viewport;
		}//GetWorldMatrix

		/// <summary>
		/// カメラとオブジェクトまでの距離を確認
		/// </summary>
		public Vector3 GetViewDistance()
		{
			// Position minus target; right after SetCamera or GetViewMatrix this vector has length
			// 1, because the rotated forward vector has unit length.
			return GV.VARIABLE.CameraParam[0] - GV.VARIABLE.CameraParam[1];
		}//GetViewDistance

		/// <summary>
		/// カメラの設定
		/// </summary>
		public void SetCamera()
		{
			//カメラの回転行列の作成
			Matrix mat = Matrix.RotationYawPitchRoll(GV.VARIABLE.CameraRotateParam.X, GV.VARIABLE.CameraRotateParam.Y, GV.VARIABLE.CameraRotateParam.Z);


			//回転行列から、カメラが向いている方向の作成
			GV.VARIABLE.CameraParam[1] = Vector3.TransformCoordinate(new Vector3(0, 0.0f, 1.0f), mat);
			// Same target calculation as GetViewMatrix, and the projection is set again so that
			// changes to the draw area size take effect.
			GV.VARIABLE.CameraParam[1] += GV.VARIABLE.CameraParam[0];

			//ビュー変換行列の作成
			GV.VARIABLE.GraphicDevice.Transform.View = Matrix.LookAtLH(GV.VARIABLE.CameraParam[0], GV.VARIABLE.CameraParam[1], new Vector3(0, 1.0f, 0.0f));
			//射影変換行列の作成
			GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((0.20943952f), (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);

		}//SetCamera
		/// <summary>
		/// 行列とスカラーの掛け算
		/// </summary>
		public Matrix MatrixMultipltWithFloat(Matrix mat, float f)
		{
			// All sixteen elements are scaled, including M44, so w is scaled too and the result
			// differs from a scaling transform.
			Matrix temp;
			temp.M11 = mat.M11 * f;
			temp.M12 = mat.M12 * f;
			temp.M13 = mat.M13 * f;
			temp.M14 = mat.M14 * f;
			temp.M21 = mat.M21 * f;
			temp.M22 = mat.M22 * f;
			temp.M23 = mat.M23 * f;
			temp.M24 = mat.M24 * f;
			temp.M31 = mat.M31 * f;
			temp.M32 = mat.M32 * f;
			temp.M33 = mat.M33 * f;
			temp.M34 = mat.M34 * f;
			temp.M41 = mat.M41 * f;
			temp.M42 = mat.M42 * f;
			temp.M43 = mat.M43 * f;
			temp.M44 = mat.M44 * f;
			return temp;
		}//MatrixMultipltWithFloat

		/// <summary>
		/// 次のテキストラインを読み込む
		/// </summary>
		public void GetNextLineCharSet(string bunkatumoji)
		{
			//次の1行を呼び出し
			GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();

			//空行の場合
			if (GV.VARIABLE.Model_tempString == "" || GV.VARIABLE.Model_tempString == " ")
			{
				// Up to two blank lines, either empty or a single space, are skipped; a third one
				// in a row is returned as the line.
				GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();
				//さらに空行の場合
				if (GV.VARIABLE.Model_tempString == "" || GV.VARIABLE.Model_tempString == " ")
				{
					GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();
				}//if
			}//if

			// At the end of the stream ReadLine gives null; the method then shows a message and
			// returns, leaving Model_tempCharSet as the previous call left it.
			if (GV.VARIABLE.Model_tempString == null)
			{
				System.Windows.Forms.MessageBox.Show("もう終わり");
				return;
			}//ifif

			//文字列の置き換え（指定された文字列からアットに置き換える）
			string temp = GV.VARIABLE.Model_tempString.Replace(bunkatumoji, "@");

			//アットで分割
			GV.VARIABLE.Model_tempCharSet = temp.Split('@');


			//空白文字列でなくなるまでrepeat
			while (GV.VARIABLE.Model_tempCharSet[0] == "@" || GV.VARIABLE.Model_tempCharSet[0] == "" || GV.VARIABLE.Model_tempCharSet[0] == " ")
			{
				//要素数が1なら終了
				if (GV.VARIABLE.Model_tempCharSet.GetLength(0) == 1)
				{
					// At least one element is always kept, so a line made only of separators
					// leaves a single empty token.
					break;
				}//if

				// Leading empty, single-space or "@" tokens are removed one at a time by copying
				// into an array one shorter. With separator " ", "  v 1 2" becomes "@@v@1@2",
				// splits into "", "", "v", "1", "2" and ends as "v", "1", "2".
				string[] temp2 = new string[GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1];

				//一時配列に先に前半をバックアップ
				for (int j = 0; j < GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1; j++)
				{
					temp2[j] = GV.VARIABLE.Model_tempCharSet[j + 1];
				}//for

				//配列を再定義
				GV.VARIABLE.Model_tempCharSet = new string[GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1];
				for (int j = 0; j < GV.VARIABLE.Model_tempCharSet.GetLength(0); j++)
				{
					GV.VARIABLE.Model_tempCharSet[j] = temp2[j];
				}//for


			}//while
		}//GetNextLineCharSet

		/// <summary>
		/// フェードイン・フェードアウトの操作を行う
		/// </summary>
		public void SetFadeOutIn(int alpha, int fadeoutin)
		{
			//フェードのαを指定
			if (alpha != -1)
			{
				// An alpha of -1 keeps the current fade alpha, while the status is always
				// replaced.
				GV.VARIABLE.FadeInOutAlpha = alpha;
			}//if

			//フェードのステータスを操作
			GV.VARIABLE.FadeInOutStatus = fadeoutin;
		}//SetFade

		/// <summary>
		/// フェードイン・フェードアウトのステータスを取得
		/// </summary>
		public int GetFadeOutInStatus()
		{
			return GV.VARIABLE.FadeInOutStatus;
		}//SetFade

	}//GRAPHICSYSTEM
}//Jalvirix
