/*
 * Small dialog that asks for one item name. Confirming copies the text box into
 * CEditGLOBAL.NameData and closes, while cancel closes without touching NameData.
 */
using System;
using System.Windows.Forms;

namespace CEdit{
	public class SubWindow:CEditWindow{
		public Button OKButton;
		public Button CCButton;
		public TextBox DataNameTextBox;
		public SubWindow():base(false){
			Height=97;
			Width=237;
			MaximizeBox=false;
			FormBorderStyle=FormBorderStyle.FixedSingle;
			AddButton(out OKButton,0,47,50,20,new EventHandler(F_OKButton),"決定");
			AddButton(out CCButton,50,47,50,20,new EventHandler(F_CCButton),"取消し");
			AddLabel(0,5,100,15,"項目名");
			AddTextBox(out DataNameTextBox,0,20,230,20,false);
		}
		public void F_OKButton(object obj,EventArgs e){
			CEditGLOBAL.NameData=DataNameTextBox.Text;
			Close();
			Dispose();
		}
		public void F_CCButton(object obj,EventArgs e){
			Close();
			Dispose();
		}
	}
}
