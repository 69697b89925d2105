/*
 * Static helpers in CL8Func drive the game's main turn logic against shared global state:
 * GAMEDATA.P_Data holds each point's owner and card slots, GAMEDATA.S_Data holds each faction's
 * owned-point list, cards and Gijyutu, and CL8G holds the player's faction and the current turn's
 * result data. ChangeScenario rebuilds ownership from the scenario tables and then reloads card
 * levels from a text list through SetCardDataFromList. GetCurSelectSubPoint turns the cursor
 * position into card-list, source-slot and target-slot indices in a CurSelectDataResult.
 * BattleCalc works on a DS_BattleCalc snapshot and stores the outcome in CL8G.E_Data.B_Result, and
 * BattleResultSet then reads that result back to update HP, Seni and ownership, so it has to run
 * after BattleCalc for the same attack. The remaining methods add per-turn card Time, Seni and
 * Gijyutu with upper clamps, build movement and alliance lists, and check the end-of-game
 * conditions.
 */
using Jalvirix;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RendaVia
{
    /// <summary>
    /// メイン周りの計算を行うクラス
    /// </summary>
    public class CL8Func
    {
        /// <summary>
        /// 渡された勢力番号が、プレイヤーの番号と同値かどうかを返す
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <returns></returns>
        public static bool IsPlayer(int seiryoku)
        {
            // Any value other than CL8G.PlayerSyozoku gives false, including
            // ConstParam.DOKURITU_SEIRYOKU and -1.
            if (seiryoku == CL8G.PlayerSyozoku)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// シナリオを切り替える
        /// </summary>
        /// <param name="scenario"></param>
        public static void ChangeScenario(int scenario)
        {
            // The option is switched first; the loops below then rebuild point ownership and
            // faction data from the GAMEDATA tables for the same scenario index.
            MD.SelectOptionNum(DDT.SEIRYOKU, scenario);	 //勢力のシナリオ変更
            // Every point is reset to ConstParam.DOKURITU_SEIRYOKU first, so a point that no
            // faction lists in this scenario stays with that value instead of keeping its owner
            // from the previous scenario.
            for (int a = 0; a < ConstParam.POINTNUM; a++)
            {
                GAMEDATA.P_Data[a].Syozoku = ConstParam.DOKURITU_SEIRYOKU;
            }
            for (int a = 0; a < ConstParam.SEIRYOKUNUM; a++)
            {
                // The owned-point lists are emptied before the rebuild; without this the Add below
                // would append to the previous scenario's lists, and Syozoku and PointNum would
                // stop agreeing.
                GAMEDATA.S_Data[a].PointNum.Clear(); //ポイントを所持している勢力のリストをクリア
            }
            for (int a = 0; a < ConstParam.SEIRYOKUNUM; a++)
            {
                // Each faction's row in GAMEDATA.DATA[scenario] has 16 cells; a cell of -1 is an
                // empty slot and any other value is taken as a point index.
                for (int b = 0; b < 16; b++)
                { //ポイント数だけ繰り返す（+勢力数の2行も含む）
                    int num = -1;
                    // The -1 start value is overwritten at once; int.Parse throws a
                    // FormatException if a cell does not hold an integer, and a value other than
                    // -1 must be a valid index into P_Data.
                    num = int.Parse((string)GAMEDATA.DATA[scenario][a, b]); //現在の勢力の位置のポイントナンバー獲得
                    if (num != -1)
                    {
                        // If a point number appears under two factions, Syozoku ends up with the
                        // faction of the higher index, but the point stays in both factions'
                        // PointNum lists.
                        GAMEDATA.P_Data[num].Syozoku = a; //ポイントの所属を変更
                        GAMEDATA.S_Data[a].PointNum.Add(num);   //勢力の所持ポイントにポイントナンバーを追加
                    }
                }
            }
            for (int a = 0; a < ConstParam.SEIRYOKUNUM; a++)
            {
                // The Gijyutu table is indexed as [faction, scenario], the reverse of the scenario
                // tables above, where the scenario picks the table and the faction picks the row.
                GAMEDATA.S_Data[a].Gijyutu = int.Parse((string)GAMEDATA.DATA[(int)GAMESEIRYOKUDATA.GIJYUTU][a, scenario]);
            }
            // The path is relative to the working directory; the file is read in full on every
            // scenario change.
            SetCardDataFromList("data/obj/CardList.txt", scenario); //カード情報のLv設定
        }

        /// <summary>
        /// 配置カードリストと属性を参照して、カードの属性を元に設置状態を変更する
        /// </summary>
        /// <param name="listpath"></param>
        /// <param name="schenario"></param>
        public static void SetCardDataFromList(string listpath, int schenario)
        {
            // Every line of the file is read in order, so the file layout has to match the loop
            // structure below exactly.
            JalvirixSR lists = new JalvirixSR(listpath, false);
            // The first line is read and discarded before the per-faction blocks start.
            lists.Read(-1); //カードの説明
            // The faction count comes from MD.GetDataNum(DDT.SEIRYOKU), and each faction uses two
            // lines: the first is skipped and the second supplies the values in SplitData.
            for (int a = 0; a < MD.GetDataNum(DDT.SEIRYOKU); a++)
            {
                lists.Read(-1); // 勢力の説明
                lists.Read(-1);
                for (int b = 0; b < ConstParam.CARD_MAX; b++)
                {
                    // Fields come in pairs after index 0: slot b reads fields 2b+1 and 2b+2, so
                    // slot 3 reads fields 7 and 8, and the line needs at least 2*CARD_MAX+1 fields
                    // or the index throws.
                    int change = int.Parse(lists.SplitData[(b * 2) + 1]);  //タイプ番号
                    int syurui = int.Parse(lists.SplitData[(b * 2) + 2]);  //属性
                    // A type value of 0 sets level 0 for the slot; any other value, including
                    // negatives, sets level 1.
                    if (change == 0) //設置不可能
                    {
                        // LevelSet is called once with the second flag false and once with it
                        // true, so both states of the card get the same level.
                        GAMEDATA.S_Data[a].C_Data[b].LevelSet(0, false, true, false);
                        GAMEDATA.S_Data[a].C_Data[b].LevelSet(0, true, true, false);
                    }
                    else
                    {//設置可能
                        GAMEDATA.S_Data[a].C_Data[b].LevelSet(1, false, true, false);
                        GAMEDATA.S_Data[a].C_Data[b].LevelSet(1, true, true, false);
                    }
                }
            }
            // The reader is closed only after every faction block has been read; an exception in
            // the loop skips this call.
            lists.End();
        }
        /// <summary>
        /// 選択しているポイントやカードの要素を返す
        /// </summary>
        /// <param name="result"></param>
        public static void GetCurSelectSubPoint(CurSelectDataResult result)
        {
            // The cursor position is read once, so every hit test below uses the same coordinates.
            Point cur_po = GV.P_Input.GetCurPoint();
            // Clearing the shared result object first means any field that no test below sets
            // reads as -1 or false afterwards.
            result.Reset();
            // Any X beyond 882 counts as the card-list area, and the method returns once the card
            // slots have been tested, so map hit tests never run there.
            if (cur_po.X > 882)
            {
                result.IsOn_CardList = true;
            }

            // Card slots sit in two columns of 12: slots 0-11 at x=890 with y=a*47, and slots 12
            // and up at x=938 with y=a*47-564, so slot 12 goes back to y=0 and slot 13 sits at
            // y=47.
            for (int a = 0; a < ConstParam.CARD_MAX; a++)
            {//カード選択
                int x = 0;
                int y = 0;
                if (a >= 12)
                {
                    x = 938;
                    y = (a * 47) - 564;
                }
                else
                {
                    x += 890;
                    y = (a * 47) + y;
                }
                // The box is 44 by 37 with strict bounds, and the cursor Y is moved up 4 pixels
                // first, so for slot 13 a cursor at (950, 60) tests Y 56, which lies inside 47..84
                // and selects it.
                if (cur_po.X > x && cur_po.X < (x + 44) && cur_po.Y - 4 > y && cur_po.Y - 4 < y + 37)
                {
                    result.CursoledCard = a;
                    result.X_CurCard = x;
                    result.Y_CurCard = y;
                }
            }
            // Leaving here keeps a cursor over the card panel from also selecting a map point
            // lying beneath it.
            if (result.IsOn_CardList)
            {
                return;
            }
            // The first map pass looks at occupied slots of every point, whatever its owner. Slot
            // b is drawn at the point's X plus the scroll offset GV.GD.MoveData, minus
            // POINT_HOSEI, plus 32 per slot, as a 32 by 32 icon.
            for (int a = 0; a < ConstParam.POINTNUM; a++)
            {   //敵所属カードがいる場所も含めて捜査
                for (int b = 0; b < ConstParam.POINT_PONUM; b++)
                {
                    if (GAMEDATA.P_Data[a].Card[b].Type != ConstParam.UNIT_NO)
                    {
                        int ten_x = GAMEDATA.P_Data[a].X + GV.GD.MoveData.X - ConstParam.POINT_HOSEI + (b * 32);
                        int ten_y = GAMEDATA.P_Data[a].Y + GV.GD.MoveData.Y - ConstParam.POINT_HOSEI;
                        bool breakFlag = false;
                        // An exact hit on the icon records the slot in the IncludeEnemy fields and
                        // reuses X_CurCard and Y_CurCard for the icon's screen position.
                        if (ten_x < cur_po.X && cur_po.X < (ten_x + 32) && ten_y < cur_po.Y && cur_po.Y < (ten_y + 32))
                        {
                            result.Base_Po_IncludeEnemy = a;
                            result.Base_SubPo_IncludeEnemy = b;
                            result.X_CurCard = ten_x;
                            result.Y_CurCard = ten_y;
                            breakFlag = true;
                        }

                        // This wider test accepts the cursor up to 31 pixels left of and 32 pixels
                        // above the icon, and only a player-owned card whose IsTurnEnd is false
                        // becomes the source Base_Po and Base_SubPo.
                        if (ten_x < cur_po.X + 31 && cur_po.X < (ten_x + 32) && ten_y < cur_po.Y + 32 && cur_po.Y < (ten_y + 32))
                        {
                            if (GAMEDATA.P_Data[a].Syozoku == CL8G.PlayerSyozoku && !GAMEDATA.P_Data[a].Card[b].IsTurnEnd)
                            {
                                result.Base_Po = a;
                                result.Base_SubPo = b;
                            }
                            breakFlag = true;
                        }
                        // The break only leaves the slot loop of this point; the outer loop goes
                        // on, so a later point that also matches overwrites the fields set here.
                        if (breakFlag)
                        {
                            break;
                        }
                    }
                }
            }

            // The second pass checks every slot, empty or not, to find a target for placing,
            // moving or attacking.
            for (int a = 0; a < ConstParam.POINTNUM; a++)
            {   //ポイント選択カードがいる場所のみ捜査
                for (int b = 0; b < ConstParam.POINT_PONUM; b++)
                {//ターゲット対象探索
                    int ten_x = GAMEDATA.P_Data[a].X + GV.GD.MoveData.X - ConstParam.POINT_HOSEI + (b * 32);
                    int ten_y = GAMEDATA.P_Data[a].Y + GV.GD.MoveData.Y - ConstParam.POINT_HOSEI;
                    // The wider test's left margin is 31 pixels for slot 0 and 15 pixels for other
                    // slots. With ten_x 100 for slot 0 and 132 for slot 1, slot 0 matches cursor X
                    // 70..131 and slot 1 matches 118..163; in the shared range the later slot
                    // overwrites the earlier one.
                    int ApexSize = -16; //当たり判定用
                    if (b == 0)
                    {
                        ApexSize = 0;
                    }
                    if (ten_x - ApexSize < cur_po.X + 31 && cur_po.X < (ten_x + 32) && ten_y < cur_po.Y + 32 && cur_po.Y < (ten_y + 32))
                    {
                        // IsPlayer reflects the owner of the last point whose slot overlapped the
                        // cursor.
                        if (GAMEDATA.P_Data[a].Syozoku == CL8G.PlayerSyozoku) //プレイヤーのポイント
                        {
                            result.IsPlayer = true;
                            // On the player's own point only an empty slot becomes a target, since
                            // occupied slots are handled as sources in the first pass.
                            if (GAMEDATA.P_Data[a].Card[b].Type == ConstParam.UNIT_NO)
                            {
                                // Adjacency is measured from CL8G.CurSelectPoint1; when that is -1
                                // the helper returns false.
                                result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, a);
                                result.Tar_Po = a;
                                result.Tar_SubPo = b;
                            }
                        }
                        else
                        {
                            result.IsPlayer = false;
                            // On any other owner's point, including unowned ones, an occupied slot
                            // is targeted directly.
                            if (GAMEDATA.P_Data[a].Card[b].Type != ConstParam.UNIT_NO)
                            {
                                result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, a);
                                result.Tar_Po = a;
                                result.Tar_SubPo = b;
                            }
                            else
                            {//ユニットがいないポイントをクリックしていたらカードがいる番号のポイントを選択
                                // The cursor is over an empty slot on a point that is not the
                                // player's, so the whole point is checked for any card first.
                                bool IsOnUnit = false;
                                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                                {
                                    if (GAMEDATA.P_Data[a].Card[i].Type != ConstParam.UNIT_NO)
                                    {
                                        IsOnUnit = true;
                                    }
                                }
                                // A point with no cards at all is targeted on the slot under the
                                // cursor, and the return ends the whole scan so later points
                                // cannot override it.
                                if (!IsOnUnit)
                                {
                                    result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, a);
                                    result.Tar_Po = a;
                                    result.Tar_SubPo = b;
                                    return;
                                }
                                else
                                {
                                    // If the point holds cards, a card in another slot under the
                                    // same cursor box is preferred; when none is found the loop
                                    // continues instead of targeting the empty slot.
                                    int hantei = GetCurSelectSubPoint_ForBattleDetailCheck(cur_po, a, b);
                                    if (hantei != -1)
                                    {
                                        result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, a);
                                        result.Tar_Po = a;
                                        result.Tar_SubPo = hantei;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 渡されたポイントが、引数のポイントに隣接しているかどうかを返す
        /// </summary>
        /// <param name="base_po">基準（プレイヤー）のポイントナンバー</param>
        /// <param name="tar_po">チェックするポイントナンバー</param>
        /// <returns></returns>
        private static bool GetCurSelectSubPoint_IsRinsetu(int base_po, int tar_po)
        {
            // A base of -1 means no point is selected, so nothing counts as adjacent.
            if (base_po == -1)
            {
                return false;
            }
            // The neighbours of base_po are LINSETUPOINT_MAX consecutive columns of its DDT.POINT
            // entry starting at LINSETUPOINT_A_2; only base_po's list is checked, not tar_po's.
            for (int i = 0; i < ConstParam.LINSETUPOINT_MAX; i++)
            {
                if (MD.GetInt(DDT.POINT, base_po, (int)FLC_POINT.LINSETUPOINT_A_2 + i) == tar_po)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 渡されたポイントを基準に、隣接していて尚かつカードがいるポイントを抽出して返す
        /// </summary>
        /// <param name="cur_po"></param>
        /// <param name="po_num"></param>
        /// <param name="checked_subpo"></param>
        /// <returns></returns>
        private static int GetCurSelectSubPoint_ForBattleDetailCheck(Point cur_po, int po_num, int checked_subpo)
        {
            // Only the other slots of the same point are scanned, using the same cursor-box
            // overlap as the main pass without the 16-pixel margin; the first occupied match is
            // returned, or -1 if none.
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                if (i != checked_subpo)
                {
                    int ten_x = GAMEDATA.P_Data[po_num].X + GV.GD.MoveData.X - ConstParam.POINT_HOSEI + (i * 32);
                    int ten_y = GAMEDATA.P_Data[po_num].Y + GV.GD.MoveData.Y - ConstParam.POINT_HOSEI;
                    if (ten_x < cur_po.X + 31 && cur_po.X < (ten_x + 32) && ten_y < cur_po.Y + 32 && cur_po.Y < (ten_y + 32) && GAMEDATA.P_Data[po_num].Card[i].Type != ConstParam.UNIT_NO)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// 渡された情報から戦闘計算を行い、AttackResult型変数を設定します
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <param name="order"></param>
        /// <param name="rate_kansetu_bonus"></param>
        public static void BattleCalc(int seiryoku, CL8G.EnemyTurn.Order order, float rate_kansetu_bonus)
        {
            // The snapshot copies HP and Seni of every target slot into lists and takes the
            // attacking card and the target point's card array from GAMEDATA.P_Data.
            DS_BattleCalc calcdata = new DS_BattleCalc(order); //計算に使用する値を保存するクラス
            // This stays true only on the interrupt path that hits every slot, and it makes the
            // status reset at the end apply to every surviving target slot.
            bool addkakusanhantei = false; //ユニットが全て落とされた時に数値が加算されるかどうかを識別する変数
            // A rate of 0 is treated as 1, so a caller passing 0 gets unscaled damage instead of
            // none.
            if (rate_kansetu_bonus == 0)
            {
                rate_kansetu_bonus = 1;
            }
            // hantei picks the AttackResult constructor below: 0 passes 0 in the second argument
            // and 1 passes the attacker's Break value.
            int hantei = 0;
            // The attacker's Seni cost is its KOUDOU value, lowered by one under SOGEKI; with
            // KOUDOU 3 and SOGEKI, Base_Seni goes down by 2.
            calcdata.Base_Seni_Damage = MD.GetInt(DDT.UNIT, calcdata.Base_Card.Type, (int)UNIT_DATA.KOUDOU); //戦意
            if (calcdata.Base_Card.Status == CardInfo.UnitStatus.SOGEKI)
            {
                calcdata.Base_Seni_Damage--;
            }
            calcdata.Base_Seni -= calcdata.Base_Seni_Damage;
            bool Can_Rakujyo = false; //ポイントが落ちる可能性があるかどうか
            //攻撃ターゲットが持つユニットが攻撃しているユニット番号のタイプを持つかどうかを判定し、trueだったらユニット計算を行う
            if (calcdata.Tar_Card[order.ToPoint2].Type != ConstParam.UNIT_NO)
            {   //ユニットがある
                calcdata.IsUnitOn = true;
            }
            else //ユニットがないポイントの攻撃
            {
                // An empty target slot means the point can be taken, and the no-unit calculation
                // decides the attacker's damage and whether IsAreaChange is set.
                Can_Rakujyo = true;
                hantei = 1;
                calcdata.CalcBattleFunc_NoUnitArea();
            }
            if (calcdata.IsUnitOn)
            {
                bool Can_Rakujyo_Artifact = false;
                bool Can_Rakujyo_Heal = false;
                float heal_bonus;
                // This skill bonus is looked up only for the player's faction, when the attacker's
                // DDT.UNIT value at index 21 is 2 and Skill_UnitType_SkillGet[2] is not 0.
                if (seiryoku == CL8G.PlayerSyozoku)
                {
                    if (MD.GetInt(DDT.UNIT, calcdata.Base_Card.Type, 21) == 2)
                    {
                        if (GAMEDATA.Skill_UnitType_SkillGet[2] != 0)
                        {//プレイヤーの魔導師の回復能力向上
                            Can_Rakujyo_Heal = true;
                        }
                    }
                }
                // A DDT.UNIT value of 1 at index 20, or the ISSEN status, hits every slot at the
                // full rate; the return values are discarded, so this path never sets
                // Can_Rakujyo_Artifact.
                if (MD.GetInt(DDT.UNIT, calcdata.Base_Card.Type, 20) == 1 || calcdata.Base_Card.Status == CardInfo.UnitStatus.ISSEN)
                {   //割り込みユニットによる割り込み攻撃
                    addkakusanhantei = true;
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        calcdata.BattleCalc_CalcSupPointUnitBattle(i, order, seiryoku, rate_kansetu_bonus);
                    }
                }
                else if (Can_Rakujyo_Heal)
                {
                    heal_bonus = 0f;
                    // Skill levels 1, 2 and 3 give 0.2, 0.5 and 1.0; any other value shows a
                    // message box and leaves heal_bonus at 0.
                    switch (GAMEDATA.Skill_UnitType_SkillGet[2])
                    {
                        case 1:
                            heal_bonus = 0.2f;
                            break;

                        case 2:
                            heal_bonus = 0.5f;
                            break;

                        case 3:
                            heal_bonus = 1.0f;
                            break;

                        default:
                            MessageBox.Show("魔術攻撃のボーナス量が異常です：BattleCalc()");
                            break;
                    }

                    // Only slots 0 and 1 are hit: the targeted slot at rate 1 and the other at
                    // heal_bonus, so with ToPoint2 1 and skill level 2 slot 0 gets 0.5 and slot 1
                    // gets 1.0; rate_kansetu_bonus is not applied on this path.
                    if (order.ToPoint2 == 0)
                    {
                        calcdata.BattleCalc_CalcSupPointUnitBattle(0, order, seiryoku, 1f);
                        calcdata.BattleCalc_CalcSupPointUnitBattle(1, order, seiryoku, heal_bonus);
                    }
                    else
                    {
                        calcdata.BattleCalc_CalcSupPointUnitBattle(0, order, seiryoku, heal_bonus);
                        calcdata.BattleCalc_CalcSupPointUnitBattle(1, order, seiryoku, 1);
                    }
                }
                else
                {
                    // The usual path fights only the targeted slot, and its return value tells
                    // whether that slot has been cleared while the point's other slots are empty.
                    Can_Rakujyo_Artifact = calcdata.BattleCalc_CalcSupPointUnitBattle(order.ToPoint2, order, seiryoku, rate_kansetu_bonus);
                }
                if (Can_Rakujyo_Artifact)
                {
                    // A cleared point is only taken when the attacker's DDT.UNIT value at index 14
                    // is 6 or more; otherwise the defender is beaten but the point keeps its
                    // owner.
                    if (MD.GetInt(DDT.UNIT, calcdata.Base_Card.Type, 14) >= 6)
                    {//単体攻撃型のみチェック
                        Can_Rakujyo = true;
                        hantei = 1;
                        calcdata.IsAreaChange = true;
                    }
                }
            }
            // Can_Add_SubPo stays -1 unless the target belongs to the player and can fall, in
            // which case it carries the target's point number into the result.
            int Can_Add_SubPo = -1;
            if (calcdata.Tar_Po.Syozoku == CL8G.PlayerSyozoku)
            {
                if (Can_Rakujyo)
                {
                    Can_Add_SubPo = calcdata.Tar_Po.PointNum;
                }
            }
            // The previous result is ended before being replaced, so only one AttackResult is live
            // at a time.
            if (CL8G.E_Data.B_Result != null)
            {
                CL8G.E_Data.B_Result.End();
            }
            // The arguments are the point's defence, the break value, the per-slot battle flags,
            // HP, Seni and damage of target and attacker, -1, the area-change flag and
            // Can_Add_SubPo.
            if (hantei == 0) //属性ブレイク判定
            {
                CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(calcdata.Diffence, 0, calcdata.Tar_IsBattle, calcdata.Tar_HP, calcdata.Base_HP, calcdata.Tar_Seni, calcdata.Base_Seni, calcdata.Tar_Damage, calcdata.Base_Damage, -1, calcdata.IsAreaChange, Can_Add_SubPo);
            }
            else
            {
                CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(calcdata.Diffence, calcdata.Base_Card.Break, calcdata.Tar_IsBattle, calcdata.Tar_HP, calcdata.Base_HP, calcdata.Tar_Seni, calcdata.Base_Seni, calcdata.Tar_Damage, calcdata.Base_Damage, -1, calcdata.IsAreaChange, Can_Add_SubPo);
            }
            //ターン終了状態異常判定
            if (calcdata.Base_Card.Status != CardInfo.UnitStatus.KONRAN && calcdata.Base_Card.Status != CardInfo.UnitStatus.SYUNSOKU && calcdata.Base_Card.Status != CardInfo.UnitStatus.KISSYUU)
            {
                calcdata.Base_Card.Status = CardInfo.UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(order.BasePoint1, order.BasePoint2);
            }
            // Slots whose snapshot HP is 0 are reset, which covers both destroyed cards and empty
            // slots; other slots keep KONRAN, SOGEKI, KYOUKOU and ISSEN, and lose any other status
            // only if they were the target or the interrupt path hit them.
            for (int a = 0; a < ConstParam.POINT_PONUM; a++)
            {
                if (calcdata.Tar_HP[a] == 0)
                {
                    calcdata.Tar_Card[a].Status = CardInfo.UnitStatus.NORMAL;
                    CL7G.MojiController.DeleteMoji(order.ToPoint1, a);
                }
                else if (calcdata.Tar_Card[a].Status != CardInfo.UnitStatus.KONRAN && calcdata.Tar_Card[a].Status != CardInfo.UnitStatus.SOGEKI && calcdata.Tar_Card[a].Status != CardInfo.UnitStatus.KYOUKOU && calcdata.Tar_Card[a].Status != CardInfo.UnitStatus.ISSEN)
                {
                    if (a == order.ToPoint2 || addkakusanhantei)
                    {
                        calcdata.Tar_Card[a].Status = CardInfo.UnitStatus.NORMAL;
                        CL7G.MojiController.DeleteMoji(order.ToPoint1, order.ToPoint2);
                    }
                }
            }
        }
        /// <summary>
        /// 渡された値から移動可能エリアのリストを返す
        /// </summary>
        /// <param name="m_mode"></param>
        /// <param name="base_po"></param>
        /// <param name="base_subpo"></param>
        /// <returns></returns>
        public static List<bool> GetEnableMoveArea(MAINMODE m_mode, int base_po, int base_subpo)
        {
            // The SYUBETSU-3 restriction applies only outside MAINMODE.GAMESTART, and a unit for
            // which IsAbleAttack returns true is exempt from it.
            bool slip_check = false;
            if (m_mode != MAINMODE.GAMESTART)
            {//ゲーム開始前はチェックしない
                slip_check = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[base_po].Card[base_subpo].Type, (int)UNIT_DATA.SYUBETSU) == 3;  //空中ユニットのタイプかどうか
                if (GAMEDATA.P_Data[base_po].Card[base_subpo].IsAbleAttack(CL8G.PlayerSyozoku))
                {  //攻撃が可能の場合、スリップ判定をしない
                    slip_check = false;
                }
            }
            // The flat list holds POINTNUM*POINT_PONUM flags ordered slot-major: slot i of point p
            // sits at p + i*POINTNUM, so slot 1 of point 5 is at 5 + POINTNUM.
            List<bool> Can_Move = new List<bool>();

            //移動可能リストに引数のポイント番号が含まれるかどうか
            for (int a = 0; a < ConstParam.POINTNUM; a++)
            {
                for (int b = 0; b < ConstParam.POINT_PONUM; b++)
                {
                    Can_Move.Add(false);
                }
            }

            // Only neighbours of base_po can be marked; -1 entries are skipped and base_po itself
            // is never marked.
            for (int a = 0; a < ConstParam.LINSETUPOINT_MAX; a++)
            {
                int num = MD.GetInt(DDT.POINT, base_po, (int)FLC_POINT.LINSETUPOINT_A_2 + a);
                if (num != -1)
                {
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        // On the player's own neighbouring points only empty slots can be entered.
                        if (GAMEDATA.P_Data[num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            if (GAMEDATA.P_Data[num].Card[i].Type == ConstParam.UNIT_NO)
                            {
                                Can_Move[num + (i * ConstParam.POINTNUM)] = true;
                            }
                        }
                        else
                        {
                            // Other owners' points, including unowned ones, are only considered
                            // when a source slot is given; with base_subpo -1 they all stay false.
                            if (base_subpo != -1)
                            {
                                // A KISSYUU unit may only go to occupied slots of a foreign
                                // neighbour, and the alliance and SYUBETSU-3 checks do not apply
                                // to it.
                                if (GAMEDATA.P_Data[base_po].Card[base_subpo].Status == CardInfo.UnitStatus.KISSYUU)
                                {//直接攻撃ユニットで、敵のユニットがいるポイント
                                    if (GAMEDATA.P_Data[num].Card[i].Type != ConstParam.UNIT_NO)
                                    {
                                        Can_Move[num + (i * ConstParam.POINTNUM)] = true;
                                    }
                                }
                                else
                                {
                                    // Any other unit may enter every slot, empty or occupied, of a
                                    // neighbour unless its owner is in DoumeiSeiryokuList or the
                                    // SYUBETSU-3 restriction is active.
                                    bool IsDoumei = false;
                                    for (int b = 0; b < CL8G.E_Data.DoumeiSeiryokuList.Count; b++)
                                    {
                                        if (CL8G.E_Data.DoumeiSeiryokuList[b] == GAMEDATA.P_Data[num].Syozoku)
                                        {
                                            IsDoumei = true;
                                        }
                                    }
                                    if (!IsDoumei && !slip_check)
                                    {//同盟勢力のポイントには行かない
                                        Can_Move[num + (i * ConstParam.POINTNUM)] = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return Can_Move;
        }
        /// <summary>
        /// プレイヤーと同盟可能の勢力リストを作成する
        /// </summary>
        public static void CalcDoumeiForPlayer()
        {
            // The list is rebuilt from scratch each call from the player's current points, so it
            // reflects ownership at the moment of the call.
            CL8G.E_Data.DoumeiSeiryokuList.Clear();
            for (int a = 0; a < GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count; a++)
            {
                int po_num = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum[a];
                bool IsOnDiplomat = false;
                for (int b = 0; b < ConstParam.POINT_PONUM; b++)
                {
                    // A SYUBETSU value of 4 on any slot of a player point lets every hostile
                    // neighbouring faction join the list.
                    if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[b].Type, (int)UNIT_DATA.SYUBETSU) == 4)
                    {   //外交担当ユニット
                        IsOnDiplomat = true;
                    }
                }
                if (IsOnDiplomat)
                {
                    for (int b = 0; b < ConstParam.LINSETUPOINT_MAX; b++)
                    {
                        int num = MD.GetInt(DDT.POINT, po_num, (int)FLC_POINT.LINSETUPOINT_A_2 + b);
                        if (num != -1)
                        {//隣接する敵対勢力である
                            // This rule skips the player's own points and unowned points, and the
                            // inner scan keeps each faction in the list only once.
                            if (GAMEDATA.P_Data[num].Syozoku != CL8G.PlayerSyozoku && GAMEDATA.P_Data[num].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                            {
                                bool IsAdd = true;
                                for (int j = 0; j < CL8G.E_Data.DoumeiSeiryokuList.Count; j++)
                                {
                                    if (CL8G.E_Data.DoumeiSeiryokuList[j] == GAMEDATA.P_Data[num].Syozoku)
                                    {
                                        IsAdd = false;
                                        break;
                                    }
                                }
                                if (IsAdd)
                                {
                                    CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[num].Syozoku);
                                }
                            }
                        }
                    }
                }
                // The second rule runs for every player point: a foreign neighbouring point that
                // itself holds a SYUBETSU-4 unit adds its owner, and here unowned points are not
                // excluded.
                for (int b = 0; b < ConstParam.LINSETUPOINT_MAX; b++)
                {   //外交ユニット所属で隣接する勢力のチェック
                    int num = MD.GetInt(DDT.POINT, po_num, (int)FLC_POINT.LINSETUPOINT_A_2 + b);
                    if (num != -1)
                    {
                        bool IsAdd = true;
                        if (GAMEDATA.P_Data[num].Syozoku != CL8G.PlayerSyozoku)
                        {
                            // IsOnDiplomat is reused here and now describes the neighbouring point
                            // rather than the player's point.
                            IsOnDiplomat = false;
                            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                            {
                                if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[num].Card[i].Type, (int)UNIT_DATA.SYUBETSU) == 4)
                                {
                                    IsOnDiplomat = true;
                                }
                            }
                            if (IsOnDiplomat)
                            {
                                for (int j = 0; j < CL8G.E_Data.DoumeiSeiryokuList.Count; j++)
                                {
                                    if (CL8G.E_Data.DoumeiSeiryokuList[j] == GAMEDATA.P_Data[num].Syozoku)
                                    {
                                        IsAdd = false;
                                        break;
                                    }
                                }
                                if (IsAdd)
                                {
                                    CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[num].Syozoku);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ゲームクリア判定
        /// 戻り値がプレイヤーの属性と同じだったら勝利条件成立
        /// 戻り値が-1だったら結果に関わらず続行
        /// 戻り値が-2だったら残りターン数切れで敗北
        /// 戻り値が-3だったら所持ポイント数０で敗北
        /// </summary>
        /// <returns></returns>
        public static int CalcGameClear()
        {
            // The checks run in order: 25 or more points wins even on the last turn, and the turn
            // limit is tested before zero points, so a player with no points at the limit gets -2
            // rather than -3.
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count >= 25)
            {
                return CL8G.PlayerSyozoku;
            }
            if (GAMEDATA.Turn >= ConstParam.TURN_RIMIT)
            {
                return -2;
            }
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count == 0)
            {
                return -3;
            }
            return -1;
        }
        /// <summary>
        /// 必要な数値を結果用変数に保存し、戦闘を行った結果エフェクトを表示させる。
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <param name="ordernum"></param>
        /// <param name="base_po"></param>
        /// <param name="base_subpo"></param>
        /// <param name="to_po"></param>
        /// <param name="to_subpo"></param>
        /// <param name="iswait"></param>
        /// <param name="isbonus_attack"></param>
        public static void BattleResultSet(int seiryoku, int ordernum, PointData base_po, int base_subpo, PointData to_po,
            int to_subpo, bool iswait, bool isbonus_attack)
        {
            // This method reads CL8G.E_Data.B_Result, so BattleCalc must have filled it for this
            // same attack before the call.
            base_po.IsAttackArea = true; //ポイント画像の変更（紋章を１枚増やす）
            base_po.WaitTimer_ForAttackWaku = 0.75f;  //ポイント画像の変更（座標の補正）
            // iswait also decides, further down, whether damage effects are shown or the
            // attack-frame timers are cleared at once.
            if (iswait)
            {
                to_po.IsNeedAreaClearSound = true;
            }
            else
            {
                to_po.IsNeedAreaClearSound = false;
            }

            // A bonus attack costs no Seni. Otherwise the KOUDOU cost is taken here, and the card
            // ends its turn if what remains cannot pay for another action: Seni 5 and KOUDOU 3
            // leave 2, which is under 3, so IsTurnEnd is set.
            if (!isbonus_attack)
            {
                base_po.Card[base_subpo].Seni -= MD.GetInt(DDT.UNIT, base_po.Card[base_subpo].Type, (int)UNIT_DATA.KOUDOU); //戦闘終了後の計算を行う
            }
            if (base_po.Card[base_subpo].Seni < MD.GetInt(DDT.UNIT, base_po.Card[base_subpo].Type, (int)UNIT_DATA.KOUDOU))
            {
                base_po.Card[base_subpo].IsTurnEnd = true;
            }
            // The cost-based IsTurnEnd decision is made first, and then Seni is overwritten with
            // the battle result's value, so the stored Seni comes from BattleCalc and not from the
            // subtraction above.
            if (!isbonus_attack)
            {
                base_po.Card[base_subpo].Seni = CL8G.E_Data.B_Result.BaseArea_CardSeni;
            }
            base_po.Card[base_subpo].HP = CL8G.E_Data.B_Result.BaseArea_CardHP;
            base_po.Card[base_subpo].LevelCheckAndReset(seiryoku);
            // A destroyed attacker hands its slot back to its source card: CurNumUnitSetted drops
            // by one and the card's level is set again, except for type 27 or a BaseCardListNum of
            // -5.
            if (base_po.Card[base_subpo].Type != ConstParam.UNIT_NO && base_po.Card[base_subpo].HP == 0)
            {
                if (base_po.Card[base_subpo].Type != 27 && base_po.Card[base_subpo].BaseCardListNum != -5)
                {
                    GAMEDATA.S_Data[seiryoku].C_Data[base_po.Card[base_subpo].BaseCardListNum].CurNumUnitSetted -= 1;
                    GAMEDATA.S_Data[seiryoku].C_Data[base_po.Card[base_subpo].BaseCardListNum].LevelSet(1, false, false, CL8Func.IsPlayer(seiryoku));
                }
                // The slot is emptied and its status and label cleared, so no status label remains
                // on an empty slot.
                base_po.Card[base_subpo].ToNoUnit();
                base_po.Card[base_subpo].Status = CardInfo.UnitStatus.NORMAL; //状態異常を通常にしておく
                CL7G.MojiController.DeleteMoji(base_po.PointNum, base_subpo);
            }

            // Only slots marked in TarIsBattle are updated; LevelCheckAndReset runs after HP is
            // set and before Seni is set.
            for (int a = 0; a < ConstParam.POINT_PONUM; a++)
            {
                if (CL8G.E_Data.B_Result.TarIsBattle[a])
                {
                    to_po.Card[a].HP = CL8G.E_Data.B_Result.ToArea_CardHP[a];
                    to_po.Card[a].LevelCheckAndReset(to_po.Syozoku);
                    to_po.Card[a].Seni = CL8G.E_Data.B_Result.ToArea_CardSeni[a];
                    if (to_po.Card[a].Type != ConstParam.UNIT_NO && to_po.Card[a].HP == 0)
                    {
                        // For defenders the guard is BaseCardListNum >= 0, so any negative value
                        // skips the card bookkeeping.
                        if (to_po.Card[a].Type != 27 && to_po.Card[a].BaseCardListNum >= 0)  //製造所はHPが０でもなぜか戻る必要が無い
                        {
                            GAMEDATA.S_Data[to_po.Syozoku].C_Data[to_po.Card[a].BaseCardListNum].CurNumUnitSetted -= 1;
                            GAMEDATA.S_Data[to_po.Syozoku].C_Data[to_po.Card[a].BaseCardListNum].LevelSet(1, false, false, CL8Func.IsPlayer(to_po.Syozoku));
                        }
                        to_po.Card[a].ToNoUnit();
                        to_po.Card[a].Status = CardInfo.UnitStatus.NORMAL; //状態異常を通常にしておく
                        CL7G.MojiController.DeleteMoji(to_po.PointNum, a);
                    }
                }
            }
            // IsAreaChange means the attacker takes the point, and ownership, lists and the moved
            // card are updated below.
            if (CL8G.E_Data.B_Result.IsAreaChange)
            {
                // The count is read before the Remove below, so a value of 1 means this capture
                // takes the defender's last point; only the player's captures of non-unowned
                // factions are recorded.
                if (seiryoku == CL8G.PlayerSyozoku && GAMEDATA.S_Data[to_po.Syozoku].PointNum.Count == 1 && to_po.Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                {
                    CL8G.SeiryokuGekiha.Add(to_po.Syozoku);
                    CL8G.SeiryokuGekiha_PlayNum.Add(GAMEDATA.AllGame_NumPlay);
                    CL7G.SGet_Interface.SetSkillGetMessage(true, to_po.Syozoku);
                    CL7M.SkillGetSound.Play();
                }
                // The DDT.POINT value at index 23 is recorded once for the player, with
                // ClearMatiNum and ClearMatiNum_PlayNum growing in step; -1 means the point has
                // none.
                int add_mati = MD.GetInt(DDT.POINT, to_po.PointNum, 23);
                bool can_add = true;
                if (seiryoku == CL8G.PlayerSyozoku && add_mati != -1)
                {
                    for (int i = 0; i < CL8G.ClearMatiNum.Count; i++)
                    {
                        if (CL8G.ClearMatiNum[i] == add_mati)
                        {
                            can_add = false;
                            break;
                        }
                    }
                    if (can_add)
                    {
                        CL8G.ClearMatiNum.Add(add_mati);
                        CL8G.ClearMatiNum_PlayNum.Add(GAMEDATA.AllGame_NumPlay);
                        CL7G.SGet_Interface.SetSkillGetMessage(false, add_mati);
                        CL7M.SkillGetSound.Play();
                    }
                }

                // The old owner is read from to_po.Syozoku before it is overwritten, so these
                // three steps keep PointNum and Syozoku in agreement only in this order.
                GAMEDATA.S_Data[to_po.Syozoku].PointNum.Remove(to_po.PointNum);
                GAMEDATA.S_Data[seiryoku].PointNum.Add(to_po.PointNum);
                to_po.Syozoku = seiryoku;
                // The attacking card moves into the target slot under its new owner, and both
                // slots get a 0.75 timer for the value display.
                to_po.Card[to_subpo].SetData(base_po.Card[base_subpo], false, to_po.Syozoku);
                to_po.WaitTimer_SubPo = to_subpo;
                to_po.WaitTimer[to_subpo] = 0.75f; //数値の変更（座標の補正）

                to_po.BeforeCardType = ConstParam.UNIT_NO;
                to_po.BeforeSeni = 0;

                base_po.WaitTimer_SubPo = base_subpo;
                base_po.WaitTimer[base_subpo] = 0.75f; //数値の変更（座標の補正）
                // The base point keeps the moved card's HP, Seni and type in its Before fields
                // before its own slot is emptied.
                base_po.BeforeHP = to_po.Card[to_subpo].HP;
                base_po.BeforeSeni = to_po.Card[to_subpo].Seni;
                base_po.BeforeCardType = to_po.Card[to_subpo].Type;
                base_po.Card[base_subpo].ToNoUnit();

            }
            // Without waiting, both attack-frame timers are zeroed so no delayed frame is drawn;
            // with waiting, damage numbers are queued for the attacker and for every fought target
            // slot.
            if (!iswait)
            {
                base_po.WaitTimer_ForAttackWaku = 0f;
                to_po.WaitTimer_ForAttackWaku = 0f;
            }
            else
            {
                for (int a = 0; a < ConstParam.POINT_PONUM; a++)
                {
                    base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage);
                }
                for (int a = 0; a < ConstParam.POINT_PONUM; a++)
                {
                    if (CL8G.E_Data.B_Result.TarIsBattle[a])
                    {
                        to_po.Effect[a].SetData(-1, CL8G.E_Data.B_Result.ToArea_CardDamage[a]);
                        // The extra attack effect is only shown on target slots when the attacker
                        // is not the player's faction.
                        if (seiryoku != CL8G.PlayerSyozoku)
                        {
                            to_po.Effect[a].SetAttackEffect();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 基準ポイントのユニットを目標ポイントに移動させる
        /// </summary>
        /// <param name="from_ponum"></param>
        /// <param name="from_sub"></param>
        /// <param name="to_ponum"></param>
        /// <param name="to_sub"></param>
        public static void MoveSet(int from_ponum, int from_sub, int to_ponum, int to_sub)
        {
            // The copy keeps the source point's owner, even if the destination point belongs to
            // someone else; the destination point's Syozoku is not changed here.
            GAMEDATA.P_Data[to_ponum].Card[to_sub].SetData(GAMEDATA.P_Data[from_ponum].Card[from_sub], false, GAMEDATA.P_Data[from_ponum].Syozoku);
            // Moving costs the TENKAIMP value, and the card ends its turn when the rest is below
            // that cost: Seni 6 with cost 2 leaves 4 and can act again, while Seni 3 leaves 1 and
            // ends.
            GAMEDATA.P_Data[to_ponum].Card[to_sub].Seni -= MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[to_ponum].Card[to_sub].Type, (int)DATA_UNIT.TENKAIMP);
            if (GAMEDATA.P_Data[to_ponum].Card[to_sub].Seni < MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[to_ponum].Card[to_sub].Type, (int)DATA_UNIT.TENKAIMP))
            {
                GAMEDATA.P_Data[to_ponum].Card[to_sub].IsTurnEnd = true;
            }
            // The source is cleared last, after the copy has read from it.
            GAMEDATA.P_Data[from_ponum].Card[from_sub].ToNoUnit();
        }
        /// <summary>
        /// 引数の番号の勢力が持つカードの時間値を加算する
        /// </summary>
        /// <param name="s_num"></param>
        public static void CalcSyuunyuu(int s_num)
        {
            // On GameLevel 0 every faction other than the player gains only 70 percent; the player
            // always uses rate 1.
            float rate = 1f;
            if (CL8G.GameLevel == 0 && s_num != CL8G.PlayerSyozoku)
            {
                rate = 0.7f;
            }

            CardInfo[] calc_card = GAMEDATA.S_Data[s_num].C_Data;
            for (int i = 0; i < calc_card.Length; i++)
            {
                // Cards whose UnitLevel_CardList is 0 gain nothing this turn.
                if (calc_card[i].UnitLevel_CardList != 0)
                {
                    // The branches are checked in order, and the first match decides the gain:
                    // SYUBETSU 4 first, then the DDT.UNIT value at index 19, then SYUBETSU 0, then
                    // type 3, then all others.
                    int naisei_type = MD.GetInt(DDT.UNIT, calc_card[i].Type, 19);
                    if (MD.GetInt(DDT.UNIT, calc_card[i].Type, (int)UNIT_DATA.SYUBETSU) == 4)
                    {//外交ユニット
                        // The cast truncates after scaling, so on GameLevel 0 an enemy card gains
                        // (int)(4*0.7) = 2 and a value-1 card (int)(30*0.7) = 21.
                        calc_card[i].Time += (int)(4 * rate);
                    }
                    else if (naisei_type == 1)
                    {
                        calc_card[i].Time += (int)(30 * rate);
                    }
                    else if (naisei_type == 2 || naisei_type == 3)
                    {
                        calc_card[i].Time += (int)(20 * rate);
                    }
                    else if (MD.GetInt(DDT.UNIT, calc_card[i].Type, (int)UNIT_DATA.SYUBETSU) == 0)
                    {//陸
                        // Hosei is added before scaling: Hosei 2 at rate 0.7 gives (int)(17*0.7) =
                        // 11. The player's skill bonus adds 7.5 per level and is truncated
                        // separately.
                        calc_card[i].Time += (int)((15 + calc_card[i].Hosei) * rate);
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[0] != 0)
                        {
                            calc_card[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[0]);
                        }
                    }
                    else if (calc_card[i].Type == 3)
                    {//騎兵
                        // Type 3 gets 18 plus Hosei and uses the second skill bonus slot, as does
                        // the general case below.
                        calc_card[i].Time += (int)((18 + calc_card[i].Hosei) * rate);
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[1] != 0)
                        {
                            calc_card[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[1]);
                        }
                    }
                    else
                    {
                        calc_card[i].Time += (int)((12 + calc_card[i].Hosei) * rate);
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[1] != 0)
                        {
                            calc_card[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[1]);
                        }
                    }
                    // Time is capped at ConstParam.CARDTIME_MAX after all gains; there is no lower
                    // bound.
                    if (calc_card[i].Time > ConstParam.CARDTIME_MAX)
                    {
                        calc_card[i].Time = ConstParam.CARDTIME_MAX;
                    }
                }
            }
        }

        /// <summary>
        /// ターン終了時のユニット戦意・時間計算
        /// </summary>
        /// <param name="s_num"></param>
        public static void SetUnitSeniAtTurnEnd(int s_num)
        {
            SeiryokuData syozoku_seiryoku = GAMEDATA.S_Data[s_num];
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                if (GAMEDATA.P_Data[i].Syozoku == s_num)
                {
                    // Each slot holding a unit whose DDT.UNIT value at index 19 is 1 or 3 acts on
                    // its partner slot: slot 1 when j is 0, slot 0 otherwise.
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        int naisei_type = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[i].Card[j].Type, 19);
                        if (naisei_type == 1 || naisei_type == 3)
                        {
                            int base_sub_num = 0;
                            if (j == 0)
                            {
                                base_sub_num = 1;
                            }
                            // The effect needs an occupied partner slot; an empty partner is
                            // skipped.
                            if (GAMEDATA.P_Data[i].Card[base_sub_num].Type != ConstParam.UNIT_NO)
                            {
                                switch (naisei_type)
                                {
                                    case 1:
                                        // Value 1 adds 2 Seni to the partner, capped at Seni_Max,
                                        // and for the player marks the effect on both slots.
                                        GAMEDATA.P_Data[i].Card[base_sub_num].Seni += 2;
                                        if (GAMEDATA.P_Data[i].Card[base_sub_num].Seni >= GAMEDATA.P_Data[i].Card[base_sub_num].Seni_Max)
                                        {
                                            GAMEDATA.P_Data[i].Card[base_sub_num].Seni = GAMEDATA.P_Data[i].Card[base_sub_num].Seni_Max;
                                        }
                                        if (s_num == CL8G.PlayerSyozoku)
                                        {
                                            GAMEDATA.P_Data[i].Effect[base_sub_num].SetNaiseiKoukaData(0);
                                            GAMEDATA.P_Data[i].Effect[j].IsNaiseiKoukaBase = true;
                                        }
                                        break;

                                    case 5:
                                        GAMEDATA.P_Data[i].Card[base_sub_num].Seni += 1;
                                        if (GAMEDATA.P_Data[i].Card[base_sub_num].Seni >= GAMEDATA.P_Data[i].Card[base_sub_num].Seni_Max)
                                        {
                                            GAMEDATA.P_Data[i].Card[base_sub_num].Seni = GAMEDATA.P_Data[i].Card[base_sub_num].Seni_Max;
                                        }
                                        if (s_num == CL8G.PlayerSyozoku)
                                        {
                                            GAMEDATA.P_Data[i].Effect[base_sub_num].SetNaiseiKoukaData(0);
                                            GAMEDATA.P_Data[i].Effect[j].IsNaiseiKoukaBase = true;
                                        }
                                        break;

                                    case 3:
                                        // Value 3 adds 10 Time to the partner's source card in the
                                        // faction's card list, capped at CARDTIME_MAX.
                                        int card_num = GAMEDATA.P_Data[i].Card[base_sub_num].BaseCardListNum;
                                        GAMEDATA.S_Data[s_num].C_Data[card_num].Time += 10;
                                        if (GAMEDATA.S_Data[s_num].C_Data[card_num].Time > ConstParam.CARDTIME_MAX)
                                        {
                                            GAMEDATA.S_Data[s_num].C_Data[card_num].Time = ConstParam.CARDTIME_MAX;
                                        }
                                        break;

                                    default:
                                        MessageBox.Show("判定エラーです:SetUnitSeniAtTurnEnd():" + naisei_type);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 内政実施後ユニット処理
        /// </summary>
        /// <param name="s_num"></param>
        /// <param name="po_num"></param>
        /// <param name="sub_num"></param>
        public static void NaiseiUnitCalc(int s_num, int po_num, int sub_num, float get_estimage_gijyutuget)
        {
            float gijyutu_up = 0;
            // The partner is slot 1 when sub_num is 0 and slot 0 otherwise, the same pairing used
            // at turn end.
            int base_sub_num = 0;
            if (sub_num == 0)
            {
                base_sub_num = 1;
            }
            PointData calc_po = GAMEDATA.P_Data[po_num];
            if (calc_po.Card[sub_num].Type != ConstParam.UNIT_NO)
            {
                // rate grows with the placed level: level 1 gives 0.75+0.35 = 1.1 and level 2
                // gives 1.45. Only the value-5 branch uses it.
                float rate = (1f) * (0.75f + (0.35f * calc_po.Card[sub_num].UnitLevel_Setted));
                switch (MD.GetInt(DDT.UNIT, calc_po.Card[sub_num].Type, 19))
                {
                    case 2: //知識者
                        // Gijyutu_ForCalc is set to 1, not added, so several calls in one turn
                        // still leave 1; NaiseiResultSet reads it and sets it back to 0.
                        gijyutu_up = 1;
                        if (gijyutu_up < 1)
                        {
                            gijyutu_up = 1;
                        }
                        GAMEDATA.P_Data[po_num].Gijyutu_ForCalc = gijyutu_up;
                        // The partner's Seni bonus only applies when its SYUBETSU is 0, 1 or 2.
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 0
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 1
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 2)
                        {//陸・水・空属性だったら戦意変更
                            GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni += 2;
                            if (GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni > GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni_Max)
                            {
                                GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni = GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni_Max;
                            }
                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[base_sub_num].SetNaiseiKoukaData(0);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;
                    case 5: //開拓者
                        // The gain is truncated after scaling: at level 2 the point's
                        // Hatten_ForExpCalc rises by (int)(8*1.45) = 11.
                        GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(8 * rate);
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 0
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 1
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 2)
                        {//陸・水・空属性だったら戦意変更
                            GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni += 1;
                            if (GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni > GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni_Max)
                            {
                                GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni = GAMEDATA.P_Data[po_num].Card[base_sub_num].Seni_Max;
                            }
                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[base_sub_num].SetNaiseiKoukaData(0);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;
                    case 3:
                        // Value 3 adds 16 Time to the partner's source card, and value 4 below
                        // adds 6; both need a SYUBETSU of 0, 1 or 2 and a BaseCardListNum of at
                        // least 0.
                        int get_hosei = 16;
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 0
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 1
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 2)
                        {//陸・水・空属性だったら時間変更
                            if (GAMEDATA.P_Data[po_num].Card[base_sub_num].BaseCardListNum >= 0)
                            {
                                CardInfo change_card = GAMEDATA.S_Data[s_num].C_Data[GAMEDATA.P_Data[po_num].Card[base_sub_num].BaseCardListNum];
                                change_card.Time += get_hosei;
                                // The same CARDTIME_MAX cap as the turn-start gain keeps Time in
                                // range after this bonus.
                                if (change_card.Time > ConstParam.CARDTIME_MAX)
                                {
                                    change_card.Time = ConstParam.CARDTIME_MAX;
                                }
                                if (s_num == CL8G.PlayerSyozoku)
                                {
                                    GAMEDATA.P_Data[po_num].Effect[base_sub_num].SetNaiseiKoukaData(1);
                                    GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                                }
                            }
                        }
                        break;
                    case 4:
                        int get_hosei2 = 6;
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 0
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 1
                            || MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[base_sub_num].Type, (int)UNIT_DATA.SYUBETSU) == 2)
                        {//陸・水・空属性だったら時間変更
                            if (GAMEDATA.P_Data[po_num].Card[base_sub_num].BaseCardListNum >= 0)
                            {
                                CardInfo change_card = GAMEDATA.S_Data[s_num].C_Data[GAMEDATA.P_Data[po_num].Card[base_sub_num].BaseCardListNum];
                                change_card.Time += get_hosei2;
                                if (change_card.Time > ConstParam.CARDTIME_MAX)
                                {
                                    change_card.Time = ConstParam.CARDTIME_MAX;
                                }
                                if (s_num == CL8G.PlayerSyozoku)
                                {
                                    GAMEDATA.P_Data[po_num].Effect[base_sub_num].SetNaiseiKoukaData(1);
                                    GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 渡されたポイントの防御値と内政計算値から、勢力の技術力を加算する
        /// </summary>
        /// <param name="s_num"></param>
        public static void NaiseiResultSet(int s_num, int po_num)
        {
            // Enemy gains are scaled to 1.5 on GameLevel 2 and 0.5 on GameLevel 0; the player uses
            // Skill_Get_Gijyutu_Rate when it is not 0, otherwise 1.
            float rate = 1f;
            if (CL8G.GameLevel == 2 && s_num != CL8G.PlayerSyozoku)
            {
                rate = 1.5f;
            }
            else if (CL8G.GameLevel == 0 && s_num != CL8G.PlayerSyozoku)
            {
                rate = 0.5f;
            }
            if (s_num == CL8G.PlayerSyozoku)
            {
                if (GAMEDATA.Skill_Get_Gijyutu_Rate != 0)
                {
                    rate = GAMEDATA.Skill_Get_Gijyutu_Rate;
                }
            }
            PointData calc_po = GAMEDATA.P_Data[po_num];
            if (s_num == CL8G.PlayerSyozoku)
            {
                // The player's running GijyutuUp_Point only counts the defence part and leaves out
                // the Gijyutu_ForCalc bonus below.
                CL8G.E_Data.GijyutuUp_Point += ((0.3f * calc_po.Diffence) + 0.5f) * rate;
            }
            // The gain is (0.3*Diffence + 0.5)*rate plus Gijyutu_ForCalc*rate: Diffence 5, rate 1
            // and a bonus of 1 give 2.0 + 1 = 3.0.
            GAMEDATA.S_Data[s_num].Gijyutu += ((0.3f * calc_po.Diffence) + 0.5f) * rate;
            GAMEDATA.S_Data[s_num].Gijyutu += calc_po.Gijyutu_ForCalc * rate;
            // Clearing the bonus makes each bonus from NaiseiUnitCalc count only once.
            calc_po.Gijyutu_ForCalc = 0f;
            // Gijyutu is capped at 999 from above only.
            if (GAMEDATA.S_Data[s_num].Gijyutu > 999)
            {
                GAMEDATA.S_Data[s_num].Gijyutu = 999f;
            }
        }
        /// <summary>
        /// 工業の発展を渡して計算し、実際の技術力成長値を返す。
        /// </summary>
        /// <param name="s_num"></param>
        /// <returns></returns>
        public static float CalcGetGijyutu(int s_num)
        {
            // The estimate sums Hatten*0.3 + 0.1 over the faction's points without changing any
            // state: points with Hatten 10 and 0 give 3.1 + 0.1 = 3.2, and a faction with no
            // points gives 0.
            float gijyutu = 0;
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                if (GAMEDATA.P_Data[i].Syozoku == s_num)
                {
                    gijyutu += GAMEDATA.P_Data[i].Hatten * 0.3f + 0.1f;
                }
            }
            return gijyutu;
        }
        /// <summary>
        /// 技術力を渡して作れるユニットのリストを作成する
        /// </summary>
        /// <param name="s_num"></param>
        /// <param name="isbattle"></param>
        /// <returns></returns>
        private static List<int> SetOkUnitTyuusyutu(int s_num, bool isbattle)
        {
            List<int> ret = new List<int>();

            // Unit types 0 to UNIT_NO-1 are scanned in order, so the list comes out in ascending
            // type order.
            for (int i = 0; i < ConstParam.UNIT_NO; i++)
            {
                // A type qualifies when its DDT.UNIT value at index 2 does not exceed the
                // faction's current Gijyutu.
                if (MD.GetInt(DDT.UNIT, i, 2) <= GAMEDATA.S_Data[s_num].Gijyutu)
                {
                    int type_hantan = MD.GetInt(DDT.UNIT, i, 19);
                    // A value of -1 at index 19 puts the type in the battle list; any other value
                    // puts it in the non-battle list.
                    if (type_hantan == -1)
                    {//戦闘ユニット
                        if (isbattle)
                        {
                            ret.Add(i);
                        }
                    }
                    else
                    {
                        if (!isbattle)
                        {
                            ret.Add(i);
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 技術レベルを渡して、そのレベル産の出るカードが所持しているかどうかを返す
        ///  0:あり
        ///  1:全てのカードが所持されている
        ///  2:指定技術力の出るカードが全てセットされている
        ///  3:指定技術力のカードがない
        /// </summary>
        /// <param name="s_num"></param>
        /// <returns></returns>
        private static int IsNewUnit(int s_num)
        {
            return 3;
        }

        /// <summary>
        /// カードを渡して、レアリティ度の低いカード番号のリストを渡す
        /// </summary>
        /// <param name="s_num"></param>
        /// <param name="isbattle"></param>
        /// <param name="gijyutu"></param>
        /// <returns></returns>
        private static int SearchLowLevelCard(int s_num, int isbattle, int gijyutu)
        {
            CardInfo[] s_card = GAMEDATA.S_Data[s_num].C_Data;
            // 10000 serves as a start value above any real level, so the first eligible card sets
            // the minimum.
            int rare_num = 10000;
            List<int> reta = new List<int>();
            for (int a = 0; a < ConstParam.CARD_MAX; a++)
            {
                // A lower level restarts the list and an equal one joins it: eligible levels 2, 1,
                // 1 and 3 leave slots 1 and 2 to choose from.
                if (s_card[a].UnitLevel_CardList < rare_num && s_card[a].Gijyutu <= gijyutu)
                {
                    reta.Clear();
                    reta.Add(a);
                    rare_num = s_card[a].UnitLevel_CardList;
                }
                else if (s_card[a].UnitLevel_CardList == rare_num && s_card[a].Gijyutu <= gijyutu)
                {
                    reta.Add(a);
                }
            }
            // At least one card needs Gijyutu at or below gijyutu; otherwise reta is empty and
            // indexing it throws.
            return reta[JalvirixFunc.GetRandomNum(0, reta.Count)];
        }
        /// <summary>
        /// カードリストを渡して、設置可能ユニット番号のリストを渡す
        /// </summary>
        /// <param name="s_num"></param>
        /// <param name="isbattle"></param>
        /// <param name="card"></param>
        /// <param name="gijyutu"></param>
        /// <returns></returns>
        private static int ChoiseSetCard(int s_num, int isbattle, List<int> card, int gijyutu)
        {
            int ret = ConstParam.UNIT_NO;
            List<int> base_card = new List<int>();
            // The rate is the share of the faction's cards whose DDT.UNIT value at index 1 is 1,
            // and the filter pushes new picks toward the scarcer group.
            float kihon_card_rate = KihonCardRate(s_num, isbattle); //プレイヤーのカードパーセンテージ
            if (isbattle == 0)//生産
            {
                int ichiji_card = ConstParam.UNIT_NO;
                // Below 0.3 only candidates with a value of 1 are kept, and above 0.7 only those
                // with 0; between the two, base_card is the caller's list itself.
                if (kihon_card_rate < 0.3f) //パーセンテージが３割以下
                {
                    for (int i = 0; i < card.Count; i++)
                    {
                        ichiji_card = card[i];
                        if (MD.GetInt(DDT.UNIT, ichiji_card, 1) == 1)
                        {
                            base_card.Add(ichiji_card);
                        }
                    }
                }
                else if (kihon_card_rate > 0.7f)//パーセンテージが7割以上
                {
                    for (int i = 0; i < card.Count; i++)
                    {
                        ichiji_card = card[i];
                        if (MD.GetInt(DDT.UNIT, ichiji_card, 1) == 0)
                        {
                            base_card.Add(ichiji_card);
                        }
                    }
                }
                else
                {
                    base_card = card;
                }
            }
            else
            {
                // The battle branch applies the same thresholds and tests as the production
                // branch.
                int ichiji_card = ConstParam.UNIT_NO;
                if (kihon_card_rate < 0.3f) //パーセンテージが３割以下
                {
                    for (int i = 0; i < card.Count; i++)
                    {
                        ichiji_card = card[i];
                        if (MD.GetInt(DDT.UNIT, ichiji_card, 1) == 1)
                        {
                            base_card.Add(ichiji_card);
                        }
                    }
                }
                else if (kihon_card_rate > 0.7f)//パーセンテージが7割以上
                {
                    for (int i = 0; i < card.Count; i++)
                    {
                        ichiji_card = card[i];
                        if (MD.GetInt(DDT.UNIT, ichiji_card, 1) == 0)
                        {
                            base_card.Add(ichiji_card);
                        }
                    }
                }
                else
                {
                    base_card = card;
                }
            }
            // If the filter leaves nothing, UNIT_NO is returned to mean no unit was chosen.
            if (base_card.Count == 0)
            {
                return ConstParam.UNIT_NO;
            }
            ret = base_card[JalvirixFunc.GetRandomNum(0, base_card.Count)];
            return ret;
        }
        /// <summary>
        /// 勢力番号を渡して、勢力のカードが資源カードと軍事カードのどっちに属する割合が
        /// 多いかどうかを返す
        /// </summary>
        /// <param name="s_num"></param>
        /// <param name="isbattle"></param>
        /// <returns></returns>
        private static float KihonCardRate(int s_num, int isbattle)
        {
            int num_card = 0;
            int syozoku_card = 0;
            CardInfo[] card_info = GAMEDATA.S_Data[s_num].C_Data;

            // Only occupied card slots are counted, and both values of isbattle apply the same
            // index-1 test.
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                int type = card_info[i].Type;
                if (type != ConstParam.UNIT_NO)
                {
                    num_card++;
                    if (isbattle == 0)
                    {
                        if (MD.GetInt(DDT.UNIT, type, 1) == 1)
                        {
                            syozoku_card++;
                        }
                    }
                    else
                    {
                        if (MD.GetInt(DDT.UNIT, type, 1) == 1)
                        {
                            syozoku_card++;
                        }
                    }
                }
            }
            // With CARD_MAX/3 cards or fewer (integer division), 0.5 is returned, which also
            // avoids dividing by zero when the faction has no cards.
            if (num_card <= ConstParam.CARD_MAX / 3)
            {//カードが少ない場合は標準値を返す
                return 0.5f;
            }

            // With 10 cards of which 3 have a value of 1 the result is 0.3, which is not below
            // 0.3, so ChoiseSetCard keeps the unfiltered list.
            return (float)syozoku_card / (float)num_card;
        }

        /// <summary>
        /// 渡された勢力の所持ポイントの座標値の平均をPoint型で取得
        /// </summary>
        /// <param name="s_num"></param>
        /// <returns></returns>
        public static Point GetSeiryokuCenter(int s_num)
        {
            Point ret = Point.Empty;
            for (int a = 0; a < GAMEDATA.S_Data[s_num].PointNum.Count; a++)
            {
                // Coordinates come from DDT.POINT indices 0 and 1, not from the P_Data X and Y
                // fields.
                ret.X += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[a], 0);
                ret.Y += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[a], 1);
            }
            // Integer division truncates the average, and a faction with no points makes this
            // divide by zero and throw.
            ret.X /= GAMEDATA.S_Data[s_num].PointNum.Count;
            ret.Y /= GAMEDATA.S_Data[s_num].PointNum.Count;
            return ret;
        }
        #region DataStore

        /// <summary>
        /// カード選択結果用クラス
        /// </summary>
        public class CurSelectDataResult
        {
            /// <summary>
            /// ターゲットポイントが基準ポイントの隣接地か否か
            /// </summary>
            public bool Tar_IsRinsetu;
            /// <summary>
            /// プレイヤー所属のポイントの中に選択状態のものがあるかどうか
            /// </summary>
            public bool IsPlayer;
            /// <summary>
            /// カードのリストが選択されているか
            /// </summary>
            public bool IsOn_CardList;

            /// <summary>
            /// 選択したカードの枠番号
            /// </summary>
            public int CursoledCard = -1;
            /// <summary>
            /// 選択したカード枠X座標
            /// </summary>
            public int X_CurCard = -1;
            /// <summary>
            /// 選択したカード枠Y座標
            /// </summary>
            public int Y_CurCard = -1;
            /// <summary>
            /// 選択しているポイントを持つポイント番号（プレイヤー）
            /// </summary>
            public int Base_Po = -1;
            /// <summary>
            /// 選択しているポイント番号のポイント内の枠番号（プレイヤー）
            /// </summary>
            public int Base_SubPo = -1;
            /// <summary>
            /// 選択しているポイントを持つポイント番号（カード付き）
            /// </summary>
            public int Base_Po_IncludeEnemy = -1;
            /// <summary>
            /// 選択しているポイント番号のポイント内の枠番号（カード付き）
            /// </summary>
            public int Base_SubPo_IncludeEnemy = -1;
            /// <summary>
            /// ターゲットポイント番号（プレイヤー）
            /// </summary>
            public int Tar_Po = -1;
            /// <summary>
            /// ターゲットポイント内の枠番号（プレイヤー）
            /// </summary>
            public int Tar_SubPo = -1;
            /// <summary>
            /// Calling Reset here keeps a new object equal to one that has just been reset.
            /// </summary>
            public CurSelectDataResult()
            {
                Reset();
            }
            /// <summary>
            /// -1 means no card or point and false means no state; GetCurSelectSubPoint calls this
            /// before each new hit test.
            /// </summary>
            public void Reset()
            {
                CursoledCard = -1;
                X_CurCard = -1;
                Y_CurCard = -1;
                Base_Po = -1;
                Base_SubPo = -1;
                Base_Po_IncludeEnemy = -1;
                Base_SubPo_IncludeEnemy = -1;
                Tar_IsRinsetu = false;
                Tar_Po = -1;
                Tar_SubPo = -1;
                IsPlayer = false;
                IsOn_CardList = false;
            }
        }

        /// <summary>
        /// バトル計算を行う時に生成するクラス
        /// </summary>
        private class DS_BattleCalc
        {
            /// <summary>
            /// Base_Po and Tar_Po are the attacking and attacked points taken from GAMEDATA.P_Data
            /// by the order's point numbers.
            /// </summary>
            public PointData Base_Po;
            public PointData Tar_Po;
            /// <summary>
            /// Base_Card is the attacking slot and Tar_Card is the whole slot array of the target
            /// point; status changes made through them during the calculation apply to the game
            /// cards.
            /// </summary>
            public CardInfo Base_Card;
            public CardInfo[] Tar_Card;
            /// <summary>
            /// IsUnitOn is set by BattleCalc when the target slot holds a card; IsAreaChange tells
            /// BattleResultSet to hand the point to the attacker.
            /// </summary>
            public bool IsUnitOn;
            public bool IsAreaChange;
            /// <summary>
            /// 攻撃対象ユニットHP
            /// </summary>
            public int Base_HP;
            /// <summary>
            /// 防御対象ユニットHP
            /// </summary>
            public List<int> Tar_HP;
            /// <summary>
            /// ポイントの防御数値
            /// </summary>
            public int Diffence;
            /// <summary>
            /// 防御対象ユニットへのダメージ
            /// </summary>
            public List<int> Tar_Damage;
            /// <summary>
            /// 攻撃対象ユニットの防御ダメージ
            /// </summary>
            public int Base_Damage;
            /// <summary>
            /// 防御対象ユニット戦意ダメージ
            /// </summary>
            public List<int> Tar_Seni_Damage;
            /// <summary>
            /// 攻撃対象ユニットの戦意ダメージ
            /// </summary>
            public int Base_Seni_Damage;
            /// <summary>
            /// 防御対象ユニット戦意
            /// </summary>
            public List<int> Tar_Seni;
            /// <summary>
            /// 攻撃対象ユニット戦意
            /// </summary>
            public int Base_Seni;
            /// <summary>
            /// 防御対象ユニット戦闘参加判定
            /// </summary>
            public List<bool> Tar_IsBattle;
            /// <summary>
            /// Per-slot lists get POINT_PONUM entries from the target point, with damage at 0 and
            /// the battle flag false until a slot is fought.
            /// </summary>
            public DS_BattleCalc(CL8G.EnemyTurn.Order order)
            {
                Base_Po = GAMEDATA.P_Data[order.BasePoint1];
                Tar_Po = GAMEDATA.P_Data[order.ToPoint1];
                Base_Card = GAMEDATA.P_Data[order.BasePoint1].Card[order.BasePoint2];
                Tar_Card = GAMEDATA.P_Data[order.ToPoint1].Card;

                IsUnitOn = false;
                IsAreaChange = false;

                Tar_HP = new List<int>();
                Tar_Damage = new List<int>();
                Tar_Seni_Damage = new List<int>();
                Tar_Seni = new List<int>();
                Tar_IsBattle = new List<bool>();
                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    Tar_HP.Add(GAMEDATA.P_Data[order.ToPoint1].Card[i].HP);
                    Tar_Damage.Add(0);
                    Tar_Seni_Damage.Add(0);
                    Tar_Seni.Add(GAMEDATA.P_Data[order.ToPoint1].Card[i].Seni);
                    Tar_IsBattle.Add(false);
                }

                // The attacker's HP and Seni and the point's defence are copied so the calculation
                // can change them before the result is stored.
                Base_HP = Base_Card.HP;
                Diffence = Tar_Po.Diffence;

                Base_Damage = 0;
                Base_Seni_Damage = 0;
                Base_Seni = Base_Card.Seni;
            }
            /// <summary>
            /// ユニットのいないポイントを攻撃した時の計算を行う
            /// </summary>
            public void CalcBattleFunc_NoUnitArea()
            {
                // A DDT.UNIT value of 6 or more at index 14 takes an empty point at once with no
                // damage to the attacker.
                if (MD.GetInt(DDT.UNIT, Base_Card.Type, 14) >= 6) //単体攻撃型の場合
                {
                    IsAreaChange = true;
                    return;
                }
                Diffence = Tar_Po.Diffence; //ポイント防御
                Base_Damage = 0;
                if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU)
                {//強攻状態の時
                    // Damage is (HP_Max/10)*Diffence with integer division: HP_Max 45 and Diffence
                    // 3 give 4*3 = 12, and KYOUKOU or a positive index-7 value doubles it to 24.
                    Base_Damage += ((Base_Card.HP_Max / 10) * Tar_Po.Diffence) * 2; //攻撃時の害読み込み
                }
                else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) > 0) //魔法攻撃型の場合
                {
                    Base_Damage += ((Base_Card.HP_Max / 10) * Tar_Po.Diffence) * 2; //攻撃時の害読み込み
                }
                else
                {
                    Base_Damage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence; //攻撃時の害読み込み
                }
                // KISSYUU scales the result by 1.5 and truncates, so 12 becomes 18; since a card
                // has one status, this can only stack with the index-7 doubling.
                if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                {
                    Base_Damage = (int)(Base_Damage * 1.5f);
                }
                Base_HP -= Base_Damage;
                // An attacker brought to 0 HP fails to take the point and IsAreaChange stays
                // false.
                if (Base_HP <= 0)
                {
                    Base_HP = 0;
                    return;
                }
                IsAreaChange = true;
            }
            /// <summary>
            /// 防御ターゲット以外のサブポイントの戦闘計算を実行する
            /// </summary>
            /// <param name="order"></param>
            /// <param name="s_num"></param>
            /// <param name="tar_sub_po"></param>
            /// <param name="bonus_damage_rate"></param>
            public bool BattleCalc_CalcSupPointUnitBattle(int tar_sub_po, CL8G.EnemyTurn.Order order, int s_num, float bonus_damage_rate)
            {
                bool against_air = false;
                bool is_base_evasion_target = false;
                // The two flags scan every slot of both points for a DDT.UNIT value of 4 at index
                // 11, on the attacking and the defending side.
                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    if (MD.GetInt(DDT.UNIT, Base_Po.Card[i].Type, 11) == 4) //回避能力対象のユニットが攻撃する側にいる
                    {
                        is_base_evasion_target = true;
                    }
                    if (MD.GetInt(DDT.UNIT, Tar_Card[i].Type, 11) == 4) //回避能力対象のユニットが防御する側にいる
                    {
                        against_air = true;
                    }
                }
                // Only slots marked here are written back by BattleResultSet.
                Tar_IsBattle[tar_sub_po] = true; //戦闘が起こる戦線であることを記録
                // Seni damage starts from the attacker's DDT.UNIT value at index 8, plus 2 under
                // SOGEKI when no index-11 value 4 unit defends.
                Tar_Seni_Damage[tar_sub_po] = MD.GetInt(DDT.UNIT, Base_Card.Type, 8); //戦意ダメージを取得
                if (Base_Card.Status == CardInfo.UnitStatus.SOGEKI && !against_air) //総攻撃状態で空中ユニットでない場合
                {
                    Tar_Seni_Damage[tar_sub_po] += 2;
                }
                float sukenai_rate = 1f;
                // The rate only changes for the player's KISSYUU attacks: skill levels 1, 2 and 3
                // give 0.33, 0.66 and 1; other values show a message and keep 1, and enemy KISSYUU
                // attacks always use 1.
                if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                {
                    if (s_num == CL8G.PlayerSyozoku)
                    {
                        switch (GAMEDATA.Skill_UnitType_SkillGet[0])
                        {
                            case 1:
                                sukenai_rate = 0.33f;
                                break;

                            case 2:
                                sukenai_rate = 0.66f;
                                break;

                            case 3:
                                sukenai_rate = 1f;
                                break;

                            default:
                                MessageBox.Show("直接攻撃ユニットのレートが異常です：BattleCalc_CalcSupPointUnitBattle()");
                                break;
                        }
                    }
                }

                // The branches are checked in order: ISSEN, then defender TEPPEKI (ignored if the
                // attacking point has an index-11 value 4 unit), then KYOUKOU doubling, then the
                // general case. Attack 10, AddAttack 2, bonus 0.5 and rate 0.33 give (int)1.98 =
                // 1.
                if (Base_Card.Status == CardInfo.UnitStatus.ISSEN && !against_air)
                {   //一閃状態で空中ユニットでない場合
                    Tar_Damage[tar_sub_po] = (int)((Base_Card.Attack + Base_Card.AddAttack(true)) * bonus_damage_rate); //防御対象ユニットへのダメージ
                }
                else if (Tar_Card[tar_sub_po].Status == CardInfo.UnitStatus.TEPPEKI && !is_base_evasion_target) //防御時にダメージがない
                {
                    Tar_Damage[tar_sub_po] = 0; //防御対象ユニットへのダメージ
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU && !against_air) //強攻時に空中ユニットでない
                {
                    Tar_Damage[tar_sub_po] = (int)((Base_Card.Attack + Base_Card.AddAttack(true)) * 2 * bonus_damage_rate); //防御対象ユニットへのダメージ
                }
                else
                {
                    Tar_Damage[tar_sub_po] = (int)((Base_Card.Attack + Base_Card.AddAttack(true)) * sukenai_rate * bonus_damage_rate); //防御対象ユニットへのダメージ
                }

                // Seni cannot go below 0; a Seni damage greater than the current Seni leaves 0.
                if (Tar_Seni_Damage[tar_sub_po] <= Tar_Card[tar_sub_po].Seni)//戦意判定
                {
                    Tar_Seni[tar_sub_po] = Tar_Card[tar_sub_po].Seni - Tar_Seni_Damage[tar_sub_po];
                }
                else
                {
                    Tar_Seni[tar_sub_po] = 0;
                }

                // Damage is capped at the current HP, so the stored damage never exceeds what the
                // defender had.
                if (Tar_Damage[tar_sub_po] > Tar_Card[tar_sub_po].HP)
                {
                    Tar_Damage[tar_sub_po] = Tar_Card[tar_sub_po].HP;
                    Tar_HP[tar_sub_po] = 0;
                }
                else
                {
                    Tar_HP[tar_sub_po] = Tar_Card[tar_sub_po].HP - Tar_Damage[tar_sub_po];
                }
                // The counter damage follows a similar order: attacker TEPPEKI gives 0, KYOUKOU
                // and KISSYUU add 25 percent to Deffence plus AddAttack(false), and an index-11
                // value 5 attacker may instead put the defender into confusion.
                if (Base_Card.Status == CardInfo.UnitStatus.TEPPEKI && !against_air)
                {//敵の攻撃時に攻撃側が迎撃状態ならダメージ０
                    Base_Damage = 0;
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU && !against_air)
                {//強攻状態の場合、迎撃して帰ってくるダメージ＋２５％
                    Base_Damage = (int)((Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false)) * 1.25f);
                }
                else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 11) == 5 && JalvirixFunc.GetRandomNum(0, 10) > 3)
                {//混乱攻撃
                    Tar_Card[tar_sub_po].Status = CardInfo.UnitStatus.KONRAN;
                    Tar_Card[tar_sub_po].IsTurnEnd = true;
                    CL7G.MojiController.DeleteMoji(order.ToPoint1, order.ToPoint2);
                    CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.KONRAN, order.ToPoint1, order.ToPoint2);
                    Tar_Seni_Damage[tar_sub_po] = Tar_Seni[tar_sub_po];
                    Tar_Seni[tar_sub_po] = 0;
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                {//直接攻撃状態の迎撃ダメージ
                    Base_Damage = (int)((Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false)) * 1.25f);
                }
                else
                {
                    Base_Damage = (Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false));
                }

                // For an index-7 value of 1 the counter is dropped unless the target is type 10 or
                // a defending index-11 value 4 unit is present.
                if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) == 1)
                {   //近
                    if (Tar_Card[tar_sub_po].Type != 10 && !against_air)
                    {//迎撃対象ユニットが空属性でない場合,空属性は迎撃対象になる
                        Base_Damage = 0;
                    }
                    else
                    {
                        Base_HP = Base_Card.HP - Base_Damage;
                    }
                }

                // Base_HP is always computed from Base_Card.HP, so when BattleCalc calls this for
                // several slots, each call replaces the previous Base_HP and Base_Damage, and the
                // last slot's values remain.
                if (Tar_Card[tar_sub_po].Status == CardInfo.UnitStatus.KONRAN)
                {
                    Base_Damage = 0;
                }
                else if (Base_Damage > Base_Card.HP)
                {
                    Base_Damage = Base_Card.HP;
                    Base_HP = 0;
                }
                else
                {
                    Base_HP = Base_Card.HP - Base_Damage;
                }
                bool IsMoveArtifact = false;
                // The return is true only when the target slot ran out of HP or Seni, the attacker
                // survived, and every slot other than order.ToPoint2 is empty.
                if ((Tar_HP[tar_sub_po] == 0 || Tar_Seni[tar_sub_po] == 0) && Base_HP != 0)
                {
                    IsMoveArtifact = true;
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (i != order.ToPoint2 && Tar_Po.Card[i].Type != ConstParam.UNIT_NO)
                        {
                            IsMoveArtifact = false;
                            break;
                        }
                    }
                }
                return IsMoveArtifact;
            }
        }
        /// <summary>
        /// 入れ替え関連の情報を保存する
        /// </summary>
        private class CardHensyuuResult : IDisposable
        {
            /// <summary>
            /// 新規ナンバーか入替ナンバーか
            /// </summary>
            public bool IsSinki = true;
            /// <summary>
            /// 入れ替え元の枠番号
            /// </summary>
            public int SetWakuNum = -1;
            /// <summary>
            /// タイプ番号
            /// </summary>
            public int SetUnit = ConstParam.UNIT_NO;
            /// <summary>
            /// 保存しているタイプ番号が屬性
            /// </summary>
            public int H_Type;
            public void SetCardType_Pre(int hantei)
            {
                // hantei 0 and 1 set H_Type 1 and hantei 2 and 3 set H_Type 0; even values mark a
                // new number and odd values a replacement. Any other value shows a message and
                // leaves both fields as they were.
                switch (hantei)
                {
                    case 0:
                        H_Type = 1;
                        IsSinki = true;
                        break;

                    case 1:
                        H_Type = 1;
                        IsSinki = false;
                        break;

                    case 2:
                        H_Type = 0;
                        IsSinki = true;
                        break;

                    case 3:
                        H_Type = 0;
                        IsSinki = false;
                        break;

                    default:
                        MessageBox.Show("実装されていない値です：HensyuuUnitList()");
                        break;
                }
            }

            /// <summary>
            /// End only forwards to Dispose, whose body is empty, so neither changes the stored
            /// fields.
            /// </summary>
            public void End()
            {
                Dispose();
            }
            public void Dispose()
            {
            }
        }
        #endregion DataStore
    }
}
