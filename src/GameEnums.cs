using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace RendaVia
{
    #region enum一覧

    //---シナリオ用のenum目次---//

    //シナリオの種類
    public enum S_List
    {
        /// <summary>
        /// Members are numbered 0 to 11 in declaration order. Any stored or compared number changes
        /// meaning if a member is inserted or moved.
        /// </summary>
        BRAMEN_KISIDAN,  //ブラメンマップの騎士団加盟
        RANFIL,          //ランフィル帰参
        GEL_DOUMEI,      //ゲル同盟
        NOTU_KOU,        //ノットゥ攻撃
        WAOL_SYUU,       //ヲール集落加盟
        DORAU,           //ドラウ共和国加盟
        TYUUOU_GIKAI,    //中央議会加盟
        KAZU,            //カズ要塞帰参
        HOWEI,           //帝国ホーウェイ離反
        REGNIDO,         //レグニド同盟
        SURETO,          //スレト離反
        DOKURITU,        //惑星カルセイ独立        
        
    };

    //名前は英語にして、Tの手前にデータを表記

    //通常使うデータセットのenumファイル
    public enum DDT
    {
        /// <summary>
        /// Values run 0 to 10 in order. New members go at the end so existing numbers keep their
        /// meaning.
        /// </summary>
        AREA,
        POINT,
        SEIRYOKU,
        UNIT,
        EVENT,
        NAISEI,
        ZOKUSEI,
        TEXTURESUPPORT,
        MAP,
        CHARA_EVENT,
        STORY_EVENT,
    }

    //エリア
    public enum DA
    {
        S_POINT_S1,  //シナリオ1の開始地点
        S_POINT_S2,  //シナリオ2の開始地点
        S_POINT_S3,  //シナリオ3の開始地点
        S_POINT_S4,  //シナリオ4の開始地点
        S_POINT_S5,  //シナリオ5の開始地点
        S_GIJYUTU,   //技術ポイント加算地点 
        S_BONUS,   //技術ポイントが加算されるエリア

    }

    //エリア
    public enum DAREA
    {
        BONUS,       //計算して出てくる数字忘れないように
    }

    //ポイント初期設定
    public enum DPOINT
    {
        /// <summary>
        /// Values follow declaration order: X is 0, LINK_1 to LINK_4 are 2 to 5, UNIT_1 is 13 and
        /// MATI is 23. DDTP.LV1 to LV4 and FLC_POINT.LINSETUPOINT_A_2 repeat the numbers 2 to 5 by
        /// hand, so they match only while this order holds.
        /// </summary>
        X,           //座標
        Y,           //座標
        LINK_1,      //リンク先
        LINK_2,
        LINK_3,
        LINK_4,
        HATTEN_INIT, //初期化時の開発レベル
        HATTEN_MAX,  //最大時開発レベル
        ATTACK,      //攻撃の基礎値
        DIFFENCE,    //防御の基礎値
        SYOZOKU_AREA,//上のBONUSにくっつけるからBONUSで使ってる技術とかとずらしてます
        UNITCOST_UP,      //コスト上昇限度
        UNITHP_UP,      //HP上昇限度
        UNIT_1,      //ここで登録された戦力はuserattacktypelist、及び戦力分析マップに乗る、１が使用主力戦力
        UNIT_2,
        UNIT_3,
        UNIT_4,
        TIKEI1,      //地形
        TIKEI2,      //同盟
        TIKEI3,      //侵略
        MAX_DIFFENCE,//最大防御値
        SYOZOKU_SEIRYOKU,//上のBONUSにくっつけるからBONUSで使ってる技術とかとずらしてます
        ISLAST_SCENARIO,
        MATI,

    }

    //戦力設定
    public enum DSEIRYOKU
    {
        /// <summary>
        /// INITPOINTNUM_1 to INITPOINTNUM_16 take 0 to 15, so SISAN is 16. Adding a seventeenth
        /// slot shifts SISAN, GIJYUTU, TEXT and SYOURYAKU_NAME.
        /// </summary>
        INITPOINTNUM_1,   //初期ポイント配置
        INITPOINTNUM_2,
        INITPOINTNUM_3,
        INITPOINTNUM_4,
        INITPOINTNUM_5,
        INITPOINTNUM_6,
        INITPOINTNUM_7,
        INITPOINTNUM_8,
        INITPOINTNUM_9,
        INITPOINTNUM_10,
        INITPOINTNUM_11,
        INITPOINTNUM_12,
        INITPOINTNUM_13,
        INITPOINTNUM_14,
        INITPOINTNUM_15,
        INITPOINTNUM_16,    //ポイントは16個まで


        SISAN,    //工数
        GIJYUTU,  //技術
        TEXT,     //情報テキスト
        SYOURYAKU_NAME,  //戦力識別用の名称


    }

    //ゲームスタートイベント
    public enum DGAMESTART
    {
        INIT,
        ISOK,
        /// <summary>
        /// CHOISE shares value 0 with INIT, so a switch cannot list both as separate cases.
        /// </summary>
        CHOISE = INIT,   //勢力の選択
    }

    //自分の行動に関する変数
    public enum DMAIN_MY
    {
        INIT,
        GAMESTART_MES,   //ゲームスタートのメッセージ
        UNIT_INFO,       //ユニットの情報出すところのメッセージ
        UNIT_CUSTOM,     //ユニットの編成段階のメッセージ
        UNIT_SET,        //ユニットの配置段階
        UNIT_SETTING,    //ユニットをさして配置するもの
        AFTER_HENSYUU,   //編成後の確認画面
        POINT_SELECT,    //ポイントを選択したとき
        POINTUNIT_SELECT,//選択したポイントのユニットの選択
        POINTUNIT_MOVE,  //ユニットの選択、及び命令（移動かな？）
        POINTUNIT_ATTACK,//ユニットの選択、及び命令（攻撃系）
        /// <summary>
        /// NOTHING, PLAYER_MOVE and PLAYER_ATTACK are aliases of INIT, POINTUNIT_MOVE and
        /// POINTUNIT_ATTACK. They are equal values, not new states.
        /// </summary>
        NOTHING = INIT,
        PLAYER_MOVE = POINTUNIT_MOVE,
        PLAYER_ATTACK = POINTUNIT_ATTACK,
    }

    //敵のターン情報
    public enum DMAIN_ENEMY
    {
        START_THINK,     //全体マップを変数に代入して、敵ＡＩが考える処理に移動
        GAMEOVER,        //ゲームオーバーの場合
        GIJYUTU_RESULT,  //技術ポイントに移動し結果表示
    }

    //オープニング・エンディング専用のイベント
    public enum DOD_ED_EVENT
    {
        OPENING,


    }

    //マップ
    public enum DMAP
    {
        FOLDER,
        NUM_X,
        NUM_Y,
        HYOUJI_HANI_X,
        HYOUJI_HANI_Y,
    }

    //ソートで使う項目
    public enum DSELECT
    {
        TITLELOGO,
        OPENING,
        INIT,
        LOAD,
        SAVE,
        DELETE,
        NANIDO,
        END,


    }

    //回数や単位を表示するよ
    public enum DATOGAKI
    {
        INIT,


    }

    //組織の持つ内政のパラメーター
    public enum DNAISEI
    {
        LEVEL,     //レベル限界
        COST,      //上げるのに必要なコスト
        COMMENT,   //取得した時に表示される文字


        AREA1,     //自分の支配下にあるエリアタイプに属する地点にだけ効果をもたらす
        AREA2,     //自分の支配下にあるエリアタイプに属する地点にだけ効果をもたらす
        ATUKAI,    //内政がどのように生かされる項目かを記載する
        KAITAKUMIN,//終了時開拓民
        SYOYUU_AREA, //保有エリアが一定数考えて、ボーナス付ける数字
        SYOYUU_AREA_PARAM,//同上

        //（共通となる効果は一番小さいパラメーター番号を記入する）

        EFFECT1,   //内政効果　(例）防御UP
        EFFECT2,   //内政効果　(例）防御UP00%
        EFFECT3,   //内政効果　(例）攻撃UP00%00
        UP_PARAM1, //パラメーター　(例）0010　ブラメン地区(2)の防御UPの分
        UP_PARAM2, //パラメーター　(例）0010　ブラメン地区(2)の防御UPの分
        UP_PARAM3, //パラメーター　(例）0010　ブラメン地区(2)の攻撃UPの分

        RAMDOM, //ランダムかどうか
        RAMDOM_UP_PARAM,  //ランダムボーナス値（忘れないよう別）
        BOUNS,  //おまけ項目を味方領域と接触して分かるようにする
        ADDTURN, //ターン経過時にさらに効果を発揮する場合



    }

    //ゲームの全体のラップ情報
    public enum MAINMODE
    {
        SELECT,  //ゲーム内容設定画面
        GALLARY_SETTEI,    //コレクション
        GALLARY_BRAMEN,    //コレクション

        ATOGAKI,//攻略、あとがきなどもろ
        GAMESTART, //ゲーム開始前
        MAIN_MY,    //ゲーム中の自分ターン
        MAIN_ENEMY, //ゲーム中の敵ターン
        OP_ED_EVENT,  //オープニングエンディング===
        ENDING,        //エンディング
        GALLARY,       //旧ギャラリー
        TWEBG,         //マップなし
        /// <summary>
        /// TITLE is the same value as SELECT (0), so entering TITLE is entering SELECT.
        /// </summary>
        TITLE = SELECT,

    }

    //エンディング　情報
    public enum DENDING
    {
        INIT,

    }

    //ギャラリーの項目
    public enum DGALLARY_SETTEI
    {
        GALLARY,



    }

    //ブラメンマップの項目
    public enum DGALLARY_BRAMEN
    {
        GALLARY,



    }

    //ゲーム内の大きなイベントのカウント

    public enum GAMEMODE
    {
        CH_SEIRYOKU,     //全体マップで突入して使ってる
        CH_SEIRYOKU_KETTEI,     //全体マップで使ってる
        EV_MAIN, //mclassのevent１で使ってる。場所移動のときに使ってる
        ML_MAIN_BUNIT, //ｍｃｌａｓｓのｍａｉｎ関数
        ML_SENTAKU,  //ｍｃｌａｓｓのｍｌ＿ｓｅｎｔａｋｕ関数
        ML_NOTMYTURN,  //ｍｃｌａｓｓのｍｌ＿ｎｏｔｍｙｔｕｒｎ関数
        ML_NOTMYTURN_M,  //ｍｃｌａｓｓのｍｌ＿ｎｏｔｍｙｔｕｒｎ関数
        ML_NAISEIKEKKA, //ｍｃｌａｓｓのｍｌ＿ｓｅｎｔａｋｕ関数
        ML_NEWUNIT,  //ｍｃｌａｓｓのｍｌ＿ｓｅｎｔａｋｕ関数
        ED_LAST,  //エンド関数
        CH_BASYO, //場所の変更


    }

    //敵のターン定数放り込む
    public enum ENEMYTURNMODE
    {
        /// <summary>
        /// Here the numeric suffix equals the value from GETDATA_0 (0) through WAITUNITSET_11 (11),
        /// and NOTENEMYTURN is 12.
        /// </summary>
        GETDATA_0,    //０は使わない

        THINK_1,//func_enemyp_turn_next１
        CARDSET_2,
        ATTACK_3,
        ATTACK_EFFECT_4,
        ATTACK_WAIT_5,
        NEXTTURN_6,
        CARDGET_7,

        LASTINFO_8,
        GAMEOVER_9,  //666の場合
        ENDING_10,

        WAITUNITSET_11,

        NOTENEMYTURN,

    }

    //敵のターン定数放り込む
    public enum ENEMY_TURN
    {
        INITHANTEI_0, //enemy_turn_init
        MAPMOVE_1,  //enemy_turn_init
        GETDATA_2,  //enemy_turn_init
        UNITSET_3,  //enemy_turn_init
        ATTACKEDMYPOINT_4, //enemy_turn_init
        ATTACK_5,  //func_enemyp_turn_next1
        NAISEI_6,  //func_enemyp_turn_next1
        /// <summary>
        /// Values are implicit, counting on from NAISEI_6: GAMEOVER_9 is 7, SEIRYOKUCHANGE_10 is 8,
        /// GIJYUTU_RESULT_11 is 9 and ENDFUNC_12 is 10.
        /// </summary>
        GAMEOVER_9,  //enemy_func_enemy_turn6
        SEIRYOKUCHANGE_10,  //enemy_func_enemy_turn6
        GIJYUTU_RESULT_11,  //enemy_func_enemy_turn6
         ENDFUNC_12,
    }

    //値代入専用
    public enum DEVENT
    {
        MAINTEXT, //文章
        TEX_TYPE, //画像のタイプ
        TEX1_NO,  //画像番号 
        TEX1_X,   //横
        TEX1_Y,   //縦
        TEX2_NO,  //画像番号 
        TEX2_X,   //横
        TEX2_Y,   //縦

        TITLE_TEXNUM,  //使わないスロト

    }

    //テクスチャーで使うデータ
    public enum DTEXTURESUPPORT
    {
        GLOBALTEX_NUM,//グローバル内のテクスチャー番号
        WIDTH,    //横幅テクスチャー
        HEIGHT,    //縦幅テクスチャー
        BASETEX_U,     //横
        BASETEX_V,      //縦
        POSI_X,  //座標
        POSI_Y,     //画面の位置
        CODE,   //テクスチャーにかぶせるコード 120913

    }




    //ユニットのデータ
    public enum DUNIT
    {
        /// <summary>
        /// Declaration order gives the numbers: COST_SENI is 13 and ZOKUSEI is 15, the same values
        /// as UNIT_DATA.KOUDOU and UNIT_DATA.SYUBETSU, and KOUGEKI_TYPE is 21.
        /// </summary>
        COST,
        ISKIHON,//強さ
        GIJYUTU,
        HP,
        ATTACK,
        DEFFENCE,//優先度ではない 120318
        SENI,
        KANSETU,
        SEISIN_ATTACK,//精神攻撃
        HEAL,    //回復
        KAITAKU, //開拓人数（開拓ユニットでなくても乗る）
        SKILL,  //付加スキル
        SKILL_RATE,  //付加スキル使用率
        COST_SENI,
        BREAK,  //破壊力（防御力を無視する割合 1.0=防御力無視　0.0=ダメージに変化なし。
        ZOKUSEI, //属性
        BONUS,  //カズ要塞攻略で使ってる釣り数値
        NAISEI_EFFECT,
        NAISEI_HANI,
        NAISEI_TYPE,
        HUKUSUU_ATTACK, //複数体攻撃かどう

        KOUGEKI_TYPE, //0は多対単。1は単対単。2は単対多。

        SETUMEI, //setumei

    }

    //ユニットのデータ（列番号）
    public enum UNIT_DATA
    {
        KOUDOU = 13,   //行動に必要な戦意
        SYUBETSU = 15, //種別
    }

    public enum DATA_UNIT
    {
        TENKAIMP = 13, //移動で使う戦意
        /// <summary>
        /// TYPE and BUNRUI_1 are both 15, so at run time they are the same value and cannot be told
        /// apart.
        /// </summary>
        TYPE = 15,     //属性
        BUNRUI_1 = 15, //分類
    }

    //ユニットの属性（列15）
    public enum UNITTYPE
    {
        /// <summary>
        /// Values are explicit and sparse (2, 3, 4, 6). Casting 0, 1 or 5 gives a value with no
        /// member name.
        /// </summary>
        INDIRECT = 2, //列21：間接攻撃（魔法使い）
        TYKUEKI = 3,  //直接攻撃できない
        HIGEKI = 4,   //移動も入れ替えもできない
        SPECIAL2 = 6, //天馬
    }

    public enum UNITTYPE_BUNRUI_1
    {
        KIKAI = 3, //機械
    }

    public enum CARD_TYPE
    {
        LEADER, //リーダー
    }

    public enum SENI_BONUS
    {
        LEADER,
        OTHER,
    }

    //Skill_UnitType_SkillGetの番号
    public enum UNITSKILL
    {
        KISSYUU, //奇襲
    }

    public enum SkillGet
    {
        UNIT_KORYAKU = 1, //間接攻撃
    }

    public enum CARDLIST_SAKUHIN
    {
        KISSYUUTAI = 6, //奇襲隊（BaseCardListNumに-で入る）
    }

    //ステータス文字の頂点番号
    public enum CL7TranslateMojiGameOP
    {
        /// <summary>
        /// Vertex numbers 0 to 5 follow declaration order.
        /// </summary>
        KONRAN,
        MOVE_KYOUKOU,
        MOVE_SYUNSOKU,
        MOVE_ISSEN,
        MOVE_TEPPEKI,
        MOVE_SOGEKI,
    }

    public enum GAMESEIRYOKUDATA
    {
        GIJYUTU = 5, //Gijyutu.txt
    }

    public enum GAMELEVEL
    {
        /// <summary>
        /// Easy is 0, Normal 1, Hard 2.
        /// </summary>
        Easy,
        Normal,
        Hard,
    }

    public enum ORDERTYPE
    {
        /// <summary>
        /// No member has the value 4; SETYAMIUNIT_5 is 5.
        /// </summary>
        CARDSET_0 = 0,
        UNITMOVE_1 = 1,
        ATTACK_2 = 2,
        MOVETO_3 = 3,
        SETYAMIUNIT_5 = 5,
    }

    //ポイントの列番号
    public enum FLC_POINT
    {
        LINSETUPOINT_A_2 = 2, //隣接ポイント
    }

    public enum DDTP
    {
        /// <summary>
        /// Starts at 2 so that LV1 to LV4 equal DPOINT.LINK_1 to LINK_4.
        /// </summary>
        LV1 = 2, //リンク先
        LV2,
        LV3,
        LV4,
    }

    public enum LAYER_KIND
    {
        MAP,
        INFO,
    }

    //サブモード
    public enum SUBMODE
    {
        /// <summary>
        /// OPMODE_0 and NO_THINK are both 0. UNUSE_SETPAGE is -1, below every other value here.
        /// </summary>
        OPMODE_0 = 0,
        NO_THINK = 0,
        UNITA_EFFECT = 10,
        UNUSE_SETPAGE = -1, //使っていないページ
    }

    #endregion
}
