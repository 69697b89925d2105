/*
 * Keeps a static history of main and sub modes: the pending next pair, the current pair and two
 * previous pairs. SetNextMode queues a target. Calc shifts the history one step, promotes the
 * pending pair to current and reports the new main mode to JalvirixFunc.SetIFMode. Recall undoes
 * one step.
 */
using Jalvirix;

namespace RendaVia
{
	public class CL8MC
	{
		public CL8MC()
		{
		}

		//メインクラスに持たしてる遷移モード移動に使う変数
		private static MAINMODE BeforeMMode;
		private static int BeforeSMode;
		private static MAINMODE BeforeMMode2;
		private static int BeforeSMode2;
		private static MAINMODE CurMMode;
		private static int CurSMode;
		private static MAINMODE NextMMode;
		private static int NextSMode;

		//メインクラスの計算
		public static void Calc()
		{
			int backSMode;

			backSMode = NextSMode;
			switch (CurSMode)
			{          
				default:
					break;
			}

			// Older history moves first so that two levels survive. The shift runs on every call,
			// so a Calc with nothing pending still copies the current mode into the previous slot.
			BeforeMMode2 = BeforeMMode;
			BeforeSMode2 = BeforeSMode;
			BeforeMMode = CurMMode;
			BeforeSMode = CurSMode;
			CurMMode = NextMMode;
			CurSMode = NextSMode;

			JalvirixFunc.SetIFMode((int)CurMMode);
		}
	
		//戻
		public static void Recall()
		{
			// The mode being left becomes Next, so a later Calc returns to it unless SetNextMode
			// runs first. The second-previous slot is not cleared, so after two Recalls in a row
			// both history slots hold the same pair.
			NextMMode = CurMMode;
			NextSMode = CurSMode;
			CurMMode = BeforeMMode;
			CurSMode = BeforeSMode;
			BeforeMMode = BeforeMMode2;
			BeforeSMode = BeforeSMode2;

			JalvirixFunc.SetIFMode((int)CurMMode);
		}
		public static MAINMODE GetCurMMode() { return CurMMode; }
		public static int GetCurSMode() { return CurSMode; }
		public static MAINMODE GetNextMMode() { return NextMMode; }
		public static int GetNextSMode() { return NextSMode; }

		public static MAINMODE GetBeforeMMode() { return BeforeMMode; }
		public static int GetBeforeSMode() { return BeforeSMode; }


		public static void SetNextMode(MAINMODE main, int sec)
		{
			// Choosing TITLE while CL8G.IsEnding is 2 resets that flag to -1; other values are
			// left alone.
			if (main == MAINMODE.TITLE && CL8G.IsEnding == 2)
			{
				CL8G.IsEnding = -1;
			}
			NextMMode = main;
			NextSMode = sec;
		}

		/// <summary>
		/// Reads only the static pairs and returns false only when both the main and the sub mode
		/// of Next equal Current.
		/// </summary>
		public bool IsModeChange()
		{
			bool ret = true;

			if (CurMMode == NextMMode && CurSMode == NextSMode)
			{
				ret = false;
			}
			return ret;
		}
	}
}
