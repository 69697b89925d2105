/*
 * Lets the user edit the ordered format entries of one main-data record. The left list mirrors
 * CEditGLOBAL.MData.Format as "index name" lines and is rebuilt after every change, while the
 * editors on the right show the selected entry. Finishing stores CEditGLOBAL.MData into
 * EditData.Main_Data2 at CEditGLOBAL.MainDataIndex and closes the window. The type list index is
 * cast directly to and from CD3Data.DATAFORMAT, so the list's item order must match that enum.
 * Index 0 is a placeholder that validation rejects.
 */
using System;
using System.Windows.Forms;

namespace CEdit{
	public class AddControlWindow:CEditWindow{
		/// <summary>
		/// Record set that receives MData on finish; its Main_Data2 names fill the link combo.
		/// </summary>
		private CD3Data EditData;
		public ListBox		SelectTypeListBox;
		public TextBox		CaptionTextBox;
		public ListBox		ControlListBox;
		public ComboBox		LinkComboBox;
		public TextBox		InitParamTextBox;
		public Button		AddConButton;
		public Button		UpdateButton;
		public Button		DeleteButton;
		public Button		UpButton;
		public Button		DownButton;
		public Button		OKButton;
		public AddControlWindow(CD3Data data):base(false){
			EditData=data;
			Height=300;
			Width=450;
			MaximizeBox=false;
			FormBorderStyle=FormBorderStyle.FixedSingle;
		
			AddLabel(114,4,35,15,"タイプ");
			AddLabel(114,84,30,15,"注釈");
			AddListBox(out SelectTypeListBox,150,0,290,80,new EventHandler(F_SelectTypeListBox_Click));
			SelectTypeListBox.Items.Add("選択してください");
			SelectTypeListBox.Items.Add("メインテキスト");
			SelectTypeListBox.Items.Add("サブテキスト");
			SelectTypeListBox.Items.Add("数字入力用");
			SelectTypeListBox.Items.Add("データリンク(外部)");
			SelectTypeListBox.Items.Add("データリンク(内部)");
			SelectTypeListBox.SelectedIndex=0;
			AddTextBox(out CaptionTextBox,150,80,290,20,false);
			AddListBox(out ControlListBox,0,0,100,200,new EventHandler(F_ControlListBox_Click));
			AddLabel(114,104,35,15,"リンク");
			AddComboBox(out LinkComboBox,150,100,290,20);
			AddLabel(114,124,35,14,"初期値");
			AddTextBox(out InitParamTextBox,150,120,290,20,false);
			AddButton(out AddConButton,150,200,45,20,new EventHandler(F_AddButton),"追加");
			AddButton(out UpdateButton,195,200,45,20,new EventHandler(F_UpdateButton),"更新");
			AddButton(out DeleteButton,240,200,45,20,new EventHandler(F_DeleteButton),"削除");
			AddButton(out UpButton,285,200,45,20,new EventHandler(F_UpButton),"上移動");
			AddButton(out DownButton,330,200,45,20,new EventHandler(F_DownButton),"下移動");
			AddButton(out OKButton,375,200,45,20,new EventHandler(F_OKButton_Click),"完了");
			LinkComboBox.Enabled=false;

			// Labels are "index name", so entry 2 named abc shows as "2 abc".
			for(int i=0;i<CEditGLOBAL.MData.Format.Count;i++)
			{
				ControlListBox.Items.Add(i.ToString()+" "+CEditGLOBAL.MData.Format[i].Name);
			}
			if(ControlListBox.Items.Count!=0)
			{
				ControlListBox.SelectedIndex=0;
				// Called directly so the editors show entry 0 when the window opens.
				F_ControlListBox_Click(null,null);
			}
			// With no entries there is no selection, so the buttons that act on a selected entry
			// stay off until an add turns them on.
			if(ControlListBox.Items.Count==0)
			{
				UpdateButton.Enabled=false;
				DeleteButton.Enabled=false;
				UpButton.Enabled=false;
				DownButton.Enabled=false;
			}
		}
		public void F_OKButton_Click(object obj,EventArgs e){
			EditData.Main_Data2[CEditGLOBAL.MainDataIndex]=CEditGLOBAL.MData;
			Close();
			Dispose();
		}
		public void F_ControlListBox_Click(object obj,EventArgs e){
			if(ControlListBox.Items.Count==0) return;
			CaptionTextBox.Text=CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].Name;
			InitParamTextBox.Text=CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].InitData;
			SelectTypeListBox.SelectedIndex=(int)CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].Format;
			// Only the external link type uses a link. The combo is refilled with every Main_Data2
			// name in order, so the stored LinkNum works as an index into Main_Data2. Other types
			// leave the combo empty and disabled.
			if(SelectTypeListBox.SelectedIndex==(int)CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT){
				LinkComboBox.Enabled=true;
				LinkComboBox.Items.Clear();
				for(int i=0;i<EditData.Main_Data2.Count;i++){
					LinkComboBox.Items.Add(EditData.Main_Data2[i].Name);
				}
				LinkComboBox.SelectedIndex=CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].LinkNum;
				LinkComboBox.Enabled=true;
			}
			else{
				LinkComboBox.SelectedIndex=-1;
				LinkComboBox.Items.Clear();
				LinkComboBox.Enabled=false;
			}
		}
		/// <summary>
		/// Choosing the external link type preselects the first record. Any other type empties the
		/// combo, so a later add or update stores LinkNum as -1.
		/// </summary>
		public void F_SelectTypeListBox_Click(object obj,EventArgs e){
			int selectIndex=SelectTypeListBox.SelectedIndex;
			switch(selectIndex){
			case (int)CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT:
				LinkComboBox.Enabled=true;
				LinkComboBox.Items.Clear();
				for(int i=0;i<EditData.Main_Data2.Count;i++){
					LinkComboBox.Items.Add(EditData.Main_Data2[i].Name);
				}
				LinkComboBox.SelectedIndex=0;
				break;
			default:
				LinkComboBox.SelectedIndex=-1;
				LinkComboBox.Items.Clear();
				LinkComboBox.Enabled=false;
				break;
			}
		}
		public void F_AddButton(object obj,EventArgs e){
			if(!CautionIfNotData()) return;
			CD3Data.MainData2.MainData2_Format format=new CD3Data.MainData2.MainData2_Format(CaptionTextBox.Text);
			format.Format=(CD3Data.DATAFORMAT)SelectTypeListBox.SelectedIndex;
			format.LinkNum=LinkComboBox.SelectedIndex;
			format.InitData=InitParamTextBox.Text;
			CEditGLOBAL.MData.Format.Add(format);
			// The new label number is the item count before adding, so with two entries the new
			// one shows as "2 caption" and becomes the selection.
			ControlListBox.Items.Add(ControlListBox.Items.Count.ToString()+" "+format.Name);
			ControlListBox.SelectedIndex=ControlListBox.Items.Count-1;//最終項目を選択状態にする
			EditData.SubDataSizeUp(CEditGLOBAL.MainDataIndex);
			UpdateButton.Enabled=true;
			DeleteButton.Enabled=true;
			UpButton.Enabled=true;
			DownButton.Enabled=true;
		}
		public void F_UpdateButton(object obj,EventArgs e){
			if(!CautionIfNotData()) return;
			// Clearing the items drops the selection. The index is saved here and restored before
			// the remaining fields are written to the same entry.
			int backupIndex=ControlListBox.SelectedIndex;
			CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].SetName(CaptionTextBox.Text);
			ControlListBox.Items.Clear();
			for(int i=0;i<CEditGLOBAL.MData.Format.Count;i++)
			{
				ControlListBox.Items.Add(i.ToString()+" "+CEditGLOBAL.MData.Format[i].Name);
			}
			ControlListBox.SelectedIndex=backupIndex;
			CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].Format=(CD3Data.DATAFORMAT)SelectTypeListBox.SelectedIndex;
			CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].LinkNum=LinkComboBox.SelectedIndex;
			CEditGLOBAL.MData.Format[ControlListBox.SelectedIndex].InitData=InitParamTextBox.Text;
			
		}
		public void F_DeleteButton(object obj,EventArgs e){
			if(CEditGLOBAL.MData.Format.Count==0)	return;
			int selectIndex=ControlListBox.SelectedIndex;
			CEditGLOBAL.MData.Format.RemoveAt(selectIndex);
			EditData.SubDataSizeDown(CEditGLOBAL.MainDataIndex,selectIndex);
			ControlListBox.Items.Clear();
			for(int i=0;i<CEditGLOBAL.MData.Format.Count;i++)
			{
				ControlListBox.Items.Add(i.ToString()+" "+CEditGLOBAL.MData.Format[i].Name);
			}
			// The selection moves to the previous entry. Deleting index 2 selects 1, deleting
			// index 0 of three selects the new 0, and deleting the only entry leaves -1 and
			// disables the buttons.
			selectIndex--;
			if(selectIndex==-1 && ControlListBox.Items.Count!=0)
				selectIndex=0;
			ControlListBox.SelectedIndex=selectIndex;
			if(ControlListBox.Items.Count==0)
			{
				UpdateButton.Enabled=false;
				DeleteButton.Enabled=false;
				UpButton.Enabled=false;
				DownButton.Enabled=false;
			}
		}
		public void F_UpButton(object obj,EventArgs e){
			// The new selection is one above the current one, clamped at 0, so it follows the
			// moved entry: moving index 3 leaves index 2 selected.
			int i=ControlListBox.SelectedIndex-1;
			if(i==-1) i=0;
			EditData.DataFormatMoveUp(CEditGLOBAL.MainDataIndex,ControlListBox.SelectedIndex);
			ControlListBox.Items.Clear();
			for(int j=0;j<CEditGLOBAL.MData.Format.Count;j++)
			{
				ControlListBox.Items.Add(j.ToString()+" "+CEditGLOBAL.MData.Format[j].Name);
			}
			ControlListBox.SelectedIndex=i;
		}
		public void F_DownButton(object obj,EventArgs e){
			// Mirror of the up move, clamped to the last index: with five entries, moving index 4
			// keeps 4 selected.
			int i=ControlListBox.SelectedIndex+1;
			if(i==ControlListBox.Items.Count) i=ControlListBox.Items.Count-1;
			EditData.DataFormatMoveDown(CEditGLOBAL.MainDataIndex,ControlListBox.SelectedIndex);
			ControlListBox.Items.Clear();
			for(int j=0;j<CEditGLOBAL.MData.Format.Count;j++)
			{
				ControlListBox.Items.Add(j.ToString()+" "+CEditGLOBAL.MData.Format[j].Name);
			}
			ControlListBox.SelectedIndex=i;
		}
		/// <summary>
		/// Checks the caption, the type, the initial value, and then the link for the external link
		/// type, in that order. Only the first missing item is reported, and the method returns
		/// false. Delete and move skip this check.
		/// </summary>
		public bool CautionIfNotData(){
			if(CaptionTextBox.Text==""){
				MessageBox.Show("注釈を入力してください");
				return false;
			}
			else if(SelectTypeListBox.SelectedIndex==0){
				MessageBox.Show("コントロールタイプを設定してください");
				return false;
			}
			else if(InitParamTextBox.Text==""){
				MessageBox.Show("初期値を入力してください");
				return false;
			}
			else if(SelectTypeListBox.SelectedIndex==(int)CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT
				&& LinkComboBox.SelectedIndex==-1){
				MessageBox.Show("リンクを設定してください");
				return false;
			}
			return true;
		}
	}
}
