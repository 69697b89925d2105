/*
 * Static helpers shared across the program: a loader that turns data files into object grids, the
 * interface mode kept in GV.VARIABLE, a random generator created on first use, 2D distance, and a
 * back-buffer screenshot.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    /// <summary>
    /// 汎用的な関数
    /// </summary>
    public class JalvirixFunc
    {
        static Random Rand;
        /// <summary>
        /// 複数のファイルからのデータ読み込み
        /// </summary>
        /// <param name="datapath">ファイルパスの配列</param>
        /// <returns></returns>
        public static List<object[,]> LoadJalvirixData(params string[] datapath)
        {
            // Returns one grid per path, in path order. The first Read supplies the item count in
            // its third field and the next Read is passed over, so the row count is GetLineNum()
            // minus 2. In each data line, field 0 is dropped and fields 1 to item_num fill the
            // row, stored as read, without parsing.
            List<object[,]> latesdata = new List<object[,]>();
            for (int i = 0; i < datapath.Length; i++)
            {
                JalvirixSR sr = new JalvirixSR(datapath[i], false);
                sr.Read();
                int item_num = int.Parse(sr.SplitData[2]);
                int data_num = sr.GetLineNum() - 2;
                object[,] dat = new object[data_num, item_num];
                sr.Read();
                for (int j = 0; j < data_num; j++)
                {
                    sr.Read();
                    for (int k = 0; k < item_num; k++)
                    {
                        dat[j, k] = sr.SplitData[k + 1];
                    }
                }
                latesdata.Add(dat);
                sr.End();
            }
            return latesdata;
        }

        public static void SetIFMode(int mode)
        {
            GV.VARIABLE.CurIFMode = mode;
        }
        public static int GetIFMode()
        {
            return GV.VARIABLE.CurIFMode;
        }
        /// <summary>
        /// ランダム数を取得する
        /// </summary>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns>取得した乱数</returns>
        public static int GetRandomNum(int min, int max)
        {
            // One Random is created on first use and then reused, so repeated calls draw from a
            // single sequence.
            if(Rand==null)
            {
                Rand = new Random();
            }
            // max is exclusive: GetRandomNum(1, 7) returns 1 to 6. A min greater than max throws.
            return Rand.Next(min, max);
        }
        /// <summary>
        /// 2つのベクトルの距離を測る
        /// </summary>
        /// <param name="v1">判定を行うベクトル</param>
        /// <param name="v2">判定を行うベクトル</param>
        /// <returns>v1,v2間の距離</returns>
        public static float GetDistance(Vector2 v1,Vector2 v2)
        {
            // Euclidean distance: (0,0) and (3,4) give sqrt(25) = 5.
            float dis = (v1.X - v2.X) * (v1.X - v2.X) + (v1.Y - v2.Y) * (v1.Y - v2.Y);
            dis = (float)Math.Sqrt(dis);
            return dis;
        }

        public static float GetDistance(int p1_x, int p1_y, int p2_x, int p2_y)
        {
            // The squared sum is computed in int arithmetic and only then converted to float.
            float dis = (p1_x-p2_x)* (p1_x - p2_x)+(p1_y-p2_y)* (p1_y - p2_y);
            dis = (float)Math.Sqrt(dis);
            return dis;
        }

        /// <summary>
        /// 画面キャプチャ
        /// </summary>
        /// <param name="filename">出力ファイル名</param>
        public static void SaveCapture(string filename)
        {
            // Takes back buffer 0 of swap chain 0 and always writes BMP data, whatever extension
            // filename has. The surface is released after saving.
            Surface s = GV.VARIABLE.GraphicDevice.GetBackBuffer(0, 0, BackBufferType.Mono);
            SurfaceLoader.Save(filename, ImageFileFormat.Bmp,s);
            s.Dispose();
        }
    }
}
