/*
 * Polls the DirectInput keyboard and mouse once per frame in CheckInput, turning pressed-key lists
 * into 21 KeyDataParam states and mouse buttons into BUTTONSTATUS values, and also animates cursor
 * moves, gathers typed characters and does 3D picking. The constructor needs GV.VARIABLE.Window to
 * exist, because it creates the devices and hooks the window's Activated and KeyPress events.
 * CheckInput mixes its own fields with state reached through GV.P_Input, so the two agree only
 * when P_Input is this object. Picking casts a ray from the camera position through the cursor
 * unprojected to the far plane, and CalcViewVolume must fill GV.VARIABLE.ViewVolume before
 * IsTargetSphereInView is used.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.Direct3D;
using static Jalvirix.GV;

namespace Jalvirix
{
	/// <summary>
	/// 入力システム
	/// </summary>
	public class INPUTSYSTEM
	{
		//フィールド//
		private System.Drawing.Point Cur_Posi;				//カーソルの位置
		/// <summary>
		/// Target of an animated cursor move, set by SetCurPosition(p, true).
		/// </summary>
		private System.Drawing.Point NextCur_Posi;
		/// <summary>
		/// While true, CheckInput steps the cursor toward NextCur_Posi and forces both mouse
		/// buttons OFF.
		/// </summary>
		private bool IsCursolMove;
		private bool IsUseOrigCursol;
		private bool IsMouseButtonCricked;
		private bool IsMouseCurrentClicked;
		/// <summary>
		/// Cycles OFF to ON while held, then ON to LEFT on the release poll, then LEFT back to OFF
		/// on the next poll, so LEFT lasts one CheckInput call.
		/// </summary>
		private BUTTONSTATUS MouseLeftButton;
		/// <summary>
		/// Starts as ON, so the first poll that finds the right button up produces a LEFT state and
		/// an input wait.
		/// </summary>
		private BUTTONSTATUS MouseRightButton = BUTTONSTATUS.ON;
		/// <summary>
		/// Indexed by (int)KEYBOARDDATA; its length must match the 21-flag array built in
		/// CheckInput.
		/// </summary>
		private KeyDataParam[] KeyBoardData;
		private MouseState MouseStateData; 
		private Microsoft.DirectX.DirectInput.Device KeyboardInputDevice = null;
		/// <summary>
		/// If reading the keys fails and reacquiring fails too, the array from the previous call is
		/// reused.
		/// </summary>
		private static Key[] Keys = null;
		private string InputKeyString = "";
		/// <summary>
		/// Number of remaining CheckInput calls during which mouse buttons are forced OFF.
		/// </summary>
		private int WaitFrame;
		/// <summary>
		/// Client-space cursor positions from the previous and current polls; GetCursolVector3D
		/// picks with BeforePoint.
		/// </summary>
		private System.Drawing.Point BeforePoint;
		private System.Drawing.Point CurrentPoint;
		private int count;


		//コンストラクタ//
		public INPUTSYSTEM()
		{
			if (GetIsUseOrigCursol())
			{
				Cursor.Hide();
			}

			// Background plus NonExclusive lets keys be read while the window lacks focus. A
			// failure here returns early, so the mouse device, the key table and both event hooks
			// below are not set up.
			try
			{
				//キーボードのデバイスオブジェクトを作成
				KeyboardInputDevice = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
				//キーボードの制御開始
				KeyboardInputDevice.SetCooperativeLevel(GV.VARIABLE.Window, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
			}
			catch (InputException)
			{
				MessageBox.Show("キーボードデバイスの初期化に失敗しました。");
				return;
			}

			//キーボードの制御を取得する
			try
			{
				// A failed acquire is ignored; CheckInput retries it when reading keys throws.
				KeyboardInputDevice.Acquire();
			}
			catch (InputException)
			{
				//無理やり取得するとたまに動かなくなるからキャンセル
			}


			//マウスデバイスの初期化 //
			VARIABLE.MouseDevice = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
			// Foreground access is lost when the window deactivates, which is why
			// RepairInputDevice reacquires on Activated.
			VARIABLE.MouseDevice.SetCooperativeLevel(VARIABLE.Window,
				CooperativeLevelFlags.Foreground | CooperativeLevelFlags.NonExclusive);
			try
			{
				// 入力開始
				VARIABLE.MouseDevice.Acquire();
			}
			catch
			{
			}

			// Reacquires the mouse each time the window is activated.
			GV.VARIABLE.Window.Activated += new EventHandler(RepairInputDevice);

			Cur_Posi = new Point(0, 0);
			KeyBoardData = new KeyDataParam[21];
			for (int i = 0; i < KeyBoardData.Length; i++)
			{
				KeyBoardData[i] = new KeyDataParam();
			}


			// Typed characters are gathered from window events rather than from DirectInput
			// polling.
			GV.VARIABLE.Window.KeyPress += new KeyPressEventHandler(KeyPressGetString);
		}




		public void RepairInputDevice(object sender, EventArgs e)
		{
			if (GV.VARIABLE.MouseDevice != null)
			{
				try
				{
					VARIABLE.MouseDevice.Acquire();
				}
				catch
				{
				}
			}
		}





		/// <summary>
		/// 指定された変数だけ入力を待つ
		/// </summary>
		public void WaitButtonInput(int numframe)
		{
			// Counted in CheckInput calls, not time; CheckInput itself calls this with 2 after
			// each button release.
			WaitFrame = numframe;
		}


		/// <summary>
		/// キーボードの入力を検知
		/// </summary>
		public void CheckInput()
		{
			Point temppoint = new Point();

			// On failure the keyboard is reacquired and read once more before giving up for this
			// call.
			try
			{
				//キーボードの状態を取得
				Keys = KeyboardInputDevice.GetPressedKeys();
			}
			catch (InputException)
			{
				//キーボードの制御を取得する
				try
				{
					KeyboardInputDevice.Acquire();
					Keys = KeyboardInputDevice.GetPressedKeys();
				}
				catch (InputException)
				{
					//無理やり取得するとたまに動かなくなるからキャンセル
				}
			}
			// Fresh flags every call; every KeyDataParam receives CalcData each call, pressed or
			// not, so it also sees releases.
			bool[] istouch = new bool[21];
			for (int i = 0; i < istouch.Length; i++)
			{
				istouch[i] = false;
			}

			if (Keys != null)
			{
				foreach (Key k in Keys)
				{
					// Escape raises the end flag directly and has no slot of its own.
					if (k == Key.Escape)
					{
						P_System.SetEndFlag();
					}

					// Keys map to slots whose names differ from the keys: Minus sets X, X sets A,
					// C sets SKIP and Q sets AUTO.
					if (k == Key.Minus)
						istouch[(int)KEYBOARDDATA.X] = true;

					if (k == Key.Z)
						istouch[(int)KEYBOARDDATA.Z] = true;

					if (k == Key.D1)
						istouch[(int)KEYBOARDDATA.K1] = true;

					if (k == Key.D2)
						istouch[(int)KEYBOARDDATA.K2] = true;

					if (k == Key.D3)
						istouch[(int)KEYBOARDDATA.K3] = true;

					if (k == Key.D4)
						istouch[(int)KEYBOARDDATA.K4] = true;

					if (k == Key.D5)
						istouch[(int)KEYBOARDDATA.K5] = true;

					if (k == Key.D6)
						istouch[(int)KEYBOARDDATA.K6] = true;

					if (k == Key.D7)
						istouch[(int)KEYBOARDDATA.K7] = true;

					if (k == Key.D8)
						istouch[(int)KEYBOARDDATA.K8] = true;

					if (k == Key.D9)
						istouch[(int)KEYBOARDDATA.K9] = true;

					if (k == Key.D0)
						istouch[(int)KEYBOARDDATA.K0] = true;

					if (k == Key.RightArrow)
						istouch[(int)KEYBOARDDATA.RIGHT] = true;

					if (k == Key.Back)
						istouch[(int)KEYBOARDDATA.BACK] = true;

					if (k == Key.Return)
						istouch[(int)KEYBOARDDATA.ENTER] = true;

					if (k == Key.DownArrow)
						istouch[(int)KEYBOARDDATA.DOWN] = true;

					if (k == Key.UpArrow)
						istouch[(int)KEYBOARDDATA.UP] = true;

					if (k == Key.LeftArrow)
						istouch[(int)KEYBOARDDATA.LEFT] = true;

					if (k == Key.X)
						istouch[(int)KEYBOARDDATA.A] = true;

					if (k == Key.C)
						istouch[(int)KEYBOARDDATA.SKIP] = true;

					if (k == Key.Q)
						istouch[(int)KEYBOARDDATA.AUTO] = true;
				}
			}

			for (int i = 0; i < istouch.Length; i++)
			{
				KeyBoardData[i].CalcData(istouch[i]);
			}


			// Without a mouse device only the keyboard is updated, and WaitFrame is not counted
			// down.
			if (VARIABLE.MouseDevice == null)
			{
				return;
			}

			//マウスの状態を更新
			try
			{
				// A failed poll returns before the positions, the buttons and the WaitFrame
				// countdown are updated.
				VARIABLE.MouseDevice.Poll();
			}
			catch (InputException)
			{
				return;
			}
			
			
			// The old position must be saved before CurrentPoint is refreshed, or BeforePoint
			// would equal the current point.
			BeforePoint = CurrentPoint;
			//マウスの座標を取得する
			CurrentPoint = Cursor.Position;
			CurrentPoint = VARIABLE.Window.PointToClient(CurrentPoint);

			// Moves the cursor 30 pixels per call toward the target and snaps to it within 50
			// pixels. Example: cur (100,100) and target (400,500) give x=300, y=400, length 500,
			// a=0.06, next point (118,124).
			if (P_Input.GetIsCursolMove())
			{
				//現在のカーソル位置
				Point cur = VARIABLE.Window.PointToClient(Cursor.Position);
				//進める限界の位置
				Point nextcur = P_Input.GetNextCurPosition();

				int x = nextcur.X - cur.X;
				int y = P_Input.GetNextCurPosition().Y - cur.Y;
				double Lenge = Math.Sqrt(x * x + y * y);
			


				//もし同じ位置なら終了する予定
				if (Lenge <= 50)
				{
					temppoint = P_Input.GetNextCurPosition();
					//カーソル移動終了
					P_Input.SetIsCursolMove(false);
					P_Input.SetNextCurPosition(0, 0);
				}
				else
				{
					//求められた距離の割合とる
					double a = 30 / Lenge;

					temppoint.X = (int)(cur.X + x * a);
					temppoint.Y = (int)(cur.Y + y * a);
				}


				// Both buttons are forced OFF and the call returns, so no click registers
				// mid-move.
				P_Input.SetCurPosition(temppoint, false);
				Cursor.Position = VARIABLE.Window.PointToScreen(temppoint);

				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
				return;
			}

			//マウスの現在の座標をとる
			this.MouseStateData = VARIABLE.MouseDevice.CurrentMouseState;

			byte[] btn_stt = MouseStateData.GetMouseButtons();

			// Cleared on every call that reaches this point; nothing in this class reads it.
			P_Input.SetIsMouseButtonCricked(false);

			//左ボタンの情報取得
			if (P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
			//右ボタン
			if (P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);

			//指定されたフレーム分だけ入力できない
			if (WaitFrame != 0)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
			}
			else if (IsCursolMove)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
			}
			else if (btn_stt[0] == 0)
			{
				if (P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
				{
					P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);

					//変なところ押しちゃって結果気持ち悪くならないように
					P_Input.WaitButtonInput(2);
				}
			}
			else if (btn_stt[0] != 0)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
			}
			else
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
			}

			// When P_Input is this object, WaitFrame may have just been set by the left release
			// above, so a left release also forces the right button OFF in the same call.
			if (WaitFrame != 0)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
			}
			else if (IsCursolMove)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
			}
			else if (btn_stt[1] == 0)
			{
				if (P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
				{
					P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);

					//変なところ押しちゃって結果気持ち悪くならないように
					P_Input.WaitButtonInput(2);
				}
			}
			else if (btn_stt[1] != 0)
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
			}
			else
			{
				P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
			}





			//入力できない時間にさせる
			if (WaitFrame != 0)
				WaitFrame--;
		}


		/// <summary>
		/// キーボードのステータスを返す
		/// </summary>
		/// <param name="key">キーの種類</param>
		/// <param name="syousai">より詳細を知りたいか</param>
		/// <returns>キーのステータス</returns>
		public BUTTONSTATUS GetKeybordData(KEYBOARDDATA key, bool syousai)
		{
			// syousai is passed through unchanged to KeyDataParam.GetStatus.
			return KeyBoardData[(int)key].GetStatus(syousai);
		}




		private void KeyPressGetString(Object sender, KeyPressEventArgs e)
		{
			//KeyChar == Backspace
			if (e.KeyChar == 8)
			{
				if (InputKeyString.Length < 1)
					return;

				InputKeyString = InputKeyString.Substring(0, InputKeyString.Length - 1);
				return;
			}
			InputKeyString += e.KeyChar;
		}




		/// <summary>
		/// カーソルの位置を設定する
		/// </summary>
		/// <param name="p">カーソルの位置</param>
		public void SetCurPosition(Point p, bool ismove)
		{
			// With ismove true the target is only recorded and CheckInput animates toward it; with
			// false the OS cursor jumps at once.
			if (ismove)
			{
				IsCursolMove = true;
				NextCur_Posi = p;
				return;
			}

			// ポインタをコントロールに合わせる 
			Cursor.Position = VARIABLE.Window.PointToScreen(p);

			// Aligns the previous point with the last polled point so the jump is not read as
			// motion.
			BeforePoint = CurrentPoint;

			Cur_Posi = p;
		}

		public string GetKeyboardString()
		{
			return InputKeyString;
		}

		public void ResetKeyboardString()
		{
			InputKeyString = "";
		}

		/// <summary>
		/// カーソルが今移動しているかどうか
		/// </summary>
		/// <returns></returns>
		public bool IsCurMove()
		{
			if (IsCursolMove)
				return true;
			else
				return false;
		}

		public System.Drawing.Point GetNextCurPosition()
		{
			return NextCur_Posi;
		}

		public void SetNextCurPosition(int x, int y)
		{
			NextCur_Posi.X = x;
			NextCur_Posi.Y = y;
		}

		public void SetIsCursolMove(bool move)
		{
			IsCursolMove = move;
		}

		public bool GetIsCursolMove()
		{
			return IsCursolMove;
		}

		public void SetIsUseOrogCursol(bool isuse)
		{
			IsUseOrigCursol = isuse;
			// Turning the flag off shows the cursor; turning it on does not hide it here.
			if (!IsUseOrigCursol)
			{
				Cursor.Show();
			}
		}

		public bool GetIsUseOrigCursol()
		{
			return IsUseOrigCursol;
		}

		public void SetIsMouseButtonCricked(bool iscrick)
		{
			IsMouseButtonCricked = iscrick;
		}

		/// <summary>
		/// マウスボタンのON,OFF
		/// </summary>
		/// <param name="button">どのボタン？</param>
		/// <param name="status">状態は？</param>
		public void SetButtonData(BUTTONDATA button, BUTTONSTATUS status)
		{
			switch (button)
			{
				case BUTTONDATA.MOUSELEFT:
					MouseLeftButton = status;
					break;

				case BUTTONDATA.MOUSERIGHT:
					MouseRightButton = status;
					break;

				default:
					// Only the two mouse buttons are stored; any other value shows a message and
					// changes nothing.
					MessageBox.Show("この値は設定されていません INPUTSYSTEM:SetButtonData");
					break;
			}
		}


		public System.Drawing.Point GetBeforeCurPoint()
		{
			return BeforePoint;
		}

		public System.Drawing.Point GetCurPoint()
		{
			return CurrentPoint;
		}

		/// <summary>
		/// カーソルの位置からレイピック用のVector3構造体を得る
		/// </summary>
		/// <returns></returns>
		public Vector3 GetCursolVector3D()
		{
            // Uses the previous poll's position. Z=1 unprojects to the far plane, and with an
            // identity world matrix the result is a world-space point on the cursor ray.
            Point temppoint = GetBeforeCurPoint();
			Vector3 vector3d;
			vector3d.X = temppoint.X;
			vector3d.Y = temppoint.Y;
			vector3d.Z = 1f;

			Viewport viewport = GV.P_Graphic.GetViewPort();
			Matrix world = Matrix.Identity;
			Matrix projection = GV.P_Graphic.GetProjMatrix();
			Matrix view = GV.P_Graphic.GetViewMatrix();

			vector3d = Vector3.Unproject(vector3d, viewport, projection, view, world);
			return vector3d;
		}


		/// <summary>
		/// 法線ベクトルを求める（左回転前提）
		/// </summary>
		private Plane CalcPlane(Vector3 va, Vector3 vb, Vector3 vc)
		{
			// The normal is (vb−va)×(vc−vb), unnormalized, and D makes va lie on the plane.
			// Example: va (0,0,0), vb (1,0,0), vc (1,1,0) give normal (0,0,1), D=0, i.e. the plane
			// z=0.
			Plane plane = Plane.Empty;
			Vector3 x, y, z;
			x = vb - va;
			y = vc - vb;

			z = Vector3.Cross(x, y);

			plane.A = z.X;
			plane.B = z.Y;
			plane.C = z.Z;

			plane.D = -(plane.A * va.X + plane.B * va.Y + plane.C * va.Z);

			return plane;
		}

		/// <summary>
		/// カーソルが単純な板と交差しているか
		/// </summary>
		/// <param name="vec">頂点</param>
		/// <returns>カーソルが板の上にあるか</returns>
		public bool IsCursolCrossObject(Vector3[] vec)
		{
			Vector3 ZempoCameraPosi = GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
			Vector3 ZempoCameraAt = GV.P_Input.GetCursolVector3D();
			
			//カーソルの位置をとる
			Plane plane = CalcPlane(vec[0], vec[1], vec[2]);
			// The camera-to-far-point line is intersected with the infinite plane of the triangle.
			Vector3 Vt = Plane.IntersectLine(plane, ZempoCameraPosi, ZempoCameraAt);

			//もし交差していない場合
			if (Vt.X == 0 && Vt.Y == 0 && Vt.Z == 0)
			{
				return false;
			}


			
			//顔の向きに基づいての法線
			Vector3 EnemyViewNormal;
			EnemyViewNormal.X = plane.A;
			EnemyViewNormal.Y = plane.B;
			EnemyViewNormal.Z = plane.C;
			EnemyViewNormal = Vector3.Normalize(EnemyViewNormal);



			Vector3 va, vb, vc;
			// Edge test: each edge crossed with (hit − edge start) must point the same way as the
			// normal (dot ≥ 0), so points on an edge count as inside and vertices must keep the
			// winding used for the plane.
			va = vec[1] - vec[0]; //Point1 - >Point0;
			vb = vec[2] - vec[1];  //Point2 - >Point1;
			vc = vec[0] - vec[2];   //Point3 - >Point2;

			Vector3 w;
			w = Vt - vec[0];
			Vector3 A = Vector3.Cross(va, w);

			w = Vt - vec[1];
			Vector3 B = Vector3.Cross(vb, w);

			w = Vt - vec[2];
			Vector3 C = Vector3.Cross(vc, w);
		
			//平面の向きと、内積をとる
			float di, ei, fi;
			di = Vector3.Dot(EnemyViewNormal, A);
			ei = Vector3.Dot(EnemyViewNormal, B);
			fi = Vector3.Dot(EnemyViewNormal, C);

			if (di >= 0 && ei >= 0 && fi >= 0)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 三角形とカーソルが交差する地点を返す
		/// </summary>
		/// <param name="v1">頂点</param>
		/// <param name="v2">頂点</param>
		/// <param name="v3">頂点</param>
		/// <returns>カーソルが板の上にあるか</returns>
		public Vector3 GetCrossPointMouseAndObject(Vector3 v1, Vector3 v2, Vector3 v3)
		{
			Vector3 ZempoCameraPosi = GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
			Vector3 ZempoCameraAt = GV.P_Input.GetCursolVector3D();

			//カーソルの位置をとる
			Plane plane = CalcPlane(v1, v2, v3);
			return Plane.IntersectLine(plane, ZempoCameraPosi, ZempoCameraAt);
		}



		/// <summary>
		/// 四角い板とカーソルのエッジが交差するか
		/// </summary>
		/// <param name="square">交差チェックをする範囲</param>
		/// <param name="point">交差したポイント（現在は使用を禁止）</param>
		/// <returns>カーソルと交差したか</returns>
		public bool IsCursolOnSquare(Vector3[] square, ref Vector3 point)
		{
			// Splits the quad into triangles (0,1,2) and (1,3,2), so the corners must be ordered
			// for both to share one winding.
			Vector3[] vec = new Vector3[3];
			vec[0] = square[0];
			vec[1] = square[1];
			vec[2] = square[2];

			if (IsCursolCrossObject(vec))
			{
				point = new Vector3();
				// A hit on the first triangle stores the intersection in point.
				point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
				return true;
			}

			vec[0] = square[1];
			vec[1] = square[3];
			vec[2] = square[2];

			if (IsCursolCrossObject(vec))
			{
				point = new Vector3();
				point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
				// A hit on the second triangle leaves point as the zero vector.
				point = new Vector3();
				return true;
			}
			return false;
		}


		/// <summary>
		/// カーソルが球状の円柱の中に入ったか
		/// </summary>
		/// <param name="target">球状の円柱の座標</param>
		/// <param name="range">球状の円柱の大きさ</param>
		/// <param name="point">交差した地点</param>
		/// <returns>カーソルが交差したか</returns>
		public bool IsCursolOnSphere(Vector3 target, float range, ref Vector3 point)
		{
			Vector3 origin;
			origin = GetCursolVector3D();
			// The ray runs from the camera position toward the unprojected cursor point; point is
			// never written.
			bool a = Geometry.SphereBoundProbe(target, range, GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION), origin - GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION));

			if (a)
				return true;
			
			return false;
		}



		public void CalcViewVolume()
		{
			// The six-plane array is allocated once and refilled on each call.
			if (GV.VARIABLE.ViewVolume == null)
			{
				GV.VARIABLE.ViewVolume = new Plane[6];
			}

			Matrix viewmatrix = GV.P_Graphic.GetViewMatrix();
			Matrix projmatrix = GV.P_Graphic.GetProjMatrix();

			float left = -1;//クリッピング空間上の左
			float right = 1;//クリッピング空間上の右
			float top = 1;//クリッピング空間上の上
			float bottom = -1;//クリッピング空間上の下

			Vector4 wld = new Vector4(left, top, 0, 1);
			Vector4 wrd = new Vector4(right, top, 0, 1);
			Vector4 wlt = new Vector4(left, bottom, 0, 1);
			Vector4 wrt = new Vector4(right, bottom, 0, 1);
			Vector4 nld = new Vector4(left, top, 1, 1);
			Vector4 nrd = new Vector4(right, top, 1, 1);
			Vector4 nlt = new Vector4(left, bottom, 1, 1);
			Vector4 nrt = new Vector4(right, bottom, 1, 1);

			Vector3 wld3 = new Vector3(left, top, 0);
			Vector3 wrd3 = new Vector3(right, top, 0);
			Vector3 wlt3 = new Vector3(left, bottom, 0);
			Vector3 wrt3 = new Vector3(right, bottom, 0);
			Vector3 nld3 = new Vector3(left, top, 1);
			Vector3 nrd3 = new Vector3(right, top, 1);
			Vector3 nlt3 = new Vector3(left, bottom, 1);
			Vector3 nrt3 = new Vector3(right, bottom, 1);


			// Inverting view×projection maps clip-space corners back to world space: z=0 gives the
			// near corners (prefix w) and z=1 the far ones (prefix n).
			Matrix invmatrix = viewmatrix * projmatrix;

			invmatrix.Invert();

			//Transformはクリッピング空間→ローカル空間
			wld = Vector3.Transform(wld3, invmatrix);
			wrd = Vector3.Transform(wrd3, invmatrix);
			wlt = Vector3.Transform(wlt3, invmatrix);
			wrt = Vector3.Transform(wrt3, invmatrix);
			nld = Vector3.Transform(nld3, invmatrix);
			nrd = Vector3.Transform(nrd3, invmatrix);
			nlt = Vector3.Transform(nlt3, invmatrix);
			nrt = Vector3.Transform(nrt3, invmatrix);



			// Divides by W to finish the perspective inverse; without it the corners stay in
			// homogeneous form.
			wld.Multiply(1.0f / wld.W);
			wrd.Multiply(1.0f / wrd.W);
			wlt.Multiply(1.0f / wlt.W);
			wrt.Multiply(1.0f / wrt.W);
			nld.Multiply(1.0f / nld.W);
			nrd.Multiply(1.0f / nrd.W);
			nlt.Multiply(1.0f / nlt.W);
			nrt.Multiply(1.0f / nrt.W);
			
			wld3 = Convert(wld);
			wrd3 = Convert(wrd);
			wlt3 = Convert(wlt);
			wrt3 = Convert(wrt);
			nld3 = Convert(nld);
			nrd3 = Convert(nrd);
			nlt3 = Convert(nlt);
			nrt3 = Convert(nrt);


			//指定した3点を含み上方向が平面の法線となる平面情報を求める
			//平面の視錐台は、ローカル空間
			Plane front = Plane.FromPoints(wlt3, wld3, wrd3);
			Plane back = Plane.FromPoints(nrd3, nld3, nlt3);
			Plane top2 = Plane.FromPoints(wrd3, nrd3, nrt3);
			Plane bottom2 = Plane.FromPoints(nlt3, nld3, wld3);
			Plane right2 = Plane.FromPoints(wrd3, wld3, nld3);
			Plane left2 = Plane.FromPoints(nlt3, wrt3, nrt3);

			//正規化する
			front.Normalize();
			back.Normalize();
			top2.Normalize();
			bottom2.Normalize();
			right2.Normalize();
			left2.Normalize();





			// Stored order is front, back, top, bottom, right, left.
			GV.VARIABLE.ViewVolume[0] = front;
			GV.VARIABLE.ViewVolume[1] = back;
			GV.VARIABLE.ViewVolume[2] = top2;
			GV.VARIABLE.ViewVolume[3] = bottom2;
			GV.VARIABLE.ViewVolume[4] = right2;
			GV.VARIABLE.ViewVolume[5] = left2;
		}


		private Vector3 Convert(Vector4 a)
		{
			return new Vector3(a.X, a.Y, a.Z);
		}


		/// <summary>
		/// 対象物はビューボリュームに入るか（判定の中心位置はワールド空間）（当たり判定の大きさもワールド空間準拠）
		/// </summary>
		/// <param name="target">対象座標</param>
		/// <param name="range">当たり判定（ワールド空間）</param>
		/// <returns>中に入ったかどうか</returns>
		public bool IsTargetSphereInView(Vector3 target, float range)
		{
			int i;
			for (i = 0; i < 6; ++i)
			{
				// Signed distance of the centre from plane i. Example: on a normalized plane, a
				// centre 5 units outside with range 3 gives 5 > 3 and is rejected, while 2 passes.
				float val = GV.VARIABLE.ViewVolume[i].A * target.X
							+ GV.VARIABLE.ViewVolume[i].B * target.Y
							+ GV.VARIABLE.ViewVolume[i].C * target.Z
							+ GV.VARIABLE.ViewVolume[i].D * 1.0f;

				//当たり判定より大きければはみ出している
				if (val > range)
				{
					return false;
				}
			}
			return true;
		}



		/// <summary>
		/// マウスボタンの情報
		/// </summary>
		/// <param name="button">どのボタン？</param>
		/// <returns>ボタンの状態</returns>
		public BUTTONSTATUS GetButtonData(BUTTONDATA button)
		{
			switch (button)
			{
				case BUTTONDATA.MOUSELEFT:
					return MouseLeftButton;

				case BUTTONDATA.MOUSERIGHT:
					return MouseRightButton;

				default:
					// Only the two mouse buttons exist; any other value shows a message and
					// reports OFF.
					MessageBox.Show("この値は設定されていません INPUTSYSTEM:GetButtonData");
					return BUTTONSTATUS.OFF;
			}
		}


		public Vector2 GetScreenPosiFromWorldPosi(Vector3 worldposi)
		{
            // Projects with an identity world matrix into viewport pixels; depth is dropped.
            worldposi.Project(GV.P_Graphic.GetViewPort(), GV.P_Graphic.GetProjMatrix(), GV.P_Graphic.GetViewMatrix(), Matrix.Identity);
			return new Vector2(worldposi.X, worldposi.Y);
		}
	}
}
