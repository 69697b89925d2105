/*
 * Dialog that edits three shared text settings in CEditGLOBAL: the X and Y position offsets and an
 * outline flag. The fields are loaded from CEditGLOBAL on open and written back only by OK, while
 * cancel discards them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CEdit{
	public class EditTextWindow:CEditWindow{
		public TextBox		Moji_X_TextBox;
		public TextBox		Moji_Y_TextBox;
		public CheckBox		Moji_Sotowaku_CheckBox;
		public Button		OK_Button;
		public Button		Cancel_Button;
		public EditTextWindow():base(false){
			FormBorderStyle=FormBorderStyle.FixedSingle;
			Size=new Size(200,200);
			AddLabel(0,0,80,14,"X軸位置補正");
			AddLabel(0,34,80,14,"Y軸位置補正");
			AddLabel(0,68,80,14,"文字の外枠");
			AddTextBox(out Moji_X_TextBox,0,14,40,10,false);
			AddTextBox(out Moji_Y_TextBox,0,48,40,10,false);
			AddCheckBox(out Moji_Sotowaku_CheckBox,0,82);
			AddButton(out OK_Button,110,150,40,20,new EventHandler(F_OKButtonClick),"OK");
			AddButton(out Cancel_Button,150,150,40,20,new EventHandler(F_CancelButtonClick),"CSL");
		
			Moji_X_TextBox.Text=CEditGLOBAL.EditPD_MojiHosei_X.ToString();
			Moji_Y_TextBox.Text=CEditGLOBAL.EditPD_MojiHosei_Y.ToString();
			if(CEditGLOBAL.EditPD_IsMojiSotowaku)	Moji_Sotowaku_CheckBox.Checked=true;
		}
		public void F_OKButtonClick(object obj,EventArgs e){
			// Each offset is stored only if its text parses as an int, so a blank or non-numeric
			// box keeps the previous value. The outline flag is always taken from the checkbox.
			int val;
			if(int.TryParse(Moji_X_TextBox.Text,out val))
				CEditGLOBAL.EditPD_MojiHosei_X=int.Parse(Moji_X_TextBox.Text);
			if(int.TryParse(Moji_Y_TextBox.Text,out val))
				CEditGLOBAL.EditPD_MojiHosei_Y=int.Parse(Moji_Y_TextBox.Text);
			CEditGLOBAL.EditPD_IsMojiSotowaku=Moji_Sotowaku_CheckBox.Checked;
			Close();
			Dispose();
		}
		public void F_CancelButtonClick(object obj,EventArgs e){
			Close();
			Dispose();
		}
	}
}
