using System;
using System.Collections.Generic;
using System.Text;



namespace Jalvirix
{
    /// <summary>
    /// データを制御して語りかけるのです。はい。
    /// </summary>
    public class SAVESYSTEM
    {
        private int NumData;

        private bool[] IsUse;

        private string[] DateInfo;

        private int[] ContinueNum;

        private bool IsAddScenario;

        /// <summary>
        /// Uses -1 for locked and 0 for unlocked, not a bool; only 0 is written back as 1.
        /// </summary>
        private int IsHardOK = -1;

        /// <summary>
        /// データをロードして初期値にしたり記録したりする感じで。
        /// </summary>
        /// <param name="numdata">データの数を入力してください。</param>
        public SAVESYSTEM(int numdata)
        {
            NumData = numdata;

            IsUse = new bool[NumData];
            DateInfo = new string[NumData];
            ContinueNum = new int[NumData];

            for (int i = 0; i < NumData;i++ )
            {
                IsUse[i] = false;
                DateInfo[i] = "";
                ContinueNum[i] = 0;
            }

            //Note: メインデータ（ハード解放）
            System.IO.StreamReader file;
            string line = "";
            string[] line2 = null;

            // The file must exist and contain at least two flag lines plus one line per slot; a
            // missing file or a short file makes the reads below throw.
            file = new System.IO.StreamReader("save/main.sav",
            System.Text.Encoding.GetEncoding("shift_jis"));

            //Note: ハードモードじゃ・・・ないぜっ！
            int ishard = int.Parse(file.ReadLine());
            if (ishard == 0)
            {
                IsHardOK = -1;
            }
            else
            {
                //Note: ハードモードだぜっ・・・^^
                IsHardOK = 0;
            }

            //Note: 追加シナリオは解放されてませんっ！
            int isscenario = int.Parse(file.ReadLine());
            if (isscenario == 0)
            {
                IsAddScenario = false;
            }
            else
            {
                //Note: 追加シナリオ解放されてますぜっ・・・
                IsAddScenario = true;
            }

            //Note: これからデータを読み込むぜっ・・・
            for (int i = 0; i < NumData; i++)
            {
                line = file.ReadLine();
                line2 = line.Split('@');

                // A nodata slot still keeps its count, and its date text becomes New Data.
                if (line2[1] == "nodata")
                {
                    ContinueNum[i] = int.Parse(line2[0]);

                    IsUse[i] = false;

                    DateInfo[i] = "New Data";
                }
                else
                {
                    ContinueNum[i] = int.Parse(line2[0]);

                    IsUse[i] = true;

                    DateInfo[i] = line2[1];

                }
            }

            file.Close();
        }

        public int IsHardModeOK()
        {
            return IsHardOK;
        }

        public bool IsScenario()
        {
            return IsAddScenario;
        }

        

        /// <summary>
        /// Returns the stored date text for a used slot or New Game for an empty one; an
        /// out-of-range number shows a message box first.
        /// </summary>
        public string IsDataUse(int num)
        {
            if (num >= NumData || num < 0)
            {
                System.Windows.Forms.MessageBox.Show("数字が異常です:SAVESYSTEM:IsDataUse");
            }

            if (IsUse[num] == true)
            {
                return DateInfo[num];
            }
            else
            {
                return "New Game";
            }
        }

        public void SetOKHardMode()
        {
            IsHardOK = 0;
            List<string> seve = new List<string>();
            //一行ごとに読み込む。
            System.IO.StreamReader file;
            string line;
            file = new System.IO.StreamReader("save/main.sav",
            System.Text.Encoding.GetEncoding("shift_jis"));
            // Lines are copied up to the first empty line or the end of file, so anything after an
            // empty line is not written back.
            while (true)
            {
                line = file.ReadLine();
                if (line == null || line == "")
                {
                    break;
                }
                seve.Add(line);
            }
            file.Close();
            file.Dispose();

            System.IO.StreamWriter file2;
            file2 = new System.IO.StreamWriter("save/main.sav", false,
            System.Text.Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < seve.Count; i++)
            {
                // Only the first line, the hard-mode flag, is replaced with 1; every other line is
                // written back unchanged.
                if (i == 0)
                {
                    file2.WriteLine("1");
                    continue;
                }
                file2.WriteLine(seve[i]);
            }
            
            file2.Close();
            file.Dispose();
        }

        public void SetOKAddScenario()
        {
            IsAddScenario = true;
            List<string> seve = new List<string>();
            //一行ごとに読み込む。
            System.IO.StreamReader file;
            string line;
            file = new System.IO.StreamReader("save/main.sav",
            System.Text.Encoding.GetEncoding("shift_jis"));
            while (true)
            {
                line = file.ReadLine();
                if (line == null || line == "")
                {
                    break;
                }
                seve.Add(line);
            }
            file.Close();
            file.Dispose();

            System.IO.StreamWriter file2;
            file2 = new System.IO.StreamWriter("save/main.sav", false,
            System.Text.Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < seve.Count; i++)
            {
                // Only the second line, the added-scenario flag, is replaced with 1.
                if (i == 1)
                {
                    file2.WriteLine("1");
                    continue;
                }
                file2.WriteLine(seve[i]);
            }

            file2.Close();
            file.Dispose();
        }

        public int GetContinueNum(int num)
        {
            return ContinueNum[num];
        }

        /// <summary>
        /// With iscontinue, the slot's count goes up by one. Otherwise the slot takes the count of
        /// currentdatanum, which copies one slot's count into another.
        /// </summary>
        public void Update(int changedatanum, bool iscontinue,int currentdatanum)
        {
            if (iscontinue == true)
            {
                ContinueNum[changedatanum]++;
            }
            else
            {
                ContinueNum[changedatanum] = ContinueNum[currentdatanum];
            }

            System.DateTime dti = DateTime.Now;

            //データを入力
            IsUse[changedatanum] = true;

            // A single-digit month adds a space before the hour, and minutes under 10 get a
            // leading zero, so minute 7 is written as :07.
            string space = "";
            if (dti.Month >= 10)
            {
                space = "";
            }
            else
            {
                space = " ";
            }

            if (dti.Minute < 10)
            {
                DateInfo[changedatanum] = dti.Month + "/" + dti.Day + " " + space + dti.Hour + ":0" + dti.Minute;
            }
            else
            {
                DateInfo[changedatanum] = dti.Month + "/" + dti.Day + " " + space + dti.Hour + ":" + dti.Minute;
            }


            System.IO.StreamWriter file;
            file = new System.IO.StreamWriter("save/main.sav", false,
                    System.Text.Encoding.GetEncoding("shift_jis"));

            // The whole file is rewritten from the in-memory state, so any line of the old file
            // not held in these fields is lost.
            file.WriteLine(IsHardOK == 0 ? "1" : "0");
            file.WriteLine(IsAddScenario ? "1" : "0");
            for (int i = 0; i < NumData ; i++)
            {
                file.WriteLine(ContinueNum[i] + "@" + (IsUse[i] ? DateInfo[i] : "nodata"));
            }

            file.Close();
            file.Dispose();
        }

        /// <summary>
        /// Resets the slot to count 0 and unused, then rewrites the file, where that slot is saved
        /// as 0@nodata.
        /// </summary>
        public void Delete(int deletedatanum)
        {
            ContinueNum[deletedatanum] = 0;
            IsUse[deletedatanum] = false;
            DateInfo[deletedatanum] = "New Data";

            System.IO.StreamWriter file;
            file = new System.IO.StreamWriter("save/main.sav", false,
                    System.Text.Encoding.GetEncoding("shift_jis"));

            file.WriteLine(IsHardOK == 0 ? "1" : "0");
            file.WriteLine(IsAddScenario ? "1" : "0");
            for (int i = 0; i < NumData; i++)
            {
                file.WriteLine(ContinueNum[i] + "@" + (IsUse[i] ? DateInfo[i] : "nodata"));
            }

            file.Close();
            file.Dispose();
        }

    }
}
