/*
 * Holds game-wide static state and drives one computer-controlled turn. CL8G keeps cursor and
 * selection numbers, progress lists and skill values; SetSkillData turns the progress lists into
 * GAMEDATA skill fields. The nested EnemyTurn plans the turn in three steps. CalcForFirst copies
 * the seiryoku's cards and points into SeiryokuForCalc and PointForCalc. Hantei gives each
 * PointForCalc an attack target and a defence target. Think then fills OrderList with Order
 * entries for card placement, attacks and moves, and IsResultSyoriOk decides when the current
 * order may advance. CalcForFirst must run before Hantei and Think, because they read the PoList,
 * S_Data and OrderList it creates.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
    /// <summary>
    /// Every member is static, so each screen and EnemyTurn reads and writes the same copy. Init
    /// and ResetForDataLoad are the reset points, and each clears only some of the fields.
    /// </summary>
    public static class CL8G
    {
        /// <summary>
        /// The backing fields start at -1. Init later sets the point and selected-card fields to
        /// ConstParam.NONE. _CurCursoledCardNum, _SelectablePointNum, _SelectablePointSubNum and
        /// _CurSelectedCustomCardNum are not touched by Init, so they keep the last value written
        /// to them.
        /// </summary>
        private static int _CurCursoledCardNum = -1;
        private static int _CurSelectedCardNum = -1;
        private static int _CurOnPointNum1 = -1;
        private static int _CurOnPointNum2 = -1;
        private static int _SelectablePointNum = -1;
        private static int _SelectablePointSubNum = -1;
        private static int _CurSelectPoint1 = -1;
        private static int _CurSelectPoint2 = -1;
        private static int _CurSelectedCustomCardNum = -1;
        private static int _ScenarioNum = -1;

        /// <summary>
        /// These are plain pass-through properties with no side effects. Only CurOnPointNum1 below
        /// does extra work in its setter.
        /// </summary>
        public static int CurSelectPoint1
        {
            get { return _CurSelectPoint1; }
            set { _CurSelectPoint1 = value; }
        }
        public static int CurSelectPoint2
        {
            get { return _CurSelectPoint2; }
            set { _CurSelectPoint2 = value; }
        }

        public static int CurCursoledCardNum
        {
            get { return _CurCursoledCardNum; }
            set { _CurCursoledCardNum = value; }
        }
        public static int CurSelectedCardNum
        {
            get { return _CurSelectedCardNum; }
            set { _CurSelectedCardNum = value; }
        }
        public static int SelectablePointNum
        {
            get { return _SelectablePointNum; }
            set { _SelectablePointNum = value; }
        }

        public static int SelectablePointSubNum
        {
            get { return _SelectablePointSubNum; }
            set { _SelectablePointSubNum = value; }
        }

        public static int CurSelectedCustomCardNum
        {
            get { return _CurSelectedCustomCardNum; }
            set { _CurSelectedCustomCardNum = value; }
        }


        /// <summary>
        /// Setting this to ConstParam.NONE also clears _CurOnPointNum2, so a second point can never
        /// outlive the first. Any other value leaves _CurOnPointNum2 as it was. Init therefore sets
        /// Num1 and then Num2, and the second write changes nothing further.
        /// </summary>
        public static int CurOnPointNum1
        {
            get { return _CurOnPointNum1; }
            set { _CurOnPointNum1 = value; if (value == ConstParam.NONE) _CurOnPointNum2 = ConstParam.NONE; }
        }
        public static int CurOnPointNum2
        {
            get { return _CurOnPointNum2; }
            set { _CurOnPointNum2 = value; }
        }

        /// <summary>
        /// The property wraps _IsHardModeOK, which is itself public. Code may write the field
        /// directly and skip the property; neither path has side effects.
        /// </summary>
        public static int IsHardModeOK
        {
            get { return _IsHardModeOK; }
            set { _IsHardModeOK = value; }
        }

        public static int ScenarioNum
        {
            get { return _ScenarioNum; }
            set { _ScenarioNum = value; }

        }
        /// <summary>
        /// Initialised to ConstParam.NONE and not reset by Init.
        /// </summary>
        public static int _IsHardModeOK = ConstParam.NONE;

        /// <summary>
        /// The EnemyTurn constructor copies this into CurSeiryoku. Order compares attack targets
        /// with it, and CalcCardSetPoint uses its point count to choose unit types. It must be set
        /// before ResetForDataLoad builds E_Data, or the copied value is stale.
        /// </summary>
        public static int PlayerSyozoku = ConstParam.NONE;
        public static string MainMessage = "";
        /// <summary>
        /// Stays null until ResetForDataLoad. CalcForFirst and Order.IsResultSyoriOk reach it
        /// through CL8G.E_Data, so both throw NullReferenceException if they run first.
        /// </summary>
        public static EnemyTurn E_Data = null;

        /// <summary>
        /// Replaced with a fresh CL8Func.CurSelectDataResult on every Init, so a reference held
        /// from before Init no longer sees updates.
        /// </summary>
        public static CL8Func.CurSelectDataResult CurSelectResult = null;

        //Mouse処理用

        public static int CurMoveToPoint = ConstParam.NONE;
        
        public static int CurAttackToPoint1 = ConstParam.NONE;
        public static int CurAttackToPoint2 = ConstParam.NONE;

        public static int CurAttackMode = ConstParam.NONE;

        /// <summary>
        /// Resets the selection state and the message text. It gives the four progress lists new
        /// empty instances, so any list handed in earlier is dropped, not cleared. SkillName,
        /// SkillGetTiming, E_Data, PlayerSyozoku and the mouse fields are left as they are.
        /// </summary>
        public static void Init()
        {
            CurSelectPoint1 = ConstParam.NONE;
            CurSelectPoint2 = ConstParam.NONE;
            CurOnPointNum1 = ConstParam.NONE;
            CurOnPointNum2 = ConstParam.NONE;
            CurSelectedCardNum = ConstParam.NONE;
            MainMessage = "";
            ScenarioNum = ConstParam.NONE;
            // SetSkillData loops over ClearMatiNum and ClearMatiNum_PlayNum by index. Before the
            // first Init they are null and that loop throws; after Init they are empty and the
            // loop does nothing.
            ClearMatiNum = new List<int>();
            ClearMatiNum_PlayNum = new List<int>();
            SeiryokuGekiha = new List<int>();
            SeiryokuGekiha_PlayNum = new List<int>();
            CurSelectResult = new CL8Func.CurSelectDataResult();
        }

        /// <summary>
        /// E_Data is rebuilt before Init runs. The new EnemyTurn therefore copies whatever
        /// PlayerSyozoku holds at this moment, and its order lists start out null.
        /// </summary>
        public static void ResetForDataLoad()
        {
            E_Data = new EnemyTurn();
            Init();
        }

        /// <summary>
        /// Recomputes the skill values in GAMEDATA from two sources. gekiha_seiryoku and
        /// gekiha_playnum are parallel lists: entry i is a defeated seiryoku and the play number it
        /// was defeated in. nanido is indexed by play number and gives the level. Entries from
        /// curplaynum are ignored. The second half rebuilds Skill_UnitInitKoyou from the static
        /// ClearMatiNum lists, not from the parameters.
        /// </summary>
        public static void SetSkillData(List<int> gekiha_seiryoku, List<int> gekiha_playnum, int[] nanido, int curplaynum)
        {
            // Every Skill_UnitLvUp slot is reset to NONE first, so the keep-the-highest test below
            // starts from a clean array on each call. Skill_HojyoSkill, the bonus arrays and the
            // scalar skills are not reset here.
            for (int i = 0; i < GAMEDATA.Skill_UnitLvUp.Length; i++)
            {
                GAMEDATA.Skill_UnitLvUp[i] = ConstParam.NONE;
            }

            for (int i = 0; i < gekiha_seiryoku.Count; i++)
            {
                // Defeats from the play in progress give no skill. They also add no SkillGetTiming
                // entry, because the continue skips the bookkeeping at the end of the loop.
                if (gekiha_playnum[i] == curplaynum) continue;

                // Row gekiha_seiryoku[i] of GAMEDATA.DATA[6] holds the skill type in column 0 and
                // its argument in column 1. Both are stored as strings, so int.Parse throws if a
                // cell is not a whole number.
                int skilltype = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 0]);
                // The level is the nanido entry for the play in which that seiryoku was defeated,
                // not for the current play.
                int level = nanido[gekiha_playnum[i]];
                switch (skilltype)
                {
                    case 0:
                        {
                            int unitnum = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 1]);
                            // Only a higher level replaces a stored one. For example, defeats at
                            // levels 0 and 2 that target the same unit leave 2, whatever order
                            // they arrive in.
                            if (GAMEDATA.Skill_UnitLvUp[unitnum] < level)
                            {
                                GAMEDATA.Skill_UnitLvUp[unitnum] = level;
                            }
                        }
                        break;
                    case 1:
                        {
                            int skillnum = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 1]);
                            // Same keep-the-highest rule as case 0. Because this array is not
                            // reset at the start, values from an earlier call also take part in
                            // the comparison.
                            if (GAMEDATA.Skill_HojyoSkill[skillnum] < level)
                            {
                                GAMEDATA.Skill_HojyoSkill[skillnum] = level;
                            }
                        }
                        break;
                    case 2:
                        // Example: level 0 gives 40 and level 2 gives 120, since level+1 = 3 is
                        // not above 3. Level 3 gives 4×40 + 30 = 190. Later matching entries
                        // overwrite earlier ones rather than keep the maximum.
                        GAMEDATA.Skill_Syoki_Gijyutu_Up = (level + 1) * 40;
                        if (level + 1 > 3)
                        {
                            GAMEDATA.Skill_Syoki_Gijyutu_Up += 30;
                        }
                        break;
                    case 3:
                        // Cases 3 and 7 store level+1, so level 0 still gives a bonus of 1. Cases
                        // 5 and 6 store the bare level, so level 0 gives 0.
                        GAMEDATA.Skill_Jyunbi_Up_Bonus[0] = level + 1;
                        break;
                    case 4:
                        // The rate grows by 0.5 per level: level 0 gives 1.0 and level 2 gives
                        // 2.0. The last matching entry wins.
                        GAMEDATA.Skill_Get_Gijyutu_Rate = 1f + level * 0.5f;
                        break;
                    case 5:
                        GAMEDATA.Skill_Seni_Up_Bonus[0] = level;
                        break;
                    case 6:
                        GAMEDATA.Skill_Seni_Up_Bonus[1] = level;
                        break;
                    case 7:
                        GAMEDATA.Skill_Jyunbi_Up_Bonus[1] = level + 1;
                        break;
                    case 8:
                        {
                            int unittype = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 1]);
                            // Column 1 here indexes Skill_UnitType_SkillGet. The value is
                            // overwritten without any comparison, so the last matching entry
                            // decides it.
                            GAMEDATA.Skill_UnitType_SkillGet[unittype] = level + 1;
                        }
                        break;
                }

                // SkillGetTiming is created on first use and never cleared in this class. Each
                // processed entry appends 1 if it came from the play just before curplaynum and 0
                // otherwise. DrawSkillData appends to the same list, so calling both methods adds
                // two entries per defeat.
                if (SkillGetTiming == null)
                {
                    SkillGetTiming = new List<int>();
                }
                if (gekiha_playnum[i] == curplaynum - 1)
                {
                    SkillGetTiming.Add(1);
                }
                else
                {
                    SkillGetTiming.Add(0);
                }
            }

            // Every initial flag is cleared before the cleared-town loop sets some of them again.
            // A town absent from ClearMatiNum therefore leaves its slots false.
            for (int i = 0; i < GAMEDATA.Skill_UnitInitKoyou.Length; i++)
            {
                GAMEDATA.Skill_UnitInitKoyou[i] = false;
            }

            for (int i = 0; i < ClearMatiNum.Count; i++)
            {
                // Towns cleared in the play given by GAMEDATA.AllGame_NumPlay are skipped. The
                // test reads the parallel ClearMatiNum_PlayNum list, so both lists must stay the
                // same length.
                if (ClearMatiNum_PlayNum[i] == GAMEDATA.AllGame_NumPlay) continue;

                // Each cleared-town number switches on a fixed set of Skill_UnitInitKoyou slots;
                // for example, town 0 sets slots 11 and 12. Numbers outside 0 to 10 show a message
                // box, and the loop then carries on with the next entry.
                switch (ClearMatiNum[i])
                {
                    case 0:
                        GAMEDATA.Skill_UnitInitKoyou[11] = true;
                        GAMEDATA.Skill_UnitInitKoyou[12] = true;
                        break;
                    case 1:
                        GAMEDATA.Skill_UnitInitKoyou[4] = true;
                        break;
                    case 2:
                        GAMEDATA.Skill_UnitInitKoyou[3] = true;
                        GAMEDATA.Skill_UnitInitKoyou[14] = true;
                        break;
                    case 3:
                        GAMEDATA.Skill_UnitInitKoyou[9] = true;
                        break;
                    case 4:
                        GAMEDATA.Skill_UnitInitKoyou[1] = true;
                        GAMEDATA.Skill_UnitInitKoyou[10] = true;
                        break;
                    case 5:
                        GAMEDATA.Skill_UnitInitKoyou[5] = true;
                        GAMEDATA.Skill_UnitInitKoyou[6] = true;
                        break;
                    case 6:
                        GAMEDATA.Skill_UnitInitKoyou[7] = true;
                        break;
                    case 7:
                        GAMEDATA.Skill_UnitInitKoyou[2] = true;
                        GAMEDATA.Skill_UnitInitKoyou[8] = true;
                        break;
                    case 8:
                        GAMEDATA.Skill_UnitInitKoyou[0] = true;
                        GAMEDATA.Skill_UnitInitKoyou[16] = true;
                        break;
                    case 9:
                        GAMEDATA.Skill_UnitInitKoyou[15] = true;
                        GAMEDATA.Skill_UnitInitKoyou[22] = true;
                        break;
                    case 10:
                        GAMEDATA.Skill_UnitInitKoyou[13] = true;
                        GAMEDATA.Skill_UnitInitKoyou[19] = true;
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("実装されていない都市番号です");
                        break;
                }
            }
        }

        /// <summary>
        /// Builds display data from the same parallel lists as SetSkillData, but does not skip
        /// entries from curplaynum. Only skill type 0 adds a SkillName line. Every entry adds a
        /// SkillGetTiming value, so the two lists differ in length once other skill types are
        /// present.
        /// </summary>
        public static void DrawSkillData(List<int> gekiha_seiryoku, List<int> gekiha_playnum, int[] nanido, int curplaynum)
        {
            for (int i = 0; i < gekiha_seiryoku.Count; i++)
            {
                int skilltype = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 0]);
                if (skilltype == 0)
                {
                    // The unit number comes from column 1 of the DATA[6] row and is turned into a
                    // name with MD.GetName.
                    string unitname = MD.GetName(DDT.UNIT, int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 1]));
                    int lvup = ConstParam.NONE;
                    // The shown bonus is nanido+1 for levels 0 to 2; for example, level 1 gives
                    // "<name>Lv+2". Any other level shows a message box, and lvup keeps
                    // ConstParam.NONE, whose number is then printed.
                    switch (nanido[gekiha_playnum[i]])
                    {
                        case 0:
                            lvup = 1;
                            break;
                        case 1:
                            lvup = 2;
                            break;
                        case 2:
                            lvup = 3;
                            break;
                        default:
                            System.Windows.Forms.MessageBox.Show("未実装のレベルです：SetSkillData");
                            break;
                    }
                    // SkillName is created on first use and only ever appended to, so calling this
                    // twice lists each unit twice.
                    if (SkillName == null)
                    {
                        SkillName = new List<string>();
                    }
                    SkillName.Add(unitname + "Lv+" + lvup.ToString());
                }

                if (SkillGetTiming == null)
                {
                    SkillGetTiming = new List<int>();
                }
                if (gekiha_playnum[i] == curplaynum - 1)
                {
                    SkillGetTiming.Add(1);
                }
                else
                {
                    SkillGetTiming.Add(0);
                }
            }
        }

        /// <summary>
        /// Only the number display needs shutting down; it is skipped while SuujiController is
        /// still null.
        /// </summary>
        public static void End()
        {
            if (SuujiController != null)
            {
                SuujiController.End();
            }
        }

        public static int HensyuuUnit = 0;
        public static float HensyuuUnit_Alpha = 0f;

        public static int LevelUpUnitNum = ConstParam.NONE;

        //数字用
        public static SuujiSystem SuujiController = null;


        public static int IsEnding = ConstParam.NONE;

        public static int EnemyCardDraw = ConstParam.NONE;
        /// <summary>
        /// CalcCardSetPoint adds one to KageUnitSet for each SETYAMIUNIT order and stops issuing
        /// them once KageUnitSet reaches KageUnitSetLimit. This class only increments KageUnitSet
        /// and never lowers it.
        /// </summary>
        public static int KageUnitSetLimit = ConstParam.NONE;
        public static int KageUnitSet = 0;
        public static int GameLevel = 1;
        public static bool IsAddScenario = false;
        public static int NumScenario_Next = ConstParam.NONE;

        /// <summary>
        /// These stay null until Init creates them. SkillName and SkillGetTiming are created on
        /// first use by SetSkillData and DrawSkillData.
        /// </summary>
        public static List<int> SeiryokuGekiha = null;
        public static List<int> SeiryokuGekiha_PlayNum = null;
        public static List<int> ClearMatiNum = null;
        public static List<int> ClearMatiNum_PlayNum = null;
        public static List<string> SkillName = null;
        public static List<int> SkillGetTiming = null;

        /// <summary>
        /// One turn of a computer-controlled seiryoku. CalcForFirst builds the working copies,
        /// Hantei scores them, Think turns the scores into Order entries in OrderList, and
        /// IsResultSyoriOk paces how those orders are carried out. CurEnemyFuncNum, IsFuncLoop and
        /// the timers are state kept for the caller between frames.
        /// </summary>
        public class EnemyTurn
        {
            /// <summary>
            /// PoList, OrderList and S_Data stay null here; CalcForFirst creates them. N_Result
            /// gets one NaiseiResult per map point, indexed by point number. MapMoveTarget starts
            /// at (-10000, -10000).
            /// </summary>
            public EnemyTurn()
            {
                CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                IsInit = false;
                CurSeiryoku = CL8G.PlayerSyozoku;
                IsFuncLoop = true;
                IsToPlayerTurn = false;
                N_Result = new NaiseiResult[ConstParam.POINTNUM];
                for (int z = 0; z < N_Result.Length; z++)
                {
                    N_Result[z] = new NaiseiResult(z);
                }
                MapMoveTarget = new Point(-10000, -10000);

                DoumeiSeiryokuList = new List<int>();
            }
            /// <summary>
            /// Ends each NaiseiResult and empties DoumeiSeiryokuList. PoList, OrderList and S_Data
            /// are left for CalcForFirst to release.
            /// </summary>
            public void End()
            {
                for (int i = 0; i < N_Result.Length; i++)
                {
                    N_Result[i].End();
                }
                DoumeiSeiryokuList.Clear();
            }
            /// <summary>
            /// Plans card placements. Ready non-SENSYA, non-type-3 cards are sorted strongest
            /// first. Free points facing a threat are ranked by DiffenceTarget_Rate into
            /// calcpoint1, and free points with an attack rate are ranked by AttackTarget_Rate into
            /// calcpoint2. Seiryoku DOKURITU_SEIRYOKU - 1 places SETYAMIUNIT units instead and
            /// returns early. Every other seiryoku gets at most one CARDSET_0 order per ranked
            /// point, taking cards in strength order.
            /// </summary>
            public void CalcCardSetPoint(int seiryoku)
            {
                List<PointForCalc> calcpoint1 = new List<PointForCalc>();
                List<PointForCalc> calcpoint2 = new List<PointForCalc>();
                List<SeiryokuForCalc.CardForCalc> cardlist = new List<SeiryokuForCalc.CardForCalc>();
                for (int z = 0; z < S_Data.C_Data.Count; z++)
                {
                    int type = S_Data.C_Data[z].CardType;
                    // SENSYA units and type-3 units never enter cardlist.
                    // CalcCardSetPoint_ForDoumei and CalcCardSetPoint_ForNaisei deal with those
                    // kinds of card.
                    if (MD.GetInt(DDT.UNIT, type, (int)UNIT_DATA.SYUBETSU) == ConstParam.SENSYA)//センシャは後で
                        continue;
                    if (MD.GetInt(DDT.UNIT, type, (int)UNIT_DATA.SYUBETSU) == 3)//ブヒンも後で
                        continue;
                    if (cardlist.Count == 0)
                    {
                        cardlist.Add(S_Data.C_Data[z]);
                        continue;
                    }
                    //カードを強い順にリストに格納する
                    for (int i = 0; i < cardlist.Count; i++)
                    {
                        if (cardlist[i].Power < S_Data.C_Data[z].Power)
                        {
                            cardlist.Insert(i,S_Data.C_Data[z]);
                            break;
                        }
                        if (i == cardlist.Count - 1)
                        {
                            cardlist.Add(S_Data.C_Data[z]);
                            break;
                        }
                    }
                }


                // yotei becomes true if any slot of the point is UNIT_NO in the live P_Data, not
                // in the UnitType copy.
                for (int i = 0; i < PoList.Count; i++)
                {
                    bool yotei =false;
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card[u].Type == ConstParam.UNIT_NO)
                        {
                            yotei = true;
                        }
                    }
                    if (yotei)
                    {//空きがあれば
                        // DiffenceTarget is only set by PointForCalc.Hantei, so this list is empty
                        // unless Hantei ran after CalcForFirst.
                        if (PoList[i].DiffenceTarget != ConstParam.NONE)
                        {//相手ユニットに隣接していれば
                            if (calcpoint1.Count == 0) 
                            {
                                calcpoint1.Add(PoList[i]);
                                continue;
                            }
                            // Same descending insertion as the card list. The point with the
                            // highest DiffenceTarget_Rate comes first, and equal rates keep the
                            // order they came in.
                            for (int u = 0; u < calcpoint1.Count; u++)
                            {
                                if (calcpoint1[u].DiffenceTarget_Rate < PoList[i].DiffenceTarget_Rate)
                                {//防御比が上の場合
                                    calcpoint1.Insert(u, PoList[i]);
                                    break;
                                }
                                if (u == calcpoint1.Count - 1)
                                {
                                    calcpoint1.Add(PoList[i]);
                                    break;
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < PoList.Count; i++)
                {
                    bool yotei = false;
                    //空きがあれば
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card[u].Type == ConstParam.UNIT_NO)
                        {
                            yotei = true;
                        }
                    }

                    if (yotei)
                    {//空きがあれば
                        // A point with no enemy neighbour keeps the default AttackTarget_Rate of 0
                        // and is left out. So is a point whose own Power_AttackSingle is 0, since
                        // its rate works out to 0.
                        if (PoList[i].AttackTarget_Rate != 0)
                        {//攻撃対象が存在していれば
                            if (calcpoint2.Count == 0)
                            {
                                calcpoint2.Add(PoList[i]);
                                continue;
                            }
                            for (int u = 0; u < calcpoint2.Count; u++)
                            {
                                if (calcpoint2[u].AttackTarget_Rate < PoList[i].AttackTarget_Rate)
                                {
                                    calcpoint2.Insert(u, PoList[i]);
                                    break;
                                }
                                if (u == calcpoint2.Count - 1)
                                {
                                    calcpoint2.Add(PoList[i]);
                                    break;
                                }
                            }
                        }
                    }
                }

                // From here on, this seiryoku places SETYAMIUNIT orders instead of cards and
                // returns before the card placement below runs.
                if (seiryoku == ConstParam.DOKURITU_SEIRYOKU - 1)
                {
                    //相手の勢力が全てセンシャならやめる
                    int sensyanum = 0;
                    // sensyanum counts every occupied slot on this seiryoku's points, whatever the
                    // unit type. More than 22 stops the whole branch at once.
                    for (int i = 0; i < ConstParam.POINTNUM; i++)
                    {
                        if (GAMEDATA.P_Data[i].Syozoku == ConstParam.DOKURITU_SEIRYOKU - 1)
                        {
                            for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                            {
                                if (GAMEDATA.P_Data[i].Card[u].Type != ConstParam.UNIT_NO)
                                {
                                    sensyanum++;
                                }
                            }
                        }
                    }
                    if (sensyanum > 22) return;//22だめ

                    for (int i = 0; i < calcpoint1.Count; i++)
                    {
                        for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                        {
                            // On turn 1 the KageUnitSet limit is ignored in this first loop, but
                            // the second loop below still applies it.
                            if (CL8G.KageUnitSetLimit <= CL8G.KageUnitSet && GAMEDATA.Turn != 1)
                            {
                                return;
                            }
                            int target_point = calcpoint1[i].PointNum;
                            bool yorei = false;
                            if (GAMEDATA.P_Data[target_point].Card[u].Type == ConstParam.UNIT_NO)
                            {
                                // On turns 0 and 1, slot 0 of each threatened point is always
                                // filled. Other slots, and any slot on later turns, are filled
                                // only when the random roll is above 7.
                                if ((GAMEDATA.Turn == 0 || GAMEDATA.Turn == 1) && u == 0)
                                {
                                    yorei = true;
                                }
                                else
                                {
                                    int random = JalvirixFunc.GetRandomNum(0, 10);
                                    if (random > 7)
                                    {
                                        yorei = true;
                                    }
                                }
                                if (yorei)
                                {
                                    // The unit type depends on how many points the player's
                                    // seiryoku holds (see GetYamiSeiryokuUnitList). It is sent in
                                    // the Order's card field with ConstParam.NONE as base point
                                    // and slot.
                                    int type = GetYamiSeiryokuUnitList(GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count);
                                    OrderList.Add(new Order((int)ORDERTYPE.SETYAMIUNIT_5, ConstParam.NONE, ConstParam.NONE, calcpoint1[i].PointNum, u, type));
                                    CL8G.KageUnitSet++;
                                }
                            }
                        }
                    }
                    for (int i = 0; i < calcpoint2.Count; i++)
                    {
                        for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                        {
                            if (CL8G.KageUnitSetLimit <= CL8G.KageUnitSet)
                            {
                                return;
                            }

                            int target_point = calcpoint2[i].PointNum;
                            bool yorei = false;
                            if (GAMEDATA.P_Data[target_point].Card[u].Type == ConstParam.UNIT_NO)
                            {
                                // On turns 0 and 1, every empty slot of an attack-ranked point is
                                // filled until the limit is reached. Later the roll threshold
                                // depends on the state: above 8 while the player holds fewer than
                                // 3 points, above 7 when sensyanum is over 10, and above 6
                                // otherwise.
                                if (GAMEDATA.Turn == 0 || GAMEDATA.Turn == 1)
                                {
                                    yorei = true;
                                }
                                else
                                {
                                    int random = JalvirixFunc.GetRandomNum(0, 10);
                                    if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count < 3)
                                    {//領土が割とすくなければ
                                        if (random > 8)
                                        {
                                            yorei = true;
                                        }
                                    }
                                    else if (sensyanum > 10)
                                    {
                                        if (random > 7)
                                        {
                                            yorei = true;
                                        }
                                    }
                                    else
                                    {
                                        if (random > 6)
                                        {
                                            yorei = true;
                                        }
                                    }
                                }
                                if (yorei)
                                {
                                    int type = GetYamiSeiryokuUnitList(GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count);
                                    OrderList.Add(new Order((int)ORDERTYPE.SETYAMIUNIT_5, ConstParam.NONE, ConstParam.NONE, calcpoint2[i].PointNum, u, type));
                                    CL8G.KageUnitSet++;
                                }
                            }
                        }
                    }
                    return;
                }

                // calced_candnum records the cardlist indexes already used, and calced_pointnum
                // the points already given a card. These stop one card from going to two points
                // and keep calcpoint2 from adding a second card to a threatened point.
                List<int> calced_candnum = new List<int>();
                List<int> calced_pointnum = new List<int>();
                // Each threatened point, most threatened first, gets the strongest card not yet
                // used, and the inner loop breaks after one card. Example: with three points and
                // two cards, the third point gets nothing.
                for (int i = 0; i < calcpoint1.Count; i++)
                {
                    for (int u = 0; u < cardlist.Count; u++)
                    {
                        bool already_this = false;
                        for (int k = 0; k < calced_candnum.Count; k++)
                        {
                            if (calced_candnum[k] == u)
                            {
                                already_this = true;
                                break;
                            }
                        }
                        if (already_this) continue;
                        //ここから空いているポイントを探す
                        int pnum = ConstParam.NONE;
                        // The slot comes from the UnitType copy taken in CalcForFirst. If that
                        // copy shows no empty slot, pnum stays ConstParam.NONE and goes into the
                        // Order as it is.
                        for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                        {
                            if (calcpoint1[i].UnitType[k] == ConstParam.UNIT_NO)
                            {
                                pnum = k;
                                break;
                            }
                        }
                        calced_candnum.Add(u);
                        calced_pointnum.Add(calcpoint1[i].PointNum);

                        OrderList.Add(new Order((int)ORDERTYPE.CARDSET_0, ConstParam.NONE, ConstParam.NONE, calcpoint1[i].PointNum, pnum, cardlist[u].CardNum));
                        break;
                    }
                }

                for (int i = 0; i < calcpoint2.Count; i++)
                {
                    // already_this2 stays true only when this point did not already get a card in
                    // the threatened-point pass. Those points are skipped, so no point gets two
                    // cards here.
                    bool already_this2 = true;
                    for (int z = 0; z < calced_pointnum.Count; z++)
                    {
                        if (calcpoint2[i].PointNum == calced_pointnum[z])
                        {
                            already_this2 = false;
                            break;
                        }
                    }
                    if (already_this2)
                    {
                        for (int u = 0; u < cardlist.Count; u++)
                        {
                            bool already_this = false;
                            for (int k = 0; k < calced_candnum.Count; k++)
                            {
                                if (calced_candnum[k] == u)
                                {
                                    already_this = true;
                                    break;
                                }
                            }
                            if (already_this) continue;
                            //ここから空いているポイントを探す
                            int pnum = ConstParam.NONE;
                            for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                            {
                                if (calcpoint2[i].UnitType[k] == ConstParam.UNIT_NO)
                                {
                                    pnum = k;
                                    break;
                                }
                            }
                            calced_candnum.Add(u);
                            OrderList.Add(new Order((int)ORDERTYPE.CARDSET_0, ConstParam.NONE, ConstParam.NONE, calcpoint2[i].PointNum, pnum, cardlist[u].CardNum));
                            break;
                        }
                    }
                }
            }
            /// <summary>
            /// Picks a unit type for a SETYAMIUNIT order. p_ponum / 5 gives a bucket (12 points
            /// give 2). The list is built from the MD.GetInt unit table: SENSYA, BUHIN and units
            /// with a nonzero column 19 are dropped. Low buckets add level-1 or level-0 units once
            /// each, and higher buckets add certain type-5 units three times each, so those are
            /// more likely to be drawn. The result is a random entry from that list.
            /// </summary>
            public int GetYamiSeiryokuUnitList(int p_ponum)
            {
                int playersyozokusyunui = p_ponum / 5;
                List<int> unit_list = new List<int>();
                for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                {
                    int level = MD.GetInt(DDT.UNIT, i, 1);
                    int gettype = MD.GetInt(DDT.UNIT, i, 19);
                    int type = MD.GetInt(DDT.UNIT, i, (int)UNIT_DATA.SYUBETSU);
                    if (type == ConstParam.SENSYA) continue;//センシャは先に上で除外
                    if (type == ConstParam.BUHIN) continue;//ブヒンも先に除外
                    if (gettype != 0) continue;//討伐だけ
                    // The branches are tested in order, so a unit is added once at most here.
                    // Bucket 0, 1 or 2 takes level-1 units; bucket 1 to 4 takes level-0 units.
                    // With bucket 1 or 2 a level-1 unit is caught by the first branch and a
                    // level-0 unit by the second.
                    if (playersyozokusyunui < 3 && level == 1 && type != ConstParam.BUHIN)
                    {//初級者もしくはターン０の時
                        unit_list.Add(i);
                        continue;
                    }
                    else if (playersyozokusyunui > 0 && playersyozokusyunui < 5 && level == 0)
                    {//中級者の時
                        unit_list.Add(i);
                        continue;
                    }
                    else
                    {
                        // Only units missed by both branches above reach this point. Example: 17
                        // points give bucket 3, so unit 28, if it is type 5 and not level 0, goes
                        // in three times next to the level-0 units. Bucket 5 and above adds every
                        // such type-5 unit three times.
                        if (type == 5)
                        {
                            if (playersyozokusyunui >= 5)
                            {
                                unit_list.Add(i);
                                unit_list.Add(i);
                                unit_list.Add(i);
                            }
                            else if (playersyozokusyunui >= 4)
                            {
                                if (i == 28 || i == 29)
                                {
                                    unit_list.Add(i);
                                    unit_list.Add(i);
                                    unit_list.Add(i);
                                }
                            }
                            else if (playersyozokusyunui >= 3)
                            {
                                if (i == 28)
                                {
                                    unit_list.Add(i);
                                    unit_list.Add(i);
                                    unit_list.Add(i);
                                }
                            }
                        }
                    }
                }
                return unit_list[JalvirixFunc.GetRandomNum(0, unit_list.Count)];
            }
            /// <summary>
            /// Places BUHIN cards. Candidate points are ones not already the ToPoint1 of an order,
            /// ranked by upnum. Each candidate first looks for an unused card whose column 19
            /// matches a naisei_type worked out from the units already there. Cards still left over
            /// then go to the first candidates without an order, one card each.
            /// </summary>
            public void CalcCardSetPoint_ForNaisei(int seiryoku)
            {
                CardInfo[] c_data = GAMEDATA.S_Data[seiryoku].C_Data;
                List<CardInfo> cardlist = new List<CardInfo>();
                List<bool> is_setted = new List<bool>();
                List<PointForCalc> calcpoint1 = new List<PointForCalc>();
                List<int> calced_pointupnum = new List<int>();
                List<bool> is_calced_pointupnum = new List<bool>();
                for (int z = 0; z < S_Data.C_Data.Count; z++)
                {
                    // Only ready cards appear in S_Data.C_Data, so cardlist holds ready BUHIN
                    // cards. It stores the CardInfo from the seiryoku's card array rather than the
                    // CardForCalc wrapper.
                    if (MD.GetInt(DDT.UNIT, S_Data.C_Data[z].CardType, (int)UNIT_DATA.SYUBETSU) == ConstParam.BUHIN)
                    {
                        cardlist.Add(c_data[S_Data.C_Data[z].CardNum]);
                        is_setted.Add(false);
                    }
                }

                for (int i = 0; i < PoList.Count; i++)
                {
                    int upnum = 0;
                    // Any neighbour owned by a different seiryoku adds a single 1. The break stops
                    // it counting more, and -1 entries are skipped, not treated as the end of the
                    // list.
                    for (int k = 0; k < ConstParam.LINSETUPOINT_MAX; k++)
                    {
                        int linsetu_po = MD.GetInt(DDT.POINT, PoList[i].PointNum, (int)FLC_POINT.LINSETUPOINT_A_2 + k);
                        if (linsetu_po != -1)
                        {
                            if (GAMEDATA.P_Data[linsetu_po].Syozoku != seiryoku)
                            {//リンセツめんにてきのごういがある場合
                                upnum += 1;
                                break;
                            }
                        }
                    }
                    int emptynum = 0;
                    //空きがあれば
                    for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card[k].Type == ConstParam.UNIT_NO)
                        {
                            emptynum++;
                        }
                    }

                    // One empty slot adds 2, and two empty slots remove the point from the list.
                    // Any other count keeps the point with no bonus, so a full point can still be
                    // a candidate.
                    if (emptynum == 1)
                    {
                        upnum += 2;
                    }
                    else if (emptynum == 2)
                    {
                        continue;
                    }

                    bool already_pointis_candidate = true;
                    for (int u = 0; u < OrderList.Count; u++)
                    {
                        if (OrderList[u].ToPoint1 == PoList[i].PointNum)
                        {
                            already_pointis_candidate = false;
                            break;
                        }
                    }
                    //メインアノオーダーリストにその都市からのオーダーがなかったら送る
                    if (already_pointis_candidate)
                    {
                        if (calcpoint1.Count == 0)
                        {
                            calcpoint1.Add(PoList[i]);
                            calced_pointupnum.Add(upnum);
                            is_calced_pointupnum.Add(false);
                            continue;
                        }

                        // Sorted ascending by upnum. A new point goes before the first entry with
                        // an equal or higher value, so among equal values the newest comes first.
                        // Example: upnums A=1, B=3, C=1 give [C, A, B].
                        for (int k = 0; k < calced_pointupnum.Count; k++)
                        {
                            if (calced_pointupnum[k] >= upnum)
                            {
                                calcpoint1.Insert(k, PoList[i]);
                                calced_pointupnum.Insert(k, upnum);
                                is_calced_pointupnum.Insert(k, false);
                                break;
                            }
                            if (k == calced_pointupnum.Count - 1)
                            {
                                calcpoint1.Add(PoList[i]);
                                calced_pointupnum.Add(upnum);
                                is_calced_pointupnum.Add(false);
                                break;
                            }
                        }
                    }
                }
                // Only the ranking needed calced_pointupnum. From here on, is_calced_pointupnum,
                // kept parallel to calcpoint1, marks which candidates already got a card.
                calced_pointupnum.Clear();
                for (int z = 0; z < calcpoint1.Count; z++)
                {
                    int unit1 = GAMEDATA.P_Data[calcpoint1[z].PointNum].Card[ConstParam.CARDPONUM1].Type;
                    int unit2 = GAMEDATA.P_Data[calcpoint1[z].PointNum].Card[ConstParam.CARDPONUM2].Type;
                    // ri is the order slot: 1 when slot CARDPONUM1 is occupied, 0 otherwise. It is
                    // the same for every card placed on this point.
                    int ri = 0;
                    if (unit1 != ConstParam.UNIT_NO)
                    {
                        ri = 1;
                    }
                    int naisei_type = 0;
                    // The branches are tested in order. A HOHEI unit in either slot gives 1; both
                    // slots empty with DiffenceTarget_Rate of at least 1 gives 2; a KIHEI or KISYA
                    // unit in slot CARDPONUM1 gives 3. Anything else keeps 0.
                    if (MD.GetInt(DDT.UNIT, unit1, (int)UNIT_DATA.SYUBETSU) == ConstParam.HOHEI ||
                        MD.GetInt(DDT.UNIT, unit2, (int)UNIT_DATA.SYUBETSU) == ConstParam.HOHEI)
                    {
                        //simousabu
                        naisei_type = 1;
                    }
                    else if (unit1 == ConstParam.UNIT_NO && unit2 == ConstParam.UNIT_NO && calcpoint1[z].DiffenceTarget_Rate >= 1f)
                    {
                        //genzaikoukun
                        naisei_type = 2;
                    }
                    else if (MD.GetInt(DDT.UNIT, unit1, (int)UNIT_DATA.SYUBETSU) == ConstParam.KIHEI ||
                            MD.GetInt(DDT.UNIT, unit1, (int)UNIT_DATA.SYUBETSU) == ConstParam.KISYA)
                    {
                        naisei_type = 3;
                    }

                    for (int u = 0; u < cardlist.Count; u++)
                    {
                        // Column 19 of the card's unit must equal naisei_type. The first unused
                        // card that matches is placed, using its BaseCardListNum rather than the
                        // CardNum index that CalcCardSetPoint uses.
                        if (MD.GetInt(DDT.UNIT, cardlist[u].Type, 19) == naisei_type && !is_setted[u])
                        {
                            is_calced_pointupnum[z] = true;
                            is_setted[u] = true;
                            OrderList.Add(new Order((int)ORDERTYPE.CARDSET_0, ConstParam.NONE, ConstParam.NONE, calcpoint1[z].PointNum, ri, cardlist[u].BaseCardListNum));
                            break;
                        }
                    }

                }
                // Second pass. Each card still unplaced goes to the first candidate, in ranked
                // order, that got nothing in the first pass. Cards beyond the number of free
                // candidates are not placed.
                for (int i = 0; i < cardlist.Count; i++)
                {
                    if (!is_setted[i])
                    {
                        for (int u = 0; u < calcpoint1.Count; u++)
                        {
                            int point_num1 = 0;
                            if (GAMEDATA.P_Data[calcpoint1[u].PointNum].Card[ConstParam.CARDPONUM1].Type != ConstParam.UNIT_NO)
                            {
                                point_num1 = 1;
                            }
                            if (!is_calced_pointupnum[u])
                            {
                                is_calced_pointupnum[u] = true;
                                is_setted[i] = true;
                                OrderList.Add(new Order((int)ORDERTYPE.CARDSET_0, ConstParam.NONE, ConstParam.NONE, calcpoint1[u].PointNum, point_num1, cardlist[i].BaseCardListNum));
                                break;
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Tries to place one SENSYA card next to exactly one neighbouring seiryoku that holds
            /// more than twice this seiryoku's point count. It gives up if a SENSYA card is already
            /// placed or none is ready. It also gives up if the neighbours belong to two or more
            /// such seiryoku, or if no border point is free and not yet an order target.
            /// </summary>
            public void CalcCardSetPoint_ForDoumei(int seiryoku)
            {
                CardInfo[] c_data = GAMEDATA.S_Data[seiryoku].C_Data;
                List<int> cardlist = new List<int>();

                //キリョウカンがあるならバツ
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    CardInfo unit = GAMEDATA.S_Data[seiryoku].C_Data[i];
                    int type = MD.GetInt(DDT.UNIT, unit.Type, (int)UNIT_DATA.SYUBETSU);
                    if (type == ConstParam.SENSYA && unit.CurNumUnitSetted >= 1)
                    {//設置済みならやめる
                        return;
                    }
                }

                // Takes the first ready SENSYA card that is unplaced and has full Time, then
                // breaks, so cardlist holds one index at most.
                for (int z = 0; z < S_Data.C_Data.Count; z++)
                {
                    if (MD.GetInt(DDT.UNIT, S_Data.C_Data[z].CardType, (int)UNIT_DATA.SYUBETSU) != ConstParam.SENSYA)
                        continue;
                    if (c_data[S_Data.C_Data[z].CardNum].CurNumUnitSetted >= 1)//ユニットをセットしていたら
                        continue;
                    if (c_data[S_Data.C_Data[z].CardNum].Time != ConstParam.CARDTIME_MAX)
                        continue;//時間がマックスでなければ
                    cardlist.Add(S_Data.C_Data[z].CardNum);
                    break;
                }
                if (cardlist.Count == 0) return;

                List<int> candolist = new List<int>();
                List<int> cando_num_list = new List<int>();
                List<int> cando_power_list = new List<int>();

                for (int z = 0; z < PoList.Count; z++)
                {//ありうる国境を全て調べる
                    // candolist collects the distinct neighbouring seiryoku, leaving out
                    // DOKURITU_SEIRYOKU and any in DoumeiSeiryokuList. cando_num_list counts how
                    // many border contacts each one has. The first contact adds the entry with 1,
                    // and each later contact adds 1.
                    for (int k = 0; k < PoList[z].RP_Enemy.Count; k++)
                    {
                        if (PoList[z].RP_Enemy[k].SeiryokuNum != ConstParam.DOKURITU_SEIRYOKU)
                        {
                            int already_hit_seiryoku = ConstParam.NONE;
                            for (int u = 0; u < candolist.Count; u++)
                            {
                                if (PoList[z].RP_Enemy[k].SeiryokuNum == candolist[u])
                                {//すでにリストにあった場合
                                    already_hit_seiryoku = PoList[z].RP_Enemy[k].SeiryokuNum;
                                    cando_num_list[u]++;
                                    break;
                                }
                            }
                            for (int u = 0; u < DoumeiSeiryokuList.Count; u++)
                            {
                                if (PoList[z].RP_Enemy[k].SeiryokuNum == DoumeiSeiryokuList[u])
                                {
                                    already_hit_seiryoku = PoList[z].RP_Enemy[k].SeiryokuNum;
                                    break;
                                }
                            }

                            if (already_hit_seiryoku == ConstParam.NONE)
                            {
                                candolist.Add(PoList[z].RP_Enemy[k].SeiryokuNum);
                                cando_num_list.Add(1);
                                cando_power_list.Add(0);
                            }
                        }
                    }
                }
                for (int z = 0; z < candolist.Count; z++)
                {//ありうる国境に隣接するポイントの数を設定する
                    // cando_power_list is replaced with the candidate's point count. This is the
                    // size the test below compares with twice this seiryoku's own count.
                    cando_power_list[z] = GAMEDATA.S_Data[candolist[z]].PointNum.Count;
                }


                int final_selected_seiryoku = ConstParam.NONE;
                int final_selected_seiryoku_linsetu_num = ConstParam.NONE;
                //相手勢力が2個以上だと諦める
                if (candolist.Count > 1) return;

                for (int z = 0; z < candolist.Count; z++)
                {
                    if (final_selected_seiryoku == ConstParam.NONE)
                    {
                        // Example: with 4 points of our own, a neighbour with 9 points is chosen
                        // (9 > 8) and one with 8 is not.
                        if (cando_power_list[z] > GAMEDATA.S_Data[seiryoku].PointNum.Count * 2)
                        {
                            final_selected_seiryoku = candolist[z];
                            final_selected_seiryoku_linsetu_num = cando_num_list[z];
                        }
                    }
                    else
                    {
                        if (final_selected_seiryoku_linsetu_num < cando_num_list[z])
                        {
                            final_selected_seiryoku = candolist[z];
                            final_selected_seiryoku_linsetu_num = cando_num_list[z];
                        }
                    }
                }
                if (final_selected_seiryoku == ConstParam.NONE) return;
                List<int> selected_pointpoolist = new List<int>();

                int selected_point = 0;
                int selected_subpoint = 0;

                for (int i = 0; i < PoList.Count; i++)
                {
                    // Only points bordering the chosen seiryoku count. They must not already be
                    // the ToPoint1 of any order, and at least one of slots CARDPONUM1 and
                    // CARDPONUM2 must be empty.
                    if (PoList[i].RP_Enemy.Exists(rp => rp.SeiryokuNum == final_selected_seiryoku))
                    {
                        bool can_candidate = true;
                        for (int u = 0; u < OrderList.Count; u++)
                        {
                            if (OrderList[u].ToPoint1 == PoList[i].PointNum)
                            {//すでに候補になっているかどうか調査
                                can_candidate = false;
                            }
                        }
                        if (can_candidate)
                        {//さらに空いている空間があるか調査
                            if (GAMEDATA.P_Data[PoList[i].PointNum].Card[ConstParam.CARDPONUM1].Type == ConstParam.UNIT_NO ||
                            GAMEDATA.P_Data[PoList[i].PointNum].Card[ConstParam.CARDPONUM2].Type == ConstParam.UNIT_NO)
                            {
                                selected_pointpoolist.Add(PoList[i].PointNum);
                            }

                        }

                    }
                }

                if (selected_pointpoolist.Count == 0) return;//候補地がなければやめる
                selected_point = selected_pointpoolist[JalvirixFunc.GetRandomNum(0, selected_pointpoolist.Count)];

                // The slot is 1 when slot 0 is occupied. This assumes the other free slot is slot
                // 1, which holds because the point was picked for having slot CARDPONUM1 or
                // CARDPONUM2 empty.
                selected_subpoint = 0;
                if (GAMEDATA.P_Data[selected_point].Card[0].Type != ConstParam.UNIT_NO)
                {
                    selected_subpoint = 1;
                }

                int selectedcard = c_data[cardlist[JalvirixFunc.GetRandomNum(0, cardlist.Count)]].BaseCardListNum;
                OrderList.Add(new Order((int)ORDERTYPE.CARDSET_0, ConstParam.NONE, ConstParam.NONE, selected_point, selected_subpoint, selectedcard));

            }


            /// <summary>
            /// Issues attack orders point by point. It gathers the units' readiness, highest Time,
            /// HP percentage and columns 7 and 9, then decides either to attack AttackTarget or to
            /// strike DiffenceTarget. Targets owned by a seiryoku in DoumeiSeiryokuList are spared,
            /// as are points holding only BUHIN. Each non-BUHIN unit not yet turn-ended adds its
            /// own ATTACK_2 order against one slot of the target.
            /// </summary>
            public void CalcAttack(int seiryoku)
            {
                for (int z = 0; z < PoList.Count; z++)
                {
                    bool is_no_unit = true;
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].Type != ConstParam.UNIT_NO)
                        {
                            is_no_unit = false;
                        }
                    }
                    bool is_unit_not_turnend = false;
                    // Empty slots count too, so is_unit_not_turnend is true whenever any slot,
                    // occupied or not, has IsTurnEnd false.
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        if (!GAMEDATA.P_Data[PoList[z].PointNum].Card[u].IsTurnEnd)
                        {
                            is_unit_not_turnend = true;
                        }
                    }

                    int maxtime = 0;//最大たいりょく
                    bool have_shoyomaru = false;
                    bool have_riboruversunitei = false;
                    float mentai = 0;

                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        // BaseCardListNum chooses where the unit's data comes from. -4 is skipped.
                        // -5 and -2 use the CardInfo stored on the point. Any other value indexes
                        // this seiryoku's card list.
                        if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].BaseCardListNum == -4) continue;
                        bool isyami = false;
                        if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].BaseCardListNum == -2)
                        {
                            isyami = true;
                        }

                        CardInfo c_data = null;
                        if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].BaseCardListNum == -5)
                        {
                            c_data = GAMEDATA.P_Data[PoList[z].PointNum].Card[u];
                        }
                        else if (!isyami)
                        {
                            c_data = GAMEDATA.S_Data[seiryoku].C_Data[GAMEDATA.P_Data[PoList[z].PointNum].Card[u].BaseCardListNum];
                        }
                        else
                        {
                            c_data = GAMEDATA.P_Data[PoList[z].PointNum].Card[u];
                        }


                        if (c_data.IsTurnEnd) continue;

                        int type = MD.GetInt(DDT.UNIT, c_data.Type, (int)UNIT_DATA.SYUBETSU);
                        if (type == ConstParam.HOHEI || type == ConstParam.KIHEI || type == ConstParam.KISYA)
                        {//ヘイシだった場合
                            if (maxtime < c_data.Time)
                            {
                                maxtime = c_data.Time;
                            }
                            // mentai is the HP percentage, read from the point's card: HP 30 of
                            // HP_Max 50 gives 60. It is overwritten by each soldier unit, so the
                            // last one wins, and it stays 0 when none is present.
                            mentai = (float)GAMEDATA.P_Data[PoList[z].PointNum].Card[u].HP * 100 / (float)GAMEDATA.P_Data[PoList[z].PointNum].Card[u].HP_Max;
                        }

                        if (MD.GetInt(DDT.UNIT, c_data.Type, 7) >= 1)
                        {//しょうよマルを持っていたら
                            have_shoyomaru = true;
                        }

                        if (MD.GetInt(DDT.UNIT, c_data.Type, 9) >= 1)
                        {//リボルバースをもっている
                            // Column 9 counts only while that unit is at full HP.
                            if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].HP == GAMEDATA.P_Data[PoList[z].PointNum].Card[u].HP_Max)
                            {
                                have_riboruversunitei = true;
                            }
                        }
                    }

                    bool attackkakutei = false;
                    bool deffencekakutei = false;
                    // Attacking needs a unit present, some slot not turn-ended and an
                    // AttackTarget. With no DiffenceTarget it attacks at once. Otherwise it
                    // attacks only when one of these holds: column 7 is set, column 9 is set at
                    // full HP, Time is at least 75 or at CARDTIME_MAX, or mentai is at least 55.
                    if (!is_no_unit && is_unit_not_turnend != false && PoList[z].AttackTarget != ConstParam.NONE)
                    {//だれかいるならと攻撃が可能めんならば
                        if (PoList[z].DiffenceTarget == ConstParam.NONE)
                        {//すきめんニコウゲキ
                            attackkakutei = true;
                        }
                        if (PoList[z].DiffenceTarget == ConstParam.NONE && PoList[z].DiffenceTarget_Rate <= 1.15f)
                        {//すきめんならニコウゲキ
                            attackkakutei = true;
                        }

                        if (have_shoyomaru || have_riboruversunitei || maxtime >= 75 || mentai >= 55 || maxtime == ConstParam.CARDTIME_MAX)
                        {//あやしげばある場合は攻撃
                            attackkakutei = true;
                        }
                    }
                    else if (!is_no_unit)
                    {
                        // The defensive strike uses stricter limits than the attack: Time 80 and
                        // mentai 60. It is considered only when the attack branch was not taken.
                        if (is_unit_not_turnend && PoList[z].DiffenceTarget != ConstParam.NONE)
                        {
                            if (have_shoyomaru || have_riboruversunitei || maxtime >= 80 || mentai >= 60 || maxtime == ConstParam.CARDTIME_MAX)
                            {
                                deffencekakutei = true;
                            }
                        }
                    }

                    if (attackkakutei)
                    {
                        bool already_doumei = false;
                        for (int i = 0; i < DoumeiSeiryokuList.Count; i++)
                        {
                            if (DoumeiSeiryokuList[i] == GAMEDATA.P_Data[PoList[z].AttackTarget].Syozoku)
                            {
                                already_doumei = true;
                            }
                        }
                        if (!already_doumei)
                        {
                            bool buhinonlyok = true;
                            // buhinonlyok stays true when every slot is either empty or BUHIN.
                            // Such a point issues no orders.
                            for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                            {
                                if (MD.GetInt(DDT.UNIT, PoList[z].UnitType[u], (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN)
                                {
                                    if (PoList[z].UnitType[u] != ConstParam.UNIT_NO)
                                    {
                                        buhinonlyok = false;
                                    }
                                }
                            }
                            if (!buhinonlyok)
                            {
                                for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                                {
                                    if (PoList[z].UnitType[u] != ConstParam.UNIT_NO && !GAMEDATA.P_Data[PoList[z].PointNum].Card[u].IsTurnEnd)
                                    {
                                        if (MD.GetInt(DDT.UNIT, PoList[z].UnitType[u], (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN)
                                        {
                                            int attacksubnum = 0;
                                            int unit1 = GAMEDATA.P_Data[PoList[z].AttackTarget].Card[0].Type;
                                            int unit2 = GAMEDATA.P_Data[PoList[z].AttackTarget].Card[1].Type;

                                            // Target slot choice: if only one slot is occupied,
                                            // that one; if both are, the lower-HP one, with slot 0
                                            // on a tie. Example: HP 40 in slot 0 and 25 in slot 1
                                            // gives 1. Both empty falls back to 0.
                                            if (unit1 == ConstParam.UNIT_NO && unit2 == ConstParam.UNIT_NO)
                                            {
                                                attacksubnum = 0;
                                            }
                                            else if (unit1 == ConstParam.UNIT_NO && unit2 != ConstParam.UNIT_NO)
                                            {
                                                attacksubnum = 1;
                                            }
                                            else if (unit1 != ConstParam.UNIT_NO && unit2 == ConstParam.UNIT_NO)
                                            {
                                                attacksubnum = 0;
                                            }
                                            else //どちらもある場合
                                            {
                                                if (GAMEDATA.P_Data[PoList[z].AttackTarget].Card[0].HP > GAMEDATA.P_Data[PoList[z].AttackTarget].Card[1].HP)
                                                {
                                                    attacksubnum = 1;//おんなじ場合0のユニットを
                                                }
                                                else
                                                {
                                                    attacksubnum = 0;
                                                }
                                            }

                                            // BasePoint1 and BasePoint2 are the attacking point
                                            // and slot, and ToPoint1 and ToPoint2 are the target
                                            // point and slot. Two ready units on one point make
                                            // two orders.
                                            OrderList.Add(new Order((int)ORDERTYPE.ATTACK_2, PoList[z].PointNum, u, PoList[z].AttackTarget, attacksubnum, ConstParam.NONE));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (deffencekakutei)
                    {
                        bool already_doumei = false;
                        for (int i = 0; i < DoumeiSeiryokuList.Count; i++)
                        {
                            if (DoumeiSeiryokuList[i] == GAMEDATA.P_Data[PoList[z].DiffenceTarget].Syozoku)
                            {
                                already_doumei = true;
                            }
                        }
                        if (!already_doumei)
                        {
                            bool buhinonlyok = true;
                            for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                            {
                                if (MD.GetInt(DDT.UNIT, PoList[z].UnitType[u], (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN)
                                {
                                    if (PoList[z].UnitType[u] != ConstParam.UNIT_NO)
                                    {
                                        buhinonlyok = false;
                                    }
                                }
                            }
                            if (!buhinonlyok)
                            {
                                bool need_preexist_attackcommand = false;
                                bool prefered = false;
                                // Type 10 in the target's slots is checked only when column 7 is
                                // set or the highest Time is below 70. In slot 0 it sets
                                // need_preexist_attackcommand; in slot 1 it sets prefered.
                                if (have_shoyomaru || maxtime < 70)
                                {
                                    CardInfo[] enemydata = GAMEDATA.P_Data[PoList[z].DiffenceTarget].Card;
                                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                                    {
                                        if (enemydata[u].Type == 10)
                                        {
                                            if (u == 0)
                                            {
                                                need_preexist_attackcommand = true;
                                            }
                                            else
                                            {
                                                prefered = true;
                                            }
                                        }
                                    }
                                }
                                // haikeishitanode is declared outside the per-unit loop and is
                                // never reset. Once one unit's choice sets it, the remaining units
                                // on this point issue no order either.
                                bool haikeishitanode = false;

                                for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                                {
                                    if (PoList[z].UnitType[u] != ConstParam.UNIT_NO && !GAMEDATA.P_Data[PoList[z].PointNum].Card[u].IsTurnEnd)
                                    {
                                        if (MD.GetInt(DDT.UNIT, PoList[z].UnitType[u], (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN)
                                        {

                                            int attacksubnum = 0;
                                            int unit1 = GAMEDATA.P_Data[PoList[z].DiffenceTarget].Card[0].Type;
                                            int unit2 = GAMEDATA.P_Data[PoList[z].DiffenceTarget].Card[1].Type;

                                            if (unit1 == ConstParam.UNIT_NO && unit2 == ConstParam.UNIT_NO)
                                            {
                                                attacksubnum = 0;
                                            }
                                            else if (unit1 == ConstParam.UNIT_NO && unit2 != ConstParam.UNIT_NO)
                                            {
                                                if (!prefered)
                                                {
                                                    attacksubnum = 1;
                                                }
                                                else
                                                {
                                                    haikeishitanode = true;
                                                }
                                            }
                                            else if (unit1 != ConstParam.UNIT_NO && unit2 == ConstParam.UNIT_NO)
                                            {
                                                if (!need_preexist_attackcommand)
                                                {
                                                    attacksubnum = 0;
                                                }
                                                else
                                                {
                                                    haikeishitanode = true;
                                                }
                                            }
                                            else //どちらもある場合
                                            {
                                                // Both slots occupied, and slot 0 has more HP:
                                                // strike slot 1 unless prefered; otherwise slot 0
                                                // unless need_preexist_attackcommand; otherwise no
                                                // order. If slot 0 has the same or less HP, the same
                                                // two checks run in the opposite order.
                                                if (GAMEDATA.P_Data[PoList[z].DiffenceTarget].Card[0].HP > GAMEDATA.P_Data[PoList[z].DiffenceTarget].Card[1].HP)
                                                {
                                                    if (!prefered)
                                                    {
                                                        attacksubnum = 1;//おんなじ場合0のユニットを
                                                    }
                                                    else if (!need_preexist_attackcommand)
                                                    {
                                                        attacksubnum = 0;
                                                    }
                                                    else
                                                    {//おおいヽ司令部と沼地
                                                        haikeishitanode = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (!need_preexist_attackcommand)
                                                    {//弱いヤグラ
                                                        attacksubnum = 0;
                                                    }
                                                    else if (!prefered)
                                                    {//強いシレイブ
                                                        attacksubnum = 1;
                                                    }
                                                    else
                                                    {
                                                        haikeishitanode = true;
                                                    }
                                                }
                                            }
                                            if (!haikeishitanode)
                                            {
                                                OrderList.Add(new Order((int)ORDERTYPE.ATTACK_2, PoList[z].PointNum, u, PoList[z].DiffenceTarget, attacksubnum, ConstParam.NONE));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Moves units forward from points that have no enemy neighbour. A unit moves to the
            /// own neighbour whose enemy neighbours add up to the most Power_AttackSingle. That
            /// neighbour needs an empty slot and must not already be the ToPoint1 of an order.
            /// Because each order is added straight away, a second unit cannot choose the same
            /// neighbour.
            /// </summary>
            public void CalcUnitMove(int seiryoku)
            {
                for (int z = 0; z < PoList.Count; z++)
                {
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        int type = MD.GetInt(DDT.UNIT, PoList[z].UnitType[u], (int)UNIT_DATA.SYUBETSU);
                        // Units whose SYUBETSU is SENSYA, or whose lookup gives ConstParam.NONE,
                        // never move. Neither do turn-ended units.
                        if (type == ConstParam.SENSYA || type == ConstParam.NONE) continue;
                        if (GAMEDATA.P_Data[PoList[z].PointNum].Card[u].IsTurnEnd) continue;
                        // IsNextEnemyArea returns -1 only when the point has no enemy neighbours,
                        // so any point with an enemy next to it keeps its units.
                        if (PoList[z].IsNextEnemyArea() != -1) continue;//あしもとヤグラの場合はのむ
                        int moveto = -1;
                        int movesub = -1;
                        float movepower = -1;
                        for (int k = 0; k < PoList[z].RP_My.Count; k++)
                        {
                            if (PoList[z].RP_My[k].GetEmptySubPoint() == -1)
                            {//空がなければ
                                continue;

                            }
                            if (PoList[z].RP_My[k].IsAreadyOrder(OrderList))
                            {//もうすでにオーダーが入っていたら
                                continue;
                            }
                            // RP_My neighbours built by the public PointForCalc constructor have
                            // their own RP_Enemy, so this sums the attack of the enemies next to
                            // that neighbour. The test is strict, so the first neighbour wins a
                            // tie.
                            float result = PoList[z].RP_My[k].IsNextEnemyArea();//これは相手の勢力の方から見て
                            if (result != -1)
                            {
                                if (movepower < result)
                                {
                                    moveto = PoList[z].RP_My[k].PointNum;
                                    movesub = PoList[z].RP_My[k].GetEmptySubPoint();
                                    movepower = result;
                                }
                            }
                        }
                        if (moveto != -1)
                        {
                            // The slot is taken from GetEmptySubPoint, which reads the live
                            // P_Data, not the UnitType copy.
                            OrderList.Add(new Order((int)ORDERTYPE.UNITMOVE_1, PoList[z].PointNum, u, moveto, movesub, ConstParam.NONE));
                        }
                    }
                }
            }

            /// <summary>
            /// Must run before Hantei and Think. It ends and drops the previous S_Data, orders and
            /// points, then copies this seiryoku's ready cards and every point it owns.
            /// DoumeiSeiryokuList is rebuilt through CL8G.E_Data, not this instance, so calling
            /// this on another EnemyTurn changes the shared list.
            /// </summary>
            public void CalcForFirst(int seiryoku)
            {
                if (S_Data != null)
                    S_Data.End();
                if (OrderList != null)
                {
                    for (int i = 0; i < OrderList.Count; i++)
                    {
                        OrderList[i].End();
                    }
                    OrderList.Clear();
                }
                OrderList = new List<Order>();
                S_Data = new SeiryokuForCalc(seiryoku);
                if (PoList == null)
                {
                    PoList = new List<PointForCalc>();
                }
                else
                {
                    for (int i = 0; i < PoList.Count; i++)
                    {
                        PoList[i].End();
                    }
                    PoList.Clear();
                }

                CL8G.E_Data.DoumeiSeiryokuList.Clear();//ドウメイを新規まいかいリセットする

                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == seiryoku)
                    {
                        // Each top-level PointForCalc builds its neighbours, and their neighbours
                        // in turn. These copies reflect P_Data only as it stands now.
                        PoList.Add(new PointForCalc(i,seiryoku));
                    }
                }

                //次に相手の勢力域にありトウバツを持っているものを判別する

                for (int i = 0; i < PoList.Count; i++)
                {
                    bool isfound = false;
                    for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                    {
                        if (MD.GetInt(DDT.UNIT,GAMEDATA.P_Data[PoList[i].PointNum].Card[u].Type,(int)UNIT_DATA.SYUBETSU)== ConstParam.SENSYA)
                        {//トウバツがあるなら
                            isfound = true;
                        }
                    }
                    if (isfound)
                    {//봉신상을 가진 경우
                        // Around an own point holding a SENSYA unit, every neighbouring owner
                        // other than DOKURITU_SEIRYOKU is added. That can include this seiryoku
                        // itself, since owned neighbours are not excluded.
                        for (int z = 0; z < ConstParam.LINSETUPOINT_MAX; z++)
                        {//隣接する都市のハナウリ
                            int point = MD.GetInt(DDT.POINT, PoList[i].PointNum, (int)FLC_POINT.LINSETUPOINT_A_2 + z);
                            if (point != ConstParam.NONE)
                            {
                                if (GAMEDATA.P_Data[point].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                                {//海売り以外なら
                                    bool already_this = true;
                                    for (int u = 0; u < CL8G.E_Data.DoumeiSeiryokuList.Count; u++)
                                    {
                                        if (CL8G.E_Data.DoumeiSeiryokuList[u] == GAMEDATA.P_Data[point].Syozoku)
                                        {
                                            already_this = false;
                                            break;
                                        }
                                    }
                                    if (already_this)
                                    {
                                        CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[point].Syozoku);
                                    }
                                }
                            }
                        }
                    }
                    // Any enemy neighbour holding a SENSYA unit also adds its owner, and here
                    // DOKURITU_SEIRYOKU is not excluded. The already_this scan keeps the list free
                    // of duplicates.
                    for (int z = 0; z < PoList[i].RP_Enemy.Count; z++)
                    {
                        int total_po = PoList[i].RP_Enemy[z].PointNum;
                        isfound = false;
                        for (int u = 0; u < ConstParam.POINT_PONUM; u++)
                        {
                            if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[total_po].Card[u].Type, (int)UNIT_DATA.SYUBETSU) == ConstParam.SENSYA)
                            {//トウバツがあるなら
                                isfound = true;
                            }
                        }
                        if (isfound)
                        {//봉신상을 가진 경우
                            bool already_this = true;
                            for (int m = 0; m < CL8G.E_Data.DoumeiSeiryokuList.Count; m++)
                            {
                                if (CL8G.E_Data.DoumeiSeiryokuList[m] == GAMEDATA.P_Data[total_po].Syozoku)
                                {
                                    already_this = false;
                                    break;
                                }
                            }
                            if (already_this)
                            {
                                CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[total_po].Syozoku);
                            }
                        }

                    }
                }
            }
            /// <summary>
            /// Only the top-level points are scored; neighbour copies keep their default targets.
            /// Think depends on the AttackTarget and DiffenceTarget values set here, so this must
            /// run between CalcForFirst and Think.
            /// </summary>
            public void Hantei(int seiryoku)
            {
                //まとめて計算する
                for (int i = 0; i < PoList.Count; i++)
                {
                    PoList[i].Hantei();
                }
            }

            /// <summary>
            /// Spends the seiryoku's Gijyutu on one random card. First choice is a level-0,
            /// non-SENSYA card it can afford. If none exists, it looks for an affordable, unplaced,
            /// non-SENSYA, non-BUHIN card below level 50. It returns true when nothing qualifies
            /// and false after one upgrade.
            /// </summary>
            public bool Gijyutu_UseHantei(int seiryoku)
            {
                //しかし毎回過計算になるなあ
                CardInfo[] c_data = GAMEDATA.S_Data[seiryoku].C_Data;
                List<int> gijyutuzumi_list = new List<int>();
                List<int> buhin_gijyutuzumi_list = new List<int>();
                for (int i = 0; i < c_data.Length; i++)
                {
                    int type = MD.GetInt(DDT.UNIT, c_data[i].Type, (int)UNIT_DATA.SYUBETSU);
                    // gijyutuzumi_list holds card indexes whose cost Gijyutu is no more than the
                    // seiryoku's pool. A card costing exactly the pool counts as affordable.
                    if (c_data[i].Type != ConstParam.UNIT_NO &&
                        type != ConstParam.SENSYA &&
                        c_data[i].UnitLevel_CardList == 0 && 
                        c_data[i].Gijyutu <= GAMEDATA.S_Data[seiryoku].Gijyutu)
                    {//もっかのキソウチの枠があって、レベルがゼロで、技術に空きがある場合
                        gijyutuzumi_list.Add(i);
                        if (type != ConstParam.BUHIN)
                        {//ブヒン以外はオーケー
                            buhin_gijyutuzumi_list.Add(i);
                        }
                    }
                }

                if (gijyutuzumi_list.Count == 0)
                {//すでにすべてのレベルが１に上がっていたら
                    //レベルをインプルーブさせる
                    for (int i = 0; i < c_data.Length; i++)
                    {
                        if (c_data[i].Type != ConstParam.UNIT_NO && 
                            MD.GetInt(DDT.UNIT, c_data[i].Type, (int)UNIT_DATA.SYUBETSU) != ConstParam.SENSYA &&
                            MD.GetInt(DDT.UNIT, c_data[i].Type, (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN &&
                            c_data[i].UnitLevel_CardList !=50 && 
                            c_data[i].Gijyutu <= GAMEDATA.S_Data[seiryoku].Gijyutu &&
                            c_data[i].CurNumUnitSetted ==0)
                        {
                            if (c_data[i].UnitLevel_CardList < ((int)ConstParam.CARDPOWER.KENKYUU) || 
                                MD.GetInt(DDT.UNIT,c_data[i].Type, (int)UNIT_DATA.SYUBETSU) != ConstParam.BUHIN)
                            {//ケンキュウ枠なレベルになっていないし、ブヒンでもないならば
                                gijyutuzumi_list.Add(i);
                            }
                        }
                    }
                    if (gijyutuzumi_list.Count == 0)
                    {
                        return true;
                    }
                }
                int gijyutukakuninn = gijyutuzumi_list[JalvirixFunc.GetRandomNum(0, gijyutuzumi_list.Count)];

                
                // A level-0 card gets LevelSet(1) twice, once with the second argument true and
                // once with it false. Cards already levelled get a single LevelSet at the next
                // level.
                if (GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].UnitLevel_CardList == 0)
                {
                    GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].LevelSet(
                        1, true,true, CL8Func.IsPlayer(seiryoku));
                    GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].LevelSet(
                        1, false,true, CL8Func.IsPlayer(seiryoku));
                }
                else
                {
                    GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].LevelSet(
                        (GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].UnitLevel_CardList + 1), true,true, CL8Func.IsPlayer(seiryoku));
                }

                // After the level change the card becomes ready at CARDTIME_MAX and the pool pays
                // its current Gijyutu. The new cost is column 2 times (1 + 0.5 × new level): a
                // base of 40 costs 60 at level 1 and 80 at level 2.
                GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].Time = ConstParam.CARDTIME_MAX;
                GAMEDATA.S_Data[seiryoku].Gijyutu -= GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].Gijyutu;
                float up_rate = 1f + GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].UnitLevel_CardList * 0.5f;
                GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].Gijyutu =
                    (int)(MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[seiryoku].C_Data[gijyutukakuninn].Type, 2) * up_rate);

                return false;
            }
            public float Timer = -1;

            /// <summary>
            /// Order.IsResultSyoriOk counts this down each frame and holds the order while it is
            /// above zero, so a positive value delays the next order.
            /// </summary>
            private float _WaitTimer;
            public float WaitTimer
            {
                get { return _WaitTimer; }
                set { _WaitTimer = value; }
            }

            /// <summary>
            /// Copied from CL8G.PlayerSyozoku when the instance is built, not when a turn starts.
            /// </summary>
            public int CurSeiryoku;

            public bool IsPlayTurnSound = true;
            public bool IsInit;

            public ENEMY_TURN CurEnemyFuncNum;

            public bool IsFuncLoop = true;

            public bool IsToPlayerTurn;

            /// <summary>
            /// S_Data, PoList and OrderList are created and replaced by CalcForFirst, and all three
            /// stay null until it first runs.
            /// </summary>
            public SeiryokuForCalc S_Data;
            public List<PointForCalc> PoList;
            public List<Order> OrderList;
            public AttackResult B_Result;

            /// <summary>
            /// One entry per map point, made in the constructor and indexed by point number.
            /// </summary>
            public NaiseiResult[] N_Result;
            public int CurResultSetNum;

            public Point MapMoveTarget;

            /// <summary>
            /// The call order matters. CalcCardSetPoint runs before the BUHIN and SENSYA passes,
            /// because those skip points that already have an order. CalcUnitMove runs last so it
            /// avoids every point already given a placement. DOKURITU_SEIRYOKU places no cards at
            /// all.
            /// </summary>
            public void Think(int seiryoku)
            {
                if (seiryoku != ConstParam.DOKURITU_SEIRYOKU)
                {
                    CalcCardSetPoint(seiryoku);//VoidK
                    CalcCardSetPoint_ForNaisei(seiryoku);
                    CalcCardSetPoint_ForDoumei(seiryoku);
                }
                //ATTACK
                CalcAttack(seiryoku);

                CalcUnitMove(seiryoku);

            }


            public bool IsPlayerTurnEndWait;

            /// <summary>
            /// A seiryoku in this list is neither attacked by CalcAttack nor picked by
            /// CalcCardSetPoint_ForDoumei. CalcForFirst clears and refills it at the start of each
            /// turn.
            /// </summary>
            public List<int> DoumeiSeiryokuList;
            public float GijyutuUp_Gijyutu;
            public float GijyutuUp_Mati;
            public float GijyutuUp_Point;

            /// <summary>
            /// The point number is fixed when the object is built.
            /// </summary>
            public class NaiseiResult:IDisposable
            {
                public int PointNum = ConstParam.NONE;
                public int ZeiSyuunyuu;
                public int HattenExpUpPoint;
                public int HattenUpPoint;
                public int GijyutuUpPoint;
                public int DiffenceUpPoint;
                public int HPUp;
                public int ExpUp;
                public int Support;
                public NaiseiResult(int pointnum)
                {
                    PointNum = pointnum;
                }
                /// <summary>
                /// Zeroes the per-turn values, but ZeiSyuunyuu and PointNum are left as they are.
                /// </summary>
                public void Reset()
                {                    
                    HattenUpPoint =0;
                    HattenExpUpPoint =0;                    
                    GijyutuUpPoint =0;
                    DiffenceUpPoint =0;
                    HPUp =0;
                    ExpUp = 0;
                    Support = 0;
                }
                public void SetNaiseiResult(int s_num)
                {
                }
                #region "IDisposable Support"
                public void Dispose()
                {
                }
            #endregion
                public void End()
                {
                }
            }
            /// <summary>
            /// Holds the result of one battle. The three card lists are stored by reference, not
            /// copied.
            /// </summary>
            public class AttackResult :IDisposable
            {
                public AttackResult(int diffence, int diffencedown,
                    List<bool> tar_isbattle,
                    List<int> tocard_hp, int basecard_hp,
                    List<int> tocard_seni, int basecard_seni,
                    List<int> tocard_damage, int basecard_damage,
                    int status, bool issyozokuchange,int isplayerareadirectattack)
                {
                    ToArea_DiffenceDown = diffencedown;
                    ToArea_Diffence = diffence;
                    TarIsBattle = tar_isbattle;
                    ToArea_CardHP = tocard_hp;
                    ToArea_CardSeni = tocard_seni;
                    ToArea_CardDamage = tocard_damage;
                    BaseArea_CardHP = basecard_hp;
                    BaseArea_CardSeni = basecard_seni;
                    BaseArea_CardDamage = basecard_damage;
                    Status = status;
                    IsAreaChange = issyozokuchange;
                    PlayerAreaDirectAttacked_Ponum = isplayerareadirectattack;
                }
                public int ToArea_Diffence;
                public int ToArea_DiffenceDown;

                public List<int> ToArea_CardHP;
                public int BaseArea_CardHP;

                public List<int> ToArea_CardSeni;
                public int BaseArea_CardSeni;
                public List<int> ToArea_CardDamage;
                public int BaseArea_CardDamage;

                public List<bool> TarIsBattle;
                public int Status = ConstParam.NONE;
                public bool IsAreaChange = false;

                public int PlayerAreaDirectAttacked_Ponum = -1;


                #region "IDisposable Support"
                public void Dispose()
                {
                }
                #endregion
                /// <summary>
                /// Clearing these lists also empties the caller's lists, since the same instances
                /// are held. TarIsBattle is not cleared.
                /// </summary>
                public void End()
                {
                    ToArea_CardHP.Clear();
                    ToArea_CardSeni.Clear();
                    ToArea_CardDamage.Clear();
                    Dispose();
                }
            }
            /// <summary>
            /// One planned action. For CARDSET_0, ToPoint1 and ToPoint2 are the point and slot and
            /// TargetCardNum is the card. For ATTACK_2 and UNITMOVE_1, BasePoint1 and BasePoint2
            /// give the source point and slot. For SETYAMIUNIT_5, TargetCardNum holds a unit type.
            /// </summary>
            public class Order:IDisposable
            {
                public Order(int type, int po_base1, int po_base2, int po_target1, int po_target2,int card)
                {
                    Type = type;
                    BasePoint1 = po_base1;
                    BasePoint2 = po_base2;
                    ToPoint1 = po_target1;
                    ToPoint2 = po_target2;
                    TargetCardNum = card;
                    // The && stops early, so P_Data[po_target1] is read only for attack orders.
                    // Orders of other types whose target is ConstParam.NONE do not index the
                    // array.
                    if (type == (int)ORDERTYPE.ATTACK_2 && GAMEDATA.P_Data[po_target1].Syozoku == PlayerSyozoku)
                    {//相手の都市を攻撃する場合
                        IsNeedMove = 0;
                    }
                    else
                    {
                        IsNeedMove = ConstParam.NONE;
                    }
                }

                public int Type = ConstParam.NONE;//0=セット　2=こうげき
                public int BasePoint1 = ConstParam.NONE;
                public int BasePoint2 = ConstParam.NONE;
                public int ToPoint1 = ConstParam.NONE;
                public int ToPoint2 = ConstParam.NONE;
                public int TargetCardNum = ConstParam.NONE;
                //カーソルを動かす必要があるかどうか。
                public int IsNeedMove = ConstParam.NONE;


                #region "IDisposable Support"
                public void Dispose()
                {
                }
                #endregion
                public void End()
                {
                    Dispose();
                }
                /// <summary>
                /// Returns false while WaitTimer is still running, counting it down by delta time.
                /// Example: 0.5 with a 0.2 delta becomes 0.3 and returns false. Once it drops to
                /// zero or below it is clamped to 0. After that, attacks wait until the target
                /// slot's effect reports IsOkNextEffect.
                /// </summary>
                public bool IsResultSyoriOk()
                {
                    bool ok=true;
                    if (CL8G.E_Data.WaitTimer != 0f)
                    {
                        CL8G.E_Data.WaitTimer -= GV.P_System.GetDeltaTime(true);
                        if (CL8G.E_Data.WaitTimer <= 0f)
                        {
                            CL8G.E_Data.WaitTimer = 0f;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    switch (this.Type)
                    {
                        case (int)ORDERTYPE.ATTACK_2:
                            if (!GAMEDATA.P_Data[ToPoint1].Effect[ToPoint2].IsOkNextEffect())
                            {
                                ok = false;
                            }
                            break;
                        case (int)ORDERTYPE.MOVETO_3:
                            ok = true;
                            break;
                        case (int)ORDERTYPE.CARDSET_0:
                            break;
                        case (int)ORDERTYPE.UNITMOVE_1:
                            break;
                        case (int)ORDERTYPE.SETYAMIUNIT_5:
                            break;
                        // An unknown order type shows a message box, and the method still returns
                        // true.
                        default:
                            System.Windows.Forms.MessageBox.Show("実装されていない処理です：IsResultSyoriOK");
                            break;
                    }
                    return ok;
                }
            }

            /// <summary>
            /// Copy of one seiryoku's ready cards. A card is ready when it has a type, is not
            /// placed, has a nonzero level and its Time is exactly CARDTIME_MAX. The
            /// CalcCardSetPoint methods only consider cards in this list.
            /// </summary>
            public class SeiryokuForCalc:IDisposable
            {
                public SeiryokuForCalc(int s_num)
                {
                    SeiryokuNum = s_num;
                    Sisan = GAMEDATA.S_Data[s_num].Sisan;
                    C_Data = new List<CardForCalc>();
                    CardInfo[] c_data = GAMEDATA.S_Data[s_num].C_Data;
                    for (int i = 0; i < ConstParam.CARD_MAX; i++)
                    {
                        //TIME100かどうかも調査する
                        if (c_data[i].Type != ConstParam.UNIT_NO &&
                            c_data[i].CurNumUnitSetted == 0 &&
                            c_data[i].UnitLevel_CardList != 0&&
                            c_data[i].Time==ConstParam.CARDTIME_MAX)
                        {
                            C_Data.Add(new CardForCalc(s_num, i, c_data[i].Type));
                        }
                    }
                }

                public int SeiryokuNum = ConstParam.NONE;
                public int Sisan;
                public List<CardForCalc> C_Data;

                public class CardForCalc :IDisposable
                {
                    public CardForCalc(int s_num,int cardnum, int type)
                    {
                        S_Num = s_num;
                        CardNum = cardnum;
                        CardType = type;
                        Cost = GAMEDATA.S_Data[s_num].C_Data[cardnum].Cost;
                        // Power is Attack + HP. CalcCardSetPoint sorts cards by this sum.
                        Power = GAMEDATA.S_Data[s_num].C_Data[cardnum].Attack + GAMEDATA.S_Data[s_num].C_Data[cardnum].HP;
                    }

                    public int S_Num = ConstParam.NONE;
                    public int CardNum = ConstParam.NONE;
                    public int CardType = ConstParam.NONE;

                    public int Cost = ConstParam.NONE;
                    public int Power = ConstParam.NONE;

                    public void End()
                    {
                        Dispose();
                    }
                    #region "IDisposable Support"
                    public void Dispose()
                    {
                    }
                #endregion
                }



                public void End()
                {
                    for (int i = 0; i < C_Data.Count; i++)
                    {
                        C_Data[i].End();
                    }
                    Dispose();
                }
                #region "IDisposable Support"
                public void Dispose()
                {
                }
            #endregion
            }
            /// <summary>
            /// Copy of one point's state. The public constructor builds the neighbour lists;
            /// neighbours built here build their own neighbours, and those build no further.
            /// Power_*Single adds up the point's units; Power_*All adds the Single values of own
            /// neighbours. The copy is not refreshed, except where methods read P_Data directly.
            /// </summary>
            public class PointForCalc:IDisposable
            {
                /// <summary>
                /// Set to true once any neighbour belongs to a different seiryoku.
                /// </summary>
                public bool IsEPoLinsetu;

                public PointForCalc(int po_num, int seiryoku)
                {
                    IsNaiseiUnitSet_Yotei = false;
                    IsUnitSet_Yotei = false;
                    this.Power_AttackSingle = 0;
                    this.Power_AttackAll = 0;
                    this.Power_DiffenceSingle = 0;
                    this.Power_DiffenceAll = 0;

                    PointNum = po_num;
                    SeiryokuNum = seiryoku;
                    UnitType = new int[ConstParam.POINT_PONUM];
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        UnitType[i] = GAMEDATA.P_Data[po_num].Card[i].Type;
                    }
                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;
                    PointData p_data = GAMEDATA.P_Data[po_num];
                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;
                    RP_My = new List<PointForCalc>();
                    RP_Enemy = new List<PointForCalc>();
                    // Neighbour slots are read in order, and the first ConstParam.NONE ends the
                    // list.
                    for (int i = 0; i < ConstParam.LINSETUPOINT_MAX; i++)
                    {
                        int point = MD.GetInt(DDT.POINT, po_num, (int)FLC_POINT.LINSETUPOINT_A_2 + i);
                        if (point == ConstParam.NONE) break;
                        if (GAMEDATA.P_Data[point].Syozoku == seiryoku)
                        {//being mine
                            RP_My.Add(new PointForCalc(point, seiryoku, true, true));
                        }
                        else
                        {
                            IsEPoLinsetu = true;
                            RP_Enemy.Add(new PointForCalc(point, GAMEDATA.P_Data[point].Syozoku, false, true));
                        }
                    }
                    // Example: one unit with HP 30, Attack 10 and Deffence 5 on a point with
                    // Diffence 20 gives Power_AttackSingle 40. Power_DiffenceSingle is 35 + 3×20 =
                    // 95.
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (p_data.Card[i].Type != ConstParam.UNIT_NO)
                        {
                            Power_AttackSingle += (p_data.Card[i].HP + p_data.Card[i].Attack);
                            Power_DiffenceSingle += (p_data.Card[i].HP + p_data.Card[i].Deffence);
                        }
                    }
                    Power_DiffenceSingle += (p_data.Diffence * 3);
                    Power_AttackAll += Power_AttackSingle;
                    Power_DiffenceAll += Power_DiffenceSingle;
                    for (int i = 0; i < RP_My.Count; i++)
                    {
                        Power_AttackAll += RP_My[i].Power_AttackSingle;
                        Power_DiffenceAll += RP_My[i].Power_DiffenceSingle;
                    }

                }
                PointForCalc(int po_num, int seiryoku, bool ismy, bool isrinsetu_calc)
                {
                    this.Power_AttackSingle = 0;
                    this.Power_AttackAll = 0;
                    this.Power_DiffenceSingle = 0;
                    this.Power_DiffenceAll = 0;
                    PointNum = po_num;
                    SeiryokuNum = seiryoku;
                    UnitType = new int[ConstParam.POINT_PONUM];
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        UnitType[i] = GAMEDATA.P_Data[po_num].Card[i].Type;
                    }
                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;
                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;
                    PointData p_data = GAMEDATA.P_Data[po_num];

                    RP_My = new List<PointForCalc>();
                    RP_Enemy = new List<PointForCalc>();

                    // Neighbour copies made by the public constructor pass true here. The copies
                    // they make pass false, which stops the recursion.
                    if (isrinsetu_calc)
                    {//りんせつをケイサンする場合
                        for (int i = 0; i < ConstParam.LINSETUPOINT_MAX; i++)
                        {
                            int point = MD.GetInt(DDT.POINT, po_num, (int)FLC_POINT.LINSETUPOINT_A_2 + i);
                            if (point == ConstParam.NONE) break;
                            if (GAMEDATA.P_Data[point].Syozoku == seiryoku)
                            {//being mine
                                RP_My.Add(new PointForCalc(point, seiryoku, true, false));
                            }
                            else
                            {
                                IsEPoLinsetu = true;
                                RP_Enemy.Add(new PointForCalc(point, GAMEDATA.P_Data[point].Syozoku, false, false));
                            }
                        }
                    }
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (p_data.Card[i].Type != ConstParam.UNIT_NO)
                        {
                            Power_AttackSingle += (p_data.Card[i].HP + p_data.Card[i].Attack);
                            Power_DiffenceSingle += (p_data.Card[i].HP + p_data.Card[i].Deffence);
                        }
                    }
                    Power_DiffenceSingle += (p_data.Diffence * 3);
                    Power_AttackAll += Power_AttackSingle;
                    Power_DiffenceAll += Power_DiffenceSingle + Power_DiffenceSingle;
                    for (int i = 0; i < RP_My.Count; i++)
                    {
                        Power_AttackAll += RP_My[i].Power_AttackSingle;
                        Power_DiffenceAll += RP_My[i].Power_DiffenceSingle;
                    }
                }
                /// <summary>
                /// Fields are not reset here, so the result relies on a fresh object's NONE targets
                /// and zero rates. For each enemy neighbour, the attack rate is this point's
                /// Power_AttackSingle over that neighbour's Power_DiffenceSingle, and the lowest
                /// rate is kept. Example: attack 60 against defences 120 and 40 gives 0.5 and 1.5,
                /// so the first is chosen.
                /// </summary>
                public void Hantei()
                {
                    for (int i = 0; i < RP_Enemy.Count; i++)
                    {
                        //攻撃用の調査処理
                        int forcalc_point = RP_Enemy[i].PointNum;
                        float forcalc_attacktarget_rate = 0;
                        if (RP_Enemy[i].Power_DiffenceAll != 0)
                        {
                            forcalc_attacktarget_rate = (float)this.Power_AttackSingle / (float)RP_Enemy[i].Power_DiffenceSingle;
                        }
                        else
                        {
                            forcalc_attacktarget_rate = (float)this.Power_AttackSingle;
                        }

                        if (AttackTarget == ConstParam.NONE)
                        {
                            AttackTarget = forcalc_point;
                            AttackTarget_Rate = forcalc_attacktarget_rate;
                        }
                        else
                        {
                            if (AttackTarget_Rate > forcalc_attacktarget_rate)
                            {
                                AttackTarget = forcalc_point;
                                AttackTarget_Rate = forcalc_attacktarget_rate;
                            }
                        }

                        //防御処理
                        //攻撃の方が高い場合のみ考える
                        if (RP_Enemy[i].Power_AttackSingle >= Power_DiffenceSingle)
                        {
                            int forcalc_diffencetarget_point = RP_Enemy[i].PointNum;
                            float forcalc_diffence_rate = 0;
                            if (this.Power_DiffenceAll != 0)
                            {
                                forcalc_diffence_rate = (float)RP_Enemy[i].Power_AttackSingle / (float)this.Power_DiffenceSingle;
                            }
                            else
                            {
                                forcalc_diffence_rate = RP_Enemy[i].Power_AttackSingle;
                            }


                            if (DiffenceTarget == ConstParam.NONE)
                            {
                                DiffenceTarget = forcalc_diffencetarget_point;
                                DiffenceTarget_Rate = forcalc_diffence_rate;
                            }
                            else
                            {
                                if (DiffenceTarget_Rate < forcalc_diffence_rate)
                                {
                                    DiffenceTarget = forcalc_diffencetarget_point;
                                    DiffenceTarget_Rate = forcalc_diffence_rate;
                                }
                            }
                        }
                        else if (Power_AttackSingle == 0
                            && RP_Enemy.Count != 0)
                        { //攻撃力が全くない　かつ　敵のいる場合・・・
                            DiffenceTarget = RP_Enemy[0].PointNum;
                            DiffenceTarget_Rate = 0.1f;//もうすでに防御は免れないので他に適当なところでもいいから一般的な場所で補っておく
                        }
                    }
                }
                /// <summary>これは相手の勢力の方から見て最も高いパワーを調査する</summary>
                public float IsNextEnemyArea()
                {
                    float maxpower = -1;
                    if (this.RP_Enemy == null)
                    {
                        return -1;
                    }
                    for (int i = 0; i < this.RP_Enemy.Count; i++)
                    {
                        if (maxpower == -1)
                        {
                            maxpower = 0;
                        }
                        maxpower += RP_Enemy[i].Power_AttackSingle;
                    }
                    return maxpower;
                }
                /// <summary>空いている副哨 ない場合はｰ１</summary>
                public int GetEmptySubPoint()
                {
                    int subpo = -1;

                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (GAMEDATA.P_Data[this.PointNum].Card[i].Type == ConstParam.UNIT_NO)
                        {
                            return i;
                        }
                    }
                    return subpo;
                }



                /// <summary>
                /// Any order type counts, as long as its ToPoint1 is this point.
                /// </summary>
                public bool IsAreadyOrder(List<Order> order)
                {
                    for (int i = 0; i < order.Count; i++)
                    {
                        if (PointNum == order[i].ToPoint1)
                        {
                            return true;
                        }
                    }
                    return false;
                }



                /// <summary>
                /// Ends the neighbour copies and their neighbours, then empties both lists.
                /// </summary>
                public void End()
                {
                    if (RP_My != null)
                    {
                        for (int i = 0; i < RP_My.Count; i++)
                        {
                            RP_My[i].End();
                        }
                        RP_My.Clear();
                    }
                    if (RP_Enemy != null)
                    {
                        for (int i = 0; i < RP_Enemy.Count; i++)
                        {
                            RP_Enemy[i].End();
                        }
                        RP_Enemy.Clear();
                    }
                    Dispose();
                }
                public int PointNum = ConstParam.NONE;
                public int SeiryokuNum = ConstParam.NONE;
                public int AttackTarget = ConstParam.NONE;
                public int DiffenceTarget = ConstParam.NONE;

                public List<PointForCalc> RP_My;
                public List<PointForCalc> RP_Enemy;

                /// <summary>
                /// The Single values cover this point only; the All values add in the Single values
                /// of own neighbours.
                /// </summary>
                public int Power_AttackSingle;
                public int Power_DiffenceSingle;
                public int Power_AttackAll;
                public int Power_DiffenceAll;

                //比率　攻撃力もしくは防御力÷攻撃対象のそいつの防御力なり攻撃力
                public float AttackTarget_Rate;
                public float DiffenceTarget_Rate;

                public int Hatten;
                public int Max_Hatten;
                public int Gijyutu;
                public int Max_Gijyutu;
                public int Diffence;
                public int Max_Diffence;

                public bool IsUnitSet_Yotei;
                public bool IsNaiseiUnitSet_Yotei;

                /// <summary>
                /// Unit types copied when the object is built. CalcCardSetPoint and CalcAttack read
                /// these, while GetEmptySubPoint reads P_Data.
                /// </summary>
                public int[] UnitType;

                public CardInfo Card_Link;

                #region "IDisposable Support"
                public void Dispose()
                {
                }
                #endregion
            }
        }
    }
}
