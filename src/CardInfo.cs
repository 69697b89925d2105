/*
 * Holds one unit card's stats and derives them from the unit table in MD. The SetData overloads
 * fill a card from raw values, from another card or from a type's table row. LevelSet then
 * rescales HP, attack and defence, either in place for the placed level or into the *_Next fields
 * for the list level; SetData(ci, true) copies those *_Next fields into a newly placed unit.
 * StatusCalc updates a card sitting in a point slot: it clears and rolls statuses, applies skills
 * to the partner slot of the same point and drains HP from some units until ToNoUnit empties the
 * slot. Skill bonuses come from the static GAMEDATA arrays, so GAMEDATA.Init must have run first.
 */
using System;
using Jalvirix;
using System.Windows.Forms;

namespace RendaVia
{
    public class CardInfo
    {
        private int _CurNumUnitSetted;
        private int _HP;
        private int _Seni;
        private bool _IsTurnEnd;
        public UnitStatus _Status;
        /// <summary>
        /// Starts at -3 until something assigns it; ToNoUnit writes -4 instead, which is a
        /// different marker.
        /// </summary>
        private int _BaseCardListNum = -3;

        /// <summary>
        /// StatusCalc puts every value except TEPPEKI back to NORMAL on each call, and clears
        /// TEPPEKI too when allreset is true; KISSYUU also zeroes Seni before that reset.
        /// </summary>
        public enum UnitStatus
        {
            NORMAL = 0,
            KONRAN = 1,
            KYOUKOU = 2,
            SYUNSOKU = 3,
            ISSEN = 4,
            TEPPEKI = 5,
            SOGEKI = 6,
            KISSYUU = 7
        }

        /// <summary>
        /// HPの取得、代入。マイナス値にならない様にしてある
        /// </summary>
        public int HP { 
            get { return _HP; } 
            // Negative values are clamped, so HP = -5 stores 0. There is no upper clamp, so
            // callers cap HP against HP_Max themselves, as skill 6 in StatusCalc does.
            set { if(value < 0){ _HP = 0; } else { _HP = value;}}
        }

        /// <summary>
        /// 遷移カードの現在の士気値
        /// </summary>
        public int Seni { get { return _Seni; } set { _Seni = value; } }

        /// <summary>
        /// ターン終了フラグ
        /// </summary>
        public bool IsTurnEnd { get { return _IsTurnEnd; } set { _IsTurnEnd = value; } }
   
        /// <summary>
        /// CardInfoの状態
        /// </summary>
        public UnitStatus Status { get { return _Status; } set { _Status = value; } }

        /// <summary>
        /// 何番目に設置したユニットなのかを保持
        /// </summary>
        public int CurNumUnitSetted { get { return _CurNumUnitSetted; } set { _CurNumUnitSetted = value; } }

        /// <summary>
        /// 何番目にセットしたカードなのかを保持
        /// </summary>
        public int BaseCardListNum { get { return _BaseCardListNum; } 
            set { 
                _BaseCardListNum = value;
            }
        }

        /// <summary>
        /// Row index into the unit table for every MD lookup in this class; it is
        /// ConstParam.UNIT_NO once ToNoUnit has emptied the slot.
        /// </summary>
        public int Type;
        public int HP_Max;
        /// <summary>
        /// HP_Max is the in-place maximum. HP_Max_Next is written by LevelSet when isnext is true
        /// and is taken over by SetData(ci, true).
        /// </summary>
        public int HP_Max_Next;


        #region 苦渋
        public int Attack = 3;
        /// <summary>
        /// These start at 3. The _Next pair holds the list-level values that SetData(ci, true)
        /// copies into a placed unit.
        /// </summary>
        public int Attack_Next = 3;
        public int Deffence = 3;
        public int Deffence_Next = 3;
        #endregion

        public int Seni_Max;
        public int Life;
        public int Aggressive;
        public int Cost;
        public int Heal;
        public int Kaitaku;
        public int Shot;
        /// <summary>
        /// These are stored on the card, but StatusCalc reads the skill kind and rate from columns
        /// 11 and 12 of the type's table row instead.
        /// </summary>
        public int Skill_Type;
        public int Skill_Rate;
        public int Break;
        /// <summary>
        /// バフ用
        /// </summary>
        public int Support;
        public int Kyouka;
        public int Exp;
        /// <summary>
        /// Every SetData overload sets this from column 2 of the unit table, scaled by
        /// UnitLevel_CardList.
        /// </summary>
        public int Gijyutu;
        public int Time;
        public int UnitLevel_CardList;
        /// <summary>
        /// LevelSet writes UnitLevel_Setted when isnext is false and UnitLevel_CardList when isnext
        /// is true; ToNoUnit sets both to -1.
        /// </summary>
        public int UnitLevel_Setted;
        public int Hosei;




        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CardInfo(int type, int num_unitset, int time, int hosei)
        {
            // Only these four fields are set here; the stats keep their field defaults (Attack and
            // Deffence 3, the rest 0) until a SetData overload runs.
            Type = type;
            Time = time;
            CurNumUnitSetted = num_unitset;
            Hosei = hosei;
        }

        /// <summary>
        /// Builds a card from explicit values, then lets LevelSet recompute its level-dependent
        /// stats. HP is assigned twice, so hp is the value left in HP before the LevelSet calls.
        /// </summary>
        public void SetData(int type, int maxhp, int hp, int attack, int deffence, int seni_max, int seni, int heal, int kaitaku, int hakai, int skill, int skill_rate, int aggressive, int cost, int level_list, int level_setted, int exp, int time, int settedunitnum, int cardlistnum, int kyouka_hosei, int seiryoku)
        {
            Type = type;
            HP = maxhp;
            HP_Max = maxhp;
            HP = hp;
            this.Attack = attack;
            this.Deffence = deffence;
            Seni_Max = seni_max;
            Seni = seni;
            Heal = heal;
            Kaitaku = kaitaku;
            Skill_Type = skill;
            Skill_Rate = skill_rate;
            this.Break = hakai;
            Aggressive = aggressive;
            Cost = cost;
            UnitLevel_CardList = level_list;
            UnitLevel_Setted = level_setted;
            Exp = exp;
            Status = UnitStatus.NORMAL;
            Time = time;
            CurNumUnitSetted = settedunitnum;
            BaseCardListNum = cardlistnum;
            UnitLevel_Setted = level_setted;
            UnitLevel_CardList = level_list;

            // The order matters. The first call rewrites HP_Max, Attack and Deffence in place; the
            // second only touches the *_Next fields and UnitLevel_CardList. If either level is 0,
            // HP is reset to the base maximum and the hp argument is lost.
            LevelSet(level_setted, false, false, CL8Func.IsPlayer(seiryoku));
            LevelSet(level_list, true, false, CL8Func.IsPlayer(seiryoku));
            this.Kyouka = kyouka_hosei;
            // Uses a factor of 1 + 0.5 × level, while the other overloads use 1 + level. For
            // column 2 = 10 at list level 2 this gives 20 here and 30 there.
            Gijyutu = (int)(MD.GetInt(DDT.UNIT, Type, 2) * (1.0f + UnitLevel_CardList * 0.5f));//技術力
        }

        /// <summary>
        /// 現CardInfoのステータスを保存する変数を使ってセットする
        /// </summary>
        public void SetData(int type, int maxhp, int attack, int deffence,int maxseni,int seni, int heal, int kaitaku, int hakai, int skill, int skill_rate, int aggressive, int cost, int level_list, int level_setted,int nextlevel,int exp, UnitStatus status)
        {
            // Copies saved values directly and calls no LevelSet; HP is set to maxhp and the
            // status comes from the caller rather than being reset.
            this.Type = type;
            this.HP = maxhp;
            this.HP_Max = maxhp;
            this.Attack = attack;
            this.Deffence = deffence;
            this.Seni = seni;
            this.Seni_Max = maxseni;
            this.Heal = heal;
            this.Kaitaku = kaitaku;
            this.Skill_Type = skill;
            this.Skill_Rate = skill_rate;
            this.Break = hakai;
            this.Aggressive = aggressive;
            this.Cost = cost;
            this.UnitLevel_CardList = level_list;
            this.UnitLevel_Setted = level_setted;
            this.Exp = exp;
            this.Status = status;
            Gijyutu = MD.GetInt(DDT.UNIT, Type, 2) * (1 + UnitLevel_CardList);//技術力
        }

        /// <summary>
        /// CardInfoをunit化するために、基本情報を保存した変数を落としこむ
        /// </summary>
        public void SetData(CardInfo ci, bool isunitset,int seiryoku)
        {
            // Type is copied first because the Gijyutu lookup at the end uses this card's Type.
            this.Type = ci.Type;
            
            // Without isunitset, ci's current and possibly reduced HP and stats are carried over.
            // With isunitset, the unit starts from ci's *_Next values at full HP.
            if (!isunitset)
            {
                //hpとattackとdeffenceは、フレーム内でデクリメントされるので、デクリメントされたdata(= ci.HP)を格納しておかねばならぬ。
                HP = ci.HP;
                HP_Max = ci.HP_Max;
                this.Attack = ci.Attack;
                this.Deffence = ci.Deffence;
            }
            else 
            {
                //フレーム内でデクリメントされていない数値が反映される。
                HP = ci.HP_Max_Next;
                HP_Max = ci.HP_Max_Next;
                this.Attack = ci.Attack_Next;
                this.Deffence = ci.Deffence_Next;
                // Side effect on the source card: ci is reset to list level 1 with HP refilled.
                // This must follow the copies above, or the new unit would get level-1 stats
                // instead of ci's earlier *_Next values.
                ci.LevelSet(1, true, true, CL8Func.IsPlayer(seiryoku));
            }
            Seni = ci.Seni;
            Seni_Max = ci.Seni_Max;
            Aggressive = ci.Aggressive;
            Heal = ci.Heal;
            Kaitaku = ci.Kaitaku;
            Skill_Type = ci.Skill_Type;
            Skill_Rate = ci.Skill_Rate;
            Break = ci.Break;
            Cost = ci.Cost;
            UnitLevel_CardList = ci.UnitLevel_CardList;
            Exp = ci.Exp;
            Status = ci.Status;
            Support = 0;
            Time = ci.Time; 
            CurNumUnitSetted = ci.CurNumUnitSetted;
            BaseCardListNum = ci.BaseCardListNum;
            UnitLevel_Setted = ci.UnitLevel_Setted;
            UnitLevel_CardList = ci.UnitLevel_CardList;
            Kyouka = ci.Kyouka;
            IsTurnEnd = ci.IsTurnEnd;
            // Uses the UnitLevel_CardList just copied from ci.
            Gijyutu = MD.GetInt(DDT.UNIT, Type, 2) * (1 + UnitLevel_CardList);//技術力
        }

        /// <summary>
        /// CaldInfoをtypeでセットする
        /// </summary>
        public void SetData(int type)
        {
            // Loads base stats for a type from its table row: column 3 for HP, 4 for attack, 5 for
            // defence, 6 for Seni and 0 for cost. Levels and Exp are not touched, so Gijyutu uses
            // whatever UnitLevel_CardList the card already had (0 for a newly built card).
            this.Type = type;
            this.HP = MD.GetInt(DDT.UNIT, type, 3);
            this.HP_Max = MD.GetInt(DDT.UNIT, type, 3);
            this.Attack = MD.GetInt(DDT.UNIT, type, 4);
            this.Deffence = MD.GetInt(DDT.UNIT, type, 5);
            this.Seni = MD.GetInt(DDT.UNIT, type, 6);
            this.Seni_Max = MD.GetInt(DDT.UNIT, type, 6);
            // Column 9 is a percentage of HP_Max with integer division, so HP_Max must be set
            // first, as it is above. For example, 20 with HP_Max 150 gives 30.
            this.Heal = MD.GetInt(DDT.UNIT, Type, 9) * HP_Max / 100;
            this.Kaitaku = MD.GetInt(DDT.UNIT, type, 10);
            this.Skill_Type = MD.GetInt(DDT.UNIT, type, 11);
            this.Skill_Rate = MD.GetInt(DDT.UNIT, type, 12);
            this.Break = MD.GetInt(DDT.UNIT, type, 14);
            this.Cost = MD.GetInt(DDT.UNIT, type, 0);
            this.Status = UnitStatus.NORMAL;
            this.Support = 0;
            this.Gijyutu = MD.GetInt(DDT.UNIT, Type, 2) * (1 + UnitLevel_CardList);//技術力
        }


        /// <summary>
        /// レベルに応じたステータスにセットする（フレーム関数で呼ぶ）
        /// </summary>
        /// <param name="level"></param>
        /// <param name="isnext"></param>
        /// <param name="hp_max"></param>
        public void LevelSet(int level, bool isnext, bool hp_max, bool isplayersyozoku = false)
        {
            // Applies only to player-owned cards: a Skill_UnitLvUp value n ≥ 0 adds n + 1 levels,
            // so a stored 0 gives one extra level and -1 gives none.
            int syori_bonus_hosei = 0;
            if (isplayersyozoku && GAMEDATA.Skill_UnitLvUp[Type] != -1)
            {
                syori_bonus_hosei = GAMEDATA.Skill_UnitLvUp[Type] + 1;
            }
            // With isnext false this updates the placed stats (UnitLevel_Setted, HP_Max, Attack,
            // Deffence); with isnext true it updates UnitLevel_CardList and the *_Next fields.
            if (!isnext)
            {
                UnitLevel_Setted = level;

                if (level != 0)
                {
                    
                    // An active Skill_HojyoSkill value (≥ 0) replaces normal scaling. The level is
                    // pinned to 1, and base stats get a fixed bonus per type, times value + 1, for
                    // types 16, 19 and 22. For example, type 16 with value 1 gets base HP + 80.
                    if (isplayersyozoku && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
                    {
                        UnitLevel_Setted = 1;
                        int bonus = GAMEDATA.Skill_HojyoSkill[Type] + 1;
                        switch (Type)
                        {
                            case 16:
                                HP_Max = MD.GetInt(DDT.UNIT, Type, 3) + bonus * 40;
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + bonus * 10;
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + bonus * 10;
                                break;
                            // Type 19 keeps its previous HP_Max on this path.
                            case 19:
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + bonus * 40;
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + bonus * 35;
                                break;
                            case 22:
                                HP_Max = MD.GetInt(DDT.UNIT, Type, 3) + bonus * 20;
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + bonus * 10;
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + bonus * 5;
                                break;
                            // Any other type shows a message box and returns before the hp_max
                            // refill below.
                            default:
                                System.Windows.Forms.MessageBox.Show("実装されていないユニットです：LevelSet()");
                                return;
                        }
                    }

                    else
                    {
                        // Scales base stats by 0.5 × (level + 1). A base HP of 100 gives 100 at
                        // level 1, 150 at level 2 and 200 at level 3. With Skill_UnitLvUp 0, a
                        // level-1 card is treated as level 2.
                        UnitLevel_Setted = level + syori_bonus_hosei;
                        HP_Max = (int)(MD.GetInt(DDT.UNIT, Type, 3) * 0.5f * (float)(UnitLevel_Setted + 1));
                        Attack = (int)(MD.GetInt(DDT.UNIT, Type, 4) * 0.5f * (float)(UnitLevel_Setted + 1));
                        Deffence = (int)(MD.GetInt(DDT.UNIT, Type, 5) * 0.5f * (float)(UnitLevel_Setted + 1));
                    }
                    // This refill applies to both the bonus branch and the scaling branch above.
                    if (hp_max)
                    {
                        HP = HP_Max;
                    }
                }
                else
                {
                    // Level 0 restores the base maximum and refills HP even when hp_max is false;
                    // Attack and Deffence keep their previous values.
                    HP_Max = MD.GetInt(DDT.UNIT, Type, 3);
                    HP = HP_Max;
                }
            }
            else
            {
                // Level 0 also overwrites the live HP with HP_Max_Next; Attack_Next and
                // Deffence_Next keep their previous values.
                if (level == 0)
                {
                    UnitLevel_CardList = 0;
                    HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3);
                    HP = HP_Max_Next;
                }
                else
                {
                    // Uses the same pinned-level bonus table as the placed path but writes the
                    // _Next fields; here type 19 resets HP_Max_Next to its base value.
                    if (isplayersyozoku && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
                    {
                        UnitLevel_CardList = 1;
                        int bonus = GAMEDATA.Skill_HojyoSkill[Type] + 1;
                        switch (Type)
                        {
                            case 16:
                                HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + 40 * bonus;
                                Attack_Next = MD.GetInt(DDT.UNIT, Type, 4) + 10 * bonus;
                                Deffence_Next = MD.GetInt(DDT.UNIT, Type, 5) + 10 * bonus;
                                break;
                            case 19:
                                HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3);
                                Attack_Next = MD.GetInt(DDT.UNIT, Type, 4) + 40 * bonus;
                                Deffence_Next = MD.GetInt(DDT.UNIT, Type, 5) + 35 * bonus;
                                break;
                            case 22:
                                HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + 20 * bonus;
                                Attack_Next = MD.GetInt(DDT.UNIT, Type, 4) + 10 * bonus;
                                Deffence_Next = MD.GetInt(DDT.UNIT, Type, 5) + 05 * bonus;
                                break;
                            // Unlike the placed path this breaks instead of returning, so hp_max
                            // can still refill HP from the unchanged HP_Max_Next.
                            default:
                                System.Windows.Forms.MessageBox.Show("実装されていないユニットです：LevelSet()");
                                break;
                        }
                        if (hp_max)
                        {
                            HP = HP_Max_Next;
                        }
                    }
                    else
                    {
                        // Uses the same 0.5 × (level + 1) scaling as the placed path; for example,
                        // a base attack of 40 at list level 3 gives 80.
                        UnitLevel_CardList = level + syori_bonus_hosei;
                        HP_Max_Next = (int)(MD.GetInt(DDT.UNIT, Type, 3) * 0.5f * (float)(UnitLevel_CardList + 1));
                        Attack_Next = (int)(MD.GetInt(DDT.UNIT, Type, 4) * 0.5f * (float)(UnitLevel_CardList + 1));
                        Deffence_Next = (int)(MD.GetInt(DDT.UNIT, Type, 5) * 0.5f * (float)(UnitLevel_CardList + 1));
                        if (hp_max)
                        {
                            HP = HP_Max_Next;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 戦闘できるか調べる（自軍しか使えないスキルの判定だよ）
        /// </summary>
        /// <returns></returns>
        public bool IsAbleAttack(int seiryoku)
        {
            // The kind comes from the SYUBETSU column. The six comparisons below reduce to 0, 0,
            // 1, 1, 2 and 2, so kinds 0 to 2 return true for any owner.
            int skill_type = MD.GetInt(DDT.UNIT, Type, (int)UNIT_DATA.SYUBETSU);
            if (skill_type == 0 || skill_type == (0 | (0 << 1)) || skill_type == ((0 << 1) | 1) || skill_type == (0 | 1) || skill_type == (0 | (1 << 1)) || skill_type == ((1 << 1) | 0))
            {
                return true;
            }
            // Kind 3 returns true only for the player's faction, and only while Skill_HojyoSkill
            // for this type is active; every other kind returns false.
            if (skill_type == 3 && seiryoku == CL8G.PlayerSyozoku)
            {
                if (GAMEDATA.Skill_HojyoSkill[Type] >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 特化レベルを再設定する
        /// </summary>
        public void LevelCheckAndReset(int seiryoku)
        {
            // Returns without change for a unit with no HP left or one already at full HP.
            if(HP <= 0)
            {
                return;
            }
            if (HP == HP_Max)
            {
                return;
            }
            int skill_type = MD.GetInt(DDT.UNIT, Type, (int)UNIT_DATA.SYUBETSU);
        }

        /// <summary>
        /// Returns half the chosen stat, scaled by how far HP exceeds the base HP in column 3; at
        /// or below base HP the result is 0. For example, base 100, HP 150 and Attack 40 give rate
        /// 0.5, then (int)20 / 2 = 10.
        /// </summary>
        public int AddAttack(bool isattack)//this.atttackかthis.deffのどちらを返すか。
        {
            int ans = 0;
            float rate = (float)(HP - MD.GetInt(DDT.UNIT, Type, 3)) / (float)MD.GetInt(DDT.UNIT, Type, 3);
            if (isattack)
            {
                ans = ((int)(Attack * rate)) / 2;
            }
            else
            {
                ans = ((int)(Deffence * rate)) / 2;
            }
            if (ans < 0)
            {
                ans = 0;
            }
            return ans;
        }
        /// <summary>
        /// 部隊状態を計算する
        /// </summary>
        /// <param name="allreset">状態を全てリセットするか</param>
        public void StatusCalc(bool allreset, int s_num, int po_num, int sub_num)
        {
            //混乱はランダムで動けなくなる。
            if (GAMEDATA.P_Data[po_num].Card[sub_num].Status == UnitStatus.KONRAN)
            {
                // When the card at P_Data[po_num].Card[sub_num] is KONRAN, a draw above 4 skips
                // the rest of the update: there is no status reset, no skill and no HP drain.
                if (JalvirixFunc.GetRandomNum(0, 10) > 4)
                {
                    return;
                }
            }

            // Seni is zeroed before the status reset below, so this check has to come first.
            if (Status == UnitStatus.KISSYUU)
            {
                Seni = 0;
            }

            #region 自然治癒（状態異常解消）
            // Every status except TEPPEKI goes back to NORMAL and its text is removed; allreset
            // clears TEPPEKI as well.
            if (Status != UnitStatus.TEPPEKI)
            {
                Status = UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(po_num, sub_num);
            }
            if (allreset)
            {
                Status = UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(po_num, sub_num);
            }
            #endregion

            // The skill kind and rate come from columns 11 and 12 of the type's table row, not
            // from the Skill_Type and Skill_Rate fields.
            int skill_type = MD.GetInt(DDT.UNIT, Type, 11);
            int skill_rate = MD.GetInt(DDT.UNIT, Type, 12);

            bool isstrong = false;
            int enemy_sub_num = 0;
            // Each point is handled as two slots: the partner is slot 1 when sub_num is 0, and
            // slot 0 for any other value.
            if (sub_num == 0)
            {
                enemy_sub_num = 1;
            }
            else
            {
                enemy_sub_num = 0;
            }
            // When column 19 of the partner's type equals 1, skills 1 to 4 are applied even when
            // their roll fails.
            if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[enemy_sub_num].Type, 19) == 1)
            {
                isstrong = true;
            }

            // moji turns false when the roll succeeds, so the forced path does not apply the
            // status a second time. Only the forced path records the effect display for points
            // owned by the player.
            bool moji = true;

            switch (skill_type)
            {
                case 1:
                    // The roll succeeds when the draw is at least skill_rate, so a larger
                    // skill_rate leaves fewer draws that succeed.
                    if (JalvirixFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_KYOUKOU, po_num, sub_num);
                        moji = false;
                    }
                    if (isstrong && moji)
                    {
                        Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_KYOUKOU, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                case 2:
                    if (JalvirixFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.ISSEN;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_ISSEN, po_num, sub_num);
                        moji = false;
                    }
                    if (isstrong && moji)
                    {
                        Status = UnitStatus.ISSEN;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_ISSEN, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].IsNaiseiKoukaBase = true;
                        }
                        
                    }
                    break;
                // Case 3 sets TEPPEKI, the only status that survives the next call made without
                // allreset.
                case 3:
                    if (JalvirixFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.TEPPEKI;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_TEPPEKI, po_num, sub_num);
                        moji = false;
                    }
                    if (isstrong && moji)
                    {
                        Status = UnitStatus.TEPPEKI;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_TEPPEKI, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                case 4:
                    if (JalvirixFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.SOGEKI;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SOGEKI, po_num, sub_num);
                        moji = false;
                    }
                    if (isstrong && moji)
                    {
                        Status = UnitStatus.SOGEKI;
                        CL7G.MojiController.SetMoji((int)CL7TranslateMojiGameOP.MOVE_SOGEKI, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                // Heals an occupied partner slot by 15, capped at its HP_Max; for example, 95 of
                // 100 becomes 110 and is then capped to 100.
                case 6:
                    if (GAMEDATA.P_Data[po_num].Card[enemy_sub_num].Type != ConstParam.UNIT_NO)
                    {
                        if (JalvirixFunc.GetRandomNum(0, 10) >= skill_rate)
                        {
                            GAMEDATA.P_Data[po_num].Card[enemy_sub_num].HP += 15;
                            if (GAMEDATA.P_Data[po_num].Card[enemy_sub_num].HP > GAMEDATA.P_Data[po_num].Card[enemy_sub_num].HP_Max)
                            {
                                GAMEDATA.P_Data[po_num].Card[enemy_sub_num].HP = GAMEDATA.P_Data[po_num].Card[enemy_sub_num].HP_Max;
                            }
                            if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].SetNaiseiKoukaData(2);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                    }
                    break;
                case 7:
                    // Counts type-15 and type-27 cards over every slot of every point held by
                    // faction s_num.
                    int point_num = 0, syoku = 0, noukou = 0;
                    for (int i = 0; i < GAMEDATA.S_Data[s_num].PointNum.Count; i++)
                    {
                        for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                        {
                            point_num = GAMEDATA.S_Data[s_num].PointNum[i];
                            if (GAMEDATA.P_Data[point_num].Card[j].Type == 15)//拠点部隊
                            {
                                syoku++; 
                            }
                            else if (GAMEDATA.P_Data[point_num].Card[j].Type == 27) //農耕部隊
                            {
                                noukou++;
                            }
                            
                        }
                    }
                    // A type-27 unit is spawned into an empty partner slot while the type-27 count
                    // is at most three times the type-15 count. For example, 2 and 6 pass, 2 and 7
                    // do not, and 0 and 0 pass.
                    if (noukou <= syoku * 3)
                    {
                        if (GAMEDATA.P_Data[po_num].Card[enemy_sub_num].Type == ConstParam.UNIT_NO)
                        {
                            GAMEDATA.P_Data[po_num].Card[enemy_sub_num].SetData(27);
                            GAMEDATA.P_Data[po_num].Card[enemy_sub_num].Seni = 0;
                            GAMEDATA.P_Data[po_num].Card[enemy_sub_num].IsTurnEnd = false;
                            if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[enemy_sub_num].SetNaiseiKoukaData(4);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                    }
                    break;
                // Kinds 0 and 5 do nothing here; any kind not handled above shows a message box.
                case 0:
                    break;
                case 5:
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show("セットされていないスキルです");
                    break;
            }

            // Units of kind 4 lose 1 HP per call. At 0 HP the owning faction's list card loses one
            // placed count and the slot is emptied.
            if (MD.GetInt(DDT.UNIT, Type, (int)UNIT_DATA.SYUBETSU) == 4)//1ターン経過する毎に（経時減少）
            {
                HP -= 1;
                if (HP <= 0)
                {
                    // BaseCardListNum is the index into the faction's C_Data, so this line must
                    // run before ToNoUnit overwrites it with -4.
                    GAMEDATA.S_Data[GAMEDATA.P_Data[po_num].Syozoku].C_Data[BaseCardListNum].CurNumUnitSetted -= 1;
                    ToNoUnit();
                    Status = UnitStatus.NORMAL;
                }
            }
        }

        /// <summary>
        /// noneにする
        /// </summary>
        public void ToNoUnit()
        {
            // Marks the slot empty with Type UNIT_NO and negative markers (Time -100,
            // CurNumUnitSetted -1, BaseCardListNum -4, both levels -1). Seni, Seni_Max, Exp,
            // IsTurnEnd, Gijyutu and the *_Next fields keep their old values.
            this.Type = ConstParam.UNIT_NO;
            this.HP = 0;
            this.HP_Max = 0;
            this.Attack = 0;
            this.Deffence = 0;
            this.Aggressive = 0;
            this.Heal = 0;
            this.Kaitaku = 0;
            this.Skill_Type = 0;
            this.Skill_Rate = 0;
            this.Break = 0;
            this.Cost = 0;
            this.Status = UnitStatus.NORMAL;
            this.Support = 0;
            this.Time = -100;
            this.CurNumUnitSetted = -1;
            this.BaseCardListNum = -4;
            this.UnitLevel_CardList = -1;
            this.UnitLevel_Setted = -1;
            this.Kyouka = 0;
        }
    }
}
