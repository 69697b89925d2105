using System;
using System.IO;
using Microsoft.DirectX;

namespace Jalvirix
{
	/// <summary>
	/// モデル全体にかけるキーフレームの動き（拡縮・移動・回転・アルファ）。
	/// 1フレームごとに値を持ち、frame と frame+1 の間を time(0～1) で直線補完する。
	/// 最後のフレームの次は最初のフレームにつながる（ループ）。
	/// キーが初期値のままなら単位行列とアルファ255、つまり何も変わらない。
	/// 値の並びは ModelEffect と同じ（CO_CONST の SIZE_X～ALPHA の順）。
	/// </summary>
	public class MotionController
	{
		//1フレームに持つ値の数
		//0:拡大X 1:拡大Y 2:拡大Z 3:位置X 4:位置Y 5:位置Z 6:ヨー 7:ピッチ 8:ロール 9:アルファ
		private const int NUM_VALUE = 10;

		//all.ad の中でこのデータの始まりを示す行
		private const string HEAD_LINE = "Motion";

		private int NumFrame;
		private float[,] Key;			//[フレーム, 値]

		//CalcDataで計算した結果
		private Matrix CalcedMatrix = Matrix.Identity;
		private int CalcedAlpha = 255;

		/// <summary>
		/// 何も変化しないキーを numframe フレーム分つくる
		/// </summary>
		/// <param name="numframe">フレーム数</param>
		public MotionController(int numframe)
		{
			MakeDefaultKey(numframe);
		}

		private void MakeDefaultKey(int numframe)
		{
			if (numframe < 1)
			{
				numframe = 1;
			}
			NumFrame = numframe;
			Key = new float[NumFrame, NUM_VALUE];
			for (int i = 0; i < NumFrame; i++)
			{
				Key[i, CO_CONST.SIZE_X] = 1;
				Key[i, CO_CONST.SIZE_Y] = 1;
				Key[i, CO_CONST.SIZE_Z] = 1;
				Key[i, CO_CONST.POSI_X] = 0;
				Key[i, CO_CONST.POSI_Y] = 0;
				Key[i, CO_CONST.POSI_Z] = 0;
				Key[i, CO_CONST.ROTATE_YAW] = 0;
				Key[i, CO_CONST.ROTATE_PITCH] = 0;
				Key[i, CO_CONST.ROTATE_ROLL] = 0;
				Key[i, CO_CONST.ALPHA] = 255;
			}
			CalcedMatrix = Matrix.Identity;
			CalcedAlpha = 255;
		}

		/// <summary>
		/// フレーム数（ループの長さ）
		/// </summary>
		public int GetNumFrame()
		{
			return NumFrame;
		}

		/// <summary>
		/// frame と frame+1 の間、time(0～1) の状態を計算する。
		/// 結果は GetCalcedMatrix / GetCalcedAlpha で取る。
		/// </summary>
		/// <param name="frame">現在のキーフレーム</param>
		/// <param name="time">次のキーフレームまでの経過（0～1）</param>
		public void CalcData(int frame, float time)
		{
			if (frame < 0 || NumFrame <= frame)
			{
				frame = 0;
			}
			int next = frame + 1;
			if (NumFrame <= next)
			{
				next = 0;			//最後のフレームの次は最初のフレーム
			}
			if (time < 0)
			{
				time = 0;
			}
			else if (time > 1)
			{
				time = 1;
			}

			float[] v = new float[NUM_VALUE];
			for (int i = 0; i < NUM_VALUE; i++)
			{
				v[i] = Key[frame, i] * (1 - time) + Key[next, i] * time;
			}

			//拡縮→回転→移動の順にかける
			Matrix size = Matrix.Scaling(v[CO_CONST.SIZE_X], v[CO_CONST.SIZE_Y], v[CO_CONST.SIZE_Z]);
			Matrix rote = Matrix.RotationYawPitchRoll(v[CO_CONST.ROTATE_YAW], v[CO_CONST.ROTATE_PITCH], v[CO_CONST.ROTATE_ROLL]);
			Matrix posi = Matrix.Translation(v[CO_CONST.POSI_X], v[CO_CONST.POSI_Y], v[CO_CONST.POSI_Z]);
			CalcedMatrix = Matrix.Multiply(size, rote);
			CalcedMatrix = Matrix.Multiply(CalcedMatrix, posi);

			int alpha = (int)v[CO_CONST.ALPHA];
			if (alpha > 255)
			{
				alpha = 255;
			}
			else if (alpha < 0)
			{
				alpha = 0;
			}
			CalcedAlpha = alpha;
		}

		/// <summary>
		/// CalcDataで計算した行列（何もなければ単位行列）
		/// </summary>
		public Matrix GetCalcedMatrix()
		{
			return CalcedMatrix;
		}

		/// <summary>
		/// CalcDataで計算したアルファ（何もなければ255）
		/// </summary>
		public int GetCalcedAlpha()
		{
			return CalcedAlpha;
		}

		/// <summary>
		/// all.ad の残りからキーを読む（SaveDataForAdFileが書いたもの）
		/// 書式：
		///   Motion
		///   フレーム数
		///   フレームごとに1行「拡大X 拡大Y 拡大Z 位置X 位置Y 位置Z ヨー ピッチ ロール アルファ」
		/// C_object.LoadAdFile は AnimSpeed のあとで1行余分に読むので、
		/// 先頭の「Motion」の行はすでに読まれていることがある。その時はいきなりフレーム数が来る。
		/// </summary>
		public void LoadDataFromAdFile(ref StreamReader sr)
		{
			string s = sr.ReadLine();
			if (s == HEAD_LINE)
			{
				s = sr.ReadLine();
			}
			if (s == null)
			{
				MakeDefaultKey(1);
				return;
			}

			int numframe = int.Parse(s.Trim());
			MakeDefaultKey(numframe);

			string[] line_buff;
			for (int i = 0; i < numframe; i++)
			{
				s = sr.ReadLine();
				if (s == null)
				{
					break;			//足りない分は初期値のまま
				}
				line_buff = s.Split(' ');
				for (int j = 0; j < NUM_VALUE && j < line_buff.Length; j++)
				{
					Key[i, j] = float.Parse(line_buff[j]);
				}
			}
		}

		/// <summary>
		/// all.ad の最後にキーを書く（書式は LoadDataFromAdFile を参照）
		/// </summary>
		public void SaveDataForAdFile(ref StreamWriter sw)
		{
			sw.WriteLine(HEAD_LINE);
			sw.WriteLine(NumFrame.ToString());
			for (int i = 0; i < NumFrame; i++)
			{
				string s = "";
				for (int j = 0; j < NUM_VALUE; j++)
				{
					if (j != 0)
					{
						s += " ";
					}
					s += Key[i, j].ToString();
				}
				sw.WriteLine(s);
			}
		}
	}
}
