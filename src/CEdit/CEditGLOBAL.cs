namespace CEdit
{
    /// <summary>
    /// C# Editor 用の変数
    /// </summary>
    public class CEditGLOBAL
    {
        /// <summary>
        /// ファイル名 & かんつー
        /// </summary>
        public static string NameData = "";

        /// <summary>
        /// 読み込んだDATA3
        /// </summary>
        public static CD3Data.MainData2 MData = null;

        /// <summary>
        /// ファイルまでの名前
        /// </summary>
        public static string FilePath = "";

        /// <summary>
        /// カテゴリ
        /// </summary>
        public static int MainDataIndex = -1;

        /// <summary>
        /// カテゴリ前
        /// </summary>
        public static int MainDataIndex_Before = -1;

        /// <summary>
        /// データの要素指定
        /// </summary>
        public static int DataSetIndex = -1;

        /// <summary>
        /// Form替え
        /// </summary>
        public static bool Flag_ChangeForm = false;

        /// <summary>
        /// リンク要素
        /// </summary>
        public static bool LinkMode = false;


        
        /// <summary>
        /// 文章が消えた時に備えて
        /// </summary>
        public static bool IsTextChanged = false;

        /// <summary>
        /// These static fields are shared by every form for the whole process, so a value set while
        /// editing one item persists into the next until it is overwritten. They start at 0.
        /// </summary>
        public static int EditPD_MojiHosei_X = 0;
        public static int EditPD_MojiHosei_Y = 0;
        public static int EditPD_MojiHosei_Size = 0;
        /// <summary>
        /// Also static and process-wide. Starts false.
        /// </summary>
        public static bool EditPD_IsMojiSotowaku = false;



    }
}
