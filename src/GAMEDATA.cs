/*
 * Keeps the game's shared state in static fields: loaded data, per-area point lists, the point and
 * faction arrays, play history and per-unit-type skill tables. Init builds all of this from MD and
 * must run after MD.Load_cd3 has set MD.AllData, because it queries MD's area, point and unit
 * tables. CalcBeforeFrameData copies faction values into their B_ fields at the start of a frame
 * so later code can compare against them. The skill tables use -1 for inactive entries, and
 * CardInfo.LevelSet, IsAbleAttack and StatusCalc index them by unit type.
 */
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using AxWMPLib;
using System.Drawing;
using System.Windows.Forms;
using Jalvirix;
using Device = Microsoft.DirectX.Direct3D.Device;

namespace RendaVia
{
    public class GAMEDATA
    {
        /// <summary>
        /// データ入手
        /// </summary>
        public static List<object[,]> DATA = null;
        /// <summary>
        /// 使用予定のカード
        /// </summary>
        public static CardInfo TempCard = null;

        //========================
        /// <summary>
        /// 現在登場している勢力の番号
        /// </summary>
        public static int CurSeiryoku = -1;
        /// <summary>
        /// 現在登場している勢力の領地リストの数
        /// </summary>
        public static int CurPointListNum = 0;
        /// <summary>
        /// 地域データ
        /// </summary>
        public static AreaData[] A_Data = null;
        /// <summary>
        /// 現在登場している勢力の主所が所有する拠点点の数。フレーム番号
        /// </summary>
        public static int CurSyoriSeiryokuPointNum = -1;
        /// <summary>
        /// プレイ時間増加処理用。フレーム番号処理用。
        /// </summary>
        public static int SyoriNum = 0;
        /// <summary>
        /// ゲームターン
        /// </summary>
        public static int Turn = 0;
        /// <summary>
        /// 現在のカードの状態
        /// </summary>
        public static int CurCardButtonStatus = -1;
        /// <summary>
        /// 勢力データ
        /// </summary>
        public static SeiryokuData[] S_Data = null;
        /// <summary>
        /// 拠点データのセット
        /// </summary>
        public static CEdit.PointDataSet P_DataSet = null;
        /// <summary>
        /// デバグ用テクスチャメモリの設定
        /// </summary>
        public static CEdit.TexSupportClass Debug_TexSupport = null;
        /// <summary>
        /// 拠点データ
        /// </summary>
        public static PointData[] P_Data = null;
        /// <summary>
        /// CurSeiryokuの国が固有ユニット（１０人以上）を持っているかどうか
        /// </summary>
        public static int[] IsUnitKoyou = null;
        /// <summary>
        /// 現在のイベント番号
        /// </summary>
        public static int CurEventNum = -1;
        /// <summary>
        /// 現在のイベントタイム(単位：秒)
        /// </summary>
        public static float CurEventTime = 0;
        /// <summary>
        /// 敵カードドローフラグ
        /// </summary>
        public static int IsEnemyCardDraw = -1;
        /// <summary>
        ///  ゲーム終了した所のスタッフロールを実行したらインクリメントされる
        /// </summary>
        public static int AllGame_NumPlay = 0;
        /// <summary>
        /// プレイした勢力カウント番号
        /// </summary>
        public static int[] AllGame_PlayedSeiryoku = null;
        /// <summary>
        /// プレイしたゲームレベル
        /// </summary>
        public static int[] AllGame_GameLevel = null;
        /// <summary>
        /// プレイしたシナリオ
        /// </summary>
        public static int[] AllGame_Scenario = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            DATA = JalvirixFunc.LoadJalvirixData(
                "data/obj/Seiiryoku2.txt",
                "data/obj/Seiiryoku3.txt",
                "data/obj/Seiiryoku4.txt",
                "data/obj/Seiiryoku5.txt",
                "data/obj/Seiiryoku6.txt",
                "data/obj/Gijyutu.txt",
                "data/obj/Bonus.txt"
				);
            A_Data = new AreaData[MD.GetDataNum(DDT.AREA)];
            //エリアデータ生成
            for (int i = 0; i < A_Data.Length; i++)
            {
                A_Data[i] = new AreaData();
            }
            //拠点ナンバーをエリアナンバー毎に格納
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // Column 10 of each point row is that point's area index, so a point with column
                // 10 = 2 is added to A_Data[2].PointNum; an index at or beyond the area count
                // throws.
                A_Data[MD.GetInt(DDT.POINT, i, 10)].PointNum.Add(i);
            }
            
            GV.GD.MoveData = new System.Drawing.Point(0, 0);
            //拠点データの設定
            P_Data = new PointData[ConstParam.POINTNUM];
            for (int i = 0; i < P_Data.Length; i++)
            {
                P_Data[i] = new PointData(i);
            }
            //ユニットのテクスチャ設定
            Tex2D unit_tex = new Tex2D(2, 14, 0, 0, 32, 32);
            for (int i = 0; i < 14; i++)
            {
                unit_tex.SetTexUV(i, 32 * i, 0, 32, 32);
            }
            //拠点データのセット
            P_DataSet = new CEdit.PointDataSet(MD.AllData, 1, 0, 1, 21, 2, 4);
            //デバグ用テクスチャメモリの設定
            Debug_TexSupport = new CEdit.TexSupportClass(
                MD.AllData, 7, 0, 5, 6, 1, 2, 3, 4, 7
                );
            //勢力データの初期化(SeiryokuData参照)
            S_Data = new SeiryokuData[ConstParam.SEIRYOKUNUM];
            for (int i = 0; i < S_Data.Length; i++)
            {
                // Each SeiryokuData builds its cards with SetData(type) and calls no LevelSet, so
                // the skill tables allocated further down are not needed yet.
                S_Data[i] = new SeiryokuData(i);
            }

            //固有ユニットの判定
            IsUnitKoyou = new int[MD.GetDataNum(DDT.UNIT)];
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                IsUnitKoyou[i] = -1;
            }

            // Each play-history array holds six entries, all starting at -1.
            AllGame_PlayedSeiryoku = new int[6];
            for (int i = 0; i < 6; i++)
            {
                AllGame_PlayedSeiryoku[i] = -1;
            }

            AllGame_GameLevel = new int[6];
            for (int i = 0; i < 6; i++)
            {
                AllGame_GameLevel[i] = -1;
            }

            AllGame_Scenario = new int[6];
            for (int i = 0; i < 6; i++)
            {
                AllGame_Scenario[i] = -1;
            }
            //スキルの状態初期化
            Skill_UnitLvUp = new int[MD.GetDataNum(DDT.UNIT)];
            // Must be allocated before any CardInfo.LevelSet call on a player card, which indexes
            // this array by unit type.
            for (int i = 0; i < Skill_UnitLvUp.Length; i++)
            {
                Skill_UnitLvUp[i] = -1;
            }

            Skill_HojyoSkill = new int[MD.GetDataNum(DDT.UNIT)];
            // Must be allocated before any LevelSet or IsAbleAttack call, both of which read it by
            // unit type.
            for (int i = 0; i < Skill_HojyoSkill.Length; i++)
            {
                Skill_HojyoSkill[i] = -1;
            }
            Skill_Seni_Up_Bonus = new int[2];
            for (int i = 0; i < Skill_Seni_Up_Bonus.Length; i++)
            {
                Skill_Seni_Up_Bonus[i] = 0;
            }
            Skill_Jyunbi_Up_Bonus = new int[2];
            for (int i = 0; i < Skill_Jyunbi_Up_Bonus.Length; i++)
            {
                Skill_Jyunbi_Up_Bonus[i] = 0;
            }
            Skill_UnitType_SkillGet = new int[3];
            for (int i = 0; i < Skill_UnitType_SkillGet.Length; i++)
            {
                Skill_UnitType_SkillGet[i] = 0;
            }
            Skill_UnitInitKoyou = new bool[MD.GetDataNum(DDT.UNIT)];
            for (int i = 0; i < Skill_UnitInitKoyou.Length; i++)
            {
                Skill_UnitInitKoyou[i] = false;
            }
        }

        /// <summary>
        /// 各フレームの最初に各勢力の現在状態を保存しておく
        /// </summary>
        public static void CalcBeforeFrameData()
        {
            // Copies each faction's point count, Sisan and SisanPerTurn into its B_ fields; it
            // must run before anything in the frame changes them.
            for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
            {
                S_Data[i].B_PointNum = S_Data[i].PointNum.Count;
                S_Data[i].B_Sisan = S_Data[i].Sisan;
                S_Data[i].B_SisanPerTurn = S_Data[i].SisanPerTurn;
            }
        }

        public static int Skill_Syoki_Gijyutu_Up = 0;
        public static float Skill_Get_Gijyutu_Rate = 1.0f;
        /// <summary>
        /// Per unit type: -1 is off, and a value n ≥ 0 gives player cards n + 1 extra levels in
        /// LevelSet.
        /// </summary>
        public static int[] Skill_UnitLvUp;
        /// <summary>
        /// Per unit type: a value n ≥ 0 pins the level to 1 and adds n + 1 times a fixed per-type
        /// bonus in LevelSet; it also lets kind-3 units fight in IsAbleAttack.
        /// </summary>
        public static int[] Skill_HojyoSkill;
        public static int[] Skill_Seni_Up_Bonus;
        public static int[] Skill_Jyunbi_Up_Bonus;
        public static int[] Skill_UnitType_SkillGet;
        public static bool[] Skill_UnitInitKoyou;
    }
}
