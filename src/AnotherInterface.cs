/*
 * Draws the game-start screens and the in-game turn banners, and drives scenario selection. The
 * constructor lays out all textures, texts and buttons once. Draw runs each frame, branches on the
 * main mode and sub mode read from CL8MC, and calls SenarioSelectButtonFunc for each of the five
 * scenario buttons. Those calls record the hovered button in CurCursoledSenarioNum, which Draw
 * reads to colour the names and, one frame later, to choose the description panel. A click queues
 * a scenario change that SenarioSelectButtonFunc completes over later frames through a fade and a
 * load timer.
 */
using System;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	public class AnotherInterface: IDisposable
	{
		private Tex2D			ChoiseSeiryokuBackTex;
		private Tex2D			IsOKChoiseSeiryokuBackTex;
		private Tex2D			SeiryokuUnitMarkBackTex;
		private Tex2D			UnitMarkTex;
		private Tex2D			UnitMarkWakuTex;
		private Tex2D			ScenarioBackTex;
		private Tex2D			ScenarioBackTex2;
		private TextDraw		EnemySeiryokuNameText;
		private TextDraw		EnemySeiryokuNameText2;
		private Tex2D			YourTurnMessageWaku;
		private JalvirixButton[]	ChoiseUnitFinalButton;
		private Tex2D			EnemySeiryokuNameBackTex;
		private JalvirixButton[]	ScenarioChoiseButton;
		private TextDraw[]		ScenarioNameText;
		private TextDraw		MainMessageText;
		/// <summary>
		/// Index of the scenario button under the cursor, or -1 for none; Draw resets it to -1 each
		/// frame and SenarioSelectButtonFunc sets it again while a button is hovered, pressed or
		/// clicked.
		/// </summary>
		private int				CurCursoledSenarioNum = -1;
		
		public AnotherInterface()
		{
			MainMessageText = new TextDraw( false,
											14,
											Color.White,
											100,
											395,
											100,
											false );
			EnemySeiryokuNameBackTex = new Tex2D( 0,
												  1,
												  0,
												  84,
												  256,
												  32 );
			EnemySeiryokuNameBackTex.SetTexUV( 0, 626, 868, 256, 32 );
			EnemySeiryokuNameBackTex.ChangeAlpha( 200 );
			
			SeiryokuUnitMarkBackTex = new Tex2D( 4,
												 1,
												 6,
												 191,
												 512,
												 128 );
			SeiryokuUnitMarkBackTex.SetTexUV( 0, 0, 191, 512, 128 );
			
			EnemySeiryokuNameText = new TextDraw( false,
												  14,
												  Color.White,
												  425,
												  453,
												  500,
												  false );
			
			YourTurnMessageWaku = new Tex2D( 2,
											 1,
											 220,
											 220,
											 256,
											 64 );
			YourTurnMessageWaku.SetTexUV( 0, 0, 135, 256, 64 );
			YourTurnMessageWaku.ChangeAlpha( 200 );
			
			ChoiseSeiryokuBackTex = new Tex2D( 0,
											   1,
											   5,
											   5,
											   512,
											   64 );
			ChoiseSeiryokuBackTex.SetTexUV( 0, 256, 512, 512, 64 );
			
			ScenarioBackTex = new Tex2D( 2,
										 1,
										 5,
										 5,
										 512,
										 128 );
			ScenarioBackTex.SetTexUV( 0, 202, 740, 512, 128 );
			ScenarioBackTex2 = new Tex2D( 2,
										  1,
										  5,
										  133,
										  512,
										  64 );
			ScenarioBackTex2.SetTexUV( 0, 202, 868, 512, 64 );
			
			IsOKChoiseSeiryokuBackTex = new Tex2D( 0,
												   1,
												   5,
												   5,
												   512,
												   256 );
			IsOKChoiseSeiryokuBackTex.SetTexUV( 0, 256, 576, 512, 256 );
			
			ChoiseUnitFinalButton = new JalvirixButton[2];
			{
				for( int i = 0; i < 2; i++ ) {
					// Two buttons side by side at x = 74 and 74 + 145 = 219; in Draw index 0
					// confirms the choice and index 1 cancels it.
					ChoiseUnitFinalButton[i] = new JalvirixButton( 0,
															   74 + ( 71 + 3 + 71 ) * i,
															   308,
															   128,
															   32,
															   122,
															   28,
															   CL7M.ButtonClickSound );
					ChoiseUnitFinalButton[i].SetTexUV( JalvirixButton.ButtonStatus.NORMAL, 0, 384 );
					ChoiseUnitFinalButton[i].SetTexUV( JalvirixButton.ButtonStatus.ON, 128, 384 );
					ChoiseUnitFinalButton[i].SetTexUV( JalvirixButton.ButtonStatus.DOWN, 128, 384 );
					ChoiseUnitFinalButton[i].SetTexUV( JalvirixButton.ButtonStatus.CLICK, 128, 384 );
				}
			}
			// シナリオ選択
			{
				// Five buttons stacked 26 px apart from y = 5 (5, 31, 57, 83, 109), one per
				// scenario; NOUSE_0 marks a locked scenario and SELECTED the chosen one.
				ScenarioChoiseButton = new JalvirixButton[5];
				for( int i = 0; i < 5; i++ ) {
					ScenarioChoiseButton[i] = new JalvirixButton( 2,
															  810,
															  5 + i * 26,
															  256,
															  32,
															  174,
															  25,
															  CL7M.ButtonClickSound );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.NORMAL, 198, 448 );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.ON, 198, 480 );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.DOWN, 198, 480 );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.CLICK, 198, 480 );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.NOUSE_0, 198, 512 );
					ScenarioChoiseButton[i].SetTexUV( JalvirixButton.ButtonStatus.SELECTED, 198, 544 );
				}
				
				// Colour variants of the same 12 pt text; Draw uses index 0 for a plain name and
				// index 1 for the chosen or hovered one.
				ScenarioNameText = new TextDraw[ 3 ];
				ScenarioNameText[0] = new TextDraw( false,
													12,
													Color.White,
													0,
													0,
													100,
													false );
				ScenarioNameText[1] = new TextDraw( false,
													12,
													Color.Black,
													0,
													0,
													100,
													false );
				ScenarioNameText[2] = new TextDraw( false,
													12,
													Color.DarkGray,
													0,
													0,
													100,
													false );
			}
			
			// One UV frame per unit type, from a grid of 32 cells per row starting at v = 960, so
			// type 37 is column 5, row 1, with UV origin (160, 992).
			UnitMarkTex = new Tex2D( 2, MD.GetDataNum( DDT.UNIT ), 0f, 0f, 32, 32 );
			for( int i = 0; i < MD.GetDataNum( DDT.UNIT ); i++ ) {
				int a  = i % 32;
				int b  = i / 32;
				UnitMarkTex.SetTexUV( i, 32 * a, 960 + 32 * b, 32, 32 );
			}
			// Only frames 0 and 1 get UVs: Draw puts frame 0 under every unit icon and frame 1 on
			// slots whose UnitLevel_CardList is not 0.
			UnitMarkWakuTex = new Tex2D( 2, 8, 0f, 0f, 32, 32 );
			UnitMarkWakuTex.SetTexUV( 0, 0, 0, 32, 32 );
			UnitMarkWakuTex.SetTexUV( 1, 64, 0, 32, 32 );
		}
		
		/// <summary>
		/// Releases every texture, text and button the constructor created, then calls Dispose.
		/// </summary>
		public void End()
		{
			if( ChoiseSeiryokuBackTex != null ) {
				ChoiseSeiryokuBackTex.End();
			}
			if( ScenarioBackTex != null ) {
				ScenarioBackTex.End();
			}
			if( ScenarioBackTex2 != null ) {
				ScenarioBackTex2.End();
			}
			if( IsOKChoiseSeiryokuBackTex != null ) {
				IsOKChoiseSeiryokuBackTex.End();
			}
			if( SeiryokuUnitMarkBackTex != null ) {
				SeiryokuUnitMarkBackTex.End();
			}
			EnemySeiryokuNameText.End();
			if( YourTurnMessageWaku != null ) {
				YourTurnMessageWaku.End();
			}
			if( EnemySeiryokuNameBackTex != null ) {
				EnemySeiryokuNameBackTex.End();
			}
			if( ChoiseUnitFinalButton != null ) {
				for( int i = 0; i < 2; i++ ) {
					ChoiseUnitFinalButton[i].End();
				}
			}
			{
				for( int i = 0; i < ScenarioChoiseButton.Length; i++ ) {
					ScenarioChoiseButton[i].End();
				}
				for( int i = 0; i < ScenarioNameText.Length; i++ ) {
					ScenarioNameText[i].End();
				}
			}
			if( MainMessageText != null ) {
				MainMessageText.End();
			}
			if( UnitMarkTex != null ) {
				UnitMarkTex.End();
			}
			if( UnitMarkWakuTex != null ){
				UnitMarkWakuTex.End();
			}
			Dispose();
		}
		
		public void Draw()
		{
			MAINMODE curmain = CL8MC.GetCurMMode();
			
			// The saved value is last frame's hover and drives the description panel, while the
			// name colours below use the value set by this frame's button calls.
			int Oldselectsenario = CurCursoledSenarioNum;
			CurCursoledSenarioNum = -1;
			{
				if( curmain == MAINMODE.GAMESTART ) {
					DGAMESTART cursmode = ( DGAMESTART )CL8MC.GetCurSMode();
					// ゲームスタート
					if( cursmode == DGAMESTART.CHOISE ) {
						// 拠点クリックでどの勢力をえらぶかきめる
						if( CL8G.ScenarioNum == -1 ) {
							// With no scenario chosen yet, scenario 0 becomes the default, both as
							// the button state and through ChangeScenario.
							ScenarioChoiseButton[0].SetButtonStatus( JalvirixButton.ButtonStatus.SELECTED );
							CL8G.ScenarioNum = 0;
							CL8Func.ChangeScenario( 0 );
						}
						// シナリオ名
						int a = 0;
						ScenarioNameText[ a ].ChangePosition( 820, 13 );
						ScenarioNameText[ a ].SetMessage( "S1:リーゼル王国の崩壊", false );
						ScenarioNameText[ a ].Draw();
						// These calls must come before the name loop, because they are what sets
						// CurCursoledSenarioNum for this frame.
						for( int i = 0; i < 5; i++ ) {
							SenarioSelectButtonFunc( i );
						}
						string[] rd2 = new string[]{
							"S1:リーゼル王国の崩壊",
							"S2:ウェルミス通達",
							"S3:中央議会の東部侵攻",
							"S4:南部戦線との対決",
							"S5:ほしぞらのマホウ",
						};
						// Names sit 8 px below each button top (y = 13 + 26 * i); scenario 0
						// always shows its name, the others only when ScenarioOK for the current
						// save slot is not -1.
						for( int i = 0; i < 5; i++ ) {
							a = 0;
							if( CL8G.ScenarioNum == i ) {
								a = 1;
							}
							else {
								if( CurCursoledSenarioNum == i ) {
									a = 1;
								}
							}
							if( i == 0 || SaveLoad.ScenarioOK[ SaveLoad.CurSelectedDataNum ] != -1 ) {
								ScenarioNameText[ a ].SetMessage( rd2[i], false );
								
							}
							else {
								ScenarioNameText[ a ].SetMessage( "？？？？？？？？？？？？", false );
							}
							ScenarioNameText[ a ].ChangePosition( 820, 13 + 26 * i );
							ScenarioNameText[ a ].Draw();
						}
						// シナリオ決定
						if( Oldselectsenario == -1 ) {
							ChoiseSeiryokuBackTex.Draw();
							EnemySeiryokuNameText.ChangePosition( 10, 12 );
							EnemySeiryokuNameText.SetMessage( "シナリオおよび勢力を選択して下さい。\n(勢力選択は、マップ上の拠点を左クリック)", false );
							EnemySeiryokuNameText.Draw();
						}
						else {
							// The title panel appears only for an unlocked scenario; for a locked
							// one the switch below leaves rd3 empty, so an empty description is
							// drawn.
							if( Oldselectsenario == 0 || SaveLoad.ScenarioOK[ SaveLoad.CurSelectedDataNum ] != -1 ) {
								ScenarioBackTex.Draw();
								ScenarioBackTex2.Draw();
								string rd = "";
								switch( Oldselectsenario ) {
									case 0:
										rd = " シナリオ1: リーゼル王国の崩壊 ";
										break;
									
									case 1:
										rd = " シナリオ2: ウェルミス通達 ";
										break;
									
									case 2:
										rd = " シナリオ3: 中央議会の東部侵攻 ";
										break;
									
									case 3:
										rd = " シナリオ4: 南部戦線との対決 ";
										break;
									
									case 4:
										rd = " シナリオ5: ほしぞらのマホウ";
										break;
									
									default:
										break;
								}
								MainMessageText.ChangePosition( 25, 19 );
								
								MainMessageText.SetMessage( rd, false );
								MainMessageText.Draw();
							}
							
							string rd3 = "";
							switch( Oldselectsenario ) {
								case 0:
									rd3 = "永らく平和が続いたリーゼル諸島に戦火の火蓋が切られる。\n各地の勢力たちは、これまで島内を支配してきた\nリーゼル王国の衰退に乗じて、次々と独立していった。";
									rd3 += "\n一方、王族たちはこの流れに対処しきれず、辛うじて\n首都ドヴェイスを脱出。かれらは島内南部に拠点を移し、\nベリュマール王国と国号を変え、再統一を目指す。";
									break;
								
								case 1:
									if( SaveLoad.ScenarioOK[  SaveLoad.CurSelectedDataNum ] != -1 ) {
										rd3 = "島内南部での地盤固めを終えたベリュマール王国は、\n宿敵である中央議会からの首都ドヴェイス奪取を目論む。\nそのために各地の勢力に「ウェルミス通達」を送る事で、\n中央議会包囲網の形成に成功する。";
										rd3 += "\n対する中央議会は、先のゲル同盟からの痛い敗北から\n立ち直りつつあった。\n中央議会と包囲網勢力の衝突は、目前にまで迫っていた。";
									}
									break;
								
								case 2:
									if( SaveLoad.ScenarioOK[  SaveLoad.CurSelectedDataNum ] != -1 ) {
										rd3 = "包囲網勢力からの激しい侵攻に耐え切った中央議会は、\nついに反撃に転ずる。その初手として、まずは西部の\n反中央議会派を討伐する。\n";
										rd3 += "足並みの揃わない包囲網勢力は救援に失敗し、中央議会の\n勢力拡大を許してしまう。\n勢いに乗った中央議会が次に狙うのは、先の包囲網との\n戦いで奪われた\n「ドヴェイス東部」の攻略であった。";
									}
									break;
								
								case 3:
									if( SaveLoad.ScenarioOK[  SaveLoad.CurSelectedDataNum ] != -1 ) {
										rd3 = "包囲網東部戦線との戦いに勝利した中央議会は、\n勢いに乗って包囲網主要勢力のひとつであるリムル宗派を\n攻撃する。包囲網派も必死に抵抗したが敵わず、最終的に\nリムル宗派は中央議会に投降する。\n";
										rd3 += "さらに勢いづいた中央議会は、遂にベリュマール王国との\n直接対決に挑む。";
									}
									break;
								
								case 4:
									if( SaveLoad.ScenarioOK[  SaveLoad.CurSelectedDataNum ] != -1 ) {
										rd3 = "中央議会戦争の時代から1000年後の世界。世界は黒い霧に\n包まれ、人間達は滅亡の危機に瀕していた。\n\u3000残された人々は首都ドヴェイスに集結して抗戦するも、\n深刻な戦力不足に絶望を感じずにいられなかった。";
									}
									break;
							}
							MainMessageText.ChangePosition( 12, 48 );
							
							MainMessageText.SetMessage( rd3, false );
							MainMessageText.Draw();
						}
					}
					// 勢力決定
					else {
						IsOKChoiseSeiryokuBackTex.Draw();
						SeiryokuUnitMarkBackTex.Draw();
						// Two rows of 12 slots from the player's C_Data: slot 12 * i + j is drawn
						// at (28 + 30 * j, 223 + 39 * i), so slot 13 lands at (58, 262); UNIT_NO
						// slots are skipped.
						for( int i = 0; i < 2; i ++ ) {
							for( int j = 0; j < 12; j ++ ) {
								if( GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ 12 * i + j ].Type != ConstParam.UNIT_NO ) {
									UnitMarkTex.ChangeUseVertexNum( GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ 12 * i + j ].Type );
									UnitMarkTex.ChangePosition( 28 + 30 * j, 223 + 39 * i );
									UnitMarkTex.Draw();
									UnitMarkWakuTex.ChangePosition( 28 + 30 * j, 223 + 39 * i );
									UnitMarkWakuTex.ChangeUseVertexNum( 0 );
									UnitMarkWakuTex.Draw();
								}
							}
						}
						// The extra border comes in a second pass because 32 px icons on a 30 px
						// stride overlap by 2 px, and a later icon would otherwise paint over it.
						for( int i = 0; i < 2; i ++ ) {
							for( int j = 0; j < 12; j ++ ) {
								if( GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ 12 * i + j ].Type != ConstParam.UNIT_NO &&
								    GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ 12 * i + j ].UnitLevel_CardList != 0 ) {
									UnitMarkWakuTex.ChangePosition( 28 + 30 * j, 223 + 39 * i );
									UnitMarkWakuTex.ChangeUseVertexNum( 1 );
									UnitMarkWakuTex.Draw();
								}
							}
						}
						// Confirm: adds the skill bonus to Gijyutu, and each card still at
						// UnitLevel_CardList 0 whose type is flagged in Skill_UnitInitKoyou gets
						// level 1 and a full CARDTIME_MAX timer.
						if( ChoiseUnitFinalButton[0].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK ) {
							GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].Gijyutu += GAMEDATA.Skill_Syoki_Gijyutu_Up;
							for( int i = 0; i < GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data.Length; i++ ) {
								if( GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ i ].UnitLevel_CardList == 0 ) {
									if( GAMEDATA.Skill_UnitInitKoyou[ GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ i ].Type ] ) {
										GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ i ].LevelSet( 1, true, true, true );
										GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].C_Data[ i ].Time = ConstParam.CARDTIME_MAX;
									}
								}
							}
							// In scenario 4, points held by DOKURITU_SEIRYOKU pass to the side one
							// index lower, with both PointNum lists and Syozoku updated together.
							if( CL8G.ScenarioNum == 4 ) {
								for( int i = 0; i < ConstParam.POINTNUM; i ++ ) {
									if( GAMEDATA.P_Data[ i ].Syozoku == ConstParam.DOKURITU_SEIRYOKU ) {
										GAMEDATA.S_Data[ ConstParam.DOKURITU_SEIRYOKU ].PointNum.Remove( i );
										GAMEDATA.S_Data[ ConstParam.DOKURITU_SEIRYOKU - 1 ].PointNum.Add( i );
										GAMEDATA.P_Data[ i ].Syozoku = ConstParam.DOKURITU_SEIRYOKU - 1;
									}
								}
							}
							// Sub mode 1 of MAIN_MY is what the banner code below shows as the
							// game-start message.
							CL8MC.SetNextMode( MAINMODE.MAIN_MY, 1 );
							CL8G.E_Data.CurSeiryoku = CL8G.PlayerSyozoku;
							CL8G.CurSelectPoint1 = -1;
							CL8G.CurSelectPoint2 = -1;
						}
						if( ChoiseUnitFinalButton[1].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK ) {
							CL8MC.SetNextMode( MAINMODE.GAMESTART, 0 );
							CL8G.E_Data.CurSeiryoku = -1;
							CL8G.CurSelectPoint1 = -1;
							CL8G.CurSelectPoint2 = -1;
						}
					}
				}
				else {
					// The acting side's name is shown except for the last side index and the
					// player's own side.
					if( curmain == MAINMODE.MAIN_ENEMY ) {
						if( CL8G.E_Data.CurSeiryoku != ConstParam.SEIRYOKUNUM - 1 &&
						    CL8G.E_Data.CurSeiryoku != CL8G.PlayerSyozoku ) {
							EnemySeiryokuNameText.ChangePosition( 740, 2 );
							EnemySeiryokuNameText.SetMessage( MD.GetName( DDT.SEIRYOKU, CL8G.E_Data.CurSeiryoku ), false );
							EnemySeiryokuNameText.Draw();
						}
					}
					else {
						if( CL8G.EnemyCardDraw != -1 ) {
							EnemySeiryokuNameBackTex.Draw();
							EnemySeiryokuNameText.ChangePosition( 10, 90 );
							EnemySeiryokuNameText.SetMessage( MD.GetName( DDT.SEIRYOKU, CL8G.EnemyCardDraw ), false );
							EnemySeiryokuNameText.Draw();
						}
					}
					// Sub mode 1 of MAIN_MY is the start banner; sub mode 1 in any other mode is
					// handled below as the end of the game.
					if( CL8MC.GetCurMMode() == MAINMODE.MAIN_MY && CL8MC.GetCurSMode() == 1 ) {

						YourTurnMessageWaku.Draw();
						EnemySeiryokuNameText.ChangePosition( 228, 228 );
						EnemySeiryokuNameText.SetMessage( "それではゲームスタートです！", false );
						EnemySeiryokuNameText.Draw();
					}
					else {
						// Past 0.25 s on E_Data.Timer the turn or victory banner shows; clearing
						// IsPlayTurnSound makes the turn sound play on one frame only.
						if( CL8G.E_Data.Timer > 0.25f &&
						    CL8MC.GetCurSMode() != 1 ) {
							if( CL8G.IsEnding == -1 ) {
								if( !CL8G.E_Data.IsPlayerTurnEndWait ) {
									if( CL8G.E_Data.IsPlayTurnSound ) {
										CL7M.NextTurnSound.Play();
										CL8G.E_Data.IsPlayTurnSound = false;
									}
									
									YourTurnMessageWaku.Draw();
									EnemySeiryokuNameText.ChangePosition( 228, 228 );
									EnemySeiryokuNameText.SetMessage( "あなたのターンです。", false );
									EnemySeiryokuNameText.Draw();
								}
							}
							else {
								if( CL8G.E_Data.IsPlayTurnSound ) {
									CL7M.NextTurnSound.Play();
									CL8G.E_Data.IsPlayTurnSound = false;
								}
								YourTurnMessageWaku.Draw();
								EnemySeiryokuNameText.ChangePosition( 228, 228 );
								EnemySeiryokuNameText.SetMessage( "あなたの勢力は目標数の\n拠点占拠を達成しました！", false );
								EnemySeiryokuNameText.Draw();
							}
						}
						else {
							// Result chosen in order: no points left is defeat, IsEnding not -1 is
							// victory, otherwise the turn limit ran out.
							if( CL8MC.GetCurSMode() == 1 ) {
								YourTurnMessageWaku.Draw();
								EnemySeiryokuNameText.ChangePosition( 228, 228 );
								if( GAMEDATA.S_Data[ CL8G.PlayerSyozoku ].PointNum.Count == 0 ) {
									EnemySeiryokuNameText.SetMessage( "あなたの勢力は全拠点を\n失ってしまいました…", false );
								}
								else {
									if( CL8G.IsEnding != -1 ) {
										if( CL8G.E_Data.IsPlayTurnSound ) {
											CL7M.NextTurnSound.Play();
											CL8G.E_Data.IsPlayTurnSound = false;
										}
										YourTurnMessageWaku.Draw();
										EnemySeiryokuNameText.ChangePosition( 228, 228 );
										EnemySeiryokuNameText.SetMessage( "あなたの勢力は目標数の\n拠点占拠を達成しました！", false );
										EnemySeiryokuNameText.Draw();
									}
									else {
										EnemySeiryokuNameText.SetMessage( "制限ターン内に、目標数の\n拠点を占拠できませんでした。", false );
									}
								}
								EnemySeiryokuNameText.Draw();
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Handles one button per call: sets its look from the lock state, advances the shared
		/// scenario-change sequence, then draws it and reads its status. A click queues
		/// NumScenario_Next and starts a fade; at fade status 3 the map is rebuilt if needed and
		/// TimerForDataLoad starts at 0; at 3.5 the new scenario is applied and the reverse fade
		/// starts.
		/// </summary>
		public void SenarioSelectButtonFunc( int button_num )
		{
			if( button_num == 0 || SaveLoad.ScenarioOK[ SaveLoad.CurSelectedDataNum ] != -1 ) {
				ScenarioChoiseButton[ button_num ].SetButtonStatus( JalvirixButton.ButtonStatus.NORMAL );
			}
			else {
				ScenarioChoiseButton[ button_num ].SetButtonStatus( JalvirixButton.ButtonStatus.NOUSE_0 );
			}
			
			// A TimerForDataLoad of -1 means no load is running.
			if( CL7G.MapController.TimerForDataLoad != -1f ) {
				CL7G.MapController.TimerForDataLoad += GV.P_System.GetDeltaTime( false );
				if( CL7G.MapController.TimerForDataLoad >= 3.5f ) {
					CL7G.MapController.TimerForDataLoad = -1f;
					CL8G.ScenarioNum = CL8G.NumScenario_Next;
					CL8G.NumScenario_Next = -1;
					CL8Func.ChangeScenario( CL8G.ScenarioNum );
					GV.P_Graphic.SetFadeOutIn( -1, 1 );
				}
			}
			else{
				if( GV.P_Graphic.GetFadeOutInStatus() == 3 ){
					// The Map is rebuilt only when switching between scenario 4 and the others;
					// the check compares the old ScenarioNum with NumScenario_Next, so it must run
					// before ScenarioNum is overwritten.
					if( CL8G.ScenarioNum == 4 && CL8G.NumScenario_Next != 4 ){
						CL7G.MapController.End();
						CL7G.MapController = new Map( false );
					}
					if( CL8G.ScenarioNum != 4 && CL8G.NumScenario_Next == 4 ){
						CL7G.MapController.End();
						CL7G.MapController = new Map( true );
					}
					CL7G.MapController.TimerForDataLoad = 0f;
				}
			}
			
			// ON, SELECTED_ON and DOWN only record the hover; CLICK also stores the scenario in
			// AllGame_Scenario, marks only this button SELECTED, starts the fade and queues
			// NumScenario_Next.
			switch( ScenarioChoiseButton[ button_num ].GetButtonStatusAndDraw() ) {
				case JalvirixButton.ButtonStatus.ON:
					CurCursoledSenarioNum = button_num;
					break;
				
				case JalvirixButton.ButtonStatus.SELECTED_ON:
					CurCursoledSenarioNum = button_num;
					break;
				
				case JalvirixButton.ButtonStatus.DOWN:
					CurCursoledSenarioNum = button_num;
					break;
				
				case JalvirixButton.ButtonStatus.CLICK:
					CurCursoledSenarioNum = button_num;
					GAMEDATA.AllGame_Scenario[ GAMEDATA.AllGame_NumPlay ] = button_num;
					for( int i = 0; i < ScenarioChoiseButton.Length; i ++ ) {
						if( i == button_num ) {
							ScenarioChoiseButton[i].SetButtonStatus( JalvirixButton.ButtonStatus.SELECTED );
							GV.P_Graphic.SetFadeOutIn( 0, 0 );
							CL8G.NumScenario_Next = button_num;
						}
						else {
							ScenarioChoiseButton[i].SetButtonStatus( JalvirixButton.ButtonStatus.NORMAL );
						}
					}
					break;
				
				default:
					break;
			}
		}
		
		#region IDisposable メンバ
		
		public void Dispose()
		{
		}
		#endregion
	}
}
