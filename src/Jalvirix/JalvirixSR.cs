/*
 * Loads a whole Shift_JIS text file into memory in the constructor, then serves it line by line
 * through a shared cursor, CurLineNum, which starts at -1. Each Read, ReadInt, ReadFloat and
 * CheckString call advances one line and stores it in ReadData. All of them except CheckString
 * also split the line into SplitData, by a comma or a given character, and return either the whole
 * line or one field. Skip advances until a line equals a given word, and CheckString checks for an
 * expected marker line, showing nearby matches and surrounding lines in an error dialog when the
 * line differs.
 */
using System;
using CEdit;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Jalvirix
{
    /// <summary>
    /// このクラスはファイルの読み込みを行います（Sは読み込み、Reader）
    /// </summary>
    public class JalvirixSR : IDisposable
    {                                             
        private StreamReader SR;

        // 読み込んだファイルのデータをいったんListに保存する
        private List<string> AllData;

        public string ReadData = "";

        public string[] SplitData;

        public int CurLineNum { get; set; }

        /// <summary>
        /// SR stays assigned after being closed, so this is true whenever the file was read and
        /// false only when the constructor returned early for a missing file with isnofileok.
        /// </summary>
        public bool IsDataExist
        {
            get
            {
                if (SR == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 指定したテキストファイルを読み込む
        /// Pathはtextファイルのパス、isnofileokはパスにファイルがなくてもエラーを出さないならtrue
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isnofileok"></param>
        public JalvirixSR(string path, bool isnofileok = false)
        {
            this.CurLineNum = -1;

            if (File.Exists(path) == false)
            {
                // Returning here leaves SR and AllData null, so every read method needs
                // IsDataExist checked first.
                if (isnofileok == true) return;

                MessageBox.Show("対象の読み込みファイルがありません\npass：" + path);
            }
            this.SR = new StreamReader(path, Encoding.GetEncoding("shift_jis"));

            this.AllData = new List<string>();
            string str = null;
            while (true)
            {

                str = this.SR.ReadLine();

                if (str == null) break;
                this.AllData.Add(str);
            }
            this.SR.Close();
            this.SR.Dispose();
        }

        /// <summary>
        /// 次の文字を読み込む。splitnum = 読み込む文字を,で区切った数。
        /// </summary>
        /// <param name="splitnum"></param>
        /// <returns></returns>
        public string Read( int splitnum = -1)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(',');

            // splitnum -1 returns the whole line; otherwise, for example, "a,b,c" allows indices 0
            // to 2, and 3 shows a message and returns "".
            if( splitnum == -1) return this.ReadData;
            if(splitnum > this.SplitData.Length - 1)
            {
                MessageBox.Show("読み込みデータが異常です:JalvirixSR.Read() splitnum =" + splitnum.ToString() + " 可能最大split数=" + (this.SplitData.Length-1).ToString() );
                return "";
            }
            return this.SplitData[splitnum];
        }

        // 指定したword位置まで検索する
        public bool Skip(string word)
        {
            // The search starts at the next line. On success the cursor rests on the matched line,
            // so the next Read returns the line after it; on failure it rests at AllData.Count.
            do
            {
                ++this.CurLineNum;

                if (this.AllData.Count == this.CurLineNum)
                {
                    MessageBox.Show(word + "が見つかりません。:JalvirixSR:Skip(string word)");
                    return false;
                }

            } while (this.AllData[CurLineNum] != word);

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(',');

            return true;
        }

        //char型を指定して文字を読み込む
        public string Read( int splitnum, char split_charactor)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(split_charactor);

            if (splitnum == -1) return this.ReadData;
            if( splitnum > this.SplitData.Length - 1)
            {
                MessageBox.Show("読み込みデータが異常です:JalvirixSR.Read() splitnum =" + splitnum.ToString() + " 可能最大split数=" + (this.SplitData.Length-1).ToString() );
                return "";
            }
            return this.SplitData[splitnum];
        }

        public int GetLineNum()
        {
            return this.AllData.Count;
        }

        public int ReadInt(int splitnum = -1)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(',');

            // Unlike Read, this has no field-count check: a missing field or non-numeric text ends
            // in an exception from indexing or int.Parse.
            if (splitnum == -1) return int.Parse(this.ReadData);
            return int.Parse(this.SplitData[splitnum]);
        }

        public int ReadInt(int splitnum, char split_charactor)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(split_charactor);
            
            if (splitnum == -1) return int.Parse(this.ReadData);
            return int.Parse(this.SplitData[splitnum]);
        }

        public float ReadFloat(int splitnum)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(',');
            
            // float.Parse here uses the current culture's decimal separator.
            if (splitnum == -1) return float.Parse(this.ReadData);

            return float.Parse(this.SplitData[splitnum]);
        }

        public float ReadFloat(int splitnum, char split_charactor)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];
            this.SplitData = this.ReadData.Split(split_charactor);
            if (splitnum == -1) return float.Parse(this.ReadData);
            return float.Parse(this.SplitData[splitnum]);
        }

        public bool CheckString(string check_message)
        {
            ++this.CurLineNum;

            this.ReadData = this.AllData[CurLineNum];

            // The result is true whether or not the line matched; a mismatch is reported only
            // through the dialog.
            if( this.ReadData != check_message)
            {
                string messe = "　　◆◆◆エラー内容◆◆◆\n" +
                                            "読み込みデータ中に「" + check_message + "」が見つかりません\n";

                messe += "\n";

                int i = this.CurLineNum - 1;

                for (; i != -1; --i)
                {
                    if( this.AllData[( i )] == check_message)
                    {
                        messe += "前検索：" + (this.CurLineNum - i).ToString() + "行前で見つかりました。\n";
                        break;
                    }
                }

                if ( i == -1) messe += "前検索：見つかりませんでした\n";

                i = this.CurLineNum + 1;

                for (; i != this.AllData.Count; ++i)
                {
                    if( this.AllData[i] == check_message)
                    {
                        messe += "後検索：" + (i - this.CurLineNum).ToString() + "行後で見つかりました。\n";
                        break;
                    }
                }

                if (i == this.AllData.Count) messe += "後検索：見つかりませんでした\n";

                messe += "\n";
                messe += "　　◆◆◆現在のコード位置周辺◆◆◆\n";
                messe += "現在の行数：" + this.CurLineNum.ToString() + "\n";


                messe += "\n";

                int j = this.CurLineNum - 10;
                int k = this.CurLineNum + 10;

                if (j < 0) j = 0;
                if (k >= this.AllData.Count) k = this.AllData.Count - 1;

                for( int l = j; l < k; ++l)
                {
                    messe += l.ToString() + ":" + this.AllData[l] + "\n";
                }

                UtiDialog.ShowErrorDialog("データ読み込みエラー：シンボルが見つかりませんでした", messe);
            }
            return true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// 使用しているデータを開放
        /// </summary>
        public void End()
        {
            this.Dispose();
        }
    }
}
