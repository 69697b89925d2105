using System.Collections.Generic;

namespace RendaVia
{
    /// <summary>
    /// 勢力データ
    /// </summary>
    public class SeiryokuData
    {
        /// <summary>
        /// 現在の勢力の統制力
        /// </summary>
        public int Sisan;
        /// <summary>
        /// 現在の勢力の技術力
        /// </summary>
        public float Gijyutu;
        /// <summary>
        /// ターン毎の統制力増減数
        /// </summary>
        public int SisanPerTurn;
        /// <summary>
        /// 現在の領地数
        /// </summary>
        public List<int> PointNum;
        /// <summary>
        /// 種類別カードデータ。固有カードを含む。
        /// </summary>
        public CardInfo[] C_Data;
        /// <summary>
        /// 現在取ったポイント数（リセット用）
        /// </summary>
        public int CurGetPoint;
        /// <summary>
        /// ユニットが現在取ったポイント数
        /// </summary>
        public int[] UnitGetPoint;
        /// <summary>
        /// ユニットのレベル
        /// </summary>
        public int[] UnitLevel;
        /// <summary>
        /// ユニットの現在の経験値。次のレベルまでのもの
        /// </summary>
        public int[] UnitExp;
        /// <summary>
        /// 勢力の番号
        /// </summary>
        public int SeiryokuNum =- 1;
        /// <summary>
        /// 勢力名
        /// </summary>
        public string Name = "";
        /// <summary>
        /// 1ターン毎に増えるポイント 各国共通
        /// </summary>
        public int GetPointPerTurn = 50;
        /// <summary>
        /// 調整した最大拠点数
        /// </summary>
        public int MaxPointNum = 1;
        /// <summary>
        /// フレーム処理で使う（毎フレームの最初に現在の拠点数を保存する）
        /// </summary>
        public int B_PointNum;
        /// <summary>
        /// フレーム処理で使う（毎フレームの最初に現在の統制力を保存する）
        /// </summary>
        public int B_Sisan;
        /// <summary>
        /// フレーム処理で使う（毎フレームの最初に現在の統制力増減数を保存する）
        /// </summary>
        public int B_SisanPerTurn;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SeiryokuData(int num)
        {
            // Each faction gets CARD_MAX cards. Card i is unit type i, with BaseCardListNum i.
            SeiryokuNum = num;
            Name = MD.GetName(DDT.SEIRYOKU, num);
            PointNum = new List<int>();
            C_Data = new CardInfo[ConstParam.CARD_MAX];
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                C_Data[i] = new CardInfo(i, 0, 0, 0);//カード番号がユニットの種類
                C_Data[i].SetData(i);
                C_Data[i].BaseCardListNum = i;
            }

            // The per-unit arrays are sized by the master unit count, not CARD_MAX. Saved lists
            // loaded with CopyTo must not exceed this length.
            int unit_num = MD.GetDataNum(DDT.UNIT);

            UnitGetPoint = new int[unit_num];
            UnitLevel = new int[unit_num];
            UnitExp = new int[unit_num];
            for (int i = 0; i < unit_num; i++)
            {
                UnitGetPoint[i] = 0;
                UnitLevel[i] = 0;
                UnitExp[i] = 0;
            }
        }

        /// <summary>
        /// 内政度の取得
        /// </summary>
        /// <returns></returns>
        public int GetNaisei()
        {
            int ans = 0;
            for (int i = 0; i < PointNum.Count; i++)
            {
                ans += GAMEDATA.P_Data[PointNum[i]].Hatten;
            }
            return ans;

        }
    }
}
