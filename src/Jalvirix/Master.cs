/*
 * Holds constants shared by the loaders: texture layer numbers, the event texture folder, one data
 * table index and the columns read from that table.
 */
namespace Jalvirix.Master
{
    //テクスチャーの層（PLAY_STATUS_TEXはグローバルテクスチャー0番、CHARA_TEXは頂点数にも使う）
    public enum TEXUP
    {
        PLAY_STATUS_TEX,
        CHARA_TEX,
        PLACE_TEX,
        MAIN_BACK_TEX,
    }

    //フォルダの定義
    public static class DIRECTORY_DEF
    {
        public static string EVENTTEX_PATH = "data/tex/event/";
    }

    //GAMEDATA.DATAの番号
    public enum TEXT_LOAD
    {
        SEIRYOKU = 6, //Bonus.txt
    }

    //Bonus.txtの列
    public enum TEXT_SEIRYOKU
    {
        NAME = 2,
        EXTRA_LAST_SKILL_EASY = 3,
    }
}
