/*
 * Builds and draws the card panel on the right of the main screen. It draws a column of card
 * backs, three buttons, and up to 24 card slots laid out as two columns of 12. Each slot shows a
 * time gauge, a cost digit, a unit mark, skill marks and frame overlays. The constructor cuts
 * every sprite from atlas regions with SetTexUV, and End releases them. GetInput handles the right
 * mouse button while the previous main mode is MAIN_MY, and Draw runs once per frame to render the
 * panel and act on button clicks. Both methods share selection and mode state through CL8G, CL8MC
 * and GAMEDATA, and two blink animations keep their state in this class's fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace RendaVia
{
    /// <summary>
    /// カードシステムクラス。
    /// </summary>
    public class CardSystem
    {
        /// <summary>
        /// カードの裏向きのテクスチャを定義。
        /// </summary>
        public Jalvirix.Tex2D CardBackTex_Base;
        /// <summary>
        /// カードの裏向きのテクスチャ上に描かれる表示(金)を定義。
        /// </summary>
        public Jalvirix.Tex2D CardMarkWakuTex;
        /// <summary>
        /// カードのテキスト定義。
        /// </summary>
        public Jalvirix.TextDraw[] CardText;
        /// <summary>
        /// カード用タイマー。
        /// </summary>
        Jalvirix.JalvirixTimer TimerForGetCard;

        /// <summary>
        /// カード用数字定義。
        /// </summary>
        Jalvirix.JalvirixSuuji[] SuujiSystem;

        /// <summary>
        /// オプションボタン。
        /// </summary>
        Jalvirix.JalvirixButton OptionButton;
        /// <summary>
        /// カスタムボタン。
        /// </summary>
        Jalvirix.JalvirixButton CustomButton;
        /// <summary>
        /// ターンエンドボタン。
        /// </summary>
        Jalvirix.JalvirixButton TurnEndButton;

        // --以下、適当追加分--//
        /// <summary>
        /// 時間ゲージテクスチャ(裏面)。
        /// </summary>
        public Jalvirix.Tex2D TimeGage;

        /// <summary>
        /// 時間ゲージ棒テクスチャ。
        /// </summary>
        public Jalvirix.JalvirixGage TimeGageBar;

        /// <summary>
        /// ユニットの配置数テクスチャ。
        /// </summary>
        public Jalvirix.Tex2D UnitSetSuuji;

        /// <summary>
        /// ウィンドウアニメーションのタイマー。
        /// </summary>
        public float  TimerForWakuColorAnim1;
        /// <summary>
        /// ウィンドウアニメーションの変数。
        /// </summary>
        public int TimerForWakuColorAnim2;

        /// <summary>
        /// カードのしぼみテクスチャ。
        /// </summary>
        public Jalvirix.Tex2D TexForNuritubusi;

        /// <summary>
        /// ユニット配置中テクスチャ。
        /// </summary>
        public Jalvirix.Tex2D SettedUnitMarkTex;

        /// <summary>
        /// ユニットレベルアップ確認時のレベルアップ数テクスチャ。
        /// </summary>
        public Jalvirix.Tex2D UnitKyoukaTex;

        /// <summary>
        /// スキルあり(ユニット)テクスチャ。
        /// </summary>
        public Jalvirix.Tex2D SkillMarkTex;

        /// <summary>
        /// Alpha of the pulsing level-up mark, held between 0 and 255 by Draw. It starts at 0, so
        /// on the first Draw the falling branch clamps it to 0 and flips the direction flag.
        /// </summary>
        public int UnitKyoukaTimer;
        /// <summary>
        /// Direction of the level-up pulse: true means UnitKyoukaTimer is rising toward 255, false
        /// means it is falling toward 0.
        /// </summary>
        public bool UnitKyoukaTimer2;



        /// <summary>
        /// CardSystemクラスのコンストラクタ。
        /// </summary>
        public CardSystem()
        {
            // In each Tex2D below, the second argument equals the number of UV slots that the
            // following SetTexUV calls fill; here it is one 32x32 overlay that Draw uses to dim
            // cards.
            TexForNuritubusi = new Jalvirix.Tex2D(2, 1, 0, 0, 32, 32);
            TexForNuritubusi.SetTexUV(0, 320 + 96, 0, 32, 32);

            // Frame 0 is the strip Draw tiles 18 times down the panel; frame 1 is the single piece
            // drawn beneath the tiles at y 563.
            CardBackTex_Base = new Jalvirix.Tex2D(0, 2, 0, 0, 128, 32);
            CardBackTex_Base.SetTexUV(0, 0, 654, 128, 32);
            CardBackTex_Base.SetTexUV(1, 0, 690, 128, 32);

            // Six gauge backgrounds: frames 0 and 1 sit at y 0, frames 2 and 3 reuse the same x
            // offsets 860 and 924 at y 48, and frames 4 and 5 sit at y 96. Draw uses 0 by default,
            // 1 for hovered or selected cards, 2 for placeable, 3 for unowned, 4 for the blink and
            // 5 for the card under the point cursor.
            TimeGage = new Jalvirix.Tex2D(2, 6, 0, 0, 64, 64);
            for (int i = 0; i < (2); ++i)
            {
                TimeGage.SetTexUV(i, 860 + 64 * i, 0, 64, 64);
            }
            for (int i = 0; i < (2); ++i)
            {
                TimeGage.SetTexUV(i + 2, 860 + 64 * i, 48, 64, 64);
            }
            TimeGage.SetTexUV(4, 860, 96, 64, 64);
            TimeGage.SetTexUV(5, 924, 96, 64, 64);





            // Draw paints frame 0 fully opaque and then frame 1 on top with the pulsing
            // UnitKyoukaTimer alpha.
            UnitKyoukaTex = new Jalvirix.Tex2D(2, 2, 0, 0, 16, 16);
            UnitKyoukaTex.SetTexUV(0, 208, 32, 16, 16);
            UnitKyoukaTex.SetTexUV(1, 224, 32, 16, 16);

            // Eight 32x32 frames; frames 1 and 5 point at the same region. Draw keeps frame 0 as
            // the resting frame and switches to 1 (selected or hovered), 2 (unowned), 3
            // (placeable), 4 (blink) or 7 (turn ended) only for one draw at a time.
            CardMarkWakuTex = new Jalvirix.Tex2D(2, 8, 0, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(0, 0, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(1, 32, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(2, 32 * 3, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(3, 32 * 6, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(4, 32 * 7, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(5, 32, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(6, 32 * 13, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(7, 32 * 12, 0, 32, 32);


            //　ここからCardSystemのボタン定義

            OptionButton = new Jalvirix.JalvirixButton(0, 915, 596, 128, 32, 74, 21, CL7M.ButtonClickSound);
            // ON, DOWN and CLICK share one region, so the pressed look matches the hover look;
            // NORMAL2 comes from a separate part of the atlas.
            OptionButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 930, 329);
            OptionButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL2, 119, 782);
            OptionButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 930, 361);
            OptionButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 930, 361);
            OptionButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.CLICK, 930, 361);
            // Alpha runs 0 to 255 throughout this class, so 200 leaves the button slightly
            // see-through.
            OptionButton.ChangeAlpha(200);
            {//オプションボタンのテキスト<インターフェース>
                // The caption is a one-frame texture handed to the button with SetInterfaceTex;
                // the local variable is not kept after this block.
                Jalvirix.Tex2D wi = new Jalvirix.Tex2D(0, 1, 932, 599, 64, 16);
                wi.SetTexUV(0, 72, 444, 64, 16);
                OptionButton.SetInterfaceTex(wi);
            }

            CustomButton = new Jalvirix.JalvirixButton(0, 888, 564, 128, 32, 95, 20, CL7M.ButtonClickSound);
            CustomButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 914, 265);
            CustomButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL2, 0, 782);
            CustomButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 914, 297);
            CustomButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 914, 297);
            CustomButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.CLICK, 914, 297);
            CustomButton.ChangeAlpha(200);
            {//カスタムボタンのテキスト<インターフェース>
                Jalvirix.Tex2D wi = new Jalvirix.Tex2D(0, 1, 910, 567, 64, 16);
                wi.SetTexUV(0, 128, 444, 64, 16);
                CustomButton.SetInterfaceTex(wi);
            }

            // The turn-end button is 128x64, twice the height of the other two, and its caption
            // texture matches that size.
            TurnEndButton = new Jalvirix.JalvirixButton(0, 881, 620, 128, 64, 109, 42, CL7M.ButtonClickSound);
            TurnEndButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 910, 118);
            TurnEndButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL2, 119, 814);
            TurnEndButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 910, 193);
            TurnEndButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 910, 193);
            TurnEndButton.SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.CLICK, 910, 193);
            TurnEndButton.ChangeAlpha(200);
            {//ターンエンドボタンのテキスト<インターフェース>
                Jalvirix.Tex2D wi = new Jalvirix.Tex2D(0, 1, 889, 631, 128, 64);
                wi.SetTexUV(0, 0, 472, 128, 64);
                TurnEndButton.SetInterfaceTex(wi);
            }
            //　ここまでCardSystemのボタン定義

            // テキスト設定
            CardText = new Jalvirix.TextDraw[6];
            // The six styles differ only in colour. End walks the whole array and skips null
            // entries.
            CardText[0] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.Black, 0, 0, 23, false);//通常用
            CardText[1] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.Gray, 0, 0, 23, false);//カードのコストが足りない用
            CardText[2] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.Red, 0, 0, 23, false);//味方HP用
            CardText[3] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.DarkRed, 0, 0, 23, false);//敵HP用
            CardText[4] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.White, 0, 0, 23, false);//ダメージ用
            CardText[5] = new Jalvirix.TextDraw(false, 10, System.Drawing.Color.PaleGreen, 0, 0, 23, false);//回復

            // タイマーの定義
            TimerForGetCard = new Jalvirix.JalvirixTimer(0.0f, 255.0f, 0, 250);

            // 数字テクスチャの定義
            Jalvirix.Tex2D[] c_wi = new Jalvirix.Tex2D[3];
            // Three digit sets, one per atlas row. Row tate starts at y = 8*tate, and glyph yoko
            // starts at x = 577 + 8*yoko; for example, tate 1 with yoko 3 reads the 8x8 cell at
            // (601, 8).
            SuujiSystem = new Jalvirix.JalvirixSuuji[3];
            for (int tate = 0; tate < 3; ++tate)
            {
                c_wi[tate] = new Jalvirix.Tex2D(2, 10, 0, 0, 8, 8);
                for (int yoko = 0; yoko < 10; ++yoko)
                {
                    c_wi[tate].SetTexUV(yoko, 577 + 8 * yoko, 8 * tate, 8, 8);
                }
                SuujiSystem[tate] = new Jalvirix.JalvirixSuuji(c_wi[tate], 8, 8, 6);
            }



            // Two 1x4 bar colours. Draw resets the maximum to CARDTIME_MAX before every card, so
            // the 100 given here is replaced on the first draw; frame 1 is used when a card's time
            // is full, frame 0 otherwise.
            TimeGageBar = new Jalvirix.JalvirixGage(2, 2, 0, 0, 40, 4, 100);
            TimeGageBar.SetTexUV(0, 224, 93, 1, 4);
            TimeGageBar.SetTexUV(1, 56, 48, 1, 4);


            // Ten 8x16 digits at x = 450 + 8*n. Draw uses a card's Cost directly as the frame
            // index, so a drawn Cost has to lie between 0 and 9.
            UnitSetSuuji = new Jalvirix.Tex2D(2, 10, 0, 0, 8, 16);
            for (int yoko = 0; yoko < 10; ++yoko)
            {
                UnitSetSuuji.SetTexUV(yoko, 450 + 8 * yoko, 66, 8, 16);
            }

            // Blink state for the selected card's frame: Anim1 is the current alpha and Anim2 is
            // the direction, 0 rising and 1 falling.
            TimerForWakuColorAnim1 = 0f;
            TimerForWakuColorAnim2 = 0;

            SettedUnitMarkTex = new Jalvirix.Tex2D(2, 1, 0f, 0f, 32, 32);
            SettedUnitMarkTex.SetTexUV(0, 541, 89, 32, 32);

            // Frame 0 comes from y 832 and frame 1 from y 840; Draw uses them for the two kinds of
            // skill marker.
            SkillMarkTex = new Jalvirix.Tex2D(0, 2, 0f, 0f, 16, 8);
            for (int i = 0; i < (2); ++i)
            {
                SkillMarkTex.SetTexUV(i, 256, 832 + i * 8, 16, 8);
            }
        }
        /// <summary>
        /// リソースの解放。
        /// </summary>
        public void End()
        {
            // Every member is checked for null before End, so End can run even if the constructor
            // stopped partway.
            if (UnitKyoukaTex != null)
                UnitKyoukaTex.End();

            if (TexForNuritubusi != null)
                TexForNuritubusi.End();

            if (CardBackTex_Base != null)
                CardBackTex_Base.End();
            if (CardMarkWakuTex != null)
                CardMarkWakuTex.End();

            if (OptionButton != null)
                OptionButton.End();
            if (CustomButton != null)
                CustomButton.End();
            if (TurnEndButton != null)
                TurnEndButton.End();

            if (TimeGage != null)
                TimeGage.End();

            if (UnitSetSuuji != null)
                UnitSetSuuji.End();

            if (CardText != null)
            {
                for (int i = 0; i < CardText.Length; ++i)
                {
                    if (CardText[i] != null)
                        CardText[i].End();
                }
            }

            if (SuujiSystem != null)
            {
                // Iterates the fixed count of three that the constructor allocates, ending each
                // digit set.
                for (int i = 0; i < 3; ++i)
                    SuujiSystem[i].End();
            }

            if (TimeGageBar != null)
                TimeGageBar.End();

            if (UnitSetSuuji != null)
                UnitSetSuuji.End();

            if (SettedUnitMarkTex != null)
                SettedUnitMarkTex.End();

            if (SkillMarkTex != null)
                SkillMarkTex.End();
        }


        /// <summary>
        /// 入力情報の取得。
        /// </summary>
        /// <remarks>
        /// 受け取った情報によって、入力をシステムに返す役割を持つ。
        /// </remarks>
        /// <returns>入力情報</returns>
        public int GetInput()
        {
            // Acts only when the previous main mode was MAIN_MY, and returns 0 in every case.
            switch (CL8MC.GetBeforeMMode())
            {
                case MAINMODE.MAIN_MY:
                    Jalvirix.GV.P_Input.GetCurPoint();

                    CL8MC.GetCurSMode();

                    //右クリック処理
                    if (Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSERIGHT) != Jalvirix.BUTTONSTATUS.ON)
                    {// CL8G.EnemyCardDrawの初期化
                        // Draw shows another faction's cards while EnemyCardDraw holds a faction
                        // index. Resetting it whenever the right button does not read ON means
                        // that view lasts only while the button reads ON.
                        CL8G.EnemyCardDraw = -1;
                    }
                    // The condition holds whenever the current main mode is MAIN_MY, whatever the
                    // sub-mode is.
                    if (CL8MC.GetCurSMode() == (int)DMAIN_MY.UNIT_CUSTOM || CL8MC.GetCurMMode() == MAINMODE.MAIN_MY)
                    {
                        
                        if (Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSERIGHT) == Jalvirix.BUTTONSTATUS.LEFT)
                        {// カスタムモードで右クリック
                            // Returns to MAIN_MY sub-mode 0 and clears both selections; -1 matches
                            // no slot index in Draw, so no card stays highlighted.
                            CL8MC.SetNextMode( MAINMODE.MAIN_MY, 0);
                            CL8G.CurSelectedCardNum = -1;
                            CL8G.CurSelectedCustomCardNum = -1;
                        }
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// CardSystemのDraw。
        /// </summary>
        /// <param name="m_mode">メインモードを受け取る</param>
        public void Draw(MAINMODE m_mode)
        {
            // The flag is reset on every call, including calls that return early on the next line.
            GAMEDATA.IsEnemyCardDraw = -1;
            // Nothing is drawn outside MAIN_MY and MAIN_ENEMY.
            if (m_mode != MAINMODE.MAIN_MY && m_mode != MAINMODE.MAIN_ENEMY)
                return;

            // どの所属をドロー(敵か味方)
            int c_num = CL8G.PlayerSyozoku;
            // The slots come from the player's faction unless EnemyCardDraw names another faction.
            // c_data and S_Data[c_num].C_Data then refer to the same array, and the loop below
            // reads through both.
            CardInfo[] c_data = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data;
            if (CL8G.EnemyCardDraw != -1)
            {
                c_data = GAMEDATA.S_Data[CL8G.EnemyCardDraw].C_Data;
                c_num = CL8G.EnemyCardDraw;
            }

            // 描画処理を開始する

            //裏面の描画
            CardBackTex_Base.ChangeAlpha(200);
            // Frame 0 is tiled at y = 32*i - 13, so i = 0 gives -13 and i = 17 gives 531; frame 1
            // follows at 563, which is 531 + 32.
            CardBackTex_Base.ChangeUseVertexNum(0);
            for (int i = 0; i < 18; ++i)
            {
                CardBackTex_Base.ChangePosition(882, 32 * i - 13);
                CardBackTex_Base.Draw();
            }
            CardBackTex_Base.ChangeUseVertexNum(1);
            CardBackTex_Base.ChangePosition(882, 563);
            CardBackTex_Base.Draw();

            // ボタンの描画(敵のカードを見ていないときのみ)
            DMAIN_MY s = (DMAIN_MY)CL8MC.GetCurSMode();

            // The buttons are drawn and polled only here: when no other faction's cards are shown,
            // the sub-mode is NOTHING and the main mode is MAIN_MY. Otherwise they do not appear
            // at all.
            if (CL8G.EnemyCardDraw == -1 && CL8MC.GetCurSMode() == (int)DMAIN_MY.NOTHING && m_mode == MAINMODE.MAIN_MY)
            {
                // ターンエンドボタン
                if (TurnEndButton.GetButtonStatusAndDraw() == Jalvirix.JalvirixButton.ButtonStatus.CLICK && s == DMAIN_MY.NOTHING)
                {
                    // Ends the turn only if the previous main mode was not already MAIN_ENEMY, so
                    // a click during that transition does nothing.
                    if (CL8MC.GetBeforeMMode() != MAINMODE.MAIN_ENEMY)
                    {
                        // Every card slot, POINT_PONUM of them, at every point the player's
                        // faction holds is marked turn-ended; Draw later shows those cards with
                        // frame 7.
                        GAMEDATA.CalcBeforeFrameData();
                        List<int> g_num = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum;
                        for (int i = 0; i < g_num.Count; ++i)
                        {
                            for (int l = 0; l < ConstParam.POINT_PONUM; ++l)
                            {
                                GAMEDATA.P_Data[g_num[i]].Card[l].IsTurnEnd = true;
                            }
                        }
                        // Both buttons go back to normal mode 0 before control passes to the
                        // enemy.
                        OptionButton.SetNormalModeNum(0);
                        TurnEndButton.SetNormalModeNum(0);

                        CL8MC.SetNextMode(MAINMODE.MAIN_ENEMY, 0);
                    }
                }
                // オプションボタン
                if (OptionButton.GetButtonStatusAndDraw() == Jalvirix.JalvirixButton.ButtonStatus.CLICK && s == DMAIN_MY.NOTHING && m_mode == MAINMODE.MAIN_MY)
                {
                    // Opens the select screen at its INIT sub-mode.
                    CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT); // ボタンクリック
                }
                // カスタムボタン
                if (CustomButton.GetButtonStatusAndDraw() == Jalvirix.JalvirixButton.ButtonStatus.CLICK && s == DMAIN_MY.NOTHING && m_mode == MAINMODE.MAIN_MY)
                {
                    // カスタムボタンのクリック
                    if (m_mode == MAINMODE.MAIN_MY || s == DMAIN_MY.NOTHING)
                    {
                        // メインモード切り替え
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.UNIT_CUSTOM);
                    }
                    else if (m_mode == MAINMODE.MAIN_MY || s == DMAIN_MY.UNIT_CUSTOM)
                    {
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
                    }
                }
            }

            // ゲージアニメーション用処理

            if (UnitKyoukaTimer2 == true)
            {
                // Moves 300 alpha units per second, so a full 0 to 255 sweep takes about 0.85 s;
                // the value is clamped and the direction flips at either end.
                UnitKyoukaTimer = UnitKyoukaTimer + (int)(Jalvirix.GV.P_System.GetDeltaTime(false) *300);
                if (UnitKyoukaTimer >= 255)
                {
                    UnitKyoukaTimer2 = false;
                    UnitKyoukaTimer = 255;
                }
            }
            else
            {
                UnitKyoukaTimer = UnitKyoukaTimer - (int)(Jalvirix.GV.P_System.GetDeltaTime(false) * 300);
                if (UnitKyoukaTimer <= 0)
                {
                    UnitKyoukaTimer2 = true;
                    UnitKyoukaTimer = 0;
                }
            }

            // Slots 0 to 11 form the left column, and slots 12 to 23 are shifted 48 px right and
            // 564 px up. For example, slot 0 sits at (892, 5), and slot 12 at x 2+48+890 = 940 and
            // y 12*47 - 564 + 5 = 5, level with slot 0. c_data needs at least 24 entries.
            for (int i = 0; i < 24; ++i)
            {// カードの表示
                // A slot whose Type is UNIT_NO is skipped entirely, with no gauge, mark or frame.
                if (c_data[i].Type != ConstParam.UNIT_NO)
                {
                    int c_m = 0;
                    int c_m2 = 0;
                    if (i >= 12)
                    {
                        c_m = 48;
                        c_m2 = -564;
                    }

                    // Picks the gauge frame by priority: hovered or selected, then
                    // custom-selected, then unowned (level 0), then placeable (no unit placed and
                    // time full), and otherwise the default.
                    if (CL8G.CurCursoledCardNum == i || CL8G.CurSelectedCardNum == i)
                    {
                        TimeGage.ChangeUseVertexNum(1);
                    }
                    else if (CL8G.CurSelectedCustomCardNum == i)
                        TimeGage.ChangeUseVertexNum(1);
                    else if (GAMEDATA.S_Data[c_num].C_Data[i].UnitLevel_CardList == 0)
                    {
                        // 獲得していないユニット
                        TimeGage.ChangeUseVertexNum(3);
                    }
                    else if (GAMEDATA.S_Data[c_num].C_Data[i].CurNumUnitSetted == 0 && GAMEDATA.S_Data[c_num].C_Data[i].Time == ConstParam.CARDTIME_MAX)
                    {
                        // ユニット配置可能
                        TimeGage.ChangeUseVertexNum(2);
                    }
                    else
                    {
                        TimeGage.ChangeUseVertexNum(0);
                    }
                    TimeGage.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                    TimeGage.Draw();


                    // The bar is rescaled to CARDTIME_MAX for each card, so it shows Time as a
                    // fraction of the full wait.
                    TimeGageBar.SetMaxValue(ConstParam.CARDTIME_MAX);
                    TimeGageBar.SetValue((float)GAMEDATA.S_Data[c_num].C_Data[i].Time);
                    if (GAMEDATA.S_Data[c_num].C_Data[i].Time != ConstParam.CARDTIME_MAX)
                        TimeGageBar.ChangeUseVertexNum(0);
                    else
                        TimeGageBar.ChangeUseVertexNum(1);

                    // The bar sits 32 px below the top of the gauge and 2 px to the right of it.
                    TimeGageBar.SetPosition(4 + c_m + 890, i * 47 + c_m2 + 5 + 32);
                    TimeGageBar.Draw();
                    // The cost digit and the level-up mark appear only when Cost is not -1 and the
                    // card's level is at least 2.
                    if (GAMEDATA.S_Data[c_num].C_Data[i].Cost != -1 && GAMEDATA.S_Data[c_num].C_Data[i].UnitLevel_CardList >= 2)
                    {// カード配置コスト


                        UnitSetSuuji.ChangeUseVertexNum(GAMEDATA.S_Data[c_num].C_Data[i].Cost);
                        
                        UnitSetSuuji.ChangePosition(2 + c_m + 890 + 33, i * 47 + c_m2 + 5 + 19);
                        UnitSetSuuji.Draw();
                        
                        //ユニットレベルアップ時
                        UnitKyoukaTex.ChangePosition(2 + c_m + 890 + 32, i * 47 + c_m2 + 5 + 19);
                        // Two-pass draw: a fixed opaque base, then frame 1 on top with the pulsing
                        // alpha from UnitKyoukaTimer.
                        UnitKyoukaTex.ChangeUseVertexNum(0);
                        UnitKyoukaTex.ChangeAlpha(255);
                        UnitKyoukaTex.Draw();
                        UnitKyoukaTex.ChangeUseVertexNum(1);
                        UnitKyoukaTex.ChangeAlpha(UnitKyoukaTimer);
                        UnitKyoukaTex.Draw();

                    }
                    // ユニットマークの描画
                    GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.S_Data[c_num].C_Data[i].Type);
                    GAMETEXData.UnitMarkTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                    GAMETEXData.UnitMarkTex.Draw();
                    // The skill tables are indexed by the card's Type. The frame 0 marker sits 8
                    // px down; frame 1 sits 3 px down and is drawn at most once, because the
                    // level-up check and the support-skill check are chained with else-if.
                    if (GAMEDATA.Skill_UnitInitKoyou[c_data[i].Type] == true)
                    {
                        //スキルマーク
                        SkillMarkTex.ChangeUseVertexNum(0);
                        SkillMarkTex.ChangePosition(3 + c_m + 890 + 32, i * 47 + c_m2 + 5 + 8);
                        SkillMarkTex.Draw();
                    }
                    if (GAMEDATA.Skill_UnitLvUp[c_data[i].Type] != -1)
                    {//スキルマーク
                        SkillMarkTex.ChangeUseVertexNum(1);
                        SkillMarkTex.ChangePosition(3 + c_m + 890 + 32, i * 47 + c_m2 + 5 + 3);
                        SkillMarkTex.Draw();
                    }
                    else if (GAMEDATA.Skill_HojyoSkill[c_data[i].Type] != -1)
                    {
                        SkillMarkTex.ChangeUseVertexNum(1);
                        SkillMarkTex.ChangePosition(3 + c_m + 890 + 32, i * 47 + c_m2 + 5 + 3);
                        SkillMarkTex.Draw();
                    }
                    // The next maximum HP is printed only for owned cards (level not 0).
                    if (GAMEDATA.S_Data[c_num].C_Data[i].UnitLevel_CardList != 0)
                        CL8G.SuujiController.OnlyDraw(GAMEDATA.S_Data[c_num].C_Data[i].HP_Max_Next, 19 + c_m + 876, i * 47 + c_m2 + 5 + 21, 255, 0, true);
                        

                    // An unowned card is fully covered unless the sub-mode is UNIT_CUSTOM. A card
                    // still charging is covered at alpha 150, and the alpha is put back to 255 so
                    // the next draw starts opaque.
                    TexForNuritubusi.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                    if (GAMEDATA.S_Data[c_num].C_Data[i].UnitLevel_CardList == 0 && s != DMAIN_MY.UNIT_CUSTOM)
                    {
                        TexForNuritubusi.Draw();
                    }
                    else if (GAMEDATA.S_Data[c_num].C_Data[i].Time != ConstParam.CARDTIME_MAX)
                    {
                        TexForNuritubusi.ChangeAlpha(150);
                        TexForNuritubusi.Draw();
                        TexForNuritubusi.ChangeAlpha(255);
                    }
                    if (GAMEDATA.S_Data[c_num].C_Data[i].CurNumUnitSetted != 0)
                    {
                        // The placed-unit mark is offset 4 px right and 4 px down from the slot's
                        // corner.
                        SettedUnitMarkTex.ChangePosition(6 + c_m + 890, i * 47 + c_m2 + 9);
                        SettedUnitMarkTex.Draw();
                    }

                    // The resting frame 0 is drawn for every slot; each overlay below switches
                    // frames for one draw and then resets to 0, which this line relies on.
                    CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                    CardMarkWakuTex.Draw();
                    // Sub-mode 6 is compared as a raw number. The new unit's mark fades in over
                    // the selected slot at 500 per second, about 0.51 s to reach 255. At 255 the
                    // selection is cleared, the player's faction card (not c_num's) takes the new
                    // unit through SetData, the mode returns to MAIN_MY sub-mode 0, and
                    // MD.GetInt(DDT.UNIT, HensyuuUnit, 2) is subtracted from Gijyutu.
                    if (CL8MC.GetCurSMode() == 6 && CL8G.CurSelectedCardNum == i)
                    {
                        // カード情報変更アニメーション
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(CL8G.HensyuuUnit);
                        CL8G.HensyuuUnit_Alpha += (float)(Jalvirix.GV.P_System.GetDeltaTime(true) * 500);
                        if (CL8G.HensyuuUnit_Alpha >= 255)
                        {
                            // アニメーション終了
                            CL8G.CurSelectedCardNum = -1;

                            CL8G.HensyuuUnit_Alpha = 0;
                            GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetData(CL8G.HensyuuUnit);
                            GAMETEXData.UnitMarkTex.ChangeAlpha(255);
                            CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);

                            GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu = GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu - MD.GetInt(DDT.UNIT, CL8G.HensyuuUnit, 2);
                        }
                        else
                        {
                            GAMETEXData.UnitMarkTex.ChangeAlpha((int)CL8G.HensyuuUnit_Alpha);
                        }
                        GAMETEXData.UnitMarkTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        GAMETEXData.UnitMarkTex.Draw();
                        GAMETEXData.UnitMarkTex.ChangeAlpha(255);

                    }
                    // Only the first matching overlay is drawn: selected, then custom-selected,
                    // then hovered, then unowned, then placeable, then turn-ended.
                    if (CL8G.CurSelectedCardNum == i)// カードを選択しているか
                    {
                        CardMarkWakuTex.ChangeUseVertexNum(1);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                    }
                    else if (CL8G.CurSelectedCustomCardNum == i)
                    {
                        CardMarkWakuTex.ChangeUseVertexNum(1);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                    }
                    else if (CL8G.CurCursoledCardNum == i)
                    {
                        CardMarkWakuTex.ChangeUseVertexNum(1);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                    }
                    else if (GAMEDATA.S_Data[c_num].C_Data[i].UnitLevel_CardList == 0)
                    {// 獲得していなかったらブロック
                        CardMarkWakuTex.ChangeUseVertexNum(2);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                    }
                    else if (GAMEDATA.S_Data[c_num].C_Data[i].CurNumUnitSetted == 0 && GAMEDATA.S_Data[c_num].C_Data[i].Time == ConstParam.CARDTIME_MAX)
                    {// 配置可能
                        CardMarkWakuTex.ChangeUseVertexNum(3);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                    }
                    else if (c_data[i].IsTurnEnd == true && c_data[i].Type != ConstParam.UNIT_NO)
                    {
                        CardMarkWakuTex.ChangeUseVertexNum(7);
                        CardMarkWakuTex.ChangeAlpha(255);
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);

                    }
                    // 選択中のカードの点滅アニメーション
                    if (CL8G.CurSelectedCardNum == i)
                    {
                        // Both blink fields are shared by all slots but advance only for the
                        // selected one, at 400 per second, taking about 0.64 s each way. The frame
                        // and gauge drawn below use the positions set earlier in this iteration.
                        if (TimerForWakuColorAnim2 == 0)
                        {
                            TimerForWakuColorAnim1 += (float)(Jalvirix.GV.P_System.GetDeltaTime(true)) * 400;
                            if (TimerForWakuColorAnim1 >= 255)
                            {
                                TimerForWakuColorAnim1 = 255;
                                TimerForWakuColorAnim2 = 1;
                            }
                        }
                        else
                        {
                            TimerForWakuColorAnim1 -= (float)(Jalvirix.GV.P_System.GetDeltaTime(true)) * 400;
                            if (TimerForWakuColorAnim1 <= 0)
                            {
                                TimerForWakuColorAnim1 = 0;
                                TimerForWakuColorAnim2 = 0;
                            }
                        }
                        CardMarkWakuTex.ChangeUseVertexNum(4);
                        CardMarkWakuTex.ChangeAlpha((int)TimerForWakuColorAnim1);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeAlpha(255);
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                        TimeGage.ChangeAlpha((int)TimerForWakuColorAnim1);
                        TimeGage.ChangeUseVertexNum(4);
                        TimeGage.Draw();
                        TimeGage.ChangeAlpha(255);
                    }
                    // カーソルが乗っているポイントに配置されたカード
                    if (CL8G.CurOnPointNum1 != -1 && m_mode == MAINMODE.MAIN_MY && CL8MC.GetCurSMode() == (int)DMAIN_MY.NOTHING && GAMEDATA.P_Data[CL8G.CurOnPointNum1].Card[CL8G.CurOnPointNum2].BaseCardListNum
                         == i)
                    {
                        // Highlights the slot whose index equals the BaseCardListNum of card
                        // CurOnPointNum2 at the point under the cursor. TimeGage frame 5 reuses
                        // the gauge position set for this slot, and the frame is reset to 0
                        // afterward.
                        CardMarkWakuTex.ChangePosition(2 + c_m + 890, i * 47 + c_m2 + 5);
                        CardMarkWakuTex.ChangeUseVertexNum(1);
                        CardMarkWakuTex.Draw();
                        CardMarkWakuTex.ChangeUseVertexNum(0);
                        TimeGage.ChangeUseVertexNum(5);
                        TimeGage.Draw();
                        TimeGage.ChangeUseVertexNum(0);
                    }
                }

            }
        }

    }
}
