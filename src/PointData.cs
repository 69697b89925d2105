/*
 * Holds one map area's state: position, Hatten, Gijyutu and Diffence values with their maximums,
 * owner, cards, effects and timers. The constructor reads base values from MD with DDT.POINT row
 * num: columns 0 and 1 give X and Y, 6 and 7 give Hatten and Hatten_Max, 9 gives both Diffence and
 * Diffence_Max, 10 gives AreaSyozoku, and 17 to 19 give the three Tikei entries. Gijyutu starts at
 * a fixed 100 with Gijyutu_Max 250. Card, Effect and WaitTimer all have ConstParam.POINT_PONUM
 * slots.
 */
using Jalvirix;

namespace RendaVia
{
	public class PointData
	{
		public string Name="";	//地域自体の名前
		public int X;					//表示座標位置
		public int Y;					//表示座標位置
		public int Hatten;				//発展度
		public int Hatten_Max;			//発展最大値
		public int Gijyutu;				//技術力
		public int Gijyutu_Max;			//技術最大値
		public int Hatten_Exp;			//与える経験値
		public int Diffence_Exp;		//与える経験値
		public int Diffence;		//防御力
		public int Diffence_Max;	//防御最大値
		public int[] Tikei;//対応地形
		public int Syozoku=11;		//所属（どのチームに属しているか）
		public int AreaSyozoku=-1;	//地域の所属
		public int AlphaForFadeIn=255;//フェードインを行うのに使用するα値
		public int PointNum=-1;	//自分の所属コード番号
		public int CardGetPoint;//カードのドロップ確率
		public bool IsCardGet;//カードがドロップした後か
		public int WaitTimer_SubPo=-1;//防衛否の処理番号
        public GraphEffectData[] Effect;//拠点設置可能エフェクト
		public float[] WaitTimer;//拠点設置待ち時間
		public bool IsNeedAreaClearSound=false;//地域制圧音を鳴らす必要があるかどうか
		public int BeforeSeni;//一個前の戦力値（最終的な差分だけ反応させて戦力値を加算する）
		public int BeforeHP;//ユニット生産の履歴
		public int BeforeCardType=ConstParam.UNIT_NO;
		public bool IsAttackArea;//攻撃できる領域かどうか
		public float WaitTimer_ForAttackWaku;//探索範囲表示を行う期間を決定する
		public CardInfo[] Card;//持っているカードの情報
		public int Diffence_ForExpCalc;//経験値計算用のテンポラリ変数
		public int Hatten_ForExpCalc;//経験値計算用のテンポラリ変数
		public float Gijyutu_ForCalc;//経験値計算用のテンポラリ変数
		public PointData(int num)
		{
			// Replaces the field initializer's value, so BeforeCardType starts from
			// MD.GetDataNum(DDT.UNIT)-1 rather than ConstParam.UNIT_NO.
			BeforeCardType=MD.GetDataNum(DDT.UNIT)-1;
			BeforeSeni=0;
			PointNum=num;
			X=MD.GetInt(DDT.POINT,num,0);
			Y=MD.GetInt(DDT.POINT,num,1);
			Name=MD.GetName(DDT.POINT,num);
			Hatten=MD.GetInt(DDT.POINT,num,6);
			Hatten_Max=MD.GetInt(DDT.POINT,num,7);

			Diffence=MD.GetInt(DDT.POINT,num,9);
			Diffence_Max=MD.GetInt(DDT.POINT,num,9);
			Tikei=new int[3];
			Tikei[0]=MD.GetInt(DDT.POINT,num,17);
			Tikei[1]=MD.GetInt(DDT.POINT,num,18);
			Tikei[2]=MD.GetInt(DDT.POINT,num,19);
			AreaSyozoku=MD.GetInt(DDT.POINT,num,10);		
		
			Gijyutu=100;
			Gijyutu_Max=250;

			Card=new CardInfo[ConstParam.POINT_PONUM];
			for(int i=0;i<ConstParam.POINT_PONUM;i++)
			{
				// Each card slot is made empty through ToNoUnit right after creation.
				Card[i]=new CardInfo(ConstParam.UNIT_NO,0,0,0);
				Card[i].ToNoUnit();
			}
			Effect=new GraphEffectData[ConstParam.POINT_PONUM];
			for(int i=0;i<ConstParam.POINT_PONUM;i++)
			{
				// Each effect gets this area's number and its own slot index.
				Effect[i]=new GraphEffectData(num,i);
			}
            WaitTimer = new float[ConstParam.POINT_PONUM];
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                WaitTimer[i] = 0;
            }

		}
	}
}
