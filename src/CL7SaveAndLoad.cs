/*
 * Runs the title logo fade and the save/load menu of the SELECT main mode as a two-step task.
 * Title_0 fades the logo and hands over to Main_1. Each frame, Main_1 reads the mouse, draws the
 * menu text and runs the screen for the current sub-mode: INIT, LOAD/SAVE/DELETE or NANIDO. Mode
 * changes go through CL8MC.SetNextMode. The slot list, unlock flags and cursor slot live in static
 * SaveLoad fields, which SaveDataInterface reads to draw the details of the hovered slot. Within a
 * frame Main_1 clears the cursor slot, GetInput sets it and Draw_Second draws from it, so that
 * order must hold.
 */
namespace RendaVia {
	
	/*-------------------------------------------------
		//概要 : セーブ、ロード処理の部分のコード。
		//　 　　　セーブデータ一覧はstatic変数が多いのはそのせい
		//更新 : 2006/5/20
	---------------------------------------------------*/
	public class CL7SaveAndLoad : Jalvirix.Task{
		/// <summary>
		/// Three pens of one font: index 0 white for normal rows, 1 black for the row under the
		/// mouse, 2 gray for rows that cannot be chosen.
		/// </summary>
		private Jalvirix.TextDraw[] MainText;
		public int[] IsHardModeOK;
		/// <summary>
		/// Func_SL_DATASELECT consumes it once on the next frame, and TextDataDraw draws nothing
		/// while it is set.
		/// </summary>
		private bool MoveFlag = false;			//データをロード後、trueになってシーンチェンジする
		private Jalvirix.Tex2D OpeningTex;
		private Jalvirix.Tex2D InitTex;
		private Jalvirix.Tex2D InitTex_forOmake;
		private Jalvirix.Tex2D SecondTex;
		private Jalvirix.Tex2D SecondTexMojiTex;
		private Jalvirix.Tex2D ThirdTex;
		private Jalvirix.Tex2D TitleLogoGraph;
		//---------------------------------------
		private SaveDataInterface SDInterface;
		/// <summary>
		/// -1 means the fade has not started; Title_0 sets it to 0 on the first frame and back to
		/// -1 when it hands over.
		/// </summary>
		private float TitleTimer = -1;
		//---------------------------------------
		private bool IsInit = true;				//初めの処理で使う用。
		private bool IsInit_beforeturn = true;	//節目の処理(拠点クリック時や エンディング節目、フェイスデータ選択→戻るボタン時)
		/// <summary>
		/// Row index under the mouse this frame, set by GetInput and read by TextDataDraw for the
		/// highlight; -1 when no row is hovered.
		/// </summary>
		private int CurOnButtonNum = -1;
		/// <summary>
		/// Holds a slot only between choosing an empty or cleared slot and picking a difficulty;
		/// otherwise it is -1.
		/// </summary>
		private int InitLoadDataNum = -1;		//適当なデータをロードしておいて、後で目的のデータをロードするための変数
		/// <summary>
		/// One display string per slot; GetInput compares entries against the "DtN: No Data" and
		/// "DtN: Clear Data" texts.
		/// </summary>
		private string[] SaveDataList;			//保存したデータの一覧
		
		public CL7SaveAndLoad() {
			// Horizontal offset added to the menu x coordinates.
			int ScreenWidth = 350;
			//---------タスク達の定義----------
			MainFunc = new Jalvirix.taskMainFunc[2];
			MainFunc[0] = Title_0;
			MainFunc[1] = Main_1;
			//---------テクスチャー達の定義----------
			MainText = new Jalvirix.TextDraw[3];
			MainText[0] = new Jalvirix.TextDraw(false, 15, System.Drawing.Color.White, 7, 2, 50, false);
			MainText[1] = new Jalvirix.TextDraw(false, 15, System.Drawing.Color.Black, 7, 2, 50, false);
			MainText[2] = new Jalvirix.TextDraw(false, 15, System.Drawing.Color.Gray, 7, 2, 50, false);
			//---------その他初期化----------
			SaveDataList = SaveLoad.GetSaveDataList();	//保存データの一覧取得
			SaveLoad.GetIsHardModeOK();					//難易度選べるかどうか
			SaveLoad.GetScenarioOK();					//シナリオ数
			InitTex = new Jalvirix.Tex2D(2, 1, 520 + ScreenWidth, 5, 128, 128);
			InitTex.SetTexUV(0, 0, 320, 128, 128);
			InitTex_forOmake = new Jalvirix.Tex2D(2, 1, 520 + ScreenWidth, 5, 256, 128);
			InitTex_forOmake.SetTexUV(0, 202, 616, 256, 128);
			SecondTex = new Jalvirix.Tex2D(2, 1, 442 + ScreenWidth, 5, 256, 256);
			SecondTex.SetTexUV(0, 0, 443, 256, 256);
			// Three heading regions; Func_SL_DATASELECT picks region 1 for LOAD, 0 for SAVE and 2
			// for DELETE through ChangeUseVertexNum.
			SecondTexMojiTex = new Jalvirix.Tex2D(2, 3, 0, 0, 64, 16);
			SecondTexMojiTex.SetTexUV(0, 450, 98, 64, 16);
			SecondTexMojiTex.SetTexUV(1, 450, 114, 64, 16);
			SecondTexMojiTex.SetTexUV(2, 450, 130, 64, 16);
			ThirdTex = new Jalvirix.Tex2D(2, 1, 520 + ScreenWidth, 5, 128, 128);
			ThirdTex.SetTexUV(0, 120, 320, 128, 128);
			OpeningTex = new Jalvirix.Tex2D(1, "data/tex/op_ragh.png", 512, 512, 0, 148, 512, 512);
			OpeningTex.SetTexUV(0, 0, 0, 512, 512);
			TitleLogoGraph = new Jalvirix.Tex2D(4, 1, 350, 280, 512, 32);		//汚い
			TitleLogoGraph.SetTexUV(0, 512, 0, 512, 32);
			//---------その他初期化----------
			CL8G.IsHardModeOK = Jalvirix.GV.Save.IsHardModeOK();
			CL8G.IsAddScenario = Jalvirix.GV.Save.IsScenario();
			SDInterface = new SaveDataInterface();
		}
		
		//-------------------------------------
		//外部ファイルへの信号
		//-------------------------------------
		public override void End() {
			// Releases each texture and the details panel; the null checks skip any that were not
			// created.
			if(InitTex != null)				InitTex.End();
			if(InitTex_forOmake != null)	InitTex_forOmake.End();
			if(SecondTex != null)			SecondTex.End();
			if(ThirdTex != null)			ThirdTex.End();
			if(SecondTexMojiTex != null)	SecondTexMojiTex.End();
			if(OpeningTex != null)			OpeningTex.End();
			if(TitleLogoGraph != null)		TitleLogoGraph.End();
			if(SDInterface != null)			SDInterface.End();
		}
		
		//-------------------------------------
		//タイトル処理(CL7SaveAndLoadクラスに移動)
		//-------------------------------------
		public void Title_0() {
			//ロゴ表示カウント
			if(TitleTimer == -1) {
				// The first frame only starts the clock, so that frame's delta time is not
				// counted.
				TitleTimer = 0;
			}else {
				TitleTimer += Jalvirix.GV.P_System.GetDeltaTime(true);
				// Once the timer reaches 2.8, the next mode becomes the INIT menu and FuncNumber 1
				// switches the task to Main_1.
				if(TitleTimer >= 2.8f) {
					//ロゴ終着時モード変換
					CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
					FuncNumber = 1;
				}
			}
			int LogoAlpha = 255;
			// Alpha holds at 255 until 1.3, then drops by 255 per timer unit. At 1.8 it is
			// 255-127=128, and it clamps to 0 from about 2.3, so the end of the 2.8 span is blank.
			if(TitleTimer > 1.3f) {
				LogoAlpha = 255 - (int)(255 * (TitleTimer - 1.3f));
				if(LogoAlpha < 0) {
					LogoAlpha = 0;
				}
			}
			TitleLogoGraph.ChangeAlpha(LogoAlpha);
			TitleLogoGraph.Draw();
			// After hand-over the timer and alpha are reset, so the next call into Title_0 from
			// Main_1 fades again from full.
			if(FuncNumber == 1) {
				TitleTimer = -1;
				TitleLogoGraph.ChangeAlpha(255);
			}
		}
		//-------------------------------------
		//メイン処理(CL7SaveAndLoadクラスに移動)
		//-------------------------------------
		public void Main_1() {
			// Cleared every frame; GetInput sets it again only if the mouse is over a row, and
			// Draw_Second then shows that slot's details, or blanks them at -1.
			SaveLoad.CurCursoledDataNum = -1;
			//初めに開く時に、暫くの間開いているように見せるために使用
			if(IsInit && CL8MC.GetCurMMode()!=MAINMODE.ENDING) {
				OpeningTex.Draw();
			}
			if(IsInit) {
				SDInterface.Draw_First();
			}
			if(SaveLoad.IsDataListRenewal) {		//もし前のシーンでデータをセーブしていた場合、再取得のフラグが立つ
				SaveDataList = SaveLoad.GetSaveDataList();
				SaveLoad.GetIsHardModeOK();
				SaveLoad.GetScenarioOK();
				SaveLoad.IsDataListRenewal = false;
			}
			//エンディング選択時
			if(CL8MC.GetCurMMode() == MAINMODE.ENDING) {
				IsInit = true;
				IsInit_beforeturn = true;
			//エンディング終了時
			}else if(CL8MC.GetBeforeMMode()==MAINMODE.ENDING) {
				IsInit = true;
			}
			//OP→タイトル表示時
			else if(CL8MC.GetCurMMode()==MAINMODE.SELECT && CL8MC.GetCurSMode()==(int)DSELECT.OPENING) {
				IsInit = true;
				IsInit_beforeturn = true;
				// Hands over to the logo; Title_0 also runs on this same frame, and the return
				// keeps the menu from drawing as well.
				CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.TITLELOGO);
				FuncNumber = 0;
				Title_0();
				return;
			}
			//関係ないモードなら戻る
			if(CL8MC.GetCurMMode() != MAINMODE.SELECT) {
				// Outside SELECT, the title step is still started when the next mode is the title
				// logo, so the fade begins on the frame of the switch.
				if(CL8MC.GetNextMMode()==MAINMODE.SELECT && CL8MC.GetNextSMode()==(int)DSELECT.TITLELOGO) {
					FuncNumber = 0;
					Title_0();
				}
				return;
			}
			// Captured before GetInput, which may request another sub-mode, so the draw switch
			// keys on the sub-mode that was current when input was read.
			DSELECT Old_DSELECT = (DSELECT)CL8MC.GetCurSMode();
			GetInput((DSELECT)CL8MC.GetCurSMode());
			TextDataDraw(CL8MC.GetCurMMode());
			//----------------------------------
			//表示処理
			switch (Old_DSELECT) {
				case DSELECT.INIT:
					Func_SL_MAIN();
					break;
				case DSELECT.LOAD:
				case DSELECT.SAVE:
				case DSELECT.DELETE:
					Func_SL_DATASELECT();
					break;
				case DSELECT.NANIDO:
					Func_NANDO_MAIN();
					break;
			} 
			// Draw_First ran before the menu and Draw_Second runs after it, so the panel is drawn
			// last.
			SDInterface.Draw_Second();
		}
		
		
		public void Func_SL_MAIN() {
			// Right-click returns to the game only once a game is loaded; all four main buttons go
			// back to NORMAL so none stays marked.
			if(Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSERIGHT)==Jalvirix.BUTTONSTATUS.LEFT && !IsInit) {
				CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
				for(int i=0; i<4; i++) {
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
				}
				return;
			}
			InitTex.ChangePosition(870, 5);
			InitTex.Draw();
			InitTex_forOmake.ChangePosition(840, 125);
			InitTex_forOmake.Draw();
			// A clicked main button is marked SELECTED and mapped by index: 0 load, 1 save, 2
			// delete, 3 quit. Func_SL_DATASELECT resets it to NORMAL on return.
			for(int i=0; i<4; i++) {
				if(CL7GG.SelectMainIF.Button[i].GetButtonStatus()==Jalvirix.JalvirixButton.ButtonStatus.CLICK) {
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.SELECTED);
					switch (i) {
						case 0:
							CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.LOAD);
							break;
						case 1:
							CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.SAVE);
							break;
						case 2:
							CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.DELETE);
							break;
						case 3:
							Jalvirix.GV.P_System.SetEndFlag();
							break;
						default:
							System.Windows.Forms.MessageBox.Show("登録されていない処理です：Func_SL_MAIN");
							break;
					}
				}
			}
		}
		public void Func_SL_DATASELECT() {
			int ScreenWidth = 350;
			// A load on an earlier frame set MoveFlag; it is consumed here once, switching to the
			// game screen and resetting the main buttons.
			if(MoveFlag) {
				MoveFlag = false;
				CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
				for(int i=0; i<4; i++) {
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
				}
				return;
			}
			SecondTex.Draw();
			switch ((DSELECT)CL8MC.GetCurSMode()) {
				case DSELECT.LOAD:
					SecondTexMojiTex.ChangeUseVertexNum(1);
					SecondTexMojiTex.ChangePosition(525+ScreenWidth, 15);
					SecondTexMojiTex.Draw();
					break;
				case DSELECT.SAVE:
					SecondTexMojiTex.ChangeUseVertexNum(0);
					SecondTexMojiTex.ChangePosition(525+ScreenWidth, 15);
					SecondTexMojiTex.Draw();
					break;
				case DSELECT.DELETE:
					SecondTexMojiTex.ChangeUseVertexNum(2);
					SecondTexMojiTex.ChangePosition(530+ScreenWidth, 15);
					SecondTexMojiTex.Draw();
					break;
				case DSELECT.INIT:
					break;
				default:
					System.Windows.Forms.MessageBox.Show("実装されていないセレクトモードです：Func_SL_MAIN():");
					break;
			}
			//-----------------------------
			//何も操作せずに、戻るボタンを押した場合
			//-----------------------------
			if(Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSERIGHT)==Jalvirix.BUTTONSTATUS.LEFT) {
				
				if(CL8MC.GetCurSMode()==(int)DSELECT.NANIDO) {
					CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.LOAD);
				}else {
					CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
				}
				// Maps the sub-mode back to the main button that opened it (0 load, 1 save, 2
				// delete) so its SELECTED state is cleared; any other sub-mode falls back to
				// button 0.
				int BtnNum = 0;
				switch (CL8MC.GetCurSMode()) {
					case (int)DSELECT.LOAD:		BtnNum=0;	break;
					case (int)DSELECT.SAVE:		BtnNum=1;	break;
					case (int)DSELECT.DELETE:	BtnNum=2;	break;
				}
				CL7GG.SelectMainIF.Button[BtnNum].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
				return;
			}
			
			//-----------------------------
			//選択による決定動作の確認
			//-----------------------------
			for(int i=0; i<4; i++) {
				// Only CLICK acts; DOWN and other states are ignored. The four data buttons map
				// straight to slots 0 to 3.
				Jalvirix.JalvirixButton.ButtonStatus Check_SelectButton = CL7GG.SelectDataIF.Button[i].GetButtonStatus();
				switch (Check_SelectButton) {
					case Jalvirix.JalvirixButton.ButtonStatus.DOWN:
						break;
					case Jalvirix.JalvirixButton.ButtonStatus.CLICK:
						switch (CL8MC.GetCurSMode()) {
							case (int)DSELECT.LOAD:
								// The slot is recorded before loading. If PlayerSyozoku is still
								// -1 after the load, the difficulty screen comes next instead of
								// the game.
								SaveLoad.CurSelectedDataNum = i;
								CL8G.ResetForDataLoad();
								SaveLoad.LoadData(i);
								IsInit = false;
								//ここで難易度選択画面
								if(CL8G.PlayerSyozoku == -1) {
									CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.NANIDO);
								}else {
									MoveFlag = true;
								}
								break;
							case (int)DSELECT.SAVE:
								// After writing, the slot list and unlock flags are re-read so the
								// list shows the new save at once, and the menu returns to INIT.
								SaveLoad.SaveData(i);
								CL7GG.SelectMainIF.Button[1].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
								SaveDataList = SaveLoad.GetSaveDataList();
								SaveLoad.GetIsHardModeOK();
								SaveLoad.GetScenarioOK();
								break;
							case (int)DSELECT.DELETE:
								// Writes slot i back to its initial data, then re-reads the list
								// the same way as after a save.
								SaveLoad.SaveInitData(i, false);
								CL7GG.SelectMainIF.Button[2].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
								SaveDataList = SaveLoad.GetSaveDataList();
								SaveLoad.GetIsHardModeOK();
								SaveLoad.GetScenarioOK();
								break;
							default:
								System.Windows.Forms.MessageBox.Show("実装されていない処理です：Func_SL_DATASELECT()");
								break;
						}
						break;
				}
			}
		}
		/*難易度選択処理*/
		public void Func_NANDO_MAIN() {
			// Draws the difficulty panel; the choice itself is handled in GetInput. Right-click
			// goes back to the slot list and drops the slot that was waiting for a difficulty.
			ThirdTex.Draw();
			if(Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSERIGHT)==Jalvirix.BUTTONSTATUS.LEFT) {
				CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.LOAD);
				InitLoadDataNum = -1;
			}
		}
		//入力処理関数
		public void GetInput(DSELECT s_mode) {
			int ScreenWidth = 350;
			System.Drawing.Point mousepoint = Jalvirix.GV.P_Input.GetCurPoint();
			int buttonplus_x = 0;
			// Row count and hit-box start depend on the screen. INIT has 7 rows starting at x 871,
			// NANIDO 3 rows at x 871, and the slot lists 7 rows starting at x 793, which matches
			// the slot text drawn from x 803.
			int loopnum = 7;
			CurOnButtonNum = -1;
			if(s_mode==DSELECT.NANIDO) {
				loopnum = 3;
				buttonplus_x = 0;
			}else if(s_mode!=DSELECT.INIT) {
				loopnum = 7;
				buttonplus_x = -78;
			}
			
			for (int i = 0; i < loopnum; i++) {
				//マウスがデータファイル上にあるか
				bool IsMouseOn = false;
				if(s_mode==DSELECT.NANIDO || s_mode!=DSELECT.INIT || i<7) {
					// Row i is hit when 871+buttonplus_x < X < 990 and 33+20i < Y < 55+20i; for
					// example, row 2 spans 74 < Y < 94.
					if (mousepoint.X > 521+buttonplus_x+ScreenWidth && mousepoint.X < 640+ScreenWidth && mousepoint.Y > 33+20*i && mousepoint.Y < 55+20*i) {
						IsMouseOn = true;
						SaveLoad.CurCursoledDataNum = i;
					}
				}
				if (IsMouseOn) {
					CurOnButtonNum = i;
					// A left click plays the click sound and acts on the hovered row; every branch
					// below ends in a break out of the loop, so at most one row acts per frame.
					if (Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSELEFT)==Jalvirix.BUTTONSTATUS.LEFT) {
						CL7M.ButtonClickSound.Play();
						//初期画面での画面遷移
						if(s_mode==DSELECT.INIT) {
							// INIT rows in drawing order: 0 load, 1 save (ignored while IsInit), 2
							// delete, 3 quit, and 4 to 6 the three extras screens.
							switch (i) {
								case 0:
									CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.LOAD);
									break;
								case 1:
									if(IsInit)break;
									CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.SAVE);
									break;
								case 2:
									CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.DELETE);
									break;
								case 3:
									//終了処理
									Jalvirix.GV.P_System.SetEndFlag();
									break;
								case 4:
									CL8MC.SetNextMode(MAINMODE.GALLARY_SETTEI, 0);
									break;
								case 5:
									CL8MC.SetNextMode(MAINMODE.GALLARY_BRAMEN, 0);
									break;
								case 6:
									CL8MC.SetNextMode(MAINMODE.ATOGAKI, 0);
									break;
								default:
									System.Windows.Forms.MessageBox.Show("実装されていない処理番号です：GetInput():"+i);
									break;
							}
							break;
						}
						//データ選択画面での画面遷移、ここから
						if(s_mode==DSELECT.LOAD) {
							string NoDataStr;
							string ClearStr;
							// Texts built from the 1-based slot number: slot index 0 gives "Dt1:
							// No Data" and "Dt1: Clear Data". A match parks the slot in
							// InitLoadDataNum and opens the difficulty screen. Any other slot is
							// loaded at once, and MoveFlag sends the player to the game.
							NoDataStr = "Dt"+(i+1)+": No Data";
							ClearStr = "Dt"+(i+1)+": Clear Data";
							//データがない、またはクリア済みの場合は難易度選択へ
							if(SaveDataList[i]==NoDataStr || SaveDataList[i]==ClearStr) {
								InitLoadDataNum = i;
								SaveLoad.CurSelectedDataNum = i;
								CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.NANIDO);
								break;
							}
							CL8G.ResetForDataLoad();
							SaveLoad.LoadData(i);
							IsInit = false;
							MoveFlag = true;
						}else if(s_mode==DSELECT.SAVE) {
							// Saving or deleting from a hovered row returns to INIT and clears the
							// matching main button.
							SaveLoad.SaveData(i);
							CL7GG.SelectMainIF.Button[1].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
							CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
						}else if(s_mode==DSELECT.DELETE) {
							SaveLoad.SaveInitData(i, false);
							CL7GG.SelectMainIF.Button[2].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
							CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
						}else if(s_mode==DSELECT.NANIDO) {
							//ここで難易度セレクト
							int SaveGameLevel = SaveLoad.IsHardModeOK[SaveLoad.CurSelectedDataNum];
							if(SaveGameLevel == -1) {
								if(i==1 || i==2) {
									//まだ未対応の難易度
									break;
								}
							}
							//データをリセットして
							CL8G.ResetForDataLoad();
							// The parked slot is loaded and then cleared back to -1. The chosen
							// row becomes the game level (0 easy, 1 normal, 2 hard) for the
							// current play count and for CL8G.
							SaveLoad.LoadData(InitLoadDataNum);
							InitLoadDataNum = -1;
							IsInit = false;
							//難易度をセットして
							GAMEDATA.AllGame_GameLevel[GAMEDATA.AllGame_NumPlay] = i;
							CL8G.PlayerSyozoku = 4;	
							CL8G.GameLevel = i;
							//2ndプレイ以後は、エンディング→OP→スタートの順に
							if(GAMEDATA.AllGame_NumPlay==0)	CL8MC.SetNextMode(MAINMODE.OP_ED_EVENT, 0);
							else							CL8MC.SetNextMode(MAINMODE.GAMESTART, 0);
							// Resets all four main buttons so the menu is clean when it is next
							// opened.
							for(int Btn=0; Btn<4; Btn++) {
								CL7GG.SelectMainIF.Button[Btn].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
							}
						}
						
						break;
					}
				}
			}
		}
		//演出関数
		public void TextDataDraw(MAINMODE m_mode) {
			int ScreenWidth = 350;
			// Nothing is drawn on a frame where a load is pending, nor outside SELECT.
			if(MoveFlag) {
				return;
			}
			//選択状態じゃないなら何もしない
			if(m_mode != MAINMODE.SELECT) {
				return;
			}
			CL8MC.GetNextMMode();
			
			// INIT rows are drawn at y 37+20*row, black when hovered and white otherwise; the save
			// row is gray while IsInit, regardless of hover.
			if(CL8MC.GetCurSMode()==(int)DSELECT.INIT) {
				if(CurOnButtonNum==0) {
					MainText[1].ChangePosition(556+ScreenWidth, 37);
					MainText[1].SetMessage("ロード", false);
					MainText[1].Draw();
				}else {
					MainText[0].ChangePosition(556+ScreenWidth, 37);
					MainText[0].SetMessage("ロード", false);
					MainText[0].Draw();
				}
				
				if(IsInit) {
					MainText[2].ChangePosition(556+ScreenWidth, 57);
					MainText[2].SetMessage("セーブ", false);
					MainText[2].Draw();
				}else if(CurOnButtonNum==1) {
					MainText[1].ChangePosition(556+ScreenWidth, 57);
					MainText[1].SetMessage("セーブ", false);
					MainText[1].Draw();
				}else {
					MainText[0].ChangePosition(556+ScreenWidth, 57);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();
				}
				
				if(CurOnButtonNum == 2) {
					MainText[1].ChangePosition(565+ScreenWidth, 77);
					MainText[1].SetMessage("消去", false);
					MainText[1].Draw();
				}else {
					MainText[0].ChangePosition(565+ScreenWidth, 77);
					MainText[0].SetMessage("消去", false);
					MainText[0].Draw();
				}
				
				if(CurOnButtonNum==3) {
					MainText[1].ChangePosition(565+ScreenWidth, 97);
					MainText[1].SetMessage("終了", false);
					MainText[1].Draw();
				}else {
					MainText[0].ChangePosition(565+ScreenWidth, 97);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
				}
				//おまけ(設定資料、ブラメンマップ、あとがき)
				string[] OmakeMes = { "設定資料", "ブラメンマップ", "あとがき" };
				// Extras rows 4 to 6 sit at y 37+20*i, each with its own x; for example, row 5 is
				// drawn at x 876, y 137.
				int[] OmakeX = { 548, 526, 548 };
				for(int i=4; i<7; i++) {
					int ColNum = 1;
					if(CurOnButtonNum!=i) ColNum = 0;
					MainText[ColNum].ChangePosition(OmakeX[i-4]+ScreenWidth, 37+20*i);
					MainText[ColNum].SetMessage(OmakeMes[i-4], false);
					MainText[ColNum].Draw();
				}
			}else if(CL8MC.GetCurSMode()==(int)DSELECT.NANIDO) {
				//難易度選択時
				for(int i=0; i<3; i++) {
					int ColNum = 1;
					if(CurOnButtonNum!=i) ColNum = 0;
					MainText[ColNum].ChangePosition(555+ScreenWidth, 37+20*i);
					if(i==0) {
						MainText[ColNum].SetMessage("易しい", false);
					}else if(i==1) {
						if(SaveLoad.IsHardModeOK[SaveLoad.CurSelectedDataNum]==-1) {
							ColNum = 2;
						}
						MainText[ColNum].SetMessage("ふつう", false);
						MainText[ColNum].ChangePosition(555+ScreenWidth, 37+20*i);
					}else {
						if(SaveLoad.IsHardModeOK[SaveLoad.CurSelectedDataNum]==-1) {
							ColNum = 2;
						}
						MainText[ColNum].SetMessage("難しい", false);
						MainText[ColNum].ChangePosition(555+ScreenWidth, 37+20*i);
					}
					MainText[ColNum].Draw();
				}
			}else if(CL8MC.GetCurSMode()!=(int)DSELECT.INIT) {
				//データ選択時
				for(int i=0; i<7; i++) {
					if(CurOnButtonNum!=i) {
						MainText[0].ChangePosition(453+ScreenWidth, 37+20*i);
						MainText[0].SetMessage(SaveDataList[i], false);
						MainText[0].Draw();
					}else {
						MainText[1].ChangePosition(453+ScreenWidth, 37+20*i);
						MainText[1].SetMessage(SaveDataList[i], false);
						MainText[1].Draw();
					}
				}
			}
		}
		
	}
	/*-------------------------------------------------
		//概要 : Dt1_****形式表示の部分のみを担う
	//更新 : 2006/5/1
	---------------------------------------------------*/
	public class SaveDataInterface : System.IDisposable {
		/// <summary>
		/// Frame and contents textures of the details panel, placed at (145,5) and (155,35) by
		/// Draw_Second.
		/// </summary>
		public Jalvirix.Tex2D BackWakuTex;
		public Jalvirix.Tex2D BackTexture;
		/// <summary>
		/// Tint at alpha 50, drawn by Draw_First on the slot screens.
		/// </summary>
		public Jalvirix.Tex2D BackDarkTex;
		/// <summary>
		/// Slot whose details are currently loaded into the fields below, or -1 when the columns
		/// show dashes; Draw_Syousai rereads the save file only when the hovered slot differs from
		/// it.
		/// </summary>
		private int CurHyoujiDataNum = -1;
		/// <summary>
		/// 0 is white for normal text and 1 is yellow for entries from the latest play.
		/// </summary>
		private Jalvirix.TextDraw[] MainText;
		
		//---データのキャラ情報、スキル情報
		private int Data_PlayNum_ForData;
		/// <summary>
		/// Six per-play columns of display text, where "     -" marks an empty play.
		/// </summary>
		private string[] Data_Seiryoku;
		private string[] Data_GameLevel;
		private string[] Data_Scenario;
		/// <summary>
		/// Data_SkillName and Data_SkillGetTiming are filled side by side in LoadDataSyousai: skill
		/// text and the play index it was obtained in.
		/// </summary>
		private System.Collections.Generic.List<string> Data_SkillName;
		private System.Collections.Generic.List<string> Data_SkillCaption;
		private System.Collections.Generic.List<int>Data_SkillGetTiming;
		/// <summary>
		/// Last slot the cursor was on; when the cursor is off all rows, that slot's restart flag
		/// still decides the highlight.
		/// </summary>
		private int beforeselectdatanum;
		//--------------------------
		public SaveDataInterface() {
			BackWakuTex = new Jalvirix.Tex2D(1, "data/tex/DataInformationBack.png", 1024, 1024, 0, 0, 1024, 1024);
			BackWakuTex.SetTexUV(0, 0, 0, 1024, 1024);
			BackTexture = new Jalvirix.Tex2D(1, "data/tex/DataInformation.png", 1024, 1024, 0, 0, 1024, 1024);
			BackTexture.SetTexUV(0, 0, 0, 1024, 1024);
			BackDarkTex = new Jalvirix.Tex2D(0, 1, 0, 0, 1024, 1024);
			BackDarkTex.SetTexUV(0, 0, 0, 4, 4);
			BackDarkTex.ChangeAlpha(50);
			//----データ情報初期化----
			Data_Seiryoku = new string[6];
			Data_GameLevel = new string[6];
			Data_Scenario = new string[6];
			Data_SkillName = new System.Collections.Generic.List<string>();
			Data_SkillCaption = new System.Collections.Generic.List<string>();
			Data_SkillGetTiming = new System.Collections.Generic.List<int>();
			for(int i=0; i<6; i++) {
				Data_Seiryoku[i] = "     -";
				Data_GameLevel[i] = "     -";
				Data_Scenario[i] = "     -";
			}
			//氏族名などの初期化
			MainText = new Jalvirix.TextDraw[2];
			MainText[0] = new Jalvirix.TextDraw(false, 13, System.Drawing.Color.White, 0, 0, 100, false);
			MainText[1] = new Jalvirix.TextDraw(false, 13, System.Drawing.Color.Yellow, 0, 0, 100, false);
		}
		//----------------------------
		//表示、制御
		//----------------------------
		public void Draw_First() {
			// Draws the tint only on the LOAD, SAVE and DELETE screens; Main_1 calls this only
			// while IsInit is set.
			DSELECT F_mode = (DSELECT)CL8MC.GetCurSMode();
			if(F_mode==DSELECT.DELETE || F_mode==DSELECT.LOAD || F_mode==DSELECT.SAVE) {
				BackDarkTex.Draw();
			}
		}
		public void Draw_Second() {
			DSELECT F_mode = (DSELECT)CL8MC.GetCurSMode();
			if(F_mode==DSELECT.DELETE || F_mode==DSELECT.LOAD || F_mode==DSELECT.SAVE) {
				// Panel origin; the contents texture is offset by (10,30) from it, and
				// Draw_Syousai lays out its text from the same point.
				int BackGX = 145;
				int BackGY = 5;
				BackWakuTex.ChangePosition(BackGX, BackGY);
				BackWakuTex.Draw();
				BackTexture.ChangePosition(BackGX+10, BackGY+30);
				BackTexture.Draw();
				Draw_Syousai(SaveLoad.CurCursoledDataNum, BackGX, BackGY);
			}
		}
		public void Draw_Syousai(int datanum, int x, int y) {
			bool F_PolishColor = true;
			//-------カーソルを変えた時に氏族名などを読む関数
			if(datanum!=-1 && datanum!=CurHyoujiDataNum) {
				LoadDataSyousai(datanum);
			}else if(datanum==-1 && CurHyoujiDataNum != -1) {
				//データが無いサーチにある時
				CurHyoujiDataNum = -1;
				for(int i=0; i<6; i++) {
					Data_Seiryoku[i] = "     -";
					Data_GameLevel[i] = "     -";
					Data_Scenario[i] = "     -";
				}
			}else if(datanum != CurHyoujiDataNum) {
				LoadDataSyousai(datanum);
			}
			//データがあり、かつ難易度変更で選んだデータではない時
			//上記のcurhyoujidatanumはデータがない時は-1
			//前のシーンから引き継いだ時は0なので気を付け
			if(datanum!=-1) {
				beforeselectdatanum = datanum;
				if(SaveLoad.IsRestart[datanum]) {
					F_PolishColor = false;
				}
			}else if(SaveLoad.IsRestart[beforeselectdatanum]) {
					F_PolishColor = false;
			}
			
			//氏族名など
			for(int i=0; i<5; i++) {
				int CurColorType = 0;
				if(Data_PlayNum_ForData-1==i) {
					if(F_PolishColor) {
						CurColorType = 1;
					//選択したデータは別色
					}
				}
				
				MainText[CurColorType].ChangePosition(x+90+i*103, y+90);
				MainText[CurColorType].SetMessage(Data_GameLevel[i], false);
				MainText[CurColorType].Draw();
				MainText[CurColorType].ChangePosition(x+90+i*103, y+90+23);
				MainText[CurColorType].SetMessage(Data_Scenario[i], false);
				MainText[CurColorType].Draw();
				MainText[CurColorType].ChangePosition(x+90+i*103, y+90+46);
				MainText[CurColorType].SetMessage(Data_Seiryoku[i], false);
				MainText[CurColorType].Draw();
			}
			//スキル名
			for(int i=0; i<Data_SkillName.Count; i++) {
				int MToR = i%3;
				int HToL = i/3;
				int ThisMessageX = x+MToR*189+28;
				int ThisMessageY = y+HToL*20+229;
				int CurColorType = 0;
				if(Data_SkillGetTiming[i]==Data_PlayNum_ForData-1) {
					if(F_PolishColor) {
						CurColorType = 1;
					}
				}
				MainText[CurColorType].ChangePosition(ThisMessageX, ThisMessageY);
				MainText[CurColorType].SetMessage(Data_SkillName[i], false);
				MainText[CurColorType].Draw();
			}
			
			
		}
		private void LoadSkillData() {
			
		}
		//---------------------------
		//データ情報読み込み
		//---------------------------
		private void LoadDataSyousai(int num) {
			// Resets the play count and caches num before reading save/{num}.sav from the AllData
			// section. The file holds one value read and discarded, six faction ids, six levels
			// and six scenario counts (-1 meaning an empty play), then the two skill sections.
			Data_PlayNum_ForData = 0;
			CurHyoujiDataNum = num;
			//拠点等の読み込み
			Jalvirix.JalvirixSR Save = new Jalvirix.JalvirixSR("save/"+num+".sav", false);
			Save.Skip("AllData");
			Save.Read(-1);
			int DataInt = -1;
			//元所属拠点取得
			for(int i=0; i<6; i++) {
				DataInt = Save.ReadInt(-1);
				if(DataInt==-1) {
					Data_Seiryoku[i] = "     -";
				}else {
					Data_PlayNum_ForData++;
					string SeiryokuName = MD.GetString(DDT.SEIRYOKU,DataInt,(int)DSEIRYOKU.SYOURYAKU_NAME);
					// Right-aligns the faction's short name to six characters by prefixing spaces;
					// a 3-character name gets 3.
					switch (SeiryokuName.Length) {
						case 2:
							SeiryokuName = "    "+SeiryokuName;
							break;
						case 3:
							SeiryokuName = "   "+SeiryokuName;
							break;
						case 4:
							SeiryokuName = "  "+SeiryokuName;
							break;
						case 5:
							SeiryokuName = " "+SeiryokuName;
							break;
						case 6:
							break;
						default:
							System.Windows.Forms.MessageBox.Show("文字数が未実装です");
							break;
					}
					Data_Seiryoku[i] = SeiryokuName;
				}
			}
			//---------------------------
			//ゲーム難易度取得
			//---------------------------
			int[] Data_NanidoNum = new int[6];
			for(int i=0; i<6; i++) {
				DataInt = Save.ReadInt(-1);
				Data_NanidoNum[i] = DataInt;
				if(DataInt==-1) {
					Data_GameLevel[i] = "     -";
				}else {
					switch (DataInt) {
						case 0:
							Data_GameLevel[i] = "   易しい";
							break;
						case 1:
							Data_GameLevel[i] = "   ふつう";
							break;
						case 2:
							Data_GameLevel[i] = "   難しい";
							break;
						default:
							System.Windows.Forms.MessageBox.Show("実装されていない難易度です");
							break;
					}
				}
			}
			//---------------------------
			//シナリオ数取得
			//---------------------------
			for(int i=0; i<6; i++) {
				DataInt = Save.ReadInt(-1);
				if(DataInt==-1) {
					Data_Scenario[i] = "     -";
				}else {
					// Shown 1-based: a stored 0 prints as 1.
					Data_Scenario[i] = "     "+(DataInt+1);
				}
			}
			//---------------------------
			//スキル情報取得
			//---------------------------
			string[] TestSplitData;					//テスト用分割ストリング
			
			// The lists are cleared here, and then both skill sections are appended to them.
			int DataNum = Save.ReadInt(-1);			//お供スキル数取得
			Data_SkillName.Clear();
			Data_SkillCaption.Clear();
			Data_SkillGetTiming.Clear();
			// Each companion line is "skill,play". The text joins column 2 of table 6 with column
			// 3 plus that play's level; for example, a skill from a play at level 2 uses column 5.
			for(int i=0; i<DataNum; i++) {
				//---お供スキルは名前、説明と入手エピソードを読み込み
				Save.Read(-1, ',');
				TestSplitData = Save.SplitData;		//入手スキル番号,入手エピソード
				int OmoNum = int.Parse(TestSplitData[0]);
				Data_SkillGetTiming.Add(int.Parse(TestSplitData[1]));
				Data_SkillName.Add((string)GAMEDATA.DATA[6][OmoNum,2]+(string)GAMEDATA.DATA[6][OmoNum,3+Data_NanidoNum[Data_SkillGetTiming[i]]]);
			}
			
			int TownSkillNum = Save.ReadInt(-1);	//町スキル数取得
			//----町スキルは入手した町と入手エピソードを読み込み
			for(int i=0; i<TownSkillNum; i++) {
				Save.Read(-1, ',');
				TestSplitData = Save.SplitData;		//入手した町番号,入手エピソード
				int TownNum = int.Parse(TestSplitData[0]);
				Data_SkillGetTiming.Add(int.Parse(TestSplitData[1]));
				switch (TownNum) {
					case 0:
						Data_SkillName.Add("侍&魔剣士:初期雇用可");
						break;
					
					case 1:
						Data_SkillName.Add("屯田兵:初期雇用可");
						break;
					
					case 2:
						Data_SkillName.Add("開拓民&砲兵:初期雇用可");
						break;
						
					case 3:
						Data_SkillName.Add("狙撃手:初期雇用可");
						break;
						
					case 4:
						Data_SkillName.Add("弓使い&狩人:初期雇用可");
						break;
						
					case 5:
						Data_SkillName.Add("僧兵&重装兵:初期雇用可");
						break;
						
					case 6:
						Data_SkillName.Add("工作員:初期雇用可");
						break;
					
					case 7:
						Data_SkillName.Add("魔術師&幻術師:初期雇用可");
						break;
						
					case 8:
						Data_SkillName.Add("歩兵&援護兵:初期雇用可");
						break;
						
					case 9:
						Data_SkillName.Add("魔女&補給部隊:初期雇用可");
						break;
						
					case 10:
						Data_SkillName.Add("忍者&魔工匠:初期雇用可");
						break;
						
					default:
						System.Windows.Forms.MessageBox.Show("実装されていない町番号です");
						break;
				}
			}
			//書き込み分は暗色
			for(int i=DataNum+TownSkillNum; i<30; i++) {
				Data_SkillName.Add("           -");
				Data_SkillGetTiming.Add(-1);
			}
			// Closes the reader once all sections are read.
			Save.End();
		}
		#region IDisposable メンバ
		
		public void Dispose() {
		}
		
		#endregion
		public void End() {
			// Releases the three textures and both text pens, then calls Dispose.
			if(BackTexture != null)		BackTexture.End();
			if(BackWakuTex != null)		BackWakuTex.End();
			if(BackDarkTex != null)		BackDarkTex.End();
			if(MainText != null) {
				for(int i=0; i<MainText.Length; i++) {
					MainText[i].End();
				}
			}
			this.Dispose();
		}
	}
}
