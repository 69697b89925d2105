/*
 * Runs the game's main screen as a task with two per-frame entry points. Main_0 draws the map and
 * interface and handles input while the player acts. EnemyTurn_1 draws the same scene and steps
 * through the ENEMY_TURN handlers, and each entry point hands control to the other, running it at
 * once, when the mode read from CL8MC changes. The handler chain keeps its step, current seiryoku,
 * timers and order list in CL8G.E_Data; each handler picks the next step through CurEnemyFuncNum
 * and either lets the dispatch loop go on in the same frame or clears IsFuncLoop to resume next
 * frame. The camera is the shared GV.GD.MoveData offset, moved by right-drag in player modes and
 * by scripted scrolls toward E_Data.MapMoveTarget during enemy steps.
 */
using Jalvirix;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RendaVia
{
    //Taskから継承
    public class Main : Task
    {
        //画像を1枚のみ使用する場合のコントローラ
        public JalvirixMap2D MapController2;

        /// <summary>
        /// Draws the points and their damage numbers each frame, and takes both the player-turn map
        /// input through GetInput(this) and the seiryoku-choice input at game start.
        /// </summary>
        private MapPoint PointController = null;

        /// <summary>
        /// Drawn with the current mode right after the map in both per-frame entry points.
        /// </summary>
        private MapPointInfo PointInfoController = null;

        /// <summary>
        /// Drawn after the interface windows and before EventController in Main_0, and after
        /// EventController in EnemyTurn_1.
        /// </summary>
        private Cursol_Orig CursolSystem = null;

        /// <summary>
        /// Main_0 draws it only when the capture setting is -1 and reads its input in Func_ML_MAIN,
        /// while EnemyTurn_1 draws it on every frame.
        /// </summary>
        public CardSystem CardController = null;

        /// <summary>
        /// Drawn right after CardController with the current mode, under the same capture-setting
        /// rule in Main_0 and always in EnemyTurn_1.
        /// </summary>
        public CustomModeSystem CustomModeController = null;

        /// <summary>
        /// Drawn every frame in both entry points and released in End.
        /// </summary>
        private EventSystem EventController = null;

        private CEdit.EventController EventController2 = null;

        /// <summary>
        /// Background strip that Text draws only while the player is in the UNIT_CUSTOM sub-mode.
        /// </summary>
        private Tex2D MainMessageBackTex;

        /// <summary>
        /// Each of these is reused for several labels in one frame: ChangePosition is called before
        /// each SetMessage and Draw, so one TextDraw can print at several places per frame.
        /// </summary>
        private TextDraw MainMessegeText, SeiryokuSetumeiText, TextBoxText, TextBoxText2;
        /// <summary>
        /// Pairs of the same size where index 0 is white and index 1 yellow; Text picks index 1 to
        /// highlight the remaining-turn or remaining-point count once it gets low.
        /// </summary>
        private TextDraw[] TextBoxText3, TextBoxText4;
        /// <summary>
        /// Counts time in MAIN_MY sub-mode 1 and is set back to 0 once it passes 1.3.
        /// </summary>
        private float OpeningMesTimer;
        /// <summary>
        /// Written only through SetEnemyTurnMessage.
        /// </summary>
        private string EnemyTurnMessage = "";


        ///////////////////敵ターンの処理（ENEMY_TURN列挙参照）
        public delegate void EnemyTurnFunc(int seiryoku, bool isfirst);
        //ジャンプテーブルで指定した個数だけ用意する
        EnemyTurnFunc[] E_Func;

        /////////////////////
        //コンストラクタ
        public Main()
        {
            //constparam初期化
            ConstParam.Init();

            // Main_0 sets FuncNumber to 1 before calling EnemyTurn_1, and EnemyTurn_1 sets it to 0
            // before calling Main_0, which matches the positions in this array, so the two entries
            // must keep this order.
            MainFunc = new taskMainFunc[2] { Main_0, EnemyTurn_1 };

            //文字列管理設定
            MainMessegeText = new TextDraw(false, 14, Color.White, 100, 395, 100, false);//メインの黒帯に書かれている文字・勢力自己紹介
            // TextForChoiseSeiryoku prints the seiryoku description and its initial GIJYUTU value
            // with this object.
            SeiryokuSetumeiText = new TextDraw(false, 14, Color.White, 100, 395, 33, false);//メインの黒帯に書かれている文字・勢力自己紹介
            // Text draws the frame's MainMessage and the player's seiryoku name with this object.
            TextBoxText = new TextDraw(false, 14, Color.White, 70, 440, 26, false);//メインの黒帯に書かれている文字・ 勢力名とか
            // Text prints the player's Gijyutu value, rounded down to one decimal, with this
            // object.
            TextBoxText2 = new TextDraw(false, 14, Color.White, 70, 440, 26, false);//メインの黒帯に書かれている文字・技術値
            // Size-20 pair for the remaining-turn counter in the header.
            TextBoxText3 = new TextDraw[2];
            TextBoxText3[0] = new TextDraw(false, 20, Color.White, 70, 440, 26, false);//メインの黒帯に書かれている文字・ 勢力名とか
            TextBoxText3[1] = new TextDraw(false, 20, Color.Yellow, 70, 440, 26, false);//メインの黒帯に書かれている文字・ 勢力名とか
            // Size-12 pair for the remaining-point counter in the header.
            TextBoxText4 = new TextDraw[2];
            TextBoxText4[0] = new TextDraw(false, 12, Color.White, 70, 440, 26, false);//メインの黒帯に書かれている文字・ 勢力名とか
            TextBoxText4[1] = new TextDraw(false, 12, Color.Yellow, 70, 440, 26, false);//メインの黒帯に書かれている文字・ 勢力名とか


            //音楽初期化
            CL7M.Init();
            // Main_0, EnemyTurn_1 and GetMouseMove all reach this map through CL7G.MapController,
            // and GetMouseMove reads its MAX_WIDTH and MAX_HEIGHT for the scroll limits.
            CL7G.MapController = new Map(false);
            // Drawn only during enemy turns, given the current GV.GD.MoveData offset.
            MapController2 = new JalvirixMap2D(8);
            PointInfoController = new MapPointInfo();

            EventController = new EventSystem();

            GAMETEXData.Init();

            PointController = new MapPoint();
            CardController = new CardSystem();
            CustomModeController = new CustomModeSystem();

            //カーソル表示
            CursolSystem = new Cursol_Orig();

            // Both entry points draw map numbers and labels through these shared controllers, and
            // UnitSet_3 sets and deletes labels on units it moves.
            CL8G.SuujiController = new SuujiSystem();
            CL7G.MojiController = new MojiSystem();

            // These interface objects are drawn in the same order by both entry points every
            // frame.
            CL7G.A_Interface = new AnotherInterface();
            CL7G.G_Interface = new GigyutuResultInterface();
            CL7G.N_Interface = new NormalInterface();//---ノーマルインターフェイス
            CL7G.I_Interface = new InfomationWindowSystem();

            CL7G.SGet_Interface = new SkillGetInfoInterface();//スキル獲得インターフェイス

            // Slots are indexed by ENEMY_TURN values cast to int, so each value stored in
            // CurEnemyFuncNum must be below 11 and have a handler set here; EnemyTurn_1 invokes
            // whatever slot CurEnemyFuncNum names.
            E_Func = new EnemyTurnFunc[11];
            E_Func[(int)ENEMY_TURN.INITHANTEI_0] = InitHantei_0;
            E_Func[(int)ENEMY_TURN.MAPMOVE_1] = MapMove_1;
            E_Func[(int)ENEMY_TURN.GETDATA_2] = GetData_2;
            E_Func[(int)ENEMY_TURN.UNITSET_3] = UnitSet_3;
            E_Func[(int)ENEMY_TURN.ATTACKEDMYPOINT_4] = AttackedMyPoint_4;
            E_Func[(int)ENEMY_TURN.ATTACK_5] = AttackFunc_5;
            E_Func[(int)ENEMY_TURN.NAISEI_6] = NaiseiFunc_6;
            E_Func[(int)ENEMY_TURN.GAMEOVER_9] = GameOver_9;
            E_Func[(int)ENEMY_TURN.SEIRYOKUCHANGE_10] = SeiryokuChange_10;
            E_Func[(int)ENEMY_TURN.GIJYUTU_RESULT_11] = Gijyutu_Hyouji_11;
            E_Func[(int)ENEMY_TURN.ENDFUNC_12] = EndFunc_12;

            //メインメッセージの背景
            MainMessageBackTex = new Tex2D(0, (int)LAYER_KIND.INFO, -2, 632, 512, 32);
            // The last two values match the 512 by 32 size the strip was created with.
            MainMessageBackTex.SetTexUV(0, 252, 64, 512, 32);
            MainMessageBackTex.ChangeAlpha(200);


            // GameOver_9 restarts this same track when play goes back to the opening selection.
            GV.VARIABLE.MControl.SetDataAndPlay("data/sound/aruharetahinoumi.mp3");
        }

        /// <summary>
        /// Per-frame entry for every mode except the enemy turn. It updates the mode controller,
        /// returns at once in gallery and afterword modes, and hands over to EnemyTurn_1 when the
        /// mode is MAIN_ENEMY. Otherwise it scrolls the map, draws the scene and interface, prints
        /// the main message and finally runs the input routine for the current mode.
        /// </summary>
        public void Main_0()
        {
            //モードが変わっていた場合のコード
            CL8MC.Calc();
            // The modes are read once after Calc and not read again in this method, so a
            // SetNextMode call made later in this frame is not seen by the rest of this call.
            MAINMODE mmode = CL8MC.GetCurMMode();
            int smode = CL8MC.GetCurSMode();
            MAINMODE m_oldmode = CL8MC.GetBeforeMMode();

            // In these modes nothing here is drawn or handled.
            if (mmode == MAINMODE.GALLARY_BRAMEN || mmode == MAINMODE.GALLARY_SETTEI || mmode == MAINMODE.ATOGAKI)
            {
                return;
            }

            // On the first frame back from the enemy turn, the selected point pair is cleared so
            // no selection made before that turn survives it.
            if (mmode == MAINMODE.MAIN_MY && m_oldmode == MAINMODE.MAIN_ENEMY)
            {
                CL8G.CurSelectPoint1 = -1;
                CL8G.CurSelectPoint2 = -1;
            }

            // Sub-mode 1 of MAIN_MY shows the opening message. Once the timer passes 1.3 the mode
            // moves to sub-mode 0 and the turn music starts, with a separate track when
            // ScenarioNum is 4. Right-drag scrolling stays off during this sub-mode.
            if(mmode == MAINMODE.MAIN_MY && smode == 1)
            {
                OpeningMesTimer += GV.P_System.GetDeltaTime();
                if (OpeningMesTimer > 1.3)
                {
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
                    OpeningMesTimer = 0;

                    if (CL8G.ScenarioNum != 4)
                    {
                        GV.VARIABLE.MControl.SetDataAndPlay("data/sound/ashitaetudukusora.mp3");
                    }
                    else
                    {
                        GV.VARIABLE.MControl.SetDataAndPlay("data/sound/yuuzoranotandokuhikou.mp3");
                    }
                }
            }

            //敵ターンの処理
            if (mmode == MAINMODE.MAIN_ENEMY)
            {
                // Recall runs before EnemyTurn_1, which makes its own Calc call, and FuncNumber is
                // switched so the following frames go to EnemyTurn_1 as well; the enemy-turn frame
                // is produced in this same call.
                CL8MC.Recall();
                FuncNumber = 1;
                EnemyTurn_1();
                return;
            }

            // Right-drag scrolling works in MAIN_MY outside the opening sub-mode and at GAMESTART.
            if ((mmode == MAINMODE.MAIN_MY && smode != 1) || (mmode == MAINMODE.MAIN_ENEMY || mmode == MAINMODE.GAMESTART))
            {
                GetMouseMove();
            }

            // GALLARY also returns here, after the scroll input but before any drawing.
            if (mmode == MAINMODE.GALLARY)
            {
                return;
            }

            // Draw calls follow the same order each frame: map, point info, points and damage
            // numbers, labels and numbers, then panels, windows, cursor and events.
            CL7G.MapController.Draw(mmode);
            PointInfoController.Draw(mmode);
            PointController.Draw(mmode);
            PointController.DrawDamageSuuji(mmode);

            //文字列表示
            CL7G.MojiController.Draw();
            // Labels are drawn before the numbers on the map.
            CL8G.SuujiController.DrawMapSuuji();


            // The card, custom-mode and interface panels are drawn only when IsCapture.Val is -1;
            // any other value leaves them out of the frame.
            if (GV.P_Debug.IsCapture.Val == -1)
            {
                CardController.Draw(mmode);
                CustomModeController.Draw(mmode);

                CL7G.A_Interface.Draw();
                CL7G.G_Interface.Draw();
                CL7G.N_Interface.Draw(mmode);
                CL7G.SGet_Interface.Draw();
                CL7G.I_Interface.Draw();
            }

            // These windows, the cursor and the events are drawn whatever the capture setting.
            CL7GG.MainTexWindowIF.Draw();

            CL7GG.NewUnitIF.Draw();//新ユニット登場インターフェイス
            CL7GG.S_ChoiseIF.Draw();//システム選択インターフェイス
            CL7GG.JH_ChoiseIF.Draw();

            CursolSystem.Draw();
            EventController.Draw();

            //メインメッセージ
            Text(mmode);

            // Only MAIN_MY and GAMESTART take input here. SELECT, OP_ED_EVENT and ENDING do
            // nothing, and any other mode that reaches this switch opens a message box on every
            // frame it stays current. MAIN_ENEMY and the gallery modes never get here because of
            // the earlier returns.
            switch (mmode)
            {
                case MAINMODE.MAIN_MY:
                    Func_ML_MAIN();
                    break;

                case MAINMODE.GAMESTART:
                    Func_GAMESTART();
                    break;

                case MAINMODE.SELECT:
                    break;

                case MAINMODE.OP_ED_EVENT:
                    break;

                case MAINMODE.ENDING:
                    break;

                default:
                    MessageBox.Show("登録されていないメイン処理です：" + mmode.ToString());
                    break;
            }
        }

        /// <summary>
        /// Per-frame entry while the mode is MAIN_ENEMY. It hands back to Main_0 as soon as the
        /// mode is MAIN_MY. Otherwise it draws the scene with the extra MapController2 layer and
        /// the NaiseiKekkaIF window, then runs the handler chain for the current seiryoku.
        /// </summary>
        public void EnemyTurn_1()
        {
            CL8MC.Calc();
            MAINMODE mmode = CL8MC.GetCurMMode();

            // This is the same handover as in Main_0, in the other direction: FuncNumber goes to 0
            // and Main_0 runs in this same call.
            if (mmode == MAINMODE.MAIN_MY)
            {
                CL8MC.Recall();
                FuncNumber = 0;
                Main_0();
                return;
            }

            CL7G.MapController.Draw(mmode);
            // Only the enemy turn draws MapController2, passing the current map offset.
            MapController2.Draw(GV.GD.MoveData);
            PointInfoController.Draw(mmode);
            PointController.Draw(mmode);
            PointController.DrawDamageSuuji(mmode);

            //文字列表示
            CL7G.MojiController.Draw();
            CL8G.SuujiController.DrawMapSuuji();

            // Unlike in Main_0, these panels are drawn regardless of the capture setting.
            CardController.Draw(mmode);
            CustomModeController.Draw(mmode);

            CL7G.A_Interface.Draw();
            CL7G.G_Interface.Draw();
            CL7G.N_Interface.Draw(mmode);
            CL7G.SGet_Interface.Draw();
            CL7G.I_Interface.Draw();

            CL7GG.MainTexWindowIF.Draw();
            // NaiseiKekkaIF is drawn only in this entry point.
            CL7GG.NaiseiKekkaIF.Draw();
            CL7GG.NewUnitIF.Draw();//新ユニット登場インターフェイス
            CL7GG.S_ChoiseIF.Draw();//システム選択インターフェイス
            CL7GG.JH_ChoiseIF.Draw();

            EventController.Draw();
            CursolSystem.Draw();

            // Runs handlers back to back within one frame as long as IsFuncLoop stays true. A
            // handler that must wait for time, input or a camera move clears it, and the chain
            // resumes at the same CurEnemyFuncNum next frame. Each handler gets E_Data.CurSeiryoku
            // as s_num and E_Data.IsInit as isfirst.
            do
            {
                E_Func[(int)CL8G.E_Data.CurEnemyFuncNum].Invoke(CL8G.E_Data.CurSeiryoku, CL8G.E_Data.IsInit);
                // EndFunc_12 sets IsEnding to 1 when the player has won. That is turned into the
                // ENDING mode at once and marked 2, so it fires only once.
                if (CL8G.IsEnding == 1)
                {
                    CL8MC.SetNextMode(MAINMODE.ENDING, 0);
                    FuncNumber = 0;
                    CL8G.IsEnding = 2;
                }
            }
            while (CL8G.E_Data.IsFuncLoop);

            // IsInit is cleared while the seiryoku just before the player's index is being
            // processed.
            if( CL8G.E_Data.CurSeiryoku+1 == CL8G.PlayerSyozoku)
            {
                CL8G.E_Data.IsInit = false;
            }
            // Reset so that next frame the loop again keeps going until a handler clears it.
            CL8G.E_Data.IsFuncLoop = true;

            // IsToPlayerTurn, set by EndFunc_12, hands control to the player. If an ending was
            // just started, the MAIN_MY switch is skipped and IsEnding becomes -1. Example: the
            // player wins, EndFunc_12 sets IsEnding to 1, the loop sets ENDING and 2, and here 2
            // becomes -1 while the mode stays ENDING.
            if (CL8G.E_Data.IsToPlayerTurn)
            {
                if (CL8G.IsEnding != 2)
                {
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
                }
                else
                {
                    CL8G.IsEnding = -1;
                }
                CL8G.E_Data.IsToPlayerTurn = false;
            }
        }

        ////////////////////敵ターン//////////////////////////

        /*--------------------------------------------------------
        敵側ターン初期化
        指定勢力の全ユニットの行動済判定を行動前へ戻す
        --------------------------------------------------------*/
        public void InitHantei_0(int s_num,bool isfirst)
        {
            // When the chain reaches the player's own seiryoku, order planning is skipped: play
            // goes straight to NAISEI_6, the turn counter goes up and IsPlayTurnSound is set.
            // IsFuncLoop stays true, so NaiseiFunc_6 runs in the same frame.
            if(s_num == CL8G.PlayerSyozoku)
            {
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
                CL8G.E_Data.IsPlayTurnSound = true;
                GAMEDATA.Turn++;
                return;
            }
            // The limit is computed from the player's point count when the seiryoku just before
            // DOKURITU_SEIRYOKU starts. The -1 check keeps KageUnitSet from being reset when an
            // attack sends the chain back to INITHANTEI_0 mid-turn; SeiryokuChange_10 puts the
            // limit back to -1. Example: 2 points give 1, 5 give 3, and 12 give 4.
            if (s_num == ConstParam.DOKURITU_SEIRYOKU - 1 && CL8G.KageUnitSetLimit == -1)
            {
                if(GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count < 3)
                {
                    CL8G.KageUnitSetLimit = 1;
                }
                else if( GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count < 10)
                {
                    CL8G.KageUnitSetLimit = 3;
                }
                else
                {
                    CL8G.KageUnitSetLimit = 4;
                }
                CL8G.KageUnitSet = 0;
            }
            //支配ポイントが0なら全体フロー内政6へ
            if (GAMEDATA.S_Data[s_num].PointNum.Count == 0)
            {
                // A seiryoku with no points has nothing to plan and goes straight to NAISEI_6.
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
                return;
            }

            // Every other seiryoku plans its orders next.
            CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GETDATA_2;
        }
        /*--------------------------------------------------------
        マップ移動関数
        sの勢力のフォーカスしてる場面へ移動する
        --------------------------------------------------------*/
        public void MapMove_1(int s_num, bool isfirst)
        {
            // Cleared first, so every call of this handler ends the frame's loop and the camera
            // moves at most one step per frame.
            CL8G.E_Data.IsFuncLoop = false;
            // Timer is -1 while scrolling and is set to 0 on arrival. Once it passes 0.25 it goes
            // back to -1 and the chain moves to ATTACKEDMYPOINT_4, giving a short pause on the
            // target before the attack result.
            if (CL8G.E_Data.Timer != -1)
            {
                CL8G.E_Data.Timer += GV.P_System.GetDeltaTime();
                if (CL8G.E_Data.Timer > 0.25f)
                {
                    CL8G.E_Data.Timer = -1;
                    CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.ATTACKEDMYPOINT_4;
                }
                return;
            }

            // The signs of the remaining distance are kept from before the step so an overshoot
            // can be found afterwards; a difference of 0 counts as positive.
            Point Def1 = Point.Empty;
            bool DefIsPlus1 = true;
            bool DefIsPlus2 = true;
            Def1.X = CL8G.E_Data.MapMoveTarget.X - GV.GD.MoveData.X;
            Def1.Y = CL8G.E_Data.MapMoveTarget.Y - GV.GD.MoveData.Y;
            if (Def1.X < 0)
            {
                DefIsPlus1 = false;
            }
            if (Def1.Y < 0)
            {
                DefIsPlus2 = false;
            }

            // Within 2 units of the target the offset snaps to it and the arrival pause starts.
            float DefN = (float)Math.Sqrt(Def1.X * Def1.X + Def1.Y * Def1.Y);

            if (DefN < 2)
            {
                GV.GD.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
                GV.GD.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
                CL8G.E_Data.Timer = 0f;
                return;
            }

            // Each axis moves along the unit direction by 15 * 100 times the GetDeltaTime(false)
            // value, truncated to int. Example: remaining (300, 400) has length 500; with a value
            // of 0.016 the factor is 24, so X gains (int)14.4 = 14 and Y gains (int)19.2 = 19.
            GV.GD.MoveData.X += (int)(Def1.X / DefN * 15 * GV.P_System.GetDeltaTime(false) * 100);
            GV.GD.MoveData.Y += (int)(Def1.Y / DefN * 15 * GV.P_System.GetDeltaTime(false) * 100);


            Point Def2 = Point.Empty;
            bool DefIsPlus3 = true;
            bool DefIsPlus4 = true;
            Def2.X = CL8G.E_Data.MapMoveTarget.X - GV.GD.MoveData.X;
            Def2.Y = CL8G.E_Data.MapMoveTarget.Y - GV.GD.MoveData.Y;
            if (Def2.X < 0)
            {
                DefIsPlus3 = false;
            }
            if (Def2.Y < 0)
            {
                DefIsPlus4 = false;
            }

            //範囲を越えていたら修正
            if (DefIsPlus1 != DefIsPlus3 || DefIsPlus2 != DefIsPlus4)
            {
                // If either axis's remaining distance changed sign, the step passed the target, so
                // the offset snaps to it and the pause starts as in the near case. Example: a
                // remaining X of 10 with a step of 14 leaves -4, which flips the sign.
                GV.GD.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
                GV.GD.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
                CL8G.E_Data.Timer = 0f;
            }
        }
        /*--------------------------------------------------------
        ユニット移動関数
        指定勢力のユニットを確率吸収中
        --------------------------------------------------------*/
        public void GetData_2(int s_num, bool isfirst)
        {
            // The three E_Data planning calls run in this order for the seiryoku, then
            // Gijyutu_UseHantei is called again and again until it returns true. All of this
            // happens inside one call, before UNITSET_3 is chosen to apply OrderList.
            CL8G.E_Data.CalcForFirst(s_num);

            CL8G.E_Data.Hantei(s_num);
            CL8G.E_Data.Think(s_num);

            do
            {

            } while (!CL8G.E_Data.Gijyutu_UseHantei(s_num));

            // IsFuncLoop is left true, so UnitSet_3 runs in the same frame.
            CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.UNITSET_3;
        }

        /// <summary>
        /// Applies E_Data.OrderList one order per loop step, starting at CurResultSetNum. That
        /// index keeps progress between calls, so an order is not applied again when this handler
        /// is re-entered after a wait. An empty list, or reaching the end, resets the index and
        /// moves to NAISEI_6. An attack can leave early to scroll the camera or to restart
        /// planning.
        /// </summary>
        public void UnitSet_3(int s_num, bool isfirst)
        {
            //移動があったかどうか
            //右クリック等でスキップしたときにもtrueになるので注意！
            bool IsMove = false;

            // The current seiryoku's data; cards placed by CARDSET_0 take their data from its
            // C_Data at TargetCardNum.
            SeiryokuData Sei = GAMEDATA.S_Data[CL8G.E_Data.CurSeiryoku];

            var orderList = CL8G.E_Data.OrderList;

            if (CL8G.E_Data.OrderList.Count == 0 || CL8G.E_Data.CurResultSetNum == CL8G.E_Data.OrderList.Count)
            {
                CL8G.E_Data.CurResultSetNum = 0;
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
                return;
            }

            for (int i = CL8G.E_Data.CurResultSetNum; i < CL8G.E_Data.OrderList.Count; i++)
            {
                //カード移動前の必須処理
                if(CL8G.E_Data.OrderList[i].IsResultSyoriOk() == false)
                {
                    // An order that is not ready stops the loop without moving CurResultSetNum, so
                    // the same order is tried again next frame.
                    CL8G.E_Data.IsFuncLoop = false;
                    return;
                }

                switch (CL8G.E_Data.OrderList[i].Type)
                {
                    case (int)ORDERTYPE.CARDSET_0://支配解除ユニットセット
                        {
                            // The seiryoku at DOKURITU_SEIRYOKU places no cards through CARDSET_0
                            // in turns 0 and 1.
                            if (s_num == ConstParam.DOKURITU_SEIRYOKU && GAMEDATA.Turn <= 1)
                            {
                                continue;
                            }
                            // On levels other than Normal, or from turn 2 on, placement always
                            // goes ahead. On Normal in turns 0 and 1 it goes ahead only when
                            // GetRandomNum(0, 10) returns below 9.
                            if (CL8G.GameLevel != (int)GAMELEVEL.Normal || JalvirixFunc.GetRandomNum(0, 10) < 9 || (GAMEDATA.Turn != 0 && GAMEDATA.Turn != 1))
                            {
                                // An occupied target slot skips the order but still moves
                                // CurResultSetNum on, as the increment at the loop end would.
                                if (GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].Type != ConstParam.UNIT_NO)
                                {
                                    CL8G.E_Data.CurResultSetNum += 1;
                                    continue;
                                }

                                // The placed unit belongs to the current seiryoku and is marked as
                                // having acted. The source card's Time and Seni are cleared and
                                // its placed count goes up by one, while the point gets a fade-in
                                // value of 60 and its wait timers are reset.
                                GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].SetData(Sei.C_Data[orderList[i].TargetCardNum], true, CL8G.E_Data.CurSeiryoku);

                                GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].Seni = 0;
                                GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].IsTurnEnd = true;

                                GAMEDATA.S_Data[s_num].C_Data[orderList[i].TargetCardNum].Time = 0;
                                GAMEDATA.S_Data[s_num].C_Data[orderList[i].TargetCardNum].Seni = 0;
                                GAMEDATA.S_Data[s_num].C_Data[orderList[i].TargetCardNum].CurNumUnitSetted += 1;

                                GAMEDATA.P_Data[orderList[i].ToPoint1].AlphaForFadeIn = 60;
                                GAMEDATA.P_Data[orderList[i].ToPoint1].WaitTimer[orderList[i].ToPoint2] = 0;
                                GAMEDATA.P_Data[orderList[i].ToPoint1].WaitTimer_SubPo = -1;
                                Sei.C_Data[orderList[i].TargetCardNum].IsTurnEnd = true;

                                if (IsMove == false)
                                {
                                    IsMove = true;
                                }

                                // For a placed unit whose SYUBETSU value is 4, the owner of each
                                // linked point (-1 means no link) is added once to
                                // DoumeiSeiryokuList, unless it is this seiryoku or
                                // DOKURITU_SEIRYOKU. ATTACK_2 orders later skip points owned by
                                // any listed seiryoku.
                                if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].Type, (int)UNIT_DATA.SYUBETSU) == 4)
                                {
                                    for (int j = 0; j < ConstParam.LINSETUPOINT_MAX; j++)
                                    {
                                        int PO = MD.GetInt(DDT.POINT, orderList[i].ToPoint1, (int)FLC_POINT.LINSETUPOINT_A_2 + j);
                                        if (PO != -1)
                                        {
                                            if (GAMEDATA.P_Data[PO].Syozoku != s_num && GAMEDATA.P_Data[PO].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                                            {
                                                bool exist = false;
                                                for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
                                                {
                                                    if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[PO].Syozoku)
                                                    {
                                                        exist = true;
                                                        break;
                                                    }
                                                }

                                                if (!exist)
                                                {
                                                    CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[PO].Syozoku);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    // The unit's status picks the label set at the destination slot, and statuses
                    // not listed get none. The label at the source slot is removed before MoveSet
                    // moves the unit.
                    case (int)ORDERTYPE.UNITMOVE_1://移動

                        if (GAMEDATA.P_Data[orderList[i].BasePoint1].Card[orderList[i].BasePoint2].Status == CardInfo.UnitStatus.KYOUKOU)
                        {
                            CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_KYOUKOU, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        }
                        else if (GAMEDATA.P_Data[orderList[i].BasePoint1].Card[orderList[i].BasePoint2].Status == CardInfo.UnitStatus.SYUNSOKU)
                        {
                            CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SYUNSOKU, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        }
                        else if (GAMEDATA.P_Data[orderList[i].BasePoint1].Card[orderList[i].BasePoint2].Status == CardInfo.UnitStatus.ISSEN)
                        {
                            CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_ISSEN, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        }
                        else if (GAMEDATA.P_Data[orderList[i].BasePoint1].Card[orderList[i].BasePoint2].Status == CardInfo.UnitStatus.TEPPEKI)
                        {
                            CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_TEPPEKI, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        }
                        else if (GAMEDATA.P_Data[orderList[i].BasePoint1].Card[orderList[i].BasePoint2].Status == CardInfo.UnitStatus.SOGEKI)
                        {
                            CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SOGEKI, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        }

                        CL7G.MojiController.DeleteMoji(orderList[i].BasePoint1, orderList[i].BasePoint2);

                        CL8Func.MoveSet(orderList[i].BasePoint1, orderList[i].BasePoint2, orderList[i].ToPoint1, orderList[i].ToPoint2);
                        break;

                    case (int)ORDERTYPE.ATTACK_2://ポイント攻撃
                        {
                            // Targets owned by a seiryoku in DoumeiSeiryokuList are skipped
                            // without a battle.
                            bool DouboSeiryokuFlag = false;
                            for (int j = 0; j < CL8G.E_Data.DoumeiSeiryokuList.Count; j++)
                            {
                                if (CL8G.E_Data.DoumeiSeiryokuList[j] == GAMEDATA.P_Data[orderList[i].ToPoint1].Syozoku)
                                {
                                    DouboSeiryokuFlag = true;
                                    break;
                                }
                            }

                            if (!DouboSeiryokuFlag)
                            {
                                // On Normal the attack goes ahead only when GetRandomNum(0, 10)
                                // returns below 9; other levels always attack.
                                if (CL8G.GameLevel != (int)GAMELEVEL.Normal || JalvirixFunc.GetRandomNum(0, 10) < 9)
                                {
                                    CL8Func.BattleCalc(CL8G.E_Data.CurSeiryoku, orderList[i], 0);
                                    // First pass for this order: IsNeedMove goes to 1, the camera
                                    // target is set to the attacked point, and the index is kept
                                    // in CurResultSetNum. The chain then switches to MAPMOVE_1,
                                    // whose pause leads to ATTACKEDMYPOINT_4 for the result.
                                    if (CL8G.E_Data.OrderList[i].IsNeedMove == 0)
                                    {
                                        CL8G.E_Data.OrderList[i].IsNeedMove = 1;

                                        CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GETDATA_2;
                                        CL8G.E_Data.MapMoveTarget = new Point(
                                            GAMEDATA.P_Data[CL8G.E_Data.OrderList[i].ToPoint1].X,
                                            GAMEDATA.P_Data[CL8G.E_Data.OrderList[i].ToPoint1].Y
                                            );
                                        // Turns a point position into a map offset that puts it at
                                        // the centre of an 800 by 600 view, clamped to at most 0.
                                        // Example: X 1000 gives -(1000 - 400) = -600, while X 300
                                        // gives 100, which is clamped to 0.
                                        CL8G.E_Data.MapMoveTarget.X = -(CL8G.E_Data.MapMoveTarget.X - 800 / 2);
                                        if (CL8G.E_Data.MapMoveTarget.X >= 0) { CL8G.E_Data.MapMoveTarget.X = 0; }

                                        CL8G.E_Data.MapMoveTarget.Y = -(CL8G.E_Data.MapMoveTarget.Y - 600 / 2);
                                        if (CL8G.E_Data.MapMoveTarget.Y >= 0) { CL8G.E_Data.MapMoveTarget.Y = 0; }

                                        CL8G.E_Data.IsFuncLoop = false;
                                        CL8G.E_Data.CurResultSetNum = i;

                                        CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.MAPMOVE_1;

                                        return;
                                    }
                                    else
                                    {
                                        // When IsNeedMove is not 0, the result is applied here
                                        // without the camera move and with both last flags false.
                                        // Planning then restarts from INITHANTEI_0 with the index
                                        // at 0.
                                        CL8Func.BattleResultSet(s_num, i, GAMEDATA.P_Data[orderList[i].BasePoint1], orderList[i].BasePoint2,
                                            GAMEDATA.P_Data[orderList[i].ToPoint1], orderList[i].ToPoint2, false, false);
                                        CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                                        CL8G.E_Data.CurResultSetNum = 0;
                                        return;
                                    }
                                }
                            }
                            break;
                        }

                    // Builds a new CardInfo from TargetCardNum and places it in the empty target
                    // slot for the current seiryoku at level 1 with BaseCardListNum -5, marked as
                    // acted. An occupied slot is skipped as in CARDSET_0, and unlike CARDSET_0 no
                    // seiryoku card data is changed.
                    case (int)ORDERTYPE.SETYAMIUNIT_5://初期配置
                        {
                            if (GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].Type != ConstParam.UNIT_NO)
                            {
                                CL8G.E_Data.CurResultSetNum += 1;
                                continue;
                            }

                            CardInfo tCard = new CardInfo(orderList[i].TargetCardNum, 0, 0, 0);
                            tCard.SetData(orderList[i].TargetCardNum);

                            GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].SetData(tCard, true, CL8G.E_Data.CurSeiryoku);
                            GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].LevelSet(1, false, true);
                            GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].BaseCardListNum = -5;
                            GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].Seni = 0;
                            GAMEDATA.P_Data[orderList[i].ToPoint1].Card[orderList[i].ToPoint2].IsTurnEnd = true;

                            GAMEDATA.P_Data[orderList[i].ToPoint1].AlphaForFadeIn = 60;
                            GAMEDATA.P_Data[orderList[i].ToPoint1].WaitTimer[orderList[i].ToPoint2] = 0;
                            GAMEDATA.P_Data[orderList[i].ToPoint1].WaitTimer_SubPo = -1;

                            if (IsMove == false)
                            {
                                IsMove = true;
                            }
                            break;
                        }

                }

                // Counts every order that finished its case, including attacks passed over by the
                // DoumeiSeiryokuList or random checks.
                CL8G.E_Data.CurResultSetNum++;
            }
        }
        /*--------------------------------------------------------
        ポイント攻撃関数
        見えてるポイント攻撃関数
        --------------------------------------------------------*/
        public void AttackedMyPoint_4(int s_num, bool isfirst)
        {
            // Reached after MAPMOVE_1 has centred the attacked point. On the first call
            // (IsNeedMove 1) it plays the attack sound and applies the battle result with the
            // first flag true. It also starts a 1.2 WaitTimer and marks the order with 2, so the
            // result is applied only once.
            if (CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].IsNeedMove == 1)
            {
                CL7M.PointAttackSound.Play();
                CL8G.E_Data.WaitTimer = 1.2f;
                CL8Func.BattleResultSet(s_num, CL8G.E_Data.CurResultSetNum, GAMEDATA.P_Data[CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].BasePoint1], CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].BasePoint2,
                                            GAMEDATA.P_Data[CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].ToPoint1], CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].ToPoint2, true, false);
                CL8G.E_Data.IsFuncLoop = false;

                CL8G.E_Data.OrderList[CL8G.E_Data.CurResultSetNum].IsNeedMove = 2;

                return;
            }

            // WaitTimer counts down each frame while holding the loop. Once it drops below 0 it is
            // set to 0, and the next call takes the else branch.
            if (CL8G.E_Data.WaitTimer != 0)
            {
                CL8G.E_Data.IsFuncLoop = false;
                CL8G.E_Data.WaitTimer -= GV.P_System.GetDeltaTime();
                if (CL8G.E_Data.WaitTimer < 0)
                {
                    CL8G.E_Data.WaitTimer = 0;
                    return;
                }
            }
            else
            {
                // CurResultSetNum is set to 0 before the comparison, so NAISEI_6 is chosen only
                // when OrderList holds exactly one order; otherwise planning restarts from
                // INITHANTEI_0.
                CL8G.E_Data.CurResultSetNum = 0;
                if (CL8G.E_Data.CurResultSetNum == CL8G.E_Data.OrderList.Count - 1)
                {
                    CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
                    return;
                }
                else
                {
                    CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                }
            }

        }

        public void AttackFunc_5(int s_num, bool isfirst)
        {

        }

        /*--------------------------------------------------------
        内政処理関数
        スキル経験値いろいろ
        --------------------------------------------------------*/
        public void NaiseiFunc_6(int s_num, bool isfirst)
        {

            //前回の情報を初期化
            //拠点の防御力と発展力の上昇数値リセット
            for (int i = 0; i < GAMEDATA.S_Data[s_num].PointNum.Count; i++)
            {
                // Support in each slot and the three ForCalc fields of each owned point are set to
                // 0 here, before any of the calculation steps below run.
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    GAMEDATA.P_Data[GAMEDATA.S_Data[s_num].PointNum[i]].Card[j].Support = 0;
                }
                GAMEDATA.P_Data[GAMEDATA.S_Data[s_num].PointNum[i]].Diffence_ForExpCalc = 0;
                GAMEDATA.P_Data[GAMEDATA.S_Data[s_num].PointNum[i]].Hatten_ForExpCalc = 0;
                GAMEDATA.P_Data[GAMEDATA.S_Data[s_num].PointNum[i]].Gijyutu_ForCalc = 0;
            }

            //全アフターボーナスリセット
            if (s_num == CL8G.PlayerSyozoku)
            {
                // The GijyutuUp values in E_Data are reset only for the player's seiryoku.
                CL8G.E_Data.GijyutuUp_Point = 0;
                CL8G.E_Data.GijyutuUp_Gijyutu = 0;
                CL8G.E_Data.GijyutuUp_Mati = 0;
            }

            for (int i = 0; i < GAMEDATA.S_Data[s_num].PointNum.Count; i++)
            {
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    // StatusCalc runs for every slot of every owned point before CalcGetGijyutu,
                    // so that value is computed after all statuses are updated.
                    GAMEDATA.P_Data[GAMEDATA.S_Data[s_num].PointNum[i]].Card[j].StatusCalc(false, s_num, GAMEDATA.S_Data[s_num].PointNum[i], j);
                }
            }

            // This one GijyutuGet value is passed to every NaiseiUnitCalc call for the seiryoku.
            float GijyutuGet = CL8Func.CalcGetGijyutu(s_num);

            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // N_Result is reset for all POINTNUM points, not only the owned ones.
                CL8G.E_Data.N_Result[i].Reset();
            }


            for (int j = 0; j < GAMEDATA.S_Data[s_num].PointNum.Count; j++)
            {
                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    // Every slot of every owned point is processed before NaiseiResultSet runs for
                    // any point.
                    CL8Func.NaiseiUnitCalc(s_num, GAMEDATA.S_Data[s_num].PointNum[j], i, GijyutuGet);
                }
            }


            //スキル経験値加算処理
            for (int j = 0; j < GAMEDATA.S_Data[s_num].PointNum.Count; j++)
            {
                //具体的な加算処理
                CL8Func.NaiseiResultSet(s_num, GAMEDATA.S_Data[s_num].PointNum[j]);
            }

            //ターン終了時の回復値、任務地支配時の回復値を加算
            CL8Func.SetUnitSeniAtTurnEnd(s_num);

            // After the per-point steps, SetUnitSeniAtTurnEnd and CalcSyuunyuu each run once for
            // the seiryoku.
            CL8Func.CalcSyuunyuu(s_num);

            // Ends the frame's loop; the next frame runs SeiryokuChange_10.
            CL8G.E_Data.IsFuncLoop = false;
            CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.SEIRYOKUCHANGE_10;
        }

        /*--------------------------------------------------------
        ゲームオーバー関数
        --------------------------------------------------------*/
        public void GameOver_9(int s_num, bool isfirst)
        {
            // Holds the loop every frame and counts Timer up from the 0 set by EndFunc_12. After
            // it passes 3, the mode goes to the opening selection, FuncNumber returns to 0,
            // IsEnding becomes 2 and Timer returns to -1. The map offset is also reset to the
            // origin and the title track restarts.
            CL8G.E_Data.IsFuncLoop = false;
            CL8G.E_Data.Timer += GV.P_System.GetDeltaTime();
            if (CL8G.E_Data.Timer > 3)
            {
                CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.OPENING);
                FuncNumber = 0;
                CL8G.IsEnding = 2;
                CL8G.E_Data.Timer = -1;
                GV.GD.MoveData.X = 0;
                GV.GD.MoveData.Y = 0;
                GV.VARIABLE.MControl.SetDataAndPlay("data/sound/aruharetahinoumi.mp3");
            }
        }

        /*--------------------------------------------
        勢力切り替え関数
        色々リセットもする
        --------------------------------------------*/
        public void SeiryokuChange_10(int s_num, bool isfirst)
        {

            // For the player's own seiryoku, the first call sets IsPlayerTurnEndWait and starts
            // Timer at 0. Later calls add GetDeltaTime(false) until Timer reaches 2, and only then
            // does the switch below run; any other seiryoku switches on the first call.
            if (CL8G.PlayerSyozoku == s_num && CL8G.E_Data.Timer == -1)
            {
                CL8G.E_Data.IsPlayerTurnEndWait = true;
                CL8G.E_Data.Timer = 0;
                CL8G.E_Data.IsFuncLoop = false;
                return;
            }
            if (CL8G.PlayerSyozoku == s_num && CL8G.E_Data.Timer < 2)
            {
                CL8G.E_Data.Timer += GV.P_System.GetDeltaTime(false);
                CL8G.E_Data.IsFuncLoop = false;
                return;
            }

            // From here the next seiryoku is chosen: Timer and the wait flag are reset, IsInit is
            // cleared, and the KageUnitSet values are reset so InitHantei_0 computes the limit
            // again. The index wraps to 0 after SEIRYOKUNUM - 1.
            CL8G.E_Data.Timer = -1;
            CL8G.E_Data.IsPlayerTurnEndWait = false;

            CL8G.E_Data.IsFuncLoop = false;
            CL8G.E_Data.IsInit = false;
            CL8G.E_Data.CurSeiryoku++;

            CL8G.KageUnitSet = 0;
            CL8G.KageUnitSetLimit = -1;

            CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
            if (CL8G.E_Data.CurSeiryoku == ConstParam.SEIRYOKUNUM)
            {
                CL8G.E_Data.CurSeiryoku = 0;
            }

            // Recovery is applied to units of the seiryoku that just finished (s_num), not the new
            // current one. KONRAN units get neither HP nor Seni, and KISSYUU units get HP but no
            // Seni.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == s_num)
                    {
                        if (GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO)
                        {
                            if (GAMEDATA.P_Data[i].Card[j].Status != CardInfo.UnitStatus.KONRAN)
                            {
                                // Type 2 regains 20 percent of HP_Max, truncated, in place of its
                                // Heal value; for example, HP_Max 50 gives 10. Other units add
                                // Heal when it is not 0, and both cases are capped at HP_Max.
                                if (GAMEDATA.P_Data[i].Card[j].Type == 2)
                                {
                                    GAMEDATA.P_Data[i].Card[j].HP += (int)(GAMEDATA.P_Data[i].Card[j].HP_Max * 0.2f);
                                    if (GAMEDATA.P_Data[i].Card[j].HP > GAMEDATA.P_Data[i].Card[j].HP_Max)
                                    {
                                        GAMEDATA.P_Data[i].Card[j].HP = GAMEDATA.P_Data[i].Card[j].HP_Max;
                                    }
                                }
                                else if (GAMEDATA.P_Data[i].Card[j].Heal != 0)
                                {
                                    GAMEDATA.P_Data[i].Card[j].HP += GAMEDATA.P_Data[i].Card[j].Heal;
                                    if (GAMEDATA.P_Data[i].Card[j].HP > GAMEDATA.P_Data[i].Card[j].HP_Max)
                                    {
                                        GAMEDATA.P_Data[i].Card[j].HP = GAMEDATA.P_Data[i].Card[j].HP_Max;
                                    }
                                }
                            }

                            if (GAMEDATA.P_Data[i].Card[j].Status != CardInfo.UnitStatus.KONRAN && GAMEDATA.P_Data[i].Card[j].Status != CardInfo.UnitStatus.KISSYUU)
                            {
                                // Seni goes up by 4, plus a bonus by SYUBETSU for the player's
                                // units, and is then capped at Seni_Max. Once it reaches the
                                // KOUDOU value for the unit type, IsTurnEnd is cleared. Example:
                                // Seni 3 with no bonus and KOUDOU 6 becomes 7, so IsTurnEnd
                                // becomes false.
                                GAMEDATA.P_Data[i].Card[j].Seni += 4;
                                int syuubetsu = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, (int)UNIT_DATA.SYUBETSU);
                                if (s_num == CL8G.PlayerSyozoku && syuubetsu == (int)CARD_TYPE.LEADER && GAMEDATA.Skill_Seni_Up_Bonus[0] != 0)
                                {
                                    GAMEDATA.P_Data[i].Card[j].Seni += GAMEDATA.Skill_Seni_Up_Bonus[(int)SENI_BONUS.LEADER];
                                }
                                else if (s_num == CL8G.PlayerSyozoku && (syuubetsu == 1 || syuubetsu == 2))
                                {
                                    if (GAMEDATA.Skill_Seni_Up_Bonus[1] != 0)
                                    {
                                        GAMEDATA.P_Data[i].Card[j].Seni += GAMEDATA.Skill_Seni_Up_Bonus[(int)SENI_BONUS.OTHER];
                                    }
                                }

                                if (GAMEDATA.P_Data[i].Card[j].Seni >= GAMEDATA.P_Data[i].Card[j].Seni_Max)
                                {
                                    GAMEDATA.P_Data[i].Card[j].Seni = GAMEDATA.P_Data[i].Card[j].Seni_Max;
                                }

                                if (GAMEDATA.P_Data[i].Card[j].Seni >= MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, (int)UNIT_DATA.KOUDOU))
                                {
                                    GAMEDATA.P_Data[i].Card[j].IsTurnEnd = false;
                                }
                            }
                        }
                    }
                }
            }

            // When the new current seiryoku is the player's, all point wait timers are cleared and
            // the chain moves to GIJYUTU_RESULT_11 in place of INITHANTEI_0. The camera target is
            // converted to a view offset as in UnitSet_3.
            if (CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
            {

                //ウェイトタイマーのリセット
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        GAMEDATA.P_Data[i].WaitTimer[j] = 0;
                        GAMEDATA.P_Data[i].WaitTimer_SubPo = -1;
                    }
                }

                //移動先の座標を計算
                if (GAMEDATA.S_Data[CL8G.E_Data.CurSeiryoku].PointNum.Count != 0)
                {
                    // When the player owns no points, the previous MapMoveTarget is converted
                    // instead of a new centre.
                    CL8G.E_Data.MapMoveTarget = CL8Func.GetSeiryokuCenter(CL8G.E_Data.CurSeiryoku);
                }

                CL8G.E_Data.MapMoveTarget.X = -(CL8G.E_Data.MapMoveTarget.X - 800 / 2);
                if (CL8G.E_Data.MapMoveTarget.X >= 0) { CL8G.E_Data.MapMoveTarget.X = 0; }

                CL8G.E_Data.MapMoveTarget.Y = -(CL8G.E_Data.MapMoveTarget.Y - 600 / 2);
                if (CL8G.E_Data.MapMoveTarget.Y >= 0) { CL8G.E_Data.MapMoveTarget.Y = 0; }

                CL8G.E_Data.IsFuncLoop = false;
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GIJYUTU_RESULT_11;
            }
        }

        /*--------------------------------------------------------
        技術上昇表示画面
        なんかそうするらしい
        --------------------------------------------------------*/
        public void Gijyutu_Hyouji_11(int s_num, bool isfirst)
        {
            // Holds the loop each frame until GetButtonData for the left button returns
            // BUTTONSTATUS.LEFT, then clears the selections and moves to ENDFUNC_12.
            CL8G.E_Data.IsFuncLoop = false;

            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.ENDFUNC_12;
                CL8G.CurSelectPoint1 = -1;
                CL8G.CurSelectPoint2 = -1;
                CL8G.CurSelectedCardNum = -1;
            }
        }

        /*----------------------------------
        おわり
        ----------------------------------*/
        public void EndFunc_12(int s_num, bool isfirst)
        {

            // Holds the loop. Reached with Timer at -1 from SeiryokuChange_10, it first scrolls
            // the camera to MapMoveTarget as MapMove_1 does, then uses Timer for a pause before
            // handing the turn to the player.
            CL8G.E_Data.IsFuncLoop = false;

            // CalcGameClear gives -1 while nobody has won, otherwise the winning seiryoku index.
            int gamerecult = CL8Func.CalcGameClear();

            //プレイヤーの勝ち
            if (gamerecult == CL8G.PlayerSyozoku)
            {
                // IsEnding stays 0 until the handover below, which raises it to 1.
                CL8G.IsEnding = 0;
            }
            else if (gamerecult != -1)
            {
                // Another seiryoku has won: GAMEOVER_9 becomes the next step with Timer at 0, and
                // the mode is set to MAIN_ENEMY sub-mode 1.
                CL8G.E_Data.Timer = 0f;
                CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GAMEOVER_9;
                CL8MC.SetNextMode(MAINMODE.MAIN_ENEMY, 1);
            }

            // A Timer other than -1 means the camera has arrived or a game-over was just set. Up
            // to 1.5 the call only waits; after that the turn passes to the player, and when a
            // result exists a left press is also needed. Example: with no result and Timer at 1.6,
            // the handover happens on that frame.
            if (CL8G.E_Data.Timer != -1)
            {
                CL8G.E_Data.Timer += GV.P_System.GetDeltaTime();
                bool LMouseKey = true;
                if (gamerecult != -1)
                {
                    LMouseKey = false;
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    {
                        LMouseKey = true;
                    }
                }
                if (CL8G.E_Data.Timer > 0.25)
                {
                    if (CL8G.E_Data.Timer < 1.5f)
                    {
                        return;
                    }
                    else if (CL8G.E_Data.Timer >= 1.5f)
                    {
                        if (LMouseKey)
                        {
                            CL8G.E_Data.Timer = -1;
                            // A player win turns IsEnding from 0 to 1 here, which EnemyTurn_1
                            // turns into the ENDING mode within the same loop.
                            if (gamerecult == CL8G.PlayerSyozoku)
                            {
                                CL8G.IsEnding = 1;
                            }
                            CL8G.E_Data.IsToPlayerTurn = true;
                            // IsToPlayerTurn makes EnemyTurn_1 switch to MAIN_MY after its loop,
                            // and INITHANTEI_0 is left ready for the next enemy turn.
                            CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                        }
                    }
                }
                return;
            }

            //移動先の座標を計算
            Point Def1 = Point.Empty;
            // The scroll below uses the same step and overshoot check as MapMove_1; reaching the
            // target sets Timer to 0, which starts the pause above on later calls.
            bool DefIsPlus1 = true;
            bool DefIsPlus2 = true;
            Def1.X = CL8G.E_Data.MapMoveTarget.X - GV.GD.MoveData.X;
            Def1.Y = CL8G.E_Data.MapMoveTarget.Y - GV.GD.MoveData.Y;
            if (Def1.X < 0)
            {
                DefIsPlus1 = false;
            }
            if (Def1.Y < 0)
            {
                DefIsPlus2 = false;
            }

            float DefN = (float)Math.Sqrt(Def1.X * Def1.X + Def1.Y * Def1.Y);

            if (DefN < 2)
            {
                GV.GD.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
                GV.GD.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
                CL8G.E_Data.Timer = 0f;
                return;
            }

            GV.GD.MoveData.X += (int)(Def1.X / DefN * 15 * GV.P_System.GetDeltaTime(false) * 100);
            GV.GD.MoveData.Y += (int)(Def1.Y / DefN * 15 * GV.P_System.GetDeltaTime(false) * 100);


            //範囲を越えていたら修正
            Point Def2 = Point.Empty;
            bool DefIsPlus3 = true;
            bool DefIsPlus4 = true;
            Def2.X = CL8G.E_Data.MapMoveTarget.X - GV.GD.MoveData.X;
            Def2.Y = CL8G.E_Data.MapMoveTarget.Y - GV.GD.MoveData.Y;
            if (Def2.X < 0)
            {
                DefIsPlus3 = false;
            }
            if (Def2.Y < 0)
            {
                DefIsPlus4 = false;
            }

            if (DefIsPlus1 != DefIsPlus3 || DefIsPlus2 != DefIsPlus4)
            {
                GV.GD.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
                GV.GD.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
                CL8G.E_Data.Timer = 0f;
            }

        }

        /*---------------------------------------------------------------------------------------------*/

        //終了時呼び出し
        public override void End()
        {
            // Releases the game data sets, maps, point, text data, card, custom-mode and event
            // objects first, then E_Data and the text objects when present. The MD, CL8GG, CL8G
            // and CL7G End calls come last.
            GAMEDATA.P_DataSet.End();
            GAMEDATA.Debug_TexSupport.End();
            CL7G.MapController.End();
            MapController2.End();
            PointController.End();
            GAMETEXData.End();
            CardController.End();
            CustomModeController.End();
            EventController.End();

            if (CL8G.E_Data != null)
            {
                CL8G.E_Data.End();
            }

            //TextDraw解放
            if (MainMessegeText != null)
            {
                MainMessegeText.End();
            }

            if (SeiryokuSetumeiText != null)
            {
                SeiryokuSetumeiText.End();
            }

            if (TextBoxText != null)
            {
                TextBoxText.End();
            }

            if (TextBoxText2 != null)
            {
                TextBoxText2.End();
            }

            // The constructor filled both arrays with two entries each, and each element is
            // released in turn.
            if (TextBoxText3 != null)
            {
                for (int i = 0; i < TextBoxText3.Length; i++)
                {
                    TextBoxText3[i].End();
                }
            }

            if(TextBoxText4!=null)
            {
                for (int i = 0; i < TextBoxText4.Length; i++)
                {
                    TextBoxText4[i].End();
                }
            }

            if (MainMessageBackTex != null)
            {
                MainMessageBackTex.End();
            }

            MD.End();

            CL8GG.End();
            CL8G.End();
            CL7G.End();
        }

        /// <summary>
        /// Player-turn input: cards are handled first, then points, which get this Main instance.
        /// </summary>
        public void Func_ML_MAIN()
        {
            CardController.GetInput();
            PointController.GetInput(this);
        }

        //------------------------------------------------
        public void Func_GAMESTART()
        {

            // A right-button state of BUTTONSTATUS.LEFT cancels the current choice: the mode is
            // set to GAMESTART sub-mode 0 and the selected point is cleared. The choice text below
            // is then skipped and seiryoku input is read again.
            if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
            {
                //ゲーム開始フェーズ終了
                CL8MC.SetNextMode(MAINMODE.GAMESTART, 0);
                CL8G.CurSelectPoint1 = -1;
                CL8G.CurSelectPoint2 = -1;
            }

            // A selected point means a seiryoku has been picked, so its name, description and the
            // two choice labels are drawn.
            if (CL8G.CurSelectPoint1 != -1)
            {
                TextForChoiseSeiryoku(GAMEMODE.CH_SEIRYOKU_KETTEI);
            }

            if (CL8G.CurSelectPoint1 == -1)
            {
                // Seiryoku-choice input is read only while the queued next mode is not MAIN_MY, so
                // no new choice is taken once the game start has been set.
                MAINMODE CurMode = CL8MC.GetNextMMode();

                //ゲーム開始画面から本編へセットされたときだけ勢力選択できる
                if (CurMode != MAINMODE.MAIN_MY)
                {
                    PointController.GetInput_ForCH_Seiryoku(GAMEMODE.CH_SEIRYOKU);
                }
            }
        }

        /// <summary>
        /// Draws text only for CH_BASYO and CH_SEIRYOKU_KETTEI; any other mode draws nothing.
        /// </summary>
        public void TextForChoiseSeiryoku(GAMEMODE mode)
        {
            //場所選択
            if (mode == GAMEMODE.CH_BASYO)
            {
                MainMessegeText.ChangePosition(20, 12);
                MainMessegeText.Draw();
                return;
            }

            if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                // The x position comes from the name length: 4 characters start at 56, 5 at 49,
                // and each further character 10 less, down to 9 for 9 characters. Other lengths
                // keep the position from the last ChangePosition call.
                string MoziSuu = MD.GetName(DDT.SEIRYOKU, CL8G.PlayerSyozoku).ToString();
                if (MoziSuu.Length==4)
                {
                    MainMessegeText.ChangePosition(56, 19);
                }
                else if (MoziSuu.Length == 5)
                {
                    MainMessegeText.ChangePosition(49, 19);
                }
                else if (MoziSuu.Length == 6)
                {
                    MainMessegeText.ChangePosition(39, 19);
                }
                else if (MoziSuu.Length == 7)
                {
                    MainMessegeText.ChangePosition(29, 19);
                }
                else if (MoziSuu.Length == 8)
                {
                    MainMessegeText.ChangePosition(19, 19);
                }
                else if (MoziSuu.Length == 9)
                {
                    MainMessegeText.ChangePosition(9, 19);
                }
                MainMessegeText.SetMessage("★★ " + MD.GetName(DDT.SEIRYOKU, CL8G.PlayerSyozoku).ToString() + " ★★", false);
 
                MainMessegeText.Draw();

                SeiryokuSetumeiText.ChangePosition(12, 48);
                // The description is followed by the player's initial GIJYUTU value for the
                // current scenario, read from GAMEDATA.DATA.
                SeiryokuSetumeiText.SetMessage
                    (MD.GetString(DDT.SEIRYOKU, CL8G.PlayerSyozoku, (int)DSEIRYOKU.TEXT)
                    + "\n技術値(初期)：" + GAMEDATA.DATA[(int)GAMESEIRYOKUDATA.GIJYUTU][CL8G.PlayerSyozoku, CL8G.ScenarioNum],
                    false);

                SeiryokuSetumeiText.Draw();
                // The same TextDraw is moved and redrawn for the two choice labels, so each label
                // needs its own ChangePosition, SetMessage and Draw.
                MainMessegeText.ChangePosition(98, 317);
                MainMessegeText.SetMessage("ゲーム開始", false);
                MainMessegeText.Draw();
                MainMessegeText.ChangePosition(229, 317);
                MainMessegeText.SetMessage("勢力を選び直す", false);
                MainMessegeText.Draw();
            }
        }

        //メインメッセージ
        public void Text(MAINMODE m_mode)
        {
            // MainMessage is drawn and then cleared, and the sub-mode switch at the end sets it
            // again, so text chosen in one frame is drawn by the next call. The position moves
            // only for a non-empty message.
            if (CL8G.MainMessage != "")
            {
                TextBoxText.ChangePosition(10, 639);
            }
            TextBoxText.SetMessage(CL8G.MainMessage, false);
            TextBoxText.Draw();
            CL8G.MainMessage = "";

            // Player and enemy turns show the player's seiryoku name, Gijyutu value, remaining
            // turns and remaining points in the header.
            if (m_mode == MAINMODE.MAIN_MY || m_mode == MAINMODE.MAIN_ENEMY)
            {
                TextBoxText.ChangePosition(740, 2);
                TextBoxText.SetMessage(GAMEDATA.S_Data[CL8G.PlayerSyozoku].Name, false);
                TextBoxText.Draw();

                TextBoxText2.ChangePosition(795, 22);
                // Rounds down to one decimal: 12.37 becomes 123.7, then 123, then 12.3.
                float Num = (GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu * 10);
                Num = (float)Math.Floor(Num);
                float Num2 = Num / 10f;

                TextBoxText2.SetMessage("技術:" + Num2.ToString(), false);
                TextBoxText2.Draw();

                int NameShikiHanteiNum = 0;
                // With fewer than 5 turns left the yellow text is used; for example, TURN_RIMIT 30
                // and Turn 26 leave 4, shown in yellow.
                if (ConstParam.TURN_RIMIT - GAMEDATA.Turn < 5)
                {
                    NameShikiHanteiNum = 1;
                }
                TextBoxText3[NameShikiHanteiNum].ChangePosition(567, 2);
                TextBoxText3[NameShikiHanteiNum].SetMessage(("残り:" + (ConstParam.TURN_RIMIT - GAMEDATA.Turn) + "ターン"), false);
                TextBoxText3[NameShikiHanteiNum].Draw();

                // Points still needed count down from 25 owned points and never go below 0. More
                // than 10 moves the text 5 to the left, and 5 or fewer uses yellow. Example: 13
                // points give 12 at x 575 in white, and 22 points give 3 at x 580 in yellow.
                int DefNum = 25-GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count;
                if(DefNum < 0)
                {
                    DefNum = 0;
                }
                int PPlus = 0;
                if(DefNum > 10)
                {
                    PPlus = 5;
                }
                if (DefNum <= 5)
                {
                    NameShikiHanteiNum = 1;
                }
                else
                {
                    NameShikiHanteiNum = 0;
                }

                TextBoxText4[NameShikiHanteiNum].ChangePosition(580-PPlus, 24);
                TextBoxText4[NameShikiHanteiNum].SetMessage(("あと"+DefNum+"拠点でクリア"), false);
                TextBoxText4[NameShikiHanteiNum].Draw();
            }

            // The prompts below are only for MAIN_MY; the mode is read again here rather than
            // taken from m_mode.
            if (CL8MC.GetCurMMode() != MAINMODE.MAIN_MY)
            {
                return;
            }

            switch ((DMAIN_MY)CL8MC.GetCurSMode())
            {
                default:
                    break;

                case DMAIN_MY.UNIT_SET://ユニットセットして開墾or警備or任務
                    CL8G.MainMessage = "ユニットをセットするポイントを選択してください";
                    break;

                case DMAIN_MY.POINTUNIT_SELECT:
                    CL8G.MainMessage = "攻撃先エリア・移動先エリアを選択してください";
                    break;

                case DMAIN_MY.UNIT_CUSTOM:
                    // The background strip is drawn only while UNIT_CUSTOM is current.
                    MainMessageBackTex.Draw();//UIの背景欠けを解消
                    CL8G.MainMessage = "雇用可能化もしくは強化したいユニットを選択して下さい";
                    break;
            }
        }

        //メインメッセージ
        private void SetEnemyTurnMessage(string str)
        {
            EnemyTurnMessage = str;
        }


        //右クリックでマップ移動
        public void GetMouseMove()
        {
            // While the right button is ON, the map moves by the cursor's movement since the last
            // frame, added only when IsActive_Before returns true. The offset is then clamped
            // between 0 and minus the map size less a 1024 by 768 view, even when it did not
            // change. Example: MAX_WIDTH 2048 allows X from -1024 to 0.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
            {
                Point Curp = GV.P_Input.GetCurPoint();
                Point Prevp = GV.P_Input.GetBeforeCurPoint();

                if (GV.P_System.IsActive_Before())
                {
                    GV.GD.MoveData.X += Curp.X - Prevp.X;
                    GV.GD.MoveData.Y += Curp.Y - Prevp.Y;
                }


                if (GV.GD.MoveData.X >= 0) { GV.GD.MoveData.X = 0; }
                if (GV.GD.MoveData.Y >= 0) { GV.GD.MoveData.Y = 0; }

                if (GV.GD.MoveData.X <= -(CL7G.MapController.MAX_WIDTH - 1024))
                {
                    GV.GD.MoveData.X = -(CL7G.MapController.MAX_WIDTH - 1024);
                }
                if (GV.GD.MoveData.Y <= -(CL7G.MapController.MAX_HEIGHT - 768))
                {
                    GV.GD.MoveData.Y = -(CL7G.MapController.MAX_HEIGHT - 768);
                }
            }
        }

        //各勢力の資産を計算する
        public void CalcSisan()
        {
            // For each seiryoku, SisanPerTurn is rebuilt from the Hatten of its owned points and
            // added to Sisan, which is capped at 999. Example: Sisan 990 with points of Hatten 12
            // and 8 gives 1010, stored as 999.
            for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
            {
                GAMEDATA.S_Data[i].SisanPerTurn = 0;
                for (int j = 0; j < GAMEDATA.S_Data[i].PointNum.Count; j++)
                {
                    GAMEDATA.S_Data[i].SisanPerTurn += GAMEDATA.P_Data[GAMEDATA.S_Data[i].PointNum[j]].Hatten;
                }
                GAMEDATA.S_Data[i].Sisan += GAMEDATA.S_Data[i].SisanPerTurn;
                if (GAMEDATA.S_Data[i].Sisan > 999)
                {
                    GAMEDATA.S_Data[i].Sisan = 999;
                }
            }
        }
    }
}
