namespace Jalvirix
{
    /// <summary>
    /// グローバル変数
    /// -> これが統括クラスから呼べるのは、スクリプトからのGV.VARIABLE参照用
    /// </summary>
    public class G_VALUABLE_OUTSIDE
    {
        /// <summary>
        /// 移動数値取得用
        /// </summary>
        public System.Drawing.Point MoveData;


        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public G_VALUABLE_OUTSIDE()
        {
            this.MoveData.X = 0;
            this.MoveData.Y = 0;

        }
    }
}
