/*
 * Static scorers that each pick one entry of pointlist and mark it by setting
 * IsNaiseiUnitSet_Yotei, so later calls in the same pass skip it. Each score is the gap between a
 * maximum and a current value (Gijyutu for the Gijyutu_ methods, Hatten for the Nouti_ and Mati_
 * ones), weighted 1.5 when RP_Enemy is empty. The _Huku variants add each RP_My entry's gap,
 * weighted 1.25 when IsEPoLinsetu is false, and the _Zen variants also add same-Syozoku points
 * from the entry's area in GAMEDATA, requiring at least three contributors. The highest score
 * above 0 wins, with ties going to the earliest entry; its PointNum is returned, or -1.
 */
using System.Collections.Generic;
using static RendaVia.CL8G;

namespace RendaVia
{
    public class UnitSetThinkFunc
    {
        /// <summary>
        /// Scores each unmarked entry by its own Gijyutu gap alone; Max_Gijyutu 100 and Gijyutu 60
        /// score 40, or 60 when RP_Enemy is empty.
        /// </summary>
        public static int Gijyutu_Tan(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            // sc starts at 0 and the comparison is strict, so an entry with no gap, or one tied
            // with an earlier winner, is never chosen.
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;

                // The cast truncates after weighting: a gap of 7 with weight 1.5 scores 10, not
                // 10.5.
                int kangaekata = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * siyou);

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            // Marking the winner here keeps a later call in the same pass from choosing the same
            // entry.
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }

        /// <summary>
        /// Adds the weighted gaps of each RP_My entry to the entry's own gap; unlike the Hatten
        /// variants, entries with an empty RP_My still compete on their own gap.
        /// </summary>
        public static int Gijyutu_Huku(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    // siyou is reset for each RP_My entry, so the 1.5 weight applies only to the
                    // entry's own gap; for example, an own gap of 40 plus RP_My gaps of 10
                    // (IsEPoLinsetu false, giving 12) and 8 (true, giving 8) totals 60.
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Gijyutu - pointlist[i].RP_My[j].Gijyutu) * siyou);
                    kangaekata += kan;
                }

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }


        /// <summary>
        /// Works like Gijyutu_Huku but also adds same-Syozoku points in the entry's area that are
        /// not already in RP_My, each at weight 1; kensuu counts the RP_My entries plus those extra
        /// points.
        /// </summary>
        public static int Gijyutu_Zen(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int kensuu = 0;
            int point = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                // kensuu restarts for each entry, so counts never carry over between entries.
                kensuu = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    kensuu += 1;
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Gijyutu - pointlist[i].RP_My[j].Gijyutu) * siyou);
                    kangaekata += kan;
                }

                // The area is found through the entry's PointNum and that point's AreaSyozoku.
                AreaData ad = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];

                for (int j = 0; j < ad.PointNum.Count; ++j)
                {
                    siyou = 1;
                    if (GAMEDATA.P_Data[ad.PointNum[j]].Syozoku != pointlist[i].SeiryokuNum) continue;           // 所属が違う場合、
                    if (ad.PointNum[j] == pointlist[i].PointNum) continue;                                                // 本人の場合、

                    // Skips area points already counted through RP_My, so no point's gap is added
                    // twice.
                    bool flag = false;
                    for (int n = 0; n < pointlist[i].RP_My.Count; ++n)
                    {
                        if (pointlist[i].RP_My[n].PointNum == ad.PointNum[j])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag == true) continue;

                    kensuu += 1;

                    int kan = (int)((GAMEDATA.P_Data[ad.PointNum[j]].Gijyutu_Max - GAMEDATA.P_Data[ad.PointNum[j]].Gijyutu) * siyou);
                    kangaekata += kan;
                }
                // At least three contributors besides the entry itself are needed, for example two
                // RP_My entries and one more area point; with fewer, the entry cannot be selected
                // however large its score.
                if (kensuu >= 3 &&  sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                point = pointlist[select].PointNum;
            }
            return point;
        }

        /// <summary>
        /// Same scheme as Gijyutu_Tan but on Hatten; entries already at Max_Hatten are skipped
        /// outright.
        /// </summary>
        public static int Nouti_Tan(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            int sc = 0;
            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                if (pointlist[i].Hatten == pointlist[i].Max_Hatten) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }

        /// <summary>
        /// Same scheme as Gijyutu_Huku but on Hatten, except that entries with no RP_My entries are
        /// skipped.
        /// </summary>
        public static int Nouti_Huku(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                // Because of this skip, an entry without RP_My entries cannot win even with a
                // large gap of its own.
                if (pointlist[i].RP_My.Count == 0) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * siyou);
                    kangaekata += kan;
                }

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }

        /// <summary>
        /// Same scheme as Gijyutu_Zen but on Hatten, using Hatten_Max and Hatten from
        /// GAMEDATA.P_Data for the area points; entries with no RP_My entries are skipped first.
        /// </summary>
        public static int Nouti_Zen(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int kensuu = 0;
            int point = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                kensuu = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                if (pointlist[i].RP_My.Count == 0) continue;

                float siyou = 1;
                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    kensuu += 1;
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * siyou);
                    kangaekata += kan;
                }

                AreaData ad = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];

                for (int j = 0; j < ad.PointNum.Count; ++j)
                {
                    siyou = 1;
                    if (GAMEDATA.P_Data[ad.PointNum[j]].Syozoku != pointlist[i].SeiryokuNum) continue;           // 所属が違う場合、
                    if (ad.PointNum[j] == pointlist[i].PointNum) continue;                                                // 本人の場合、

                    bool flag = false;
                    for (int n = 0; n < pointlist[i].RP_My.Count; ++n)
                    {
                        if (pointlist[i].RP_My[n].PointNum == ad.PointNum[j])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag == true) continue;

                    kensuu += 1;

                    int kan = (int)((GAMEDATA.P_Data[ad.PointNum[j]].Hatten_Max - GAMEDATA.P_Data[ad.PointNum[j]].Hatten) * siyou);
                    kangaekata += kan;
                }
                // Since kensuu starts from the RP_My count, an entry with three or more RP_My
                // entries qualifies without any extra area points.
                if (kensuu >= 3 && sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                point = pointlist[select].PointNum;
            }
            return point;
        }

        /// <summary>
        /// Scores exactly as Nouti_Tan does, on Hatten and Max_Hatten, and marks its winner the
        /// same way.
        /// </summary>
        public static int Mati_Tan(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                if (pointlist[i].Hatten == pointlist[i].Max_Hatten) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }

        /// <summary>
        /// Scores exactly as Nouti_Huku does, including the skip for an empty RP_My.
        /// </summary>
        public static int Mati_Huku(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int val = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                if (pointlist[i].RP_My.Count == 0) continue;

                float siyou = 1;

                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * siyou);
                    kangaekata += kan;
                }

                if (sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                val = pointlist[select].PointNum;
            }
            return val;
        }

        /// <summary>
        /// Scores exactly as Nouti_Zen does, including the three-contributor minimum and the
        /// exclusion of points already in RP_My.
        /// </summary>
        public static int Mati_Zen(List<int> cardnum, List<EnemyTurn.PointForCalc> pointlist)
        {
            int kensuu = 0;
            int point = -1;
            int select = -1;
            int sc = 0;

            for (int i = 0; i < pointlist.Count; ++i)
            {
                kensuu = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei == true) continue;
                if (pointlist[i].RP_My.Count == 0) continue;

                float siyou = 1;
                if (pointlist[i].RP_Enemy.Count == 0) siyou += 0.5f;
                int kangaekata = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * siyou);

                for (int j = 0; j < pointlist[i].RP_My.Count; ++j)
                {
                    kensuu += 1;
                    siyou = 1;

                    if (pointlist[i].RP_My[j].IsEPoLinsetu == false) siyou += 0.25f;
                    int kan = (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * siyou);
                    kangaekata += kan;
                }

                AreaData ad = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];

                for (int j = 0; j < ad.PointNum.Count; ++j)
                {
                    siyou = 1;
                    if (GAMEDATA.P_Data[ad.PointNum[j]].Syozoku != pointlist[i].SeiryokuNum) continue;           // 所属が違う場合、
                    if (ad.PointNum[j] ==  pointlist[i].PointNum) continue;                                                // 本人の場合、

                    bool flag = false;
                    for (int n = 0; n < pointlist[i].RP_My.Count; ++n)
                    {
                        if (pointlist[i].RP_My[n].PointNum ==  ad.PointNum[j])
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag == true) continue;

                    kensuu += 1;

                    int kan = (int)((GAMEDATA.P_Data[ad.PointNum[j]].Hatten_Max - GAMEDATA.P_Data[ad.PointNum[j]].Hatten) * siyou);
                    kangaekata += kan;
                }
                if (kensuu >= 3 && sc < kangaekata)
                {
                    sc = kangaekata;
                    select = i;
                }
            }
            // point stays -1 when every entry is marked, skipped, short of contributors or scores
            // 0 or less.
            if (select != -1)
            {
                pointlist[select].IsNaiseiUnitSet_Yotei = true;
                point = pointlist[select].PointNum;
            }
            return point;
        }
    }
}
