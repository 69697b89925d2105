/*
 * Manages on-screen text through a shared four-slot TextDraw array and a separate event text, all
 * stored in GV.VARIABLE. Init must run first: it builds the font and fills slots 0–3. Even slots
 * hold the main copy, and odd slots a second copy placed one pixel right and down. ColorIndex
 * selects either the white pair (0,1) or the yellow pair (2,3). The setters write the same string
 * to both slots of the active pair, while the event text fades out, swaps in the pending string at
 * zero alpha, then fades back in over successive DrawEventMessage calls.
 */
using System.Drawing;
using System.Windows.Forms;

using static Jalvirix.GV;


namespace Jalvirix
{
	/// <summary>
	/// 文字の描画システム
	/// </summary>
	public class FONTANDTEXTSYSTEM
	{
		//フィールド//
		private string DebugMessage = "";
		private string TempMessage = "";
		private bool IsCompleteMessageBoxMessage;
		/// <summary>
		/// First slot of the active pair; only ever 0 or 2, so ColorIndex + 1 stays inside the
		/// four-slot array.
		/// </summary>
		private int ColorIndex;
		/// <summary>
		/// True after SetMainMessage receives a non-empty string; IsYajirushiDrawOK also requires
		/// the text to have finished drawing.
		/// </summary>
		private bool IsYajirushi;
		/// <summary>
		/// Starts true with alpha 0, so the first DrawEventMessage call immediately swaps in
		/// TempEventMoji and switches to fading in.
		/// </summary>
		private bool IsEventMojiFadeOut = true;
		/// <summary>
		/// Pending event string; cleared to "" once the fade-in reaches full alpha, which
		/// IsEventMojiAllDraw reports as done.
		/// </summary>
		private string TempEventMoji = "";
		/// <summary>
		/// Kept within 0–255 by the clamps in DrawEventMessage and passed to SetAlpha as an int.
		/// </summary>
		private float EventMojiAlpha;

		/// <summary>
		/// デバッグ中のメッセージを得る
		/// </summary>
		/// <returns></returns>
		public string GetDebugMessage()
		{
			return DebugMessage;
		}

		/// <summary>
		/// 表示するメッセージの色を変更する
		/// </summary>
		/// <param name="isyellow"></param>
		public void ChangeColor(bool isyellow)
		{
			if (isyellow)
			{
				// Only changes which pair later calls use; text already held in the other pair is
				// not copied over.
				ColorIndex = 2;
			}
			else
			{
				ColorIndex = 0;
			}
		}

		/// <summary>
		/// デバッグメッセージをセットする
		/// </summary>
		/// <param name="mes">デバッグメッセージ</param>
		/// <param name="isplus">デバッグテキストに追加するか</param>
		public void SetDebugMessage(string mes, bool isplus)
		{
			if (isplus)
				DebugMessage += mes;
			else
				DebugMessage = mes;
		}

		/// <summary>
		/// 画面表示用のメッセージの描画が終わったか
		/// </summary>
		/// <param name="iscomplete">文字描画が終わったかどうか</param>
		public void SetIsCompleteBoxMessage(bool iscomplete)
		{
			IsCompleteMessageBoxMessage = iscomplete;
		}


		/// <summary>
		/// 画面表示用のデバッグメッセージを置く
		/// </summary>
		/// <param name="message">メッセージ</param>
		public void SetMainMessage(string message)
		{
			if (message == "")
			{
				IsYajirushi = false;
			}
			else
			{
				IsYajirushi = true;
			}
			// Both copies must get the same string or they drift apart; SetMainMessageNoTimer
			// differs only by passing false here.
			GV.VARIABLE.MainText[ColorIndex].SetMessage(message, true);
			GV.VARIABLE.MainText[ColorIndex + 1].SetMessage(message, true);
		}

		/// <summary>
		/// 現在のメッセージを得る
		/// </summary>
		/// <returns>メッセージ</returns>
		public string GetMainMessage()
		{
			// Reads only the main copy of the active pair.
			return GV.VARIABLE.MainText[ColorIndex].GetMessage();
		}

		public int GetColor()
		{
			return ColorIndex;
		}

		/// <summary>
		/// 画面表示用のデバッグメッセージを置く
		/// </summary>
		/// <param name="message">メッセージ</param>
		public void SetMainMessageNoTimer(string message)
		{
			GV.VARIABLE.MainText[ColorIndex].SetMessage(message, false);
			GV.VARIABLE.MainText[ColorIndex + 1].SetMessage(message, false);
		}

		/// <summary>
		/// 画面表示用のデバッグメッセージを書く
		/// </summary>
		/// <param name="isevent">イベントが進行している</param>
		public void DrawMainMessage(bool isevent)
		{
			// The offset copy is drawn first so the main copy lands on top of it.
			GV.VARIABLE.MainText[ColorIndex + 1].Draw();
			GV.VARIABLE.MainText[ColorIndex].Draw();
		}

		/// <summary>
		/// 座標を変更する
		/// </summary>
		/// <param name="x">X座標</param>
		/// <param name="y">Y座標</param>
		public void ChangePosition(int x, int y)
		{
			for (int i = 0; i < GV.VARIABLE.MainText.Length; i++)
			{
				// Keeps the one-pixel offset from Init, e.g. x=175, y=483 puts odd slots at 176,
				// 484.
				if (i % 2 == 0)
				{
					GV.VARIABLE.MainText[i].ChangePosition(x, y);
				}
				else
				{
					GV.VARIABLE.MainText[i].ChangePosition(x + 1, y + 1);
				}
			}
		}

		/// <summary>
		/// テキストを初期化
		/// </summary>
		public void Reset()
		{
			// Resets both pairs regardless of ColorIndex.
			GV.VARIABLE.MainText[0].Reset();
			GV.VARIABLE.MainText[1].Reset();
			GV.VARIABLE.MainText[2].Reset();
			GV.VARIABLE.MainText[3].Reset();
		}


		/// <summary>
		/// 文字の書き込みが終了したかどうか
		/// </summary>
		/// <returns></returns>
		public bool IsMojiDrawFinished()
		{
			bool ret = true;
			// When the main copy is unfinished, the offset copy is polled with the same flag so
			// both advance together; its own result is ignored.
			if (GV.VARIABLE.MainText[ColorIndex].IsMojiDrawEnd(true) == false)
			{
				GV.VARIABLE.MainText[ColorIndex + 1].IsMojiDrawEnd(true);
				ret = false;
			}
			return ret;
		}


		public bool IsYajirushiDrawOK()
		{
			if (GV.VARIABLE.MainText[ColorIndex].IsMojiDrawEnd(false) && IsYajirushi)
				return true;
			return false;
		}


		/// <summary>
		/// フォント＆テキストの初期化
		/// </summary>
		public void Init()
		{
			GV.VARIABLE.Font = new TextFont();
			GV.VARIABLE.Font.Init();
			GV.VARIABLE.MainText = new TextDraw[4];


			//表示用
			GV.VARIABLE.MainText[0] = new TextDraw(true, 18, System.Drawing.Color.White, 175, 483, 30, false);
			GV.VARIABLE.MainText[1] = new TextDraw(false, 18, System.Drawing.Color.DarkSlateGray, 176, 484, 30, false);
																			
			//表示用（黄色）                                                
			GV.VARIABLE.MainText[2] = new TextDraw(true, 18, System.Drawing.Color.Yellow, 175, 483, 30, false);
			GV.VARIABLE.MainText[3] = new TextDraw(false, 18, System.Drawing.Color.DarkGreen, 176, 484, 30, false);

			GV.VARIABLE.EventText = new TextDraw(false, 18, Color.Black, 50, 50, 37, false);
		}


		public void SetEventMessage(string message)
		{
			TempEventMoji = message;
			// If the event text is already invisible, the new string is shown at once at alpha 0
			// and the fade-in starts; otherwise a fade-out starts and the string waits in
			// TempEventMoji.
			if (EventMojiAlpha == 0f)
			{
				GV.VARIABLE.EventText.SetMessage(message, false);
				GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
				IsEventMojiFadeOut = false;
				return;
			}

			IsEventMojiFadeOut = true;
		}


		public bool IsEventMojiAllDraw()
		{
			if (TempEventMoji == "")
			{
				return true;
			}
			return false;
		}
		
		
		public void DrawEventMessage()
		{

			// Alpha work is skipped only when fading in at exactly 255; the text is drawn every
			// call.
			if (IsEventMojiFadeOut || EventMojiAlpha != 255)
			{
				if (!IsEventMojiFadeOut)
				{
					// Rate is 400 alpha per unit of delta time, e.g. a delta of 0.016 adds 6.4,
					// reaching 255 in about 40 calls.
					EventMojiAlpha += (P_System.GetDeltaTime(false) * 400.0f);
					if (EventMojiAlpha >= 255f)
					{
						EventMojiAlpha = 255f;
						TempEventMoji = "";
					}
					GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
				}
				else
				{
					EventMojiAlpha -= (P_System.GetDeltaTime(false) * 400.0f);
					if (EventMojiAlpha <= 0f)
					{
						EventMojiAlpha = 0f;
						IsEventMojiFadeOut = false;
						// At zero alpha the pending string is swapped in and the next calls fade
						// it in.
						GV.VARIABLE.EventText.SetMessage(TempEventMoji, false);
					}
					GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
				}
			}
			GV.VARIABLE.EventText.Draw();
		}
	}
}
