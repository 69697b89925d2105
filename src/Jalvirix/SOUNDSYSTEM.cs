using System.Windows.Forms;

using AxWMPLib;

namespace Jalvirix
{
	/// <summary>
	/// 音処理システム
	/// </summary>
	public class SOUNDSYSTEM
	{
		//コンストラクタ//
		public SOUNDSYSTEM()
		{
			//音をコントロールするクラスを作る
			GV.VARIABLE.MControl = new MusicController();
		}
	}
}
