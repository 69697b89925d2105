/*
 * Holds per-run values that do not depend on rendering: draw area size, windowed flag, end
 * request, base folder, save slot parameters and a frame timer. CalcTime measures the time since
 * its previous call with a Stopwatch and keeps the last 120 samples. It averages them into
 * DeltaTime and FPS, and GetDeltaTime then scales DeltaTime by one of two rate multipliers.
 * CalcTime also records whether the game window was the active form in this frame and in the frame
 * before. The remaining methods copy or empty folders on disk by recursing over files and
 * subdirectories.
 */
using System;

using System.Diagnostics;

using System.IO;
using System.Windows.Forms;

namespace Jalvirix
{
    /// <summary>
    /// //ゲームが立ちあがる時に作成する実行形態に依存しない予約変数を取りまとめるオブジェクト
    /// </summary>
    public class WINDOWSYSTEM
    {
        //変数部
        private bool IsEnd;//ゲームの終了要求を受け取ったらtrue

        private int Width_DrawArea;//描画範囲の大きさ（計算専用なのでそのままだと小さいかもしれない）
        private int Height_DrawArea;

        private int FPS;//1秒間のフレーム数

        private Stopwatch Sw;//ストップウォッチのインスタンス
        /// <summary>
        /// Index 0 holds the newest sample in seconds. Zeros mark slots not yet filled, and the
        /// averaging loop treats the first zero as the end of the data.
        /// </summary>
        private double[] DeltaTimeForCalc;//デルタタイム保存用の変数。移動平均取って滑らかにする。
        private double DeltaTime;//windowに問い合わせて取得したデルタタイムを代入して使用する。
        private double AllTime;//取得したデルタタイムを積算した値
        /// <summary>
        /// Index 0 is used by GetDeltaTime(true) and GetTimeRate(true), index 1 by the false forms;
        /// both start at 1.
        /// </summary>
        private float[] TimeRate;//delatTimeにかけて実際のデルタタイムを取得するための変数。０はメイン、１はシステムのタイマー
        private SaveDataParam[] SaveDataParam;//0ならBase。セーブオブジェクトの位置が入ってる。

        private bool[] IsWindowActive;//ウィンドウがアクティブかを両方いれる　0が現在 １が１フレーム前
        private bool IsWindow = true;

        //ゲームフォルダのベースを保存する文字列
        private string BaseFolder = "";



        public WINDOWSYSTEM()//インスタンス生成時に
        {

            //セーブデータ配列生成
            SaveDataParam = new SaveDataParam[5];
            for (int i = 0; i < SaveDataParam.Length; i++)
            {
                SaveDataParam[i] = new SaveDataParam();
            }

            // Because the stopwatch starts here, the first CalcTime measures the time since
            // construction.
            Sw = new Stopwatch();
            Sw.Start();//ストップウォッチの開始
            DeltaTimeForCalc = new double[120];//デルタタイム素点用配列
            for (int i = 0; i < DeltaTimeForCalc.Length; i++) DeltaTimeForCalc[i] = 0;//初期化
            TimeRate = new float[2] { 1f, 1f };//等速0はメインタイマー
            IsWindowActive = new bool[2] { true, true };
        }

        //get set
        public float GetDeltaTime(bool istimerate = true)
        {
            // With DeltaTime 0.016 and TimeRate[0] set to 0.5, the true form returns 0.008; the
            // false form uses TimeRate[1] instead.
            if (istimerate) return (float)(DeltaTime * TimeRate[0]);//盲目的な移動処理
            else return (float)(DeltaTime * TimeRate[1]);//倍率を加味した移動処理
        }
        public float GetFPS()
        {
            return FPS;
        }
        public double GetAllTime()
        {
            return AllTime;
        }
        public float GetTimeRate(bool ismain)
        {
            if (ismain) return TimeRate[0];
            else return TimeRate[1];
        }
        public void SetTimeRate(bool ismain, float rate)
        {
            if (ismain) TimeRate[0] = rate;
            else TimeRate[1] = rate;
        }


        public void CalcTime()
        {
            // Copying the current flag into slot 1 first keeps the previous frame's value for
            // IsActive_Before.
            IsWindowActive[1] = IsWindowActive[0];

            if (GV.VARIABLE.Window == Form.ActiveForm)
            {
                IsWindowActive[0] = true;
            }
            else IsWindowActive[0] = false;

            int DeltaAmountData = 0;//デルタタイム取得用の変数

            //デルタタイムの保存位置の移動(移動平均のためにやってる)▽
            for (int i = DeltaTimeForCalc.Length - 2; i >= 0; i--)//
            {
                // Shifting from the end backwards moves each sample one slot older without
                // overwriting one not yet moved; the sample at index 119 is dropped.
                DeltaTimeForCalc[i + 1] = DeltaTimeForCalc[i];//配列の添え字を１づつ加算して行って保存状態をずらす
            }
            //デルタタイムの保存位置の移動処理▲
            //デルタタイムの計算▽
            DeltaTimeForCalc[0] = (double)Sw.ElapsedTicks / (double)Stopwatch.Frequency;//配列の０番目にストップウォッチの前回から今回の取得までのティック数を割る
            AllTime += DeltaTimeForCalc[0];//デルタタイムを積算
            DeltaTime = 0;//平均値を取る前なので初期化

            for (int i = 0; i < DeltaTimeForCalc.Length; i++)//デルタタイム計算用の配列から平均値を計算する
            {
                // A zero ends the scan, so until 120 frames have passed only the recorded samples
                // are averaged.
                if (DeltaTimeForCalc[i] == 0) break;//計算用配列を見て回り、０になったら計算をやめる

                DeltaTime += DeltaTimeForCalc[i];//移動平均の計算
                DeltaAmountData++;//データの個数カウントを更新
            }

            // Example: with samples 0.016, 0.017 and 0.018 followed by zeros, the scan stops at
            // index 3, DeltaTime becomes 0.051 / 3 = 0.017 and FPS becomes (int)(1 / 0.017) = 58.
            DeltaTime = DeltaTime / DeltaAmountData;//移動平均の計算

            FPS = (int)(1.0 / DeltaTime);

            Sw.Reset();//ストップウォッチをリセット
            Sw.Start();//ストップウォッチの再スタート
        }

        public bool IsActive_Before()
        {
            return IsWindowActive[1];
        }

        //ウィンドウズ等々の入力操作
        public void SetEndFlag()//ゲームの終了を要求する
        {
            IsEnd = true;
        }
        public bool GetEndFlag()//外部からのゲームの終了要求を受け取る。trueで受け取る
        {
            return IsEnd;
        }

        public bool GetIsWindow()
        {
            return IsWindow;
        }
        public void SetIsWindow(bool iswindow)
        {
            IsWindow = iswindow;
        }

        public void SetDrawSize(int width, int height)
        {
            Width_DrawArea = width;
            Height_DrawArea = height;
        }
        public int GetDrawAreaWidth()
        {
            return Width_DrawArea;
        }
        public int GetDrawAreaHeight()
        {
            return Height_DrawArea;
        }

        public void ResetDebugWindowSizeForDebug()//デバッグ専用のゲームシステムの変更メソッド
        {
            SetDrawSize(1048, 1048);
            GV.VARIABLE.Window.Width = 1048;
            GV.VARIABLE.Window.Height = 1048;
        }

        public void SetBaseFolderPath(string path)
        {
            BaseFolder = path;
        }
        public string GetBaseFolderPath()
        {
            return BaseFolder;
        }

        /// <summary>
        /// copy先がNULLでないと動かないよ
        /// </summary>
        /// <param name="copyfolder"></param>
        /// <param name="copytofolderpath"></param>
        /// <param name="foldername"></param>
        public void CopyFolder(string copyfolder, string copytofolderpath, string foldername)
        {
            // An existing destination folder is first deleted with its contents, so the File.Copy
            // calls below, which do not overwrite, meet no existing files.
            if(Directory.Exists(copytofolderpath + "/" + foldername))
                Directory.Delete(copytofolderpath + "/" + foldername, true);
            Directory.CreateDirectory(copytofolderpath + "/" + foldername);

            string[] files = Directory.GetFiles(copyfolder);
            for (int i = 0; i < files.Length; i++)
            {
                // Splitting on both separators and taking the last piece yields the file name
                // whichever separator the path uses.
                string[] arr = files[i].Split('\\', '/');
                File.Copy(files[i], copytofolderpath + "/" + foldername + "/" + arr[arr.Length - 1]);
            }
            string[] folders = Directory.GetDirectories(copyfolder);
            for (int i = 0; i < folders.Length; i++)
            {
                string[] arr = folders[i].Split('\\', '/');
                // Each subdirectory is copied by a recursive call, which creates it under the new
                // folder.
                CopyFolder(folders[i], copytofolderpath + "/" + foldername, arr[arr.Length - 1]);
            }
        }

        /// <summary>
        /// コピーは全件上書きな！
        /// </summary>
        /// <param name="copyfolder"></param>
        /// <param name="pastefolder"></param>
        public void CopyInretFolderData(string copyfolder, string pastefolder)
        {
            // pastefolder is emptied but not recreated, so it must already exist. Its top-level
            // files are then copied directly and each subfolder goes through CopyFolder.
            DeleteAllFolderAndFileInTaegetFolder(pastefolder);
            string[] files = Directory.GetFiles(copyfolder);

            for (int i = 0; i < files.Length; i++)
            {
                string[] arr = files[i].Split('\\', '/');
                File.Copy(files[i], pastefolder + "/" + arr[arr.Length - 1]);
            }
            foreach (string file in Directory.GetDirectories(copyfolder))
            {
                string[] arr = file.Split('\\', '/');
                CopyFolder(copyfolder + "/" + arr[arr.Length - 1], pastefolder, arr[arr.Length - 1]);
            }
        }

        /// <summary>
        /// 指定フォルダ以下の全ファイルを削除
        /// 怖すぎィ！
        /// </summary>
        /// <param name="path"></param>
        public void DeleteAllFolderAndFileInTaegetFolder(string path)
        {
            // Only the contents are removed; the folder at path itself is kept.
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
            foreach (string folder in Directory.GetDirectories(path))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
