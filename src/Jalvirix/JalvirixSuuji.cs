/*
 * Draws an integer with a number sheet by splitting the value into decimal digits and using each
 * digit's value directly as the vertex number on BaseTex, with the digits placed Haba pixels
 * apart. With is_bottomset the last digit sits at x and the others go leftward, so numbers line up
 * on their right edge; otherwise the first digit sits at x and the rest go rightward.
 */
using System;
using System.Collections.Generic;

namespace Jalvirix
{
	/// <summary>
	/// ビルボード用2D数学用のオブジェクト
	/// </summary>
	public class JalvirixSuuji:IDisposable
	{
		private int Tate;
		private int Yoko;
		private int Haba;
		private Tex2D BaseTex;

		public JalvirixSuuji(Tex2D suuji_tex,int tate,int yoko,int suuji_haba)
		{
			BaseTex=suuji_tex;
			Haba=suuji_haba;
			Tate=tate;
			Yoko=yoko;
		}
		public void Draw(int num,int x,int y,bool is_bottomset)
		{
			int keta=-1;
			int keta_num=0;
			System.Collections.Generic.List<int> KETA=new List<int>();
			// keta runs -10, -100 and so on until num/keta is 0, so 0 counts as one digit and 345
			// as three.
			do
			{
				keta_num++;
				keta*=10;
			}
			while(num/keta!=0);
			
			keta=1;
			
			int realketa=num;

			for(int o=0;o<keta_num-1;o++)
			{
				keta*=10;
			}

			int getnum=0;
			for(int o=0;o<keta_num;o++)
			{
				getnum=realketa/keta;
				KETA.Add(getnum);
				realketa%=keta;
				keta/=10;
			}

			//実際に使用する数字
			System.Collections.Generic.List<int> UseNum=new List<int>();
			System.Collections.Generic.List<int> UseX=new List<int>();

			//存在する数字をすべて文字に変換
			for(int o=0;o<keta_num;o++)
			{
				if(is_bottomset)
				{
					UseNum.Add(KETA[keta_num-o-1]);
					UseX.Add(x-o*Haba);
				}
				else
				{
					UseNum.Add(KETA[o]);
					UseX.Add(x+o*Haba);
				}
			}

			for(int o=0;o<UseNum.Count;o++)
			{
				BaseTex.ChangePosition(UseX[o],y);
				BaseTex.ChangeUseVertexNum(UseNum[o]);
                BaseTex.Draw();
			}
			
			UseNum.Clear();
			UseX.Clear();
		}
        public void Dispose() { }
		public void End()
		{
			if(BaseTex!=null){ BaseTex.End(); }
			Dispose();
		}
	}
}
