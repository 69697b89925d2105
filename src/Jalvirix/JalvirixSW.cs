/*
 * Buffers lines in memory, with each Write overload adding one line. The lines are written to the
 * path only when End runs, which replaces any existing file using Shift_JIS and then clears the
 * buffer. Nothing reaches disk before End.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Jalvirix
{
    /// <summary>
    /// このクラスはファイルの保存を行います（Wは書き込み、Witer）
    /// </summary>
    public class JalvirixSW : System.IDisposable
    {
        private StreamWriter SW;                        // クラス使用用変数

        // 保存データのText
        private List<string> SaveData;

        private string SaveDataPath = "";

        // コンストラクタ
        public JalvirixSW(string path)
        {
            this.SaveDataPath = path;
            this.SaveData = new List<string>();
        }


        /// <summary>
        /// 書き込みメッセージの登録
        /// </summary>
        /// <param name="data"></param>
        public void Write(string data)
        {
            this.SaveData.Add(data);
        }

        public void Write(int data)
        {
            this.SaveData.Add(data.ToString());
        }

        /// <summary>
        /// float.ToString uses the current culture, as does the float.Parse in
        /// JalvirixSR.ReadFloat.
        /// </summary>
        public void Write( float data)
        {
            this.SaveData.Add( data.ToString() );
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// SWを閉じてファイルを保存する
        /// </summary>
        public void End()
        {
            // Passing false for append replaces the file instead of extending it.
            SW = new StreamWriter(this.SaveDataPath, false, Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < this.SaveData.Count; ++i)
            {
                this.SW.WriteLine(this.SaveData[i]);
            }
            this.SW.Close();
            this.SW.Dispose();

            // Because the buffer is cleared, a second End call would write an empty file.
            this.SaveData.Clear();

            this.Dispose();
        }
    }
}
