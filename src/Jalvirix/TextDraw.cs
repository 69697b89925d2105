/*
 * Draws one line-wrapped string with the shared font, or with a Direct3D font created by face
 * name. In window mode the text is typed out one character per 0.02 s of frame time. SetMessage
 * with iskaigyou true loads the character queue that Draw drains. IsMojiDrawEnd reports completion
 * 0.1 s after the queue empties, or flushes the rest at once. EventTextDraw replaces Draw with the
 * shared event-text routine.
 */
using System;
using System.Drawing;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using RendaVia;

namespace Jalvirix
{
public	class TextDraw : System.IDisposable
{
	public bool _IsRightPoint = false;
	public bool IsRightPoint { set { _IsRightPoint = value; } get { return _IsRightPoint; } }
	public int IsBold { set; get; }

	protected System.Drawing.Color Color = System.Drawing.Color.White;
	int Size;
	protected int Posi_X;
	protected int Posi_Y;
	//メッセージウィンドウが変化した文字数
	int CurrentMojiNum = 0;
	/// <summary>
	/// Seconds gathered since the last character was revealed.
	/// </summary>
	float MojiDrawTime = 0;
	/// <summary>
	/// Seconds since the queue emptied; IsMojiDrawEnd waits for 0.1.
	/// </summary>
	float LastTimer = 0;
	/// <summary>
	/// Characters still to reveal; null when typing is finished or unused.
	/// </summary>
	char[] BunkatuMoji;
	//メッセージウィンドウに入力されているメッセージ
	protected string Message;

	/// <summary>
	/// Range 0 to 255, used as the ARGB alpha of the draw colour.
	/// </summary>
	protected float Alpha = 255;
	string CurrentSetMessage = "";

	/// <summary>
	/// Characters per line before SetKaigyou inserts a break.
	/// </summary>
	int NumKugiri = 50;

	bool IsWakuMessage;

	bool IsInit = true;

	bool IsEventMoji = false;

	public TextDraw(bool iswakumessage, int size, System.Drawing.Color c, int x, int y, int numkaigyou, bool iseventmoji)
	{
		IsWakuMessage = iswakumessage;
		Size = size;
		Color = c;
		Posi_X = x;
		Posi_Y = y;
		NumKugiri = numkaigyou;
		IsEventMoji = iseventmoji;

		IsBold = 1;
	}

	//オリジナルフォントを使用する場合に使います
	bool IsOrigFont = false;
	public Microsoft.DirectX.Direct3D.Font OrigFont = null;
	public TextDraw(bool iswakumessage, int size, System.Drawing.Color c, int x, int y, int numkaigyou, string fontdatapath, string fontname)
	{
		IsWakuMessage = iswakumessage;
		Size = size;
		Color = c;
		Posi_X = x;
		Posi_Y = y;
		NumKugiri = numkaigyou;
		IsOrigFont = true;

		// The font file is loaded only to check that fontname exists in it, with a message box if
		// it does not; the Direct3D font is then created from the face name and height.
		System.Drawing.Text.PrivateFontCollection orig_font = null;
		orig_font = new System.Drawing.Text.PrivateFontCollection();
		orig_font.AddFontFile(fontdatapath);

		System.IO.Directory.GetCurrentDirectory();

		System.Drawing.FontFamily orig_family = null;
		foreach (System.Drawing.FontFamily f in orig_font.Families)
		{
			if (f.Name == fontname)
			{
				orig_family = f;
				break;
			}
		}
		if (orig_family == null)
		{
			System.Windows.Forms.MessageBox.Show("指定されたフォントがありません：TextDraw()," + fontname);
		}

		var desc = new Microsoft.DirectX.Direct3D.FontDescription();
		desc.Height = size;
		desc.FaceName = fontname;

		OrigFont = new Microsoft.DirectX.Direct3D.Font(GV.VARIABLE.GraphicDevice, desc);

	}

	public TextDraw()
	{
	}

	public string GetMessage()
	{
		return Message;
	}

	//iskaigyou == true　メッセージウィンドウに描画する場合用
	public void SetMessage(string s, bool iskaigyou = false)
	{
		Message = s;
		if (iskaigyou == true)
		{
			CurrentSetMessage = "";
			MojiDrawTime = 0;
			LastTimer = 0;

			if (s != "")
			{
				BunkatuMoji = s.ToCharArray();
			}
			else
			{
				// An empty string becomes one space, so the reveal loop still has a character to
				// show and can finish normally.
				BunkatuMoji = new char[1];
				BunkatuMoji[0] = ' ';
			}
				
			// -1 makes the next Draw step to 0 at once without adding anything; later steps add
			// BunkatuMoji[n-1].
			CurrentMojiNum = -1;

			// The first queued message after construction or Reset also restores full opacity.
			if (IsInit == true)
			{
				IsInit = false;
				Alpha = 255;
				CurrentSetMessage = "";
				return;
			}
		}
		else if (iskaigyou == false)
		{
			// Without typing, the whole string shows at once.
			Message = s;
			CurrentSetMessage = s;
		}
	}

	public void Reset()
	{
		Alpha = 0;
		IsInit = true;
	}

	public bool IsMojiDrawEnd(bool isallmojidraw)
	{
		// Passing true discards the queue and shows the full message, but still returns false;
		// true comes only on a later call, after Draw has let LastTimer reach 0.1 s.
		if (BunkatuMoji == null && LastTimer >= 0.1f)
		{
			return true;
		}
		
		if (BunkatuMoji != null)
		{
			if (isallmojidraw)
			{
				BunkatuMoji.Initialize();
				BunkatuMoji = null;

				CurrentSetMessage= Message;
			}

		}
		return false;
	}

	public void Dispose()
	{
	}

	public void End()
	{
		if (OrigFont != null)
		{
			OrigFont.Dispose();
			OrigFont = null;
		}

		Dispose();
	}

	public virtual void Draw()
	{
		
		if (BunkatuMoji != null)
		{
			MojiDrawTime += GV.P_System.GetDeltaTime(false);
			// At most one character is added per call. For "ab", the first frame steps to 0, then
			// each 0.02 s adds one character until the queue clears. Below 50 frames per second,
			// typing slows to one character per frame.
			if (MojiDrawTime >= 0.02f || CurrentMojiNum == -1)
			{
				CurrentMojiNum++;
				MojiDrawTime = 0;
				if (CurrentMojiNum != 0)
				{
				CurrentSetMessage += BunkatuMoji[CurrentMojiNum - 1];
				if (CurrentMojiNum == BunkatuMoji.Length)
				{
					BunkatuMoji.Initialize();
					BunkatuMoji = null;
					CurrentMojiNum = -1;
				}
				}
			}
		}
		else
		{
			LastTimer += GV.P_System.GetDeltaTime(false);
		}

		// Wrapping is reapplied to the revealed text on each frame, so line breaks appear as the
		// text grows.
		string OutMess = SetKaigyou(CurrentSetMessage);

		System.Drawing.Color dc = System.Drawing.Color.FromArgb((int)Alpha, Color);

		int DrawPosi_X = Posi_X;
		int DrawPosi_Y = Posi_Y;

		// Width is estimated as character count times a fixed per-size width. Only size 13, at 8
		// pixels each, is known; five characters then start 40 pixels left of Posi_X. Other sizes
		// show a message box and are not shifted.
		if (IsRightPoint == true)
		{
			int mojiwidth;
			switch (Size)
			{
				case 13:
					mojiwidth = 8;
					break;
				default:
					mojiwidth = 0;
					System.Windows.Forms.MessageBox.Show("セットされていない文字幅です：" + Size);
					break;
			}
			DrawPosi_X = Posi_X - OutMess.Length * mojiwidth;
		}

		// OrigFont is set only by the constructor that loads a font file.
		if (OrigFont != null)
		{
			OrigFont.DrawText(null, OutMess, DrawPosi_X, DrawPosi_Y, dc);//スプライトnull
		}
		else
		{
			GV.VARIABLE.Font.Draw(OutMess, Size, DrawPosi_X, DrawPosi_Y, dc, IsBold);
		}
	}

	/// <summary>
	/// Counts characters since the last newline and adds a break once the count reaches NumKugiri,
	/// unless the string ends there or the next character is 。 or 、. That punctuation stays on the
	/// line and the break follows it. With NumKugiri 3, "abcdef" becomes "abc\ndef".
	/// </summary>
	public string SetKaigyou(string mes)
	{

		string ret = "";

		int NextKaigyouNum = 0;
		for(int i = 0; i < mes.Length; i++)
		{
			char ch = mes[i];
			if (ch == '\n')
			{
				ret += '\n';
				NextKaigyouNum = 0;
			}
			else
			{
				ret += mes[i];
				NextKaigyouNum++;
			}

			if (NumKugiri <= NextKaigyouNum)
			{
				if (mes.Length - 1 != i)
				{
					if (mes[i + 1] == '。' || mes[i + 1] == '、')
					{

					}
					else
					{
						ret += "\n";
						NextKaigyouNum = 0;
					}
				}
			}
		}
		return ret;
	}

	public void SetAlpha(int alpha)
	{
		Alpha = alpha;
	}

	public int GetAlpha()
	{
		return (int)Alpha;
	}

	public void ChangePosition(int x, int y)
	{
		Posi_X = x;
		Posi_Y = y;
	}

	public void ChangePositionPlus(int dx, int dy)
	{
		Posi_X += dx;
		Posi_Y += dy;
	}

	public void ChangeAlpha(int alpha)//alpha=0〜255
	{
		// Unlike SetAlpha, clamps to 0 to 255 before storing.
		if (alpha < 0)
		{
			alpha = 0;
		}
		if (alpha > 255)
		{
			alpha = 255;
		}
		Alpha = alpha;
	}

	public void ChangeKaigyouNum(int numkaigyou)
	{
		NumKugiri = numkaigyou;
	}

	public int GetPosition_X()
	{
		return Posi_X;
	}
	public int GetPosition_Y()
	{
		return Posi_Y;
	}
}

/// <summary>
/// Uses the parameterless base constructor, so Size and NumKugiri keep their defaults; Draw passes
/// Message straight to DrawEvent with no typing, wrapping or alpha.
/// </summary>
public class EventTextDraw : TextDraw
{
	public EventTextDraw(int x, int y)
	{
		Posi_X = x;
		Posi_Y = y;
		Color = System.Drawing.Color.Black;
	}
	public override void Draw()
	{
		GV.VARIABLE.Font.DrawEvent(Message, Posi_X, Posi_Y, Color);
	}
}
}
