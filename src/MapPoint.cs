/*
 * Draws the strategy map's points and handles mouse input on them, each frame. Per point and per
 * unit slot it works out a frame index for the point marker from the shared game state in CL8G,
 * then draws the unit icon, the morale marks, the HP number, a dim range overlay, alliance marks
 * and battle flashes at the point's map position shifted by the current scroll offset. Draw also
 * runs time-based animations: the marker blink, unit move fades, removal countdowns and the attack
 * sequence. That sequence is carried on by Draw_BattleEffect across frames and may chain a bonus
 * attack from the partner slot. GetInput and GetInput_ForCH_Seiryoku turn the cursor position into
 * hovered-point or chosen-faction state, and End releases the textures made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RendaVia
{
    /// <summary>
    /// Owns the marker, mark and status textures and the per-frame animation counters for the map
    /// view; the point data itself lives in GAMEDATA.P_Data and the selection state in CL8G.
    /// </summary>
    public class MapPoint
    {
        /// <summary>
        /// Sheet of 14 marker frames, 32x32 each; Draw selects one frame per slot by index, with
        /// frame 13 used as the dim range overlay and frame 1 as the selectable-slot highlight.
        /// </summary>
        private Jalvirix.Tex2D MapPointTex;
        /// <summary>
        /// Single 32x32 mark drawn at points whose owner is in the alliance list.
        /// </summary>
        private Jalvirix.Tex2D DoumeiMarkTex;
        /// <summary>
        /// Five 16x8 morale frames: frames 0 to 3 show how far a positive value fills a band of
        /// four, and frame 4 is the mark repeated for negative values.
        /// </summary>
        private Jalvirix.Tex2D SeniMarkTex;
        public Jalvirix.TextDraw Text;
        /// <summary>
        /// Seconds since the blink flag last flipped; reset to zero on each flip, so any time past
        /// the threshold is dropped.
        /// </summary>
        private float WakuTimer;
        /// <summary>
        /// Alternates between true and false every WakuMax seconds; markers pick frame 2 or 3 from
        /// it, so it drives every blinking frame.
        /// </summary>
        private bool WakuTimer_Flag;
        /// <summary>
        /// Counts blink flips; it only ever increases here.
        /// </summary>
        public int WakuTimer_Count;
        /// <summary>
        /// One blink state machine per point, indexed like GAMEDATA.P_Data.
        /// </summary>
        public PointStatus[] P_StatusList;
        /// <summary>
        /// Four 32x32 status frames; frame 0 is used both for the point flash and for the battle
        /// hit flash, and the whole texture is passed to each point effect's Draw.
        /// </summary>
        public Jalvirix.Tex2D MapStatusTex;
        /// <summary>
        /// Neighbours of the selected point that the player does not own, rebuilt each Draw; -1
        /// marks an empty entry, and entries keep the column position they came from, so gaps can
        /// sit between valid values.
        /// </summary>
        public int[] P_Rinsetu;
        public float CurSettingAlpha;
        /// <summary>
        /// Point index compared with each drawn point; on a match the move and fade-in drawing of
        /// that point's units is skipped. -1 matches no point.
        /// </summary>
        public int CurSettingPointNum = -1;
        public int CurSettingUnitNum = -1;
        /// <summary>
        /// Shared fade value for a unit move: the source icon fades while it runs from 255 to 0 and
        /// the destination icon fades in while it runs from 0 to -255, after which it is reset to
        /// 255.
        /// </summary>
        public float CurMoveAlpha = 255;
        /// <summary>
        /// Seconds accumulated toward the next step of the battle animation.
        /// </summary>
        public float CurBattleTimer;
        /// <summary>
        /// Step counter of the battle animation: 0 to 7 are hit flashes, 8 is a pause, and any
        /// value above 8 means the attack is being resolved.
        /// </summary>
        public int CurBattleTimer2;

        /// <summary>
        /// Tile drawn over each point of the faction being chosen during game start.
        /// </summary>
        public Jalvirix.Tex2D MapTileForSeiryokuChoise;
        /// <summary>
        /// Seconds waited before a bonus attack fires; -1 means no bonus attack is pending.
        /// </summary>
        public float TimerForBonusAttack = -1.0f;
        /// <summary>
        /// Damage rate handed to the bonus attack's battle calculation; zero when none is pending,
        /// and nonzero also tells BattleResultSet that the result came from a bonus attack.
        /// </summary>
        public float BonusAttackRate;

        public MapPoint()
        {
            // Frames are laid side by side along the top row of the sheet, frame i at x = 32*i, so
            // frame 13 starts at x = 416.
            MapPointTex = new Jalvirix.Tex2D(2, 14, 0.0f, 0.0f, 32, 32);
            for (int i = 0; i < 14; i++)
            {
                MapPointTex.SetTexUV(i, 32 * i, 0, 32, 32);
            }
            DoumeiMarkTex = new Jalvirix.Tex2D(2, 1, 0.0f, 0.0f, 32, 32);
            DoumeiMarkTex.SetTexUV(0, 540, 124, 32, 32);
            // The five morale frames sit in one column at x = 32, stacked 8 pixels apart from y =
            // 48.
            SeniMarkTex = new Jalvirix.Tex2D(2, 5, 0.0f, 0.0f, 16, 8);
            for (int i = 0; i < 5; i++)
            {
                SeniMarkTex.SetTexUV(i, 32, 48 + 8 * i, 16, 8);
            }
            Text = new Jalvirix.TextDraw(false, 10, Color.White, 0, 0, 23, false);
            P_StatusList = new PointStatus[ConstParam.POINTNUM];
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                P_StatusList[i] = new MapPoint.PointStatus();
            }
            // Status frames start at column 7 of the 32-pixel grid, so frame 0 is at x = 224, y =
            // 64.
            MapStatusTex = new Jalvirix.Tex2D(2, 4, 0.0f, 0.0f, 32, 32);
            for (int i = 0; i < 4; i++)
            {
                MapStatusTex.SetTexUV(i, 32 * (i + 7), 64, 32, 32);
            }
            // Starts with every entry empty so Draw can test for -1 before the first rebuild.
            P_Rinsetu = new int[ConstParam.LINSETUPOINT_MAX];
            for (int i = 0; i < ConstParam.LINSETUPOINT_MAX; i++)
            {
                P_Rinsetu[i] = -1;
            }
            MapTileForSeiryokuChoise = new Jalvirix.Tex2D(2, 1, 0.0f, 0.0f, 32, 32);
            MapTileForSeiryokuChoise.SetTexUV(0, 320, 64, 32, 32);
        }
        /// <summary>
        /// Releases each texture that was made; the null checks let it run on a partly built or
        /// already ended instance without throwing.
        /// </summary>
        public void End()
        {
            if (DoumeiMarkTex != null)
                DoumeiMarkTex.End();
            if (MapPointTex != null)
                MapPointTex.End();
            if (Text != null)
                Text.End();
            if (MapStatusTex != null)
                MapStatusTex.End();
            if (MapTileForSeiryokuChoise != null)
                MapTileForSeiryokuChoise.End();
            if (SeniMarkTex != null)
                SeniMarkTex.End();
        }
        /// <summary>
        /// Finds the point slot under the mouse and stores it in CL8G.CurOnPointNum1 and
        /// CurOnPointNum2; hovering an enemy slot in the idle player phase also sets
        /// CL8G.EnemyCardDraw to that enemy's faction.
        /// </summary>
        public void GetInput(Main main)
        {
            // Cleared every call so the hover is recomputed per frame; CurOnPointNum2 is not
            // cleared and keeps its last value.
            CL8G.CurOnPointNum1 = -1;

            Point mouse = Jalvirix.GV.P_Input.GetCurPoint();
            int m_x = mouse.X, m_y = mouse.Y;
            int map_x = Jalvirix.GV.GD.MoveData.X, map_y = Jalvirix.GV.GD.MoveData.Y;

            // While the card list is hovered no point counts as hovered, so CurOnPointNum1 stays
            // -1.
            if (CL8G.CurSelectResult.IsOn_CardList == true)
            {
                return;
            }
            // Only the map area below the top bar and left of the side panel is tested.
            if (m_x >= 0 && m_x <= 990 && m_y >= 83 && m_y <= 660)
            {
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        // Each slot's 32-pixel hit box steps 32 pixels right of the previous one,
                        // starting at the point's anchor minus POINT_HOSEI plus the scroll offset.
                        int p_x = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 32 * j;
                        int p_y = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y;
                        // Strict comparisons leave the box borders out, so a cursor exactly on an
                        // edge hits neither neighbour.
                        if (p_x < m_x && m_x < p_x + 32 && p_y < m_y && m_y < p_y + 32)
                        {
                            // Only factions other than the player's own and the independent one
                            // get their card list shown, and only in the idle sub-mode of the
                            // player's turn.
                            if (GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                            {
                                if (GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                                {
                                    if (CL8MC.GetCurMMode() == MAINMODE.MAIN_MY && CL8MC.GetCurSMode() == (int)DMAIN_MY.NOTHING)
                                    {
                                        // Boxes whose top edge lies under the top bar still count
                                        // as hovered, but they do not open the enemy card list.
                                        if (p_y >= 84)
                                        {
                                            CL8G.EnemyCardDraw = GAMEDATA.P_Data[i].Syozoku;
                                        }
                                    }
                                }
                            }

                            CL8G.CurOnPointNum1 = i;
                            CL8G.CurOnPointNum2 = j;
                            // This break leaves only the slot loop; later points are still tested,
                            // so if two boxes cover the cursor the last point in index order wins.
                            break;
                        }


                    }
                }
            }
            DMAIN_MY DState = (DMAIN_MY)CL8MC.GetCurSMode();
            if (DState == DMAIN_MY.UNIT_SET)
            {
                if (m_y >= 83)
                {
                    return;
                }
            }
            if (DState == DMAIN_MY.POINTUNIT_SELECT)
            {
                if (m_y >= 83)
                {
                    return;
                }
            }

        }
        /// <summary>
        /// Picks the player's faction on the faction-choice screen: a left click on any
        /// non-independent point makes its owner the player's faction, selects that point and moves
        /// on to game start.
        /// </summary>
        public void GetInput_ForCH_Seiryoku(GAMEMODE mode)
        {
            if (Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSELEFT) == Jalvirix.BUTTONSTATUS.LEFT)
            {
                Point mouse = Jalvirix.GV.P_Input.GetCurPoint();
                // Clicks in the top-right corner are ignored, leaving that area to the screen's
                // own controls.
                if (mouse.Y < 112 && mouse.X > 808)
                {
                    return;
                }
                // Once the choice has been confirmed, further clicks on the map change nothing.
                if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
                {
                    return;
                }
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    // The hit box here is 69 by 65 pixels, starting 3 pixels left of and 30 pixels
                    // above the marker anchor, so it covers both slot markers and the area above
                    // them.
                    int p_x = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI - 3 + Jalvirix.GV.GD.MoveData.X;
                    int p_y = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI - 30 + Jalvirix.GV.GD.MoveData.Y;
                    if (p_x < mouse.X && mouse.X < p_x + 69 && p_y < mouse.Y && mouse.Y < p_y + 65)
                    {
                        // Independent points cannot be chosen; the click falls through to the next
                        // point whose box also contains it.
                        if (GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                        {
                            CL8MC.SetNextMode(MAINMODE.GAMESTART, 1);
                            CL8G.PlayerSyozoku = GAMEDATA.P_Data[i].Syozoku;
                            CL8G.CurSelectPoint1 = i;

                            // Every card of every faction is levelled again, with CL8Func.IsPlayer
                            // telling LevelSet which faction is now the player's; this has to
                            // follow the PlayerSyozoku assignment above.
                            for (int j = 0; j < ConstParam.SEIRYOKUNUM; j++)
                            {
                                for (int k = 0; k < ConstParam.CARD_MAX; k++)
                                {
                                    GAMEDATA.S_Data[j].C_Data[k].LevelSet(GAMEDATA.S_Data[j].C_Data[k].UnitLevel_CardList, true, true, CL8Func.IsPlayer(j));
                                }
                            }
                            return;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Draws each point slot's effect, such as damage numbers, through that effect's own Draw
        /// with the status texture.
        /// </summary>
        public void DrawDamageSuuji(MAINMODE m_mode)
        {
            // Skipped for mode value 0 and for the ending.
            if (m_mode == 0 || m_mode == MAINMODE.ENDING)
            {
                return;
            }
            for (int po = 0; po < ConstParam.POINTNUM; po++)
            {
                for (int sub_po = 0; sub_po < ConstParam.POINT_PONUM; sub_po++)
                {
                    // x and y do not depend on sub_po, so every slot of a point hands its effect
                    // the same anchor, 9 pixels right of and 9 pixels above the marker corner.
                    int x = MD.GetInt(DDT.POINT, po, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 9;
                    int y = MD.GetInt(DDT.POINT, po, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y - 9;

                    GAMEDATA.P_Data[po].Effect[sub_po].Draw(x, y, MapStatusTex);
                }
            }
        }
        /// <summary>
        /// Draws the whole map for one frame and advances the animations that depend on frame time;
        /// it reads and writes the selection and movement state in CL8G, so it has to be called
        /// once per frame.
        /// </summary>
        public void Draw(MAINMODE m_mode)
        {
            // The selection and gallery screens show no map.
            if (m_mode == MAINMODE.SELECT || m_mode == MAINMODE.GALLARY_BRAMEN || m_mode == MAINMODE.GALLARY_SETTEI)
            {
                return;
            }
            // Alliances are recalculated only during the player's own turn, before any point is
            // tested against the alliance list below.
            if (CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
            {
                CL8Func.CalcDoumeiForPlayer();
            }

            // Cleared every frame so highlights from an earlier selection never remain.
            for (int k = 0; k < ConstParam.LINSETUPOINT_MAX; k++)
            {
                P_Rinsetu[k] = -1;
            }
            // Neighbours of the selected point are listed only in the player's turn and only when
            // that point is the player's and its selected unit can still act.
            if (CL8G.CurSelectPoint1 != -1 && m_mode == MAINMODE.MAIN_MY)
            {
                for (int j = 0; j < ConstParam.LINSETUPOINT_MAX; j++)
                {
                    // Both checks use only the selected point, so they either stop the loop on its
                    // first pass or never.
                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint1].Syozoku != CL8G.PlayerSyozoku)
                    {
                        break;
                    }
                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].IsTurnEnd == true)
                    {
                        break;
                    }
                    // The neighbour columns run consecutively from LINSETUPOINT_A_2 in the point
                    // table; -1 means no neighbour in that column.
                    int rinpo = MD.GetInt(DDT.POINT, CL8G.CurSelectPoint1, (int)FLC_POINT.LINSETUPOINT_A_2 + j);
                    if (rinpo != -1)
                    {
                        if (GAMEDATA.P_Data[rinpo].Syozoku != CL8G.PlayerSyozoku)
                        {
                            P_Rinsetu[j] = rinpo;
                        }
                    }
                }
            }
            // Reachability per slot, stored slot by slot: slot j of point i sits at index i + j *
            // POINTNUM.
            List<bool> moveableList = null;
            if (CL8G.CurSelectPoint1 != -1)
            {
                moveableList = CL8Func.GetEnableMoveArea(m_mode, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2);
            }

            // The blink is faster during the enemy turn: a flip every 0.15 s instead of every 0.5
            // s, so one full on-off cycle takes 0.3 s instead of 1 s.
            float WakuMax = 0.5f;
            if (CL8MC.GetCurMMode() == MAINMODE.MAIN_ENEMY)
            {
                WakuMax = 0.15f;
            }
            // GetDeltaTime(true) is used for every fade and countdown here, so the frame time
            // source is the same for all of them.
            WakuTimer += Jalvirix.GV.P_System.GetDeltaTime(true);
            if (WakuTimer >= WakuMax)
            {
                if (WakuTimer_Flag == false)
                {
                    WakuTimer_Flag = true;
                }
                else
                {
                    WakuTimer_Flag = false;
                }
                WakuTimer = 0.0f;
                WakuTimer_Count++;
            }
            bool isNormalMain = false;
            if (m_mode == MAINMODE.MAIN_MY)
            {
                isNormalMain = true;
            }
            bool isChoiseCardMode = false;
            // Card-choice mode means a card is picked but no point is, so the player's own points
            // are highlighted as places to use it.
            if (CL8G.CurSelectedCardNum != -1 && CL8G.CurSelectPoint1 == -1)
            {
                isChoiseCardMode = true;
            }
            bool isColoredChoiseCard = false;
            int curChoiseSeiryoku = -1;
            // A selected point owned by the player whose selected slot holds a unit switches on
            // the move colouring; any selected point also sets curChoiseSeiryoku to its owner.
            if (CL8G.CurSelectPoint1 != -1)
            {
                PointData tp = GAMEDATA.P_Data[CL8G.CurSelectPoint1];
                if (CL8G.CurSelectPoint2 != -1)
                {
                    if (tp.Syozoku == CL8G.PlayerSyozoku)
                    {
                        if (tp.Card[CL8G.CurSelectPoint2].Type != ConstParam.UNIT_NO)
                        {
                            isColoredChoiseCard = true;
                        }
                    }
                }
                curChoiseSeiryoku = GAMEDATA.P_Data[CL8G.CurSelectPoint1].Syozoku;
            }
            // Per point, each slot is drawn in layers: morale marks, the unit base and icon, the
            // start tile, the HP number, the range overlay, the alliance mark, the marker frame
            // and the battle flash, in that order.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // Points at or past POINT_INIT_LASTSCENARIO are not drawn in this loop; the
                // selectable highlight pass below still covers them.
                if (i >= ConstParam.POINT_INIT_LASTSCENARIO)
                {
                    continue;
                }

                PointData tpd = GAMEDATA.P_Data[i];

                //----各ポイントの所属情報を作る-------
                bool isPlayerPoint = false;
                if (tpd.Syozoku == CL8G.PlayerSyozoku)
                {
                    isPlayerPoint = true;
                }
                bool isThisPointSeiryokuPoint = false;
                if (tpd.Syozoku == curChoiseSeiryoku)
                {
                    isThisPointSeiryokuPoint = true;
                }


                // Holds slot 0's blink frame so it can be drawn again once slot 1 is finished; it
                // is reset at the start of each point.
                int curPointModeForPlayer = -1;
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    if (j == 0)
                    {
                        curPointModeForPlayer = -1;
                    }
                    bool isUnit = false;
                    bool isOnMouse = false;
                    // 0 for the source point and 1 for the destination point of a move in
                    // progress, -1 otherwise.
                    int isChoiseUnitMove = -1;
                    if (tpd.Card[j].Type != ConstParam.UNIT_NO)
                    {
                        isUnit = true;
                    }
                    isOnMouse = false;
                    // Matching CurSettingPointNum turns off the move and fade-in drawing for all
                    // of this point's units.
                    if (i == CurSettingPointNum)
                    {
                        isOnMouse = true;
                    }
                    if (CL8MC.GetCurSMode() == (int)DMAIN_MY.PLAYER_MOVE)
                    {
                        if (CL8G.CurSelectPoint1 == i)
                        {
                            isChoiseUnitMove = 0;
                        }
                        else if (CL8G.CurMoveToPoint == i)
                        {
                            isChoiseUnitMove = 1;
                        }
                    }
                    bool isDoumei = false;
                    for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
                    {
                        if (CL8G.E_Data.DoumeiSeiryokuList[k] == tpd.Syozoku)
                        {
                            isDoumei = true;
                            break;
                        }
                    }
                    // While the selected unit's type is SPECIAL2, every point counts as allied;
                    // this puts the range overlay on every point and shows no hostile neighbour as
                    // a move target.
                    if (CL8G.CurSelectPoint1 != -1 && CL8G.CurSelectPoint2 != -1)
                    {
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type, (int)DATA_UNIT.TYPE) == (int)UNITTYPE.SPECIAL2)
                        {//天馬
                            isDoumei = true;
                        }
                    }
                    //このユニットが行動済みか(ユニットなしも含む)
                    bool isMoveEnd = true;
                    if (isUnit == true)
                    {
                        if (tpd.Card[j].IsTurnEnd == false)
                        {
                            isMoveEnd = false;
                        }
                    }
                    //プレイヤーがこのポイントを動かして線を引いているか
                    int isLined = -1;
                    // Marks the selected point as the line's start (0) and its listed neighbours
                    // as targets (1).
                    if (CL8G.CurSelectPoint1 == i)
                    {
                        isLined = 0;
                    }
                    else
                    {
                        for (int k = 0; k < ConstParam.LINSETUPOINT_MAX; k++)
                        {
                            if (P_Rinsetu[k] == i)
                            {
                                isLined = 1;
                                break;
                            }
                        }
                    }

                    //----マップポイントの色に変換する---------
                    int curPointMode = 0;
                    // The marker frame is chosen differently in the player's main turn and in all
                    // other modes; 0 is the plain frame.
                    if (isNormalMain == true)
                    {
                        if (isChoiseCardMode == false)
                        {
                            if (isColoredChoiseCard == true)
                            {
                                // Example: the player selects their unit at point 5 and point 6 is
                                // a hostile neighbour. Point 5 gets isLined 0 and blinks between
                                // frames 2 and 3, point 6 gets isLined 1 and frame 7, and an
                                // allied neighbour keeps frame 0.
                                switch (isLined)
                                {
                                    case 0:
                                        if (WakuTimer_Flag == true)
                                        {
                                            curPointMode = 2;
                                        }
                                        else
                                        {
                                            curPointMode = 3;
                                        }
                                        break;
                                    case 1:
                                        if (isDoumei == true)
                                        {
                                            curPointMode = 0;
                                        }
                                        else
                                        {
                                            curPointMode = 7;
                                        }
                                        break;
                                    default:
                                        curPointMode = 0;
                                        break;
                                }

                            }
                            else if (global::RendaVia.CL8G.SelectablePointNum == i
                                && CL8G.SelectablePointSubNum == j)
                            {
                                curPointMode = 1;
                            }
                            else if (curChoiseSeiryoku == -1)
                            {
                                // With nothing selected, the player's slots that hold a unit still
                                // able to act get frame 7, their other slots get frame 4 and other
                                // factions' slots frame 0.
                                if (isPlayerPoint && isUnit != false && isMoveEnd == false)
                                {
                                    curPointMode = 7;
                                }
                                else if (isPlayerPoint)
                                {
                                    curPointMode = 4;
                                }
                                else
                                {
                                    curPointMode = 0;
                                }
                            }
                            else
                            {
                                // When another faction's point is selected, all of that faction's
                                // points get frame 6; frame 4 is used when the selected point is
                                // the player's.
                                if (isThisPointSeiryokuPoint == true && isPlayerPoint == false)
                                {
                                    curPointMode = 6;
                                }
                                else
                                {
                                    if (isThisPointSeiryokuPoint == true)
                                    {
                                        curPointMode = 4;
                                    }
                                    else
                                    {
                                        curPointMode = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In card-choice mode the slot picked as the card's target gets frame
                            // 1 and the player's other slots get frame 7.
                            if (CL8G.CurSelectedCardNum == -1)
                            {
                                curPointMode = 0;
                            }
                            else if (isPlayerPoint && CL8G.SelectablePointNum == i
                                && CL8G.SelectablePointSubNum == j)
                            {
                                curPointMode = 1;
                            }
                            else if (isPlayerPoint)
                            {
                                curPointMode = 7;
                            }
                            else
                            {
                                curPointMode = 0;
                            }
                        }
                    }
                    else
                    {
                        // Outside the player's turn, hostile points marked as attack areas blink
                        // until their own countdown runs out, after which the mark is cleared.
                        if (GAMEDATA.P_Data[i].IsAttackArea == true
                            && GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                        {
                            // Decremented once for each slot of the point every frame, because
                            // this code is inside the slot loop.
                            GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku -= Jalvirix.GV.P_System.GetDeltaTime(true);
                            if (WakuTimer_Flag == true)
                            {
                                curPointMode = 2;
                            }
                            else
                            {
                                curPointMode = 3;
                            }
                            // Clamped to zero so later frames see a settled value, with the attack
                            // area flag cleared.
                            if (GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku < 0)
                            {
                                GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku = 0;
                                GAMEDATA.P_Data[i].IsAttackArea = false;
                            }
                        }
                        else if (GAMEDATA.P_Data[i].Effect[j].IsNaiseiKoukaBase == true)
                        {
                            if (WakuTimer_Flag == true)
                            {
                                curPointMode = 2;
                            }
                            else
                            {
                                curPointMode = 3;
                            }
                            if (j == 0)
                            {
                                curPointModeForPlayer = curPointMode;
                            }
                        }
                    }




                    //----マップポイントに色を入れる(ここのみ静的でない)-------
                    int px = MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 2 + 30 * j;
                    // The morale marks and HP number are placed from px and py: 2 pixels right of
                    // the slot's corner, with slots 30 pixels apart, and 21 pixels down.
                    int py = MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y + 21;
                    if (GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO
                        && GAMEDATA.P_Data[i].WaitTimer[j] == 0)//ユニット表示
                    {
                        // Positive morale is drawn as up to three marks, each showing how far the
                        // value reaches into its own band of four. Example: morale 6 draws a full
                        // mark (6 >= 4), then frame 1 (6 >= 8 - 2), then stops because 6 < 12 - 3.
                        if (GAMEDATA.P_Data[i].Card[j].Seni > 0)
                        {
                            int sub_x = 0;
                            if (j == 1)
                            {
                                sub_x = 1;
                            }
                            // Mark k covers morale from 4k + 1 to 4k + 4, so values above 12 look
                            // the same as 12.
                            int seni_step = 4;
                            for (int k = 0; k < 3; k++)
                            {
                                if (GAMEDATA.P_Data[i].Card[j].Seni >= seni_step)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(3);
                                }
                                else if (GAMEDATA.P_Data[i].Card[j].Seni >= seni_step - 1)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(2);
                                }
                                else if (GAMEDATA.P_Data[i].Card[j].Seni >= seni_step - 2)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(1);
                                }
                                else if (GAMEDATA.P_Data[i].Card[j].Seni >= seni_step - 3)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(0);
                                }
                                else
                                {
                                    break;
                                }
                                SeniMarkTex.ChangePosition(px + k * 9 - 1 + sub_x, py - 30);
                                SeniMarkTex.Draw();
                                seni_step += 4;
                            }
                        }
                        else
                        {
                            // Zero or negative morale repeats frame 4 once per point below zero, 4
                            // pixels apart; zero draws nothing.
                            SeniMarkTex.ChangeUseVertexNum(4);
                            int sub_x = 0;
                            if (j == 1)
                            {
                                sub_x = 1;
                            }
                            for (int k = 0; k < -GAMEDATA.P_Data[i].Card[j].Seni; k++)
                            {
                                // At most seven marks are drawn, whatever the value.
                                if (k > 6)
                                {
                                    break;
                                }
                                SeniMarkTex.ChangePosition(px + k * 4 - 1 + sub_x, py - 30);
                                SeniMarkTex.Draw();
                            }
                        }
                    }
                    else if (GAMEDATA.P_Data[i].WaitTimer[j] != 0)
                    {
                        // While a removal countdown runs, the morale the unit had before removal
                        // is drawn instead; this also covers slots that are already empty.
                        if (GAMEDATA.P_Data[i].BeforeSeni > 0)
                        {
                            int sub_x = 0;
                            if (j == 1)
                            {
                                sub_x = 1;
                            }
                            int seni_step = 4;
                            for (int k = 0; k < 3; k++)
                            {
                                if (GAMEDATA.P_Data[i].BeforeSeni >= seni_step)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(3);
                                }
                                else if (GAMEDATA.P_Data[i].BeforeSeni >= seni_step - 1)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(2);
                                }
                                else if (GAMEDATA.P_Data[i].BeforeSeni >= seni_step - 2)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(1);
                                }
                                else if (GAMEDATA.P_Data[i].BeforeSeni >= seni_step - 3)
                                {
                                    SeniMarkTex.ChangeUseVertexNum(0);
                                }
                                else
                                {
                                    break;
                                }
                                SeniMarkTex.ChangePosition(px + k * 9 - 1 + sub_x, py - 30);
                                SeniMarkTex.Draw();
                                seni_step += 4;
                            }
                        }
                        else
                        {
                            SeniMarkTex.ChangeUseVertexNum(4);
                            int sub_x = 0;
                            if (j == 1)
                            {
                                sub_x = 1;
                            }
                            for (int k = 0; k < -GAMEDATA.P_Data[i].BeforeSeni; k++)
                            {
                                if (k > 6)
                                {
                                    break;
                                }
                                // Negative marks in this branch are spaced 9 pixels apart.
                                SeniMarkTex.ChangePosition(px + k * 9 - 1 + sub_x, py - 30);
                                SeniMarkTex.Draw();
                            }
                        }
                    }
                    // The unit icon uses the slot's corner without the px and py offsets.
                    GAMETEXData.UnitMarkTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 30 * j,
                        MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                    // The slot whose unit is being removed shows its empty base with the removed
                    // unit's icon over it until its countdown ends.
                    if (GAMEDATA.P_Data[i].WaitTimer[j] != 0 && j == GAMEDATA.P_Data[i].WaitTimer_SubPo)//ユニット削除のウィンドウ表示
                    {
                        GAMETEXData.UnitMarkTex.ChangeAlpha(255);
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(ConstParam.UNIT_NO);
                        GAMETEXData.UnitMarkTex.Draw();
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].BeforeCardType);
                        GAMETEXData.UnitMarkTex.Draw();

                        //時間経過==============
                        GAMEDATA.P_Data[i].WaitTimer[j] -= Jalvirix.GV.P_System.GetDeltaTime(true);
                        // When the countdown ends, the area-clear sound plays if requested, the
                        // timer is zeroed and WaitTimer_SubPo is cleared, so the display drops
                        // back to the normal branch.
                        if (GAMEDATA.P_Data[i].WaitTimer[j] <= 0)
                        {
                            if (GAMEDATA.P_Data[i].IsNeedAreaClearSound == true)
                            {
                                CL7M.AreaClearSound.Play();
                            }
                            GAMEDATA.P_Data[i].WaitTimer[j] = 0;
                            GAMEDATA.P_Data[i].WaitTimer_SubPo = -1;

                        }
                    }
                    else if (m_mode != MAINMODE.GAMESTART || GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                    {

                        // The empty base is drawn under every slot, except for independent points
                        // during game start.
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(ConstParam.UNIT_NO);
                        GAMETEXData.UnitMarkTex.Draw();
                    }

                    ///ユニットを移動させたときの描画
                    if (isOnMouse == false)
                    {
                        // Move animation: the source icon fades out first, then the destination
                        // icon fades in; both use the single CurMoveAlpha.
                        if (isChoiseUnitMove == 0)
                        {
                            // The source stops drawing once the shared value goes below zero, so
                            // from then on only the destination changes it.
                            if (CurMoveAlpha >= 0)
                            {
                                CurMoveAlpha -= (float)(Jalvirix.GV.P_System.GetDeltaTime(true) * 500);
                                GAMETEXData.UnitMarkTex.ChangeUseVertexNum(tpd.Card[j].Type);
                                if (CurMoveAlpha >= 0)
                                {
                                    GAMETEXData.UnitMarkTex.ChangeAlpha((int)CurMoveAlpha);
                                }
                                else
                                {
                                    GAMETEXData.UnitMarkTex.ChangeAlpha(0);
                                }
                                GAMETEXData.UnitMarkTex.Draw();
                                GAMETEXData.UnitMarkTex.ChangeAlpha(255);
                            }
                        }
                        else if (isChoiseUnitMove == 1)
                        {
                            // Each slot on the destination decrements the value each frame, so a
                            // point with two slots fades twice as fast.
                            CurMoveAlpha -= (float)(Jalvirix.GV.P_System.GetDeltaTime(true) * 500);
                            GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[j].Type);
                            // Clamped so the icon alpha, which is the negated value, never passes
                            // 255.
                            if (CurMoveAlpha < -255)
                            {
                                CurMoveAlpha = -255;
                            }
                            GAMETEXData.UnitMarkTex.ChangeAlpha(-(int)CurMoveAlpha);

                            // At full opacity the move is committed: the value is reset for the
                            // next move, the mode goes back to the idle main turn, MoveSet moves
                            // the unit, and the selection is cleared.
                            if (CurMoveAlpha <= -255)
                            {
                                CurMoveAlpha = 255;
                                CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
                                // The status checks below read this point's slot after MoveSet has
                                // run, so they see the moved unit's status at its destination.
                                CL8Func.MoveSet(CL8G.CurSelectPoint1, CL8G.CurSelectPoint2, CL8G.CurMoveToPoint, -1);

                                //移動の言葉設定
                                if (GAMEDATA.P_Data[i].Card[j].Status == CardInfo.UnitStatus.KYOUKOU)
                                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_KYOUKOU, i, j);
                                else if (GAMEDATA.P_Data[i].Card[j].Status == CardInfo.UnitStatus.SYUNSOKU)
                                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SYUNSOKU, i, j);
                                else if (GAMEDATA.P_Data[i].Card[j].Status == CardInfo.UnitStatus.ISSEN)
                                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_ISSEN, i, j);
                                else if (GAMEDATA.P_Data[i].Card[j].Status == CardInfo.UnitStatus.TEPPEKI)
                                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_TEPPEKI, i, j);
                                else if (GAMEDATA.P_Data[i].Card[j].Status == CardInfo.UnitStatus.SOGEKI)
                                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SOGEKI, i, j);

                                // Clearing the move target and the selection ends the PLAYER_MOVE
                                // colouring for the next frame.
                                CL8G.CurMoveToPoint = -1;
                                CL8G.CurSelectPoint1 = -1;
                                CL8G.CurSelectPoint2 = -1;
                            }
                            GAMETEXData.UnitMarkTex.Draw();
                            GAMETEXData.UnitMarkTex.ChangeAlpha(255);
                        }
                        else
                        {
                            // Units fade in with AlphaForFadeIn rising about 350 per second up to
                            // 255; while a removal countdown runs, the removed unit's icon is
                            // drawn instead.
                            if (isUnit == true)
                            {
                                if (tpd.AlphaForFadeIn != 255)
                                {
                                    tpd.AlphaForFadeIn += (int)(Jalvirix.GV.P_System.GetDeltaTime(true) * 350);
                                }
                                if (tpd.AlphaForFadeIn >= 255)
                                {
                                    tpd.AlphaForFadeIn = 255;
                                }
                                GAMETEXData.UnitMarkTex.ChangeAlpha(tpd.AlphaForFadeIn);
                                if (GAMEDATA.P_Data[i].WaitTimer[j] == 0)
                                {
                                    GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Card[j].Type);
                                }
                                else
                                {
                                    GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].BeforeCardType);
                                }
                                GAMETEXData.UnitMarkTex.Draw();
                                GAMETEXData.UnitMarkTex.ChangeAlpha(255);
                            }
                        }
                    }
                    //ゲーム開始時の拠点選び描画
                    bool isSelectableMapTile = false;
                    // During game start every point of the chosen point's faction gets the choice
                    // tile, which also keeps the range overlay off those points.
                    if (m_mode == MAINMODE.GAMESTART && CL8G.CurSelectPoint1 != -1)
                    {
                        if (tpd.Syozoku == GAMEDATA.P_Data[CL8G.CurSelectPoint1].Syozoku)
                        {
                            isSelectableMapTile = true;
                            // The tile is drawn over both slot positions, 30 pixels apart; because
                            // this runs for each slot, each point gets it twice per frame.
                            for (int k = 0; k < 2; k++)//ユニットを置いている範囲
                            {
                                MapTileForSeiryokuChoise.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 30 * k,
                                    MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                                MapTileForSeiryokuChoise.Draw();
                            }
                        }
                    }

                    //---カッコ内のダメージ数値描画-----
                    if (m_mode == MAINMODE.MAIN_MY || m_mode == MAINMODE.MAIN_ENEMY || m_mode == MAINMODE.ENDING)
                    {
                        // HP is drawn only while py is inside the visible map band; removed units
                        // show the HP they had before removal.
                        if (py > -10 && py < 660)
                        {
                            if (GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO)
                            {
                                if (GAMEDATA.P_Data[i].WaitTimer[j] == 0)
                                {
                                    CL8G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Card[j].HP, px, py + 1, 255, (int)SuujiSystem.SUUJI_COLOR.NORMAL, true);
                                }
                            }
                            else if (GAMEDATA.P_Data[i].WaitTimer[j] != 0)
                            {
                                CL8G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].BeforeHP, px, py + 1, 255, (int)SuujiSystem.SUUJI_COLOR.NORMAL, true);
                            }
                        }
                    }




                    // The dim overlay (frame 13, alpha 150) marks slots that cannot be used under
                    // the current selection; the first condition that holds decides it.
                    bool isRange = false;
                    if (curPointMode == 4 && GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO)
                    {
                        isRange = true;
                    }
                    else if (isChoiseCardMode == true && GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                    {
                        isRange = true;
                    }
                    else if (m_mode == MAINMODE.GAMESTART && GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku
                        && CL8G.CurSelectPoint1 != -1)
                    {
                        isRange = true;
                    }
                    else if (isDoumei == true)//天馬
                    {
                        isRange = true;
                    }
                    else
                    {
                        // With a unit selected, a slot is dimmed when GetEnableMoveArea reported
                        // it as not reachable.
                        if (moveableList != null)
                        {
                            if (CL8G.CurSelectPoint1 == i)
                            {
                                isRange = false;
                            }

                            if (moveableList[i + j * ConstParam.POINTNUM] == false)
                            {
                                isRange = true;
                            }
                        }
                    }
                    //----画像への出力:マップポイント情報-------
                    if (isRange == true
                        && GAMEDATA.P_Data[i].WaitTimer[j] == 0
                        && isSelectableMapTile == false)//マップ上の点
                    {
                        MapPointTex.ChangeUseVertexNum(13);
                        MapPointTex.ChangeAlpha(150);
                        MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + j * 30,
                            MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                        // Not drawn while the main controller's sub-mode is 3; alpha is restored
                        // to 255 afterwards either way so later draws with this texture are not
                        // faded.
                        if (CL8MC.GetCurSMode() != 3)
                        {
                            if (m_mode != MAINMODE.GAMESTART || GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                            {
                                MapPointTex.Draw();
                            }
                        }
                        MapPointTex.ChangeAlpha(255);
                    }

                    //----同盟拠点の所と戦力中心拠点の所に華
                    for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
                    {
                        if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[i].Syozoku)
                        {
                            // The mark is drawn only during the player's turn, and the break keeps
                            // it to one draw per slot.
                            if (CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
                            {
                                DoumeiMarkTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + j * 30 + 4,
                                    MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y + 4);
                                DoumeiMarkTex.Draw();
                                break;
                            }
                        }
                    }

                    {
                        // The marker frame chosen above is drawn last of the point layers so it
                        // sits on top of the icon and the overlay.
                        MapPointTex.ChangeUseVertexNum(curPointMode);
                        MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + j * 30,
                            MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                        if (m_mode != MAINMODE.GAMESTART || GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                        {
                            MapPointTex.Draw();
                        }

                        // After slot 1, slot 0's blink frame from the non-main branch is drawn
                        // again at slot 0's position.
                        if (j == 1)
                        {
                            if (curPointModeForPlayer != -1)
                            {

                                MapPointTex.ChangeUseVertexNum(curPointModeForPlayer);
                                MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X,
                                    MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                                MapPointTex.Draw();
                            }
                        }


                    }

                    {//戦闘時の演出
                        // The battle flash and the rest of the attack sequence run from here, once
                        // for each slot of the attacked point.
                        if (CL8G.CurAttackToPoint1 == i)
                        {
                            Draw_BattleEffect(i, j);
                        }
                    }
                    // The status machine advances once for each slot of the point per frame, so it
                    // moves two steps per frame on a two-slot point.
                    this.P_StatusList[i].CalcSyori();
                    if (this.P_StatusList[i].CurStatus == 1)
                    {
                        MapStatusTex.ChangeUseVertexNum(0);
                        MapStatusTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X,
                            MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                        MapStatusTex.Draw();
                    }

                }
            }

            // The selectable slot's highlight (frame 1) is drawn in a separate pass after all
            // points, so no point drawn later can cover it.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    if (global::RendaVia.CL8G.SelectablePointNum == i
                        && global::RendaVia.CL8G.SelectablePointSubNum == j)
                    {
                        MapPointTex.ChangeUseVertexNum(1);
                        MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + j * 30,
                            MD.GetInt(DDT.POINT, i, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                        MapPointTex.Draw();
                    }
                }
            }

            // The list is emptied after use; a new one is requested on the next frame.
            if (moveableList != null)
            {
                moveableList.Clear();
            }

            // Point data overlays get the negated scroll offset.
            int msx = -Jalvirix.GV.GD.MoveData.X, msy = -Jalvirix.GV.GD.MoveData.Y;
            GAMEDATA.P_DataSet.DrawPointData(msx, msy);
            GAMEDATA.Debug_TexSupport.EditFunc();

        }

        /// <summary>
        /// Runs the player's attack on the attacked point over several frames: hit flashes, a
        /// pause, the battle result, and possibly a delayed bonus attack by the partner slot. Its
        /// state is CurBattleTimer, CurBattleTimer2 and TimerForBonusAttack, and it is reset at the
        /// end.
        /// </summary>
        private void Draw_BattleEffect(int po, int sub_po)
        {
            // Only the player's attack sub-mode of the main turn animates; in any other mode the
            // sequence stays where it is.
            if (CL8MC.GetCurMMode() != MAINMODE.MAIN_MY)
            {
                return;
            }
            if (CL8MC.GetCurSMode() != (int)DMAIN_MY.PLAYER_ATTACK)
            {
                return;
            }

            // Steps 0 to 7 last 0.04 s each; the hit flash shows on even steps, giving four blinks
            // over about 0.32 s.
            if (CurBattleTimer2 < 8)
            {
                this.CurBattleTimer += Jalvirix.GV.P_System.GetDeltaTime(true);
                if (this.CurBattleTimer >= 0.04f)
                {
                    this.CurBattleTimer = 0;
                    CurBattleTimer2++;
                }
                // Called for every slot of the attacked point, but only the attacked slot draws
                // the flash.
                if (CurBattleTimer2 % 2 == 0)
                {
                    if (sub_po == CL8G.CurAttackToPoint2)
                    {
                        MapStatusTex.ChangeUseVertexNum(0);
                        MapStatusTex.ChangePosition(MD.GetInt(DDT.POINT, po, 0) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + sub_po * 30,
                            MD.GetInt(DDT.POINT, po, 1) - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y);
                        MapStatusTex.Draw();
                    }
                }
            }
            else if (CurBattleTimer2 == 8)
            {
                // Step 8 is a 0.3 s pause, after which the step passes 8 and the next frame
                // resolves the attack.
                this.CurBattleTimer += Jalvirix.GV.P_System.GetDeltaTime(true);
                if (this.CurBattleTimer >= 0.3f)
                {
                    this.CurBattleTimer = 0;
                    CurBattleTimer2++;
                }
            }
            else if (TimerForBonusAttack != -1)
            {
                // Uses GetDeltaTime(false), unlike the other timers here, and waits 3.5 s before
                // the bonus attack fires.
                this.TimerForBonusAttack += Jalvirix.GV.P_System.GetDeltaTime(false);
                // The bonus attack is issued as a one-entry order list from the partner slot
                // against the retargeted enemy slot and calculated with BonusAttackRate; the next
                // frame comes back to the final branch to apply its result.
                if (TimerForBonusAttack > 3.5f)
                {
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.PLAYER_ATTACK);
                    if (CL8G.E_Data.OrderList == null)
                    {
                        CL8G.E_Data.OrderList = new List<CL8G.EnemyTurn.Order>();
                    }
                    CL8G.E_Data.OrderList.Clear();
                    CL8G.E_Data.OrderList.Add(new CL8G.EnemyTurn.Order((int)ORDERTYPE.ATTACK_2, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2, CL8G.CurAttackToPoint1, CL8G.CurAttackToPoint2, -1));

                    CL7M.PointAttackSound.Play();
                    CL8Func.BattleCalc(CL8G.PlayerSyozoku, CL8G.E_Data.OrderList[0], BonusAttackRate);

                    // IsTurnEnd is set to false on the slot that just made the bonus attack.
                    GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].IsTurnEnd = false;
                    CL8G.CurCursoledCardNum = -1;
                    CL8G.CurSelectedCardNum = -1;
                    TimerForBonusAttack = -1.0f;
                }
            }
            else
            {
                // A nonzero rate means the result being applied comes from a bonus attack, which
                // is passed as the last argument.
                if (BonusAttackRate != 0)
                {
                    CL8Func.BattleResultSet(CL8G.PlayerSyozoku, 0, GAMEDATA.P_Data[CL8G.CurSelectPoint1],
                        CL8G.CurSelectPoint2, GAMEDATA.P_Data[CL8G.CurAttackToPoint1],
                        CL8G.CurAttackToPoint2, true, true);
                }
                else
                {
                    CL8Func.BattleResultSet(CL8G.PlayerSyozoku, 0, GAMEDATA.P_Data[CL8G.CurSelectPoint1],
                        CL8G.CurSelectPoint2, GAMEDATA.P_Data[CL8G.CurAttackToPoint1],
                        CL8G.CurAttackToPoint2, true, false);
                }

                //コンチュ
                int partner_sub_po = 0;
                // The partner is the other slot of the attacker's point: slot 1 when slot 0
                // attacked, otherwise slot 0.
                if (CL8G.CurSelectPoint2 == 0)
                {
                    partner_sub_po = 1;
                }
                // Column 21 of the unit table is compared with the unit type values below.
                int special = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[partner_sub_po].Type, 21);
                // The bonus target is the attacked slot if it still holds a unit, otherwise the
                // other slot of that point; -1 if both are empty.
                int enemy_unit_sp = -1;
                if (GAMEDATA.P_Data[CL8G.CurAttackToPoint1].Card[CL8G.CurAttackToPoint2].Type != ConstParam.UNIT_NO)
                {
                    enemy_unit_sp = CL8G.CurAttackToPoint2;
                }
                if (enemy_unit_sp == -1)
                {
                    if (CL8G.CurAttackToPoint2 == 0)
                    {
                        if (GAMEDATA.P_Data[CL8G.CurAttackToPoint1].Card[1].Type != ConstParam.UNIT_NO)
                        {
                            enemy_unit_sp = 1;
                        }
                    }
                    else
                    {
                        if (GAMEDATA.P_Data[CL8G.CurAttackToPoint1].Card[0].Type != ConstParam.UNIT_NO)
                        {
                            enemy_unit_sp = 0;
                        }
                    }
                }
                // A bonus attack follows only when the skill is held, the partner is of the
                // INDIRECT type and can still act, the attacked point is not the player's and a
                // target remains.
                if (GAMEDATA.Skill_UnitType_SkillGet[(int)SkillGet.UNIT_KORYAKU] != 0)
                {
                    if (special == (int)UNITTYPE.INDIRECT)
                    {
                        if (GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[partner_sub_po].IsTurnEnd == false)
                        {
                            if (GAMEDATA.P_Data[CL8G.CurAttackToPoint1].Syozoku != CL8G.PlayerSyozoku)
                            {
                                if (enemy_unit_sp != -1)
                                {
                                    // Retargeting and switching the attacker to the partner means
                                    // the bonus order and its result use these slots.
                                    CL8G.CurAttackToPoint2 = enemy_unit_sp;
                                    CL8G.CurSelectPoint2 = partner_sub_po;
                                    TimerForBonusAttack = 0;
                                    // Skill level 1, 2 or 3 gives a damage rate of 0.33, 0.66 or
                                    // 1.0; any other level shows an error box and leaves the rate
                                    // unchanged.
                                    switch (GAMEDATA.Skill_UnitType_SkillGet[(int)SkillGet.UNIT_KORYAKU])
                                    {
                                        case 1:
                                            BonusAttackRate = 0.33f;
                                            break;
                                        case 2:
                                            BonusAttackRate = 0.66f;
                                            break;
                                        case 3:
                                            BonusAttackRate = 1.0f;
                                            break;
                                        default:
                                            MessageBox.Show("間接攻撃ユニットのダメージレートが異常です:Draw_BattleEffect()");
                                            break;
                                    }
                                    // Returning skips the reset, so the step stays above 8 and the
                                    // next frames take the bonus timer branch.
                                    return;
                                }
                            }
                        }
                    }
                }
                //終了
                CurBattleTimer = 0;
                // Ends the sequence: the timers, selection and attack target are cleared and the
                // mode goes back to the idle main turn.
                CurBattleTimer2 = 0;
                CL8G.CurSelectPoint1 = -1;
                CL8G.CurSelectPoint2 = -1;
                CL8G.CurAttackToPoint1 = -1;
                CL8G.CurAttackToPoint2 = -1;
                BonusAttackRate = 0;
                CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
            }
        }


        /// <summary>
        /// Short flash counter for a single point: once CurStatus is set to 0 or 1, CalcSyori plays
        /// a fixed flash pattern and then goes idle again.
        /// </summary>
        public class PointStatus
        {
            /// <summary>
            /// -1 is idle; 1 means the flash is visible this step and 0 means it is not.
            /// </summary>
            public int CurStatus = -1;
            /// <summary>
            /// Steps since the flash started; it returns to 0 only when the pattern completes.
            /// </summary>
            private int FrameForCalc;
            public PointStatus()
            {
            }

            /// <summary>
            /// Advances one step; does nothing while idle.
            /// </summary>
            public void CalcSyori()
            {
                if (CurStatus == -1)
                {
                    return;
                }
                if (CurStatus == 0 || CurStatus == 1)
                {
                    FrameForCalc++;
                    // Visible on steps 2-3, 8-9 and 14-15, giving three two-step flashes; steps 16
                    // to 29 stay dark.
                    if (FrameForCalc == 2 || FrameForCalc == 3
                        || FrameForCalc == 8 || FrameForCalc == 9
                        || FrameForCalc == 14 || FrameForCalc == 15)
                    {
                        CurStatus = 1;
                    }
                    else
                    {
                        CurStatus = 0;
                    }
                    // At step 30 the counter resets and the state goes idle, so the next flash
                    // starts from step 0.
                    if (FrameForCalc == 30)
                    {
                        FrameForCalc = 0;
                        CurStatus = -1;
                    }

                }
            }
        }

    }
}
