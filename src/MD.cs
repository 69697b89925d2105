using System;
using Jalvirix;
using RendaVia;

namespace RendaVia
{
    public class MD
    {

        /// <summary>
        /// Every method below reads this field, so Load_cd3 must run first or the call throws
        /// NullReferenceException.
        /// </summary>
        public static CEdit.CD3Data AllData;

        /// <summary>
        /// ConditionType starts at -1; the other fields start at 0.
        /// </summary>
        public class EVENTDATA
        {
            /// <summary>
            /// イベントを保持している変数のタイプ
            /// </summary>
            public DDT Type;
            /// <summary>
            /// イベント番号
            /// </summary>
            public int Num;
            /// <summary>
            /// 次のイベント番号
            /// </summary>
            public int NextEventNum;
            /// <summary>
            /// 必要拠点数
            /// </summary>
            public int NeedPoint;
            /// <summary>
            /// 条件タイプ
            /// </summary>
            public int ConditionType = -1;
        }

        /// <summary>
        /// タイプを参照して、データ数のみを返します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <returns>データ数</returns>
        public static int GetDataNum(DDT type)
        {
            // The DDT value is used directly as the table index.
            return AllData.GetSubDataNum((int)type);
        }

        /// <summary>
        /// タイプを参照して、オプションの番号を変更します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <param name="opnum">オプション番号</param>
        public static void SelectOptionNum(DDT type, int opnum)
        {
            AllData.SelectCurOption((int)type, opnum);
        }

        /// <summary>
        /// 座標を設定する。
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public static void SetPosition(int x, int y)
        {
            // Both coordinates are stored as decimal strings, in elements 0 and 1 of entry 0 of
            // table 1.
            AllData.New_SetDataFromGameWindow(1, 0, 0, x.ToString());
            AllData.New_SetDataFromGameWindow(1, 0, 1, y.ToString());
        }

        /// <summary>
        /// 整数を取得します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <param name="datanum">データ番号</param>
        /// <param name="element">要素番号</param>
        /// <returns>整数データ</returns>
        public static int GetInt(DDT type, int datanum, int element)
        {
            return AllData.GetIntData((int)type, datanum, element);
        }

        /// <summary>
        /// 小数を取得します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <param name="datanum">データ番号</param>
        /// <param name="element">要素番号</param>
        /// <returns>小数データ</returns>
        public static float GetFloat(DDT type, int datanum, int element)
        {
            return AllData.GetFloatData((int)type, datanum, element);
        }

        /// <summary>
        /// 文字列データを取得します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <param name="datanum">データ番号</param>
        /// <param name="element">要素番号</param>
        /// <returns>文字列データ</returns>
        public static string GetString(DDT type, int datanum, int element)
        {
            return AllData.GetStringData((int)type, datanum, element);
        }

        /// <summary>
        /// 名前データを取得します
        /// </summary>
        /// <param name="type">タイプ(DDT.タイプ)</param>
        /// <param name="datanum">データ番号</param>
        /// <returns>名前データ</returns>
        public static string GetName(DDT type, int datanum)
        {
            // The name comes from the option currently selected for this type, so it depends on
            // the last SelectOptionNum call for it.
            int op = AllData.Main_Data2[(int)type].CurOpNum;
            return AllData.Main_Data2[(int)type].OpList[op].DataSet[datanum].Name;
        }

        public static void Load_cd3(string datapath)
        {
            if (GV.P_Debug.IsDebug())
            {
                // The two paths differ only in the debug flag passed to CD3Data; each call
                // replaces the data loaded before.
                AllData = new CEdit.CD3Data(true, datapath);
            }
            else
            {
                AllData = new CEdit.CD3Data(false, datapath);
            }
        }

        public static void End()
        {
            AllData.End();
        }

    }
}
