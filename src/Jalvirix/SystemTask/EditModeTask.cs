/*
 * Task that, in step 0, creates and maps one 512x512 system texture and moves to step 1, the
 * per-frame menu step, whose body is empty; End releases the texture before the base task's own
 * End.
 */
namespace Jalvirix {
	
	/*--------------------------
		//概要 : システムメニューの色々を行うクラス
		//作成 : 2006/10/13
	--------------------------*/
	public class EditModeTask : Task {
		private Tex2D SystemTex;
		//--------------------
		public EditModeTask() {
			MainFunc = new taskMainFunc[2];
			MainFunc[0] = Load_0;			//画像ロード
			MainFunc[1] = DrawInitWindow_1;	//メニュー選択画面
		}
		public void Load_0() {
			SystemTex = new Tex2D(true, 1, 0, 0, 512, 512);
			SystemTex.SetTexUV(0, 0, 0, 512, 512);
			//---------------------------
			FuncNumber = 1;
		}
		public void DrawInitWindow_1() {
			
		}
		//-------------------------------------
		//外部ファイルへの信号
		//-------------------------------------
		public override void End() {
			if(SystemTex != null)	SystemTex.End();
			base.End();
		}
	}
}
