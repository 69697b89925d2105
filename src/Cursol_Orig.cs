/*
 * Draws a scrolling world map and runs the mouse drag logic for placing and moving units on it.
 * Map loads a 6 by 7 grid of 512-pixel tile textures and draws each tile offset by the scroll
 * position in GV.GD.MoveData. Cursol_Orig is a small state machine kept in CurStatus_UnitSet.
 * Pressing on a full, unused card in the card list starts a placement, and pressing on an occupied
 * point slot starts a move. While the button stays ON, a translucent unit mark follows the cursor
 * and the valid target is published in CL8G.SelectablePointNum/SubNum. When the button reads
 * anything else, the action is committed against CL8G.CurSelectResult and the machine returns to
 * idle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Jalvirix;

namespace RendaVia
{
    public class Map
    {
        /// <summary>
        /// Indexed [column, row]: the first index runs over NUM_TEX_X columns and the second over
        /// NUM_TEX_Y rows, 42 tiles in all.
        /// </summary>
        private Jalvirix.Tex2D[,] MapTex;

        /// <summary>
        /// Tile counts across and down; each tile is 512 pixels square, so the full map is 3072 by
        /// 3584 pixels.
        /// </summary>
        public readonly int NUM_TEX_X = 6;
        public readonly int NUM_TEX_Y = 7;

        /// <summary>
        /// Derived in the constructor as the map size minus a margin: 6*512-300 = 2772 and
        /// 7*512-200 = 3384.
        /// </summary>
        public readonly int MAX_WIDTH;
        public readonly int MAX_HEIGHT;

        public float TimerForDataLoad = -1;

        /// <summary>
        /// Chooses one of two tile sets by is_lastmap, then creates and loads every tile texture at
        /// construction.
        /// </summary>
        public Map(bool is_lastmap)
        {
            MAX_WIDTH = NUM_TEX_X * 512 - 300;
            MAX_HEIGHT = NUM_TEX_Y * 512 - 200;

            //????
            if (MapTex != null)
            {
                for (int i = 0; i < NUM_TEX_X; i++)
                {
                    for (int j = 0; j < NUM_TEX_Y; j++)
                    {
                        MapTex[i, j].End();
                    }
                }
            }

            // Tile paths are built as prefix + "x" index + "_y" index + ".png", so tile (2,3) of
            // the default set loads data/tex/map/map_x2_y3.png.
            string dataname = "data/tex/map/map_x";
            if (is_lastmap)
            {
                dataname = "data/tex/map2/map_scenario2_x";
            }
            
            //?}?b?v???[?h
            MapTex = new Jalvirix.Tex2D[NUM_TEX_X, NUM_TEX_Y];
            // Fills every slot of the freshly allocated array, so Draw and End can index all 42
            // tiles without null checks per tile.
            for (int i = 0; i < NUM_TEX_X; i++)
            {
                for (int j = 0; j < NUM_TEX_Y; j++)
                {
                    MapTex[i, j] = new Tex2D(1, dataname + i.ToString() + "_y" + j.ToString() + ".png", 512, 512, 0, 0, 512, 512);
                    MapTex[i, j].SetTexUV(0, 0, 0, 512, 512);
                }
            }
        }

        //?`?悷??
        public void Draw(MAINMODE m_mode)
        {
            // In TWEBG mode nothing is drawn at all.
            if (m_mode == MAINMODE.TWEBG)
            {
                return;
            }
            
            // The map offset comes from the shared GV.GD.MoveData position, so scrolling is done
            // by changing that value rather than anything in Map.
            DrawMap(GV.GD.MoveData.X, GV.GD.MoveData.Y);
        }

        //sX摜`悷
        private void DrawMap(int move_x, int move_y)
        {
            //pۂ}b`
            for (int i = 0; i < NUM_TEX_X; i++)
            {
                for (int j = 0; j < NUM_TEX_Y; j++)
                {
                    // Tile (i,j) is placed 512 pixels per step from the scroll origin; with move_x
                    // = -1000, column 2 starts at -1000 + 1024 = 24.
                    int cur_x = move_x + 512 * i;
                    int cur_y = move_y + 512 * j;
                    // Position is reset on every draw, because the offset can change between
                    // calls.
                    MapTex[i, j].ChangePosition(cur_x , cur_y );
                    MapTex[i, j].Draw();
                }
            }
        }

        //??????
        public void End()
        {
            //}b??????
            if (MapTex != null)
            {
                // Calls End on all 42 tiles. The outer null check only covers a Map whose array
                // was never assigned.
                for (int i = 0; i < NUM_TEX_X; i++)
                {
                    for (int j = 0; j < NUM_TEX_Y; j++)
                    {
                        MapTex[i, j].End();
                    }
                }
            }
        }
    }

    public class Cursol_Orig
    {
        /// <summary>
        /// -1 is idle, 0 is dragging a card from the card list toward a point, and 1 is dragging a
        /// unit already placed on a point.
        /// </summary>
        public int CurStatus_UnitSet = -1;                      //ݏXe[^X(NONE=-1 or FIRSTMODE=0 or SECONDMODE=1)
        public Cursol_Orig()                                    //RXgN^
        {

        }
        //ē̕`?
        public void Draw() 
        {
            // Highlights are cleared on every call and set again only by the button-held branches
            // below, so a stale highlight never survives a release.
            CL8G.SelectablePointNum = -1;
            CL8G.SelectablePointSubNum = -1;
            // Cursor position and left button state are sampled once, and both switches below act
            // on these values.
            Point cur_point = GV.P_Input.GetCurPoint();
            BUTTONSTATUS b_left = GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT);

            bool is_masked = false;                             //}XN?

            //ݐ퓬Ǐȁ`FȂ猩ȂB
            if (CL8MC.GetBeforeMMode() != MAINMODE.MAIN_MY)
            {
                // Nothing is handled unless the previous main mode was the player's own turn,
                // MAIN_MY.
                return;
            }
            //őI|Cg̎擾?
            CL8Func.GetCurSelectSubPoint(CL8G.CurSelectResult);

            // Both switches read CL8G.CurSelectResult, which the preceding GetCurSelectSubPoint
            // call fills with what the cursor is currently over.
            switch (CurStatus_UnitSet)
            {
                case -1:
                    // In idle, a press can start a card placement; if no card qualifies, the
                    // second switch may instead start a unit move.
                    if (b_left == BUTTONSTATUS.ON)
                    {
                        //v[hp
                        for (int i = 0; i < ConstParam.CARD_MAX; i++)
                        {
                            // On every press in idle, each card that has a unit type and is marked
                            // turn-ended gets its flag cleared.
                            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].IsTurnEnd == true &&
                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != ConstParam.UNIT_NO)
                            {
                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].IsTurnEnd = false;
                            }
                            // A card can be picked only when it is under the cursor, has no unit
                            // placed from it yet, and its Time has reached CARDTIME_MAX.
                            if (CL8G.CurSelectResult.CursoledCard == i &&
                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].CurNumUnitSetted == 0 &&
                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Time == ConstParam.CARDTIME_MAX)
                            {
                                //UNIT_KyB[w|Cĝݎgp\B
                                if ((GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].UnitLevel_CardList != 0) ||
                                    (CL8MC.GetCurSMode() == (int)SUBMODE.UNUSE_SETPAGE &&
                                    CL8MC.GetCurMMode() == MAINMODE.MAIN_MY))
                                {
                                    // Allowed when the card's UnitLevel_CardList is nonzero, or
                                    // when MAIN_MY is in the UNUSE_SETPAGE submode. Setting
                                    // is_masked keeps the second switch from also treating this
                                    // press as a unit pick-up.
                                    CL8G.CurSelectedCardNum = i;
                                    CurStatus_UnitSet = 0;
                                    is_masked = true;
                                }
                            }
                        }
                    }
                    break;
                //őI用[hOẐݒmFR}ND
                case 0:
                    // Placement mode always masks the second switch, so a move can never start
                    // while a card drag is in progress.
                    is_masked = true;

                    //ȂȂ
                    if (b_left == BUTTONSTATUS.ON && CL8MC.GetCurSMode() != (int)SUBMODE.UNUSE_SETPAGE)
                    {
                        // The ghost mark is drawn at alpha 130 and then set back to 255, because
                        // GAMETEXData.UnitMarkTex is a shared texture that other draws expect at
                        // full opacity.
                        GAMETEXData.UnitMarkTex.ChangeAlpha(130);
                        // The vertex set for the mark is chosen by the dragged card's unit Type.
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Type);
                        GAMETEXData.UnitMarkTex.ChangePosition(GV.P_Input.GetCurPoint().X, GV.P_Input.GetCurPoint().Y);
                        GAMETEXData.UnitMarkTex.Draw();
                        GAMETEXData.UnitMarkTex.ChangeAlpha(255);

                        // Only a slot on a point owned by the player's faction is highlighted as a
                        // placement target.
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                if (GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku)
                                {
                                    if (CL8G.CurSelectResult.Tar_Po == i && CL8G.CurSelectResult.Tar_SubPo == j)
                                    {
                                        CL8G.SelectablePointNum = i;
                                        CL8G.SelectablePointSubNum = j;
                                    }
                                }
                            }
                        }
                    }

                    //ߒ??
                    else
                    {
                        // Runs on release, and also while held in the UNUSE_SETPAGE submode
                        // because the branch above excludes it. In both cases the drop is
                        // committed at the current target.
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            // Reset for each point, so at most one slot per point can receive the
                            // unit in this loop.
                            bool moji_do = false;
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                // The drop needs the target slot to match and
                                // CurSelectResult.IsPlayer to be true.
                                if (CL8G.CurSelectResult.Tar_Po == i && CL8G.CurSelectResult.Tar_SubPo == j && moji_do == false &&
                                    CL8G.CurSelectResult.IsPlayer == true)
                                {
                                    CL7M.UnitSetSound.Play();
                                    // A unit already in the slot is sent back: its source card's
                                    // placed count goes down by one, LevelSet is called on that
                                    // card, the slot's status returns to NORMAL and its point text
                                    // is removed.
                                    if (GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO)
                                    {
                                        int base_cardlistnum = GAMEDATA.P_Data[i].Card[j].BaseCardListNum;
                                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[base_cardlistnum].CurNumUnitSetted = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[base_cardlistnum].CurNumUnitSetted - 1;
                                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[base_cardlistnum].LevelSet(1, false, true, true);
                                        GAMEDATA.P_Data[i].Card[j].Status = CardInfo.UnitStatus.NORMAL;

                                        CL7G.MojiController.DeleteMoji(i, j);
                                    }

                                    // The dropped card's placed count goes up by one and its Time
                                    // resets to 0, so the Time check in idle blocks that card
                                    // until Time refills.
                                    GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].CurNumUnitSetted = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].CurNumUnitSetted + 1;
                                    GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Time = 0;

                                    // Next mode is MAIN_MY with the NO_THINK submode.
                                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)SUBMODE.NO_THINK);

                                    // The slot copies the card's data, starts with Seni 0 and is
                                    // turn-ended, so a freshly placed unit cannot act this turn.
                                    GAMEDATA.P_Data[i].Card[j].SetData(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum], true, CL8G.PlayerSyozoku);
                                    GAMEDATA.P_Data[i].Card[j].Seni = 0;
                                    GAMEDATA.P_Data[i].Card[j].IsTurnEnd = true;

                                    // If the KISSYUU skill has been acquired and the unit's first
                                    // category is not KIKAI, the unit arrives in KISSYUU status
                                    // with Seni 4, may still act, and gets point text 6.
                                    if (GAMEDATA.Skill_UnitType_SkillGet[(int)UNITSKILL.KISSYUU] != 0 &&
                                        MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, (int)DATA_UNIT.BUNRUI_1) != (int)UNITTYPE_BUNRUI_1.KIKAI)                                        
                                    {
                                        GAMEDATA.P_Data[i].Card[j].Status = CardInfo.UnitStatus.KISSYUU;
                                        GAMEDATA.P_Data[i].Card[j].Seni = 4;
                                        GAMEDATA.P_Data[i].Card[j].IsTurnEnd = false;

                                        CL7G.MojiController.SetMoji(6, i, j);
                                    }
                                    moji_do = true;

                                }
                            }
                        }

                        // The selection resets even when no slot matched, so releasing anywhere
                        // ends the placement.
                        CL8G.CurCursoledCardNum = -1;
                        CL8G.CurSelectedCardNum = -1;
                        CurStatus_UnitSet = -1;
                        
                    }
                    break;
            }

            // When the first switch handled this call, unit moving is skipped entirely.
            if (is_masked == true)
            {
                return;
            }

            switch (CurStatus_UnitSet)
            {
                //őIPŋ؂ű
                case -1:
                    // A press on a point slot, given by Base_Po/Base_SubPo, records that slot as
                    // the source and enters move mode.
                    if (b_left == BUTTONSTATUS.ON)
                    {
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                if (CL8G.CurSelectResult.Base_Po == i && CL8G.CurSelectResult.Base_SubPo == j)
                                {
                                    CL8G.CurSelectPoint1 = i;
                                    CL8G.CurSelectPoint2 = j;
                                    CurStatus_UnitSet = 1;
                                }
                            }
                        }
                    }
                    break;
                //őIPN̏ꍇ
                case 1:
                    is_masked = true;

                    //ȂȂ
                    if (b_left == BUTTONSTATUS.ON)
                    {
                        // The ghost mark for a move uses the type of the unit in the source slot.
                        GAMETEXData.UnitMarkTex.ChangeAlpha(130);
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type);
                        GAMETEXData.UnitMarkTex.ChangePosition(GV.P_Input.GetCurPoint().X, GV.P_Input.GetCurPoint().Y);
                        GAMETEXData.UnitMarkTex.Draw();
                        GAMETEXData.UnitMarkTex.ChangeAlpha(255);

                        //͑Oɏꍇ̏
                        int spoint1 = -1;
                        int spoint2 = -1;
                        // Only a target flagged adjacent (Tar_IsRinsetu) can be highlighted. Own
                        // points are offered as move targets and other points as attack targets.
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                //|CgׂłȂꍇ
                                if (CL8G.CurSelectResult.Tar_Po == i && CL8G.CurSelectResult.Tar_SubPo == j && CL8G.CurSelectResult.Tar_IsRinsetu == true)
                                {
                                    if (GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku)
                                    {
                                        //őIƓ|CgAULIەɈړ̏ꍇ
                                        if (CL8G.CurSelectPoint1 == i ||
                                              MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type, (int)DATA_UNIT.TYPE) == (int)UNITTYPE.HIGEKI)
                                        {
                                            // Skips the source's own point, and skips every own
                                            // point for a HIGEKI-type unit, so that slot is not
                                            // highlighted.
                                            continue;
                                        }
                                        spoint1 = i;
                                        spoint2 = j;
                                        // This break leaves only the j loop; the i loop keeps
                                        // scanning.
                                        break;
                                        
                                    }
                                    spoint1 = i;
                                    spoint2 = j;
                                }
                            }
                        }
                        // Stays -1 when no valid target was found, which means no highlight.
                        CL8G.SelectablePointNum = spoint1;
                        CL8G.SelectablePointSubNum = spoint2;
                    }

                    //ߒꍇ
                    else
                    {
                        //͑O̕܂ꔻ?s?
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            //͑OɂꍇAuɔցv
                            bool is_before = false;
                            // Destination point i is eligible only if the source point's data
                            // lists it in one of the LV1 to LV4 columns. For example, if the
                            // source point's LV2 entry is 5, point 5 can receive the drop.
                            for (int bef = (int)DDTP.LV1; bef <= (int)DDTP.LV4; bef++)
                            {
                                if (MD.GetInt(DDT.POINT, CL8G.CurSelectPoint1, bef) == i)
                                {
                                    is_before = true;
                                }
                            }
                            if (is_before == true)
                            {
                                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                                {
                                    if (CL8G.CurSelectResult.Tar_Po == i && CL8G.CurSelectResult.Tar_SubPo == j && CL8G.CurSelectResult.Tar_IsRinsetu == true)
                                    {
                                        //Ŗ|CghgၜꍇAړȂׂȂ
                                        if (GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku && i != CL8G.CurSelectPoint1)
                                        {
                                            // HIGEKI-type units cannot move between own points, so
                                            // this slot is skipped.
                                            int tmpType = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type, (int)DATA_UNIT.TYPE);
                                            if (tmpType == (int)UNITTYPE.HIGEKI)
                                            {
                                                continue;
                                            }

                                            //ȂԂ?0ȊOApI
                                            int cur_baselistnum = GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].BaseCardListNum;

                                            // Any unit already at the destination is sent back to
                                            // its card the same way a placement replaces a unit.
                                            CL7M.UnitSetSound.Play();
                                            //ɒu?u?폜B
                                            if (GAMEDATA.P_Data[i].Card[j].Type != ConstParam.UNIT_NO)
                                            {
                                                int dest_baselistnum = GAMEDATA.P_Data[i].Card[j].BaseCardListNum;
                                                
                                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[dest_baselistnum].CurNumUnitSetted -= 1;
                                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[dest_baselistnum].LevelSet(1, false, true, true);
                                                GAMEDATA.P_Data[i].Card[j].Status = CardInfo.UnitStatus.NORMAL;

                                                CL7G.MojiController.DeleteMoji(i, j);
                                            }

                                            //őIǉ
                                            if (cur_baselistnum == -(int)CARDLIST_SAKUHIN.KISSYUUTAI)
                                            {
                                                // A source whose BaseCardListNum equals the negated
                                                // KISSYUUTAI value pays a flat 4 Seni and is
                                                // turn-ended after the move.
                                                GAMEDATA.P_Data[i].Card[j].SetData(GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2], false, CL8G.PlayerSyozoku);
                                                GAMEDATA.P_Data[i].Card[j].Seni -= 4;
                                                GAMEDATA.P_Data[i].Card[j].IsTurnEnd = true;
                                            }
                                            else
                                            {
                                                // Otherwise the move costs the unit type's TENKAIMP
                                                // in Seni. With Seni 10 and TENKAIMP 4, 6 remains
                                                // and the unit can move again; with Seni 7, 3
                                                // remains, which is below 4, so the unit is
                                                // turn-ended.
                                                GAMEDATA.P_Data[i].Card[j].SetData(GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2], false, CL8G.PlayerSyozoku);
                                                GAMEDATA.P_Data[i].Card[j].Seni -= MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, (int)DATA_UNIT.TENKAIMP);
                                                //ޗ͂s}
                                                if (GAMEDATA.P_Data[i].Card[j].Seni < MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, (int)DATA_UNIT.TENKAIMP))
                                                {
                                                    GAMEDATA.P_Data[i].Card[j].IsTurnEnd = true;
                                                }
                                            }
                                            // The source is cleared only after SetData has copied
                                            // it into the destination. Reversing these two steps
                                            // would copy an empty slot.
                                            CL7G.MojiController.DeleteMoji(CL8G.CurSelectPoint1, CL8G.CurSelectPoint2);
                                            GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].ToNoUnit();
                                            // Leaves the j loop once the move is done; no other
                                            // slot on this point is considered.
                                            break;
                                        }

                                        //UΉȂ?
                                        //͋Ƃ̎A
                                        //pչߒǉ
                                        if (GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                                        {
                                            // True when the target point's owner appears in
                                            // DoumeiSeiryokuList. Such points are never attacked
                                            // from here.
                                            bool tameruListFlag = false;
                                            for (int m = 0; m < CL8G.E_Data.DoumeiSeiryokuList.Count; m++)
                                            {
                                                if (CL8G.E_Data.DoumeiSeiryokuList[m] == GAMEDATA.P_Data[i].Syozoku)
                                                {
                                                    tameruListFlag = true;
                                                }
                                            }

                                            // HIGEKI-type units never attack.
                                            int tmptype = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type, (int)DATA_UNIT.TYPE);
                                            //͕sꍇAႤԂ????͋ۉB
                                            if (tmptype != (int)UNITTYPE.HIGEKI)
                                            {
                                                // A TYKUEKI unit attacks only if IsAbleAttack allows
                                                // it for the player's faction. A unit in KISSYUU
                                                // status needs at least one of the target's slots 0
                                                // and 1 to be occupied. Every other unit may attack.
                                                bool flag = false;
                                                //ȂȂU͕sł?
                                                if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type, (int)DATA_UNIT.TYPE) == (int)UNITTYPE.TYKUEKI)
                                                {
                                                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].IsAbleAttack(CL8G.PlayerSyozoku) == false)
                                                    {
                                                        flag = false;
                                                    }
                                                    else
                                                    {
                                                        flag = true;
                                                    }
                                                }
                                                //ȂpAՂƍUΏۂSĂłꍇ́A?s\I?B
                                                else if (GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Status == CardInfo.UnitStatus.KISSYUU)
                                                {
                                                    if (GAMEDATA.P_Data[i].Card[0].Type == ConstParam.UNIT_NO &&
                                                        GAMEDATA.P_Data[i].Card[1].Type == ConstParam.UNIT_NO)
                                                    {
                                                        flag = false;
                                                    }
                                                    else
                                                    {
                                                        flag = true;
                                                    }
                                                }
                                                //isΗꍇ?
                                                else
                                                {
                                                    flag = true;
                                                }
                                                
                                                // An attack switches to the UNITA_EFFECT submode,
                                                // records the target slot, replaces the order list
                                                // with a single ATTACK_2 order and runs BattleCalc
                                                // on it.
                                                if (flag == true && tameruListFlag == false)
                                                {
                                                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)SUBMODE.UNITA_EFFECT);
                                                    CL8G.CurAttackToPoint1 = i;
                                                    CL8G.CurAttackToPoint2 = j;

                                                    // The list is created if missing and then cleared,
                                                    // so BattleCalc always receives this attack as entry
                                                    // 0.
                                                    if (CL8G.E_Data.OrderList == null)
                                                    {
                                                        CL8G.E_Data.OrderList = new List<CL8G.EnemyTurn.Order>();
                                                    }
                                                    CL8G.E_Data.OrderList.Clear();
                                                    CL8G.E_Data.OrderList.Add(new CL8G.EnemyTurn.Order((int)ORDERTYPE.ATTACK_2, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2, CL8G.CurAttackToPoint1,CL8G.CurAttackToPoint2, -1));
                                                    CL7M.PointAttackSound.Play();
                                                    CL8Func.BattleCalc(
                                                        CL8G.PlayerSyozoku,
                                                        CL8G.E_Data.OrderList[0],
                                                        0);
                                                    // Returns to idle and leaves immediately, skipping
                                                    // the reset below; CurSelectPoint1/2 keep the
                                                    // attacker's slot.
                                                    CL8G.CurCursoledCardNum = -1;
                                                    CL8G.CurSelectedCardNum = -1;
                                                    CurStatus_UnitSet = -1;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Every release that did not attack ends here: the picked slot and the
                        // card selection are cleared and the machine goes back to idle, so
                        // dropping on an invalid target cancels the move.
                        CL8G.CurSelectPoint1 = -1;
                        CL8G.CurSelectPoint2 = -1;
                        CL8G.CurCursoledCardNum = -1;
                        CL8G.CurSelectedCardNum = -1;
                        CurStatus_UnitSet = -1;
                        
                    }                    
                    break;
            }
        }
    }
}
