/*
 * Holds game-wide counts and index limits as static fields, plus fixed unit-type and card
 * constants. Init replaces the defaults with values read from the loaded data, so code that reads
 * these fields before Init sees the defaults (12, 143, 0).
 */
namespace RendaVia
{
	/// <summary>
	/// 定数
	/// </summary>
	public class ConstParam
	{
        public static int SEIRYOKUNUM = 12;
        public static int POINTNUM = 143;
        public static int POINT_PONUM = 2;
        public static int POINT_HOSEI = 12;

        public static int POINT_INIT_LASTSCENARIO;

        public static int CARD_MAX = 24;

        /// <summary>
        /// ユニットの中で一番強いユニットの番号を格納している関数
        /// </summary>
        public static int UNIT_NO = 0;

        public static int DOKURITU_SEIRYOKU = 0;

        public static int EVENT_TEXNUM = 2;

        public static int PO_0 = 0;
        public static int PO_1 = 1;

        public static int TURN_RIMIT = 30;

        public const int NONE = -1;
        public const int HOHEI = 0;
        public const int KIHEI = 1;
        public const int KISYA = 2;
        public const int BUHIN = 3;
        public const int SENSYA = 4;
        public const int CARDPONUM1 = 0;
        public const int CARDPONUM2 = 1;
        public const int LINSETUPOINT_MAX = 4;
        public const int CARDTIME_MAX = 100;

        public enum CARDPOWER
        {
            KENKYUU = 9, //研究枠のレベル
        }

        public static void Init()
        {
            SEIRYOKUNUM = MD.GetDataNum(DDT.SEIRYOKU);
            POINTNUM  = MD.GetDataNum(DDT.POINT);

            // Scans the POINT entries in order and keeps the first one whose column 22 equals 1;
            // if none match, POINT_INIT_LASTSCENARIO stays at 0.
            for (int i = 0; i < POINTNUM; i++)
            {
                if (MD.GetInt(DDT.POINT, i, 22) == 1)
                {
                    POINT_INIT_LASTSCENARIO = i;
                    break;
                }
            }

            // Both values are the last valid index, count minus one: for example, 10 UNIT entries
            // give UNIT_NO 9.
            UNIT_NO = MD.GetDataNum(DDT.UNIT) -1;
            DOKURITU_SEIRYOKU = MD.GetDataNum(DDT.SEIRYOKU) - 1;


        }

    }

	

}
