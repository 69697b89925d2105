/*
 * Keeps one process-wide StreamReader and StreamWriter in static fields, so every part of the
 * program shares the same reader and writer.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;
using System.Windows.Forms;




namespace CEdit
{
    /// <summary>
    /// グローバル変数の管理用クラス
    /// </summary>
    public class CD3DataGlobal
    {
        #region ファイルに記録する場合に使うStreamReader。
        /// <summary>
        /// Starts as null, so it must be assigned before anything reads through it.
        /// </summary>
        public static StreamReader SR;
        #endregion

        #region ファイルに記録する場合に使うStreamWriter。
        /// <summary>
        /// Starts as null and is shared by all writers, so its written text goes wherever it was
        /// last pointed.
        /// </summary>
        public static StreamWriter SW;
        #endregion

    }
}
