/*
 * Reads and writes the game's save slots, one text file per slot under save/, through JalvirixSR
 * and JalvirixSW. Each file starts with a "SaveData" head of six integers, then an "AllData"
 * section with the history of past plays, then, only for a game in progress, a "Game" section
 * holding the state of every point and faction. Write and LoadData must keep exactly the same
 * field order. The head can be read on its own (ReadHead), so the slot list and unlock flags are
 * filled without loading a game. The static fields hold per-slot unlock flags and the selected
 * slot, shared with the screens that call these methods.
 */
using System.Collections.Generic;
using Jalvirix;

namespace RendaVia
{
    /// <summary>
    /// セーブデータ(save/スロット番号.sav)の読み書き
    /// 先頭に状態と解放フラグ、次にAllData(過去のプレイ情報)、途中のゲームがあれば最後にGame
    /// </summary>
    public static class SaveLoad
    {
        /// <summary>
        /// Number of slots; the per-slot arrays below and every loop over slots are sized by it.
        /// </summary>
        public const int SLOTNUM = 7;

        //データの状態
        const int NODATA = 0;
        const int PLAYING = 1;
        const int CLEAR = 2;

        /// <summary>
        /// -1 means no slot yet; LoadData sets CurSelectedDataNum, and SaveData reads it to copy
        /// the unlock flags of the loaded slot into the slot being written.
        /// </summary>
        public static int CurCursoledDataNum = -1;
        public static int CurSelectedDataNum = -1;
        /// <summary>
        /// Set to true after every Write so a displayed slot list can tell the files have changed;
        /// nothing in this class sets it back to false.
        /// </summary>
        public static bool IsDataListRenewal = false;

        //スロット毎の難易度解放(-1は易しいのみ)、シナリオ解放(-1はシナリオ1のみ)、新しく始めるデータかどうか
        public static int[] IsHardModeOK = new int[SLOTNUM];
        public static int[] ScenarioOK = new int[SLOTNUM];
        /// <summary>
        /// True for a slot whose head state is not PLAYING, that is an empty or cleared slot;
        /// filled in by GetSaveDataList.
        /// </summary>
        public static bool[] IsRestart = new bool[SLOTNUM];

        static string GetPath(int num)
        {
            // Slot 3 maps to "save/3.sav": slots are numbered from 0 in the path but shown from 1
            // in the list.
            return "save/" + num + ".sav";
        }

        //先頭の情報(状態、難易度解放、シナリオ解放、プレイ回数、ターン、勢力)
        static int[] ReadHead(JalvirixSR sr)
        {
            // The six values come in the order Write puts them: state, hard-mode flag, scenario
            // flag, play count, turn, player faction.
            sr.CheckString("SaveData");
            int[] head = new int[6];
            for (int i = 0; i < head.Length; i++) head[i] = sr.ReadInt();
            return head;
        }

        static int[] ReadHead(int num)
        {
            // Opens and closes the file for a single head, so each of GetSaveDataList,
            // GetIsHardModeOK and GetScenarioOK opens all seven files in turn.
            JalvirixSR sr = new JalvirixSR(GetPath(num));
            int[] head = ReadHead(sr);
            sr.End();
            return head;
        }

        //保存したデータの一覧
        public static string[] GetSaveDataList()
        {
            string[] list = new string[SLOTNUM];
            for (int i = 0; i < SLOTNUM; i++)
            {
                int[] head = ReadHead(i);
                IsRestart[i] = (head[0] != PLAYING);
                // Labels count from 1, so slot 0 shows "Dt1". A game in progress shows the
                // faction's short name and head[4]+1, so a save made at turn 0 reads "1ターン".
                if (head[0] == NODATA) list[i] = "Dt" + (i + 1) + ": No Data";
                else if (head[0] == CLEAR) list[i] = "Dt" + (i + 1) + ": Clear Data";
                else list[i] = "Dt" + (i + 1) + ": " + MD.GetString(DDT.SEIRYOKU, head[5], (int)DSEIRYOKU.SYOURYAKU_NAME) + " " + (head[4] + 1) + "ターン";
            }
            return list;
        }

        //難易度を選べるかどうか
        public static void GetIsHardModeOK()
        {
            for (int i = 0; i < SLOTNUM; i++) IsHardModeOK[i] = ReadHead(i)[1];
        }

        //追加シナリオを選べるかどうか
        public static void GetScenarioOK()
        {
            for (int i = 0; i < SLOTNUM; i++) ScenarioOK[i] = ReadHead(i)[2];
        }

        /// <summary>
        /// データを読み込む。途中のゲームがなければ、前のゲームを消して新しいゲームを始める(勢力は未選択)
        /// </summary>
        public static void LoadData(int num)
        {
            JalvirixSR sr = new JalvirixSR(GetPath(num));
            int[] head = ReadHead(sr);
            CurSelectedDataNum = num; //クリアとセーブはこのスロットに
            IsHardModeOK[num] = head[1];
            ScenarioOK[num] = head[2];
            GAMEDATA.AllGame_NumPlay = head[3];

            //過去のプレイ
            sr.CheckString("AllData");
            // Skips the "-" line that Write puts right after "AllData".
            sr.Read();
            // Three blocks of six integers, in the same order as Write's loop over its plays
            // array.
            for (int i = 0; i < 6; i++) GAMEDATA.AllGame_PlayedSeiryoku[i] = sr.ReadInt();
            for (int i = 0; i < 6; i++) GAMEDATA.AllGame_GameLevel[i] = sr.ReadInt();
            for (int i = 0; i < 6; i++) GAMEDATA.AllGame_Scenario[i] = sr.ReadInt();
            // Appends the saved pairs to these lists; WritePairs wrote a count line and then one
            // "value,play count" line per entry.
            ReadPairs(sr, CL8G.SeiryokuGekiha, CL8G.SeiryokuGekiha_PlayNum);
            ReadPairs(sr, CL8G.ClearMatiNum, CL8G.ClearMatiNum_PlayNum);
            CL8G.SetSkillData(CL8G.SeiryokuGekiha, CL8G.SeiryokuGekiha_PlayNum, GAMEDATA.AllGame_GameLevel, GAMEDATA.AllGame_NumPlay);

            //前のゲームの状態を消す
            CL8G.PlayerSyozoku = ConstParam.NONE;
            // These resets happen for every state, so loading an empty or cleared slot starts with
            // no faction chosen and turn 0.
            CL8G.IsEnding = ConstParam.NONE;
            CL8G.KageUnitSet = 0;
            GAMEDATA.Turn = 0;
            if (head[0] == PLAYING)
            {
                // Follows the order of Write's Game section; PlayerSyozoku and Turn are read again
                // here even though the head also holds them.
                sr.CheckString("Game");
                CL8G.GameLevel = sr.ReadInt();
                CL8G.ScenarioNum = sr.ReadInt();
                CL8G.PlayerSyozoku = sr.ReadInt();
                GAMEDATA.Turn = sr.ReadInt();
                CL8G.KageUnitSet = sr.ReadInt();
                CL8G.E_Data.CurSeiryoku = CL8G.PlayerSyozoku;
                MD.SelectOptionNum(DDT.SEIRYOKU, CL8G.ScenarioNum);
            }
            // Every point is rebuilt and its status text removed even when there is no game to
            // read. Only for PLAYING does each point then read one line of eight comma-separated
            // fields, followed by one line per card.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                //前のゲームの状態表示も消す
                for (int j = 0; j < ConstParam.POINT_PONUM; j++) CL7G.MojiController.DeleteMoji(i, j);
                GAMEDATA.P_Data[i] = new PointData(i);
                if (head[0] != PLAYING) continue;
                PointData p = GAMEDATA.P_Data[i];
                sr.Read();
                p.Syozoku = int.Parse(sr.SplitData[0]);
                p.Hatten = int.Parse(sr.SplitData[1]);
                p.Diffence = int.Parse(sr.SplitData[2]);
                p.Gijyutu = int.Parse(sr.SplitData[3]);
                p.Hatten_Exp = int.Parse(sr.SplitData[4]);
                p.Diffence_Exp = int.Parse(sr.SplitData[5]);
                p.CardGetPoint = int.Parse(sr.SplitData[6]);
                p.IsCardGet = sr.SplitData[7] == "1";
                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                {
                    ReadCard(sr, p.Card[j], p.Syozoku);
                    // Cards whose status is not NORMAL get a status text whose index is the status
                    // value minus one.
                    if (p.Card[j].Status != CardInfo.UnitStatus.NORMAL) CL7G.MojiController.SetMoji((int)p.Card[j].Status - 1, i, j);
                }
            }
            for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
            {
                GAMEDATA.S_Data[i] = new SeiryokuData(i);
                if (head[0] != PLAYING) continue;
                SeiryokuData s = GAMEDATA.S_Data[i];
                sr.Read();
                s.Sisan = int.Parse(sr.SplitData[0]);
                s.Gijyutu = float.Parse(sr.SplitData[1]);
                s.SisanPerTurn = int.Parse(sr.SplitData[2]);
                s.CurGetPoint = int.Parse(sr.SplitData[3]);
                // PointNum takes the newly read list itself, while the next three lists are copied
                // into the faction's existing containers, which must be large enough for the saved
                // counts.
                s.PointNum = ReadList(sr);
                ReadList(sr).CopyTo(s.UnitGetPoint);
                ReadList(sr).CopyTo(s.UnitLevel);
                ReadList(sr).CopyTo(s.UnitExp);
                for (int j = 0; j < ConstParam.CARD_MAX; j++) ReadCard(sr, s.C_Data[j], i);
            }
            sr.End();

            //シナリオ5は専用のマップ
            CL7G.MapController.End();
            // Runs on every load, so the map is chosen from whatever ScenarioNum holds; for a game
            // in progress that is the value just read.
            CL7G.MapController = new Map(CL8G.ScenarioNum == 4);
        }

        /// <summary>
        /// 途中のゲームを保存する
        /// </summary>
        public static void SaveData(int num)
        {
            // The current play's history entry sits at index AllGame_NumPlay; SaveInitData with
            // isending writes the same index and only then increments the count.
            GAMEDATA.AllGame_PlayedSeiryoku[GAMEDATA.AllGame_NumPlay] = CL8G.PlayerSyozoku;
            GAMEDATA.AllGame_Scenario[GAMEDATA.AllGame_NumPlay] = CL8G.ScenarioNum;
            // Saving into a different slot carries over the unlock flags of the loaded slot, and
            // afterwards the new slot becomes the selected one.
            IsHardModeOK[num] = IsHardModeOK[CurSelectedDataNum];
            ScenarioOK[num] = ScenarioOK[CurSelectedDataNum];
            CurSelectedDataNum = num;
            Write(num, PLAYING);
        }

        /// <summary>
        /// isending == true：エンディング後、クリアを記録して次のプレイへ。false：データの消去
        /// </summary>
        public static void SaveInitData(int num, bool isending)
        {
            if (isending)
            {
                GAMEDATA.AllGame_PlayedSeiryoku[GAMEDATA.AllGame_NumPlay] = CL8G.PlayerSyozoku;
                GAMEDATA.AllGame_Scenario[GAMEDATA.AllGame_NumPlay] = CL8G.ScenarioNum;
                // The count goes up after the entry is written: with 2 finished plays the entry
                // goes to index 2 and the count becomes 3.
                GAMEDATA.AllGame_NumPlay++;
                // Both flags are set to 0 before the two GV.Save calls, and Write runs after those
                // calls, so whatever the calls leave in the arrays is what the file gets.
                IsHardModeOK[num] = 0;
                ScenarioOK[num] = 0;
                GV.Save.SetOKHardMode();
                GV.Save.SetOKAddScenario();
                Write(num, CLEAR);
            }
            else
            {
                // Erasing stores NONE in both flags; Write below then replaces the history with
                // NONE values and empty pair lists.
                IsHardModeOK[num] = ConstParam.NONE;
                ScenarioOK[num] = ConstParam.NONE;
                Write(num, NODATA);
            }
        }

        static void Write(int num, int state)
        {
            JalvirixSW sw = new JalvirixSW(GetPath(num));
            sw.Write("SaveData");
            sw.Write(state);
            sw.Write(IsHardModeOK[num]);
            sw.Write(ScenarioOK[num]);
            // An empty slot records 0 plays, whatever the global count is.
            sw.Write(state == NODATA ? 0 : GAMEDATA.AllGame_NumPlay);
            sw.Write(GAMEDATA.Turn);
            sw.Write(CL8G.PlayerSyozoku);

            sw.Write("AllData");
            // Placeholder line that LoadData skips with sr.Read.
            sw.Write("-");
            int[][] plays = { GAMEDATA.AllGame_PlayedSeiryoku, GAMEDATA.AllGame_GameLevel, GAMEDATA.AllGame_Scenario };
            for (int k = 0; k < plays.Length; k++)
            {
                for (int i = 0; i < 6; i++) sw.Write(state == NODATA ? ConstParam.NONE : plays[k][i]);
            }
            // For NODATA the count written is 0, so the play-count lists are never indexed.
            WritePairs(sw, state == NODATA ? new List<int>() : CL8G.SeiryokuGekiha, CL8G.SeiryokuGekiha_PlayNum);
            WritePairs(sw, state == NODATA ? new List<int>() : CL8G.ClearMatiNum, CL8G.ClearMatiNum_PlayNum);

            // Only a game in progress writes this section, and LoadData reads it only when the
            // head state is PLAYING, which keeps the two in step.
            if (state == PLAYING)
            {
                sw.Write("Game");
                sw.Write(CL8G.GameLevel);
                sw.Write(CL8G.ScenarioNum);
                sw.Write(CL8G.PlayerSyozoku);
                sw.Write(GAMEDATA.Turn);
                sw.Write(CL8G.KageUnitSet);
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    PointData p = GAMEDATA.P_Data[i];
                    // Eight fields, in the order LoadData parses SplitData[0] to [7]; IsCardGet is
                    // written as 1 or 0.
                    sw.Write(p.Syozoku + "," + p.Hatten + "," + p.Diffence + "," + p.Gijyutu + "," + p.Hatten_Exp + ","
                        + p.Diffence_Exp + "," + p.CardGetPoint + "," + (p.IsCardGet ? 1 : 0));
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++) WriteCard(sw, p.Card[j]);
                }
                for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
                {
                    SeiryokuData s = GAMEDATA.S_Data[i];
                    // Read back as int, float, int and int, followed by the four count-prefixed
                    // list lines.
                    sw.Write(s.Sisan + "," + s.Gijyutu + "," + s.SisanPerTurn + "," + s.CurGetPoint);
                    sw.Write(JoinList(s.PointNum));
                    sw.Write(JoinList(s.UnitGetPoint));
                    sw.Write(JoinList(s.UnitLevel));
                    sw.Write(JoinList(s.UnitExp));
                    for (int j = 0; j < ConstParam.CARD_MAX; j++) WriteCard(sw, s.C_Data[j]);
                }
            }
            sw.End();
            IsDataListRenewal = true;
        }

        //カード一枚を一行に
        static void WriteCard(JalvirixSW sw, CardInfo c)
        {
            // 29 values per card; ReadCard's indexes 0 to 28 follow this exact order, so a field
            // added or moved here must be changed there too.
            int[] v = {
                c.Type, c.HP_Max, c.HP, c.Attack, c.Deffence, c.Seni_Max, c.Seni, c.Heal, c.Kaitaku, c.Break,
                c.Skill_Type, c.Skill_Rate, c.Aggressive, c.Cost, c.UnitLevel_CardList, c.UnitLevel_Setted, c.Exp, c.Time,
                c.CurNumUnitSetted, c.BaseCardListNum, c.Kyouka, c.HP_Max_Next, c.Attack_Next, c.Deffence_Next,
                (int)c.Status, c.IsTurnEnd ? 1 : 0, c.Support, c.Hosei, c.Gijyutu };
            sw.Write(string.Join(",", v));
        }

        static void ReadCard(JalvirixSR sr, CardInfo c, int seiryoku)
        {
            sr.Read();
            // Parses every field on the line, so a card line must hold at least 29 integers for
            // the indexes used below.
            int[] v = new int[sr.SplitData.Length];
            for (int i = 0; i < v.Length; i++) v[i] = int.Parse(sr.SplitData[i]);
            // SetData receives values 0 to 20 plus the faction passed in: the point's owner for
            // point cards, or the faction index for faction cards.
            c.SetData(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12], v[13],
                v[14], v[15], v[16], v[17], v[18], v[19], v[20], seiryoku);
            //SetDataはレベルから能力を計算し直すので、保存した値に戻す
            c.HP_Max = v[1];
            c.HP = v[2];
            c.Attack = v[3];
            c.Deffence = v[4];
            c.UnitLevel_CardList = v[14];
            c.UnitLevel_Setted = v[15];
            c.HP_Max_Next = v[21];
            c.Attack_Next = v[22];
            c.Deffence_Next = v[23];
            // Indexes 24 to 28 are set only here, because SetData does not receive them.
            c.Status = (CardInfo.UnitStatus)v[24];
            c.IsTurnEnd = v[25] == 1;
            c.Support = v[26];
            c.Hosei = v[27];
            c.Gijyutu = v[28];
        }

        //個数,値,値…
        static string JoinList(IList<int> list)
        {
            // The count comes first: [4, 7] becomes "2,4,7", and an empty list becomes "0".
            string s = list.Count.ToString();
            for (int i = 0; i < list.Count; i++) s += "," + list[i];
            return s;
        }

        static List<int> ReadList(JalvirixSR sr)
        {
            sr.Read();
            List<int> list = new List<int>();
            // SplitData[0] is the count and that many values follow it; "2,4,7" gives [4, 7].
            for (int i = 0; i < int.Parse(sr.SplitData[0]); i++) list.Add(int.Parse(sr.SplitData[i + 1]));
            return list;
        }

        //個数、その後に一行ずつ「値,プレイ回数」
        static void WritePairs(JalvirixSW sw, List<int> num, List<int> playnum)
        {
            // A count line, then lines such as "3,1"; playnum needs at least as many entries as
            // num.
            sw.Write(num.Count);
            for (int i = 0; i < num.Count; i++) sw.Write(num[i] + "," + playnum[i]);
        }

        static void ReadPairs(JalvirixSR sr, List<int> num, List<int> playnum)
        {
            // The count is read from its own line before the pair lines.
            int count = sr.ReadInt();
            for (int i = 0; i < count; i++)
            {
                sr.Read();
                num.Add(int.Parse(sr.SplitData[0]));
                playnum.Add(int.Parse(sr.SplitData[1]));
            }
        }
    }
}
