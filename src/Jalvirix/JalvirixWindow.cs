/*
 * Creates the game's fixed-border, non-maximizable window and leaves shutdown to the game loop. An
 * icon is shown only when icon_path names an existing file. In window mode the client area is set
 * to exactly width by height and the form is shown at once; otherwise this constructor does not
 * show it. Closing the form only sets the end flag on GV.P_System and cancels the close.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Jalvirix
{
	public class JalvirixWindow : Form
	{
		/// <summary>
		/// このフォームを生成し、ゲームを初期化します
		/// </summary>
		/// <param name="width">ゲームの幅</param>
		/// <param name="height">ゲームの高さ</param>
		/// <param name="iswindow">Windowモードか</param>
		/// <param name="title">ウィンドウのタイトル</param>
		/// <param name="icon_path">ウィンドウのアイコンパス</param>
		/// <require>width,height>0,片方でも0以下だと、アプリケーションが起動しません。</require>
		public JalvirixWindow(int width,int height,bool iswindow,string title,string icon_path)
		{
			this.Text=title;
			this.BackColor=System.Drawing.Color.White;
			this.FormClosing+=new System.Windows.Forms.FormClosingEventHandler(Form_FormClosing);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox=false;

			//アイコンが設定されていたら，アイコンファイルの読み込みを行う
			if(icon_path!="")
			{
				//ファイルが存在したら設定
				if(System.IO.File.Exists(icon_path))
				{
					this.Icon=new System.Drawing.Icon(icon_path);
				}
				//なかったらアイコン表示しない
				else
				{
					this.ShowIcon=false;
				}
			}
			//無かったらアイコン表示しない
			else
			{
				this.ShowIcon=false;
			}

			//Windowsモードだったら
			if(iswindow)
			{
				// ClientSize set afterwards fixes the drawable area to width by height whatever
				// the border takes.
				this.Size=new System.Drawing.Size(width+this.Padding.Horizontal,height+this.Padding.Vertical);
				this.ClientSize=new Size(width,height);
				Show();
			}
		}
		private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			//システムに終了を伝達
			GV.P_System.SetEndFlag();
			//処理をキャンセルして終了させる
			e.Cancel = true;
		}
	
	}

}
