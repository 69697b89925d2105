/*
 * Builds a window for editing multi-page table data: a page list with a name box and two page
 * buttons on the left, the grid control GridData beside it, and a row of buttons beneath. Each
 * button's click handler forwards to one or a few GridData calls. GridData is handed the page list
 * and the name box when it is created. Page selection, renaming and the display-mode switch call
 * UpdateData around their change.
 */
using System;
using System.Windows.Forms;

namespace CEdit{
	/// <summary>
	/// 表データ(.cdd)の編集ウィンドウ　DataGridView_Originalを置く
	/// </summary>
	public class GridViewWindow:CEditWindow{
		public ListBox		PageListBox;
		public TextBox		PageNameTextBox;
		public DataGridView_Original	GridData;
		public Button		PageAddButton;
		public Button		PageNameButton;
		public Button		AddRowButton;
		public Button		AddColumnButton;
		public Button		InsertRowButton;
		public Button		InsertColumnButton;
		public Button		UpButton;
		public Button		DownButton;
		public Button		LeftButton;
		public Button		RightButton;
		public Button		ModeButton;
		public Button		SaveButton;
		public Button		LoadButton;
		/// <summary>
		/// Layout in pixels: the left column is 100 wide (list at y 0–400, name box at 400–420,
		/// page buttons at 420–440), the grid fills x 100–790 and y 0–440, and the button row sits
		/// at y 445.
		/// </summary>
		public GridViewWindow():base(false){
			Width=800;
			Height=540;
			Text="表データの編集";

			AddListBox(out PageListBox,0,0,100,400,new EventHandler(F_PageListBox_Click));
			AddTextBox(out PageNameTextBox,0,400,100,20,false);
			AddButton(out PageAddButton,0,420,50,20,new EventHandler(F_PageAddButton),"追加");
			AddButton(out PageNameButton,50,420,50,20,new EventHandler(F_PageNameButton),"名前");
			// The grid starts with 2 columns whose headers are empty strings; because the page
			// list and name box are passed in, GridData and these handlers share the same
			// controls.
			AddGridView_Original(out GridData,100,0,690,440,2,new string[]{"",""},PageListBox,PageNameTextBox);
			//Monoでは行のある表に列を足すと全セル幅の自動計算が落ちるので、列幅は自動にしない
			GridData.GridView.AutoSizeColumnsMode=DataGridViewAutoSizeColumnsMode.None;

			AddButton(out AddRowButton,100,445,60,20,new EventHandler(F_AddRowButton),"行追加");
			AddButton(out AddColumnButton,160,445,60,20,new EventHandler(F_AddColumnButton),"列追加");
			AddButton(out InsertRowButton,220,445,60,20,new EventHandler(F_InsertRowButton),"行挿入");
			AddButton(out InsertColumnButton,280,445,60,20,new EventHandler(F_InsertColumnButton),"列挿入");
			AddButton(out UpButton,340,445,50,20,new EventHandler(F_UpButton),"上移動");
			AddButton(out DownButton,390,445,50,20,new EventHandler(F_DownButton),"下移動");
			AddButton(out LeftButton,440,445,50,20,new EventHandler(F_LeftButton),"左移動");
			AddButton(out RightButton,490,445,50,20,new EventHandler(F_RightButton),"右移動");
			AddButton(out ModeButton,540,445,60,20,new EventHandler(F_ModeButton),"リンク表示");
			AddButton(out SaveButton,640,445,50,20,new EventHandler(F_SaveButton),"保存");
			AddButton(out LoadButton,690,445,50,20,new EventHandler(F_LoadButton),"開く");
		}
		public void F_PageListBox_Click(object obj,EventArgs e){
			// SelectedIndex is -1 when no page is selected, which is not a page number ChangePage
			// could use.
			if(PageListBox.SelectedIndex==-1) return;
			GridData.ChangePage(PageListBox.SelectedIndex);
			GridData.UpdateData(false);
		}
		public void F_PageAddButton(object obj,EventArgs e){
			// ShowDialog blocks until the name dialog closes; the chosen name comes back through
			// the shared CEditGLOBAL.NameData rather than as a return value.
			SubWindow NWin=new SubWindow();
			NWin.ShowDialog(this);
			if(CEditGLOBAL.NameData!=""){
				GridData.AddNewPage(CEditGLOBAL.NameData);
				// Reset to empty so that the check above adds a page only when the next dialog
				// sets a name again.
				CEditGLOBAL.NameData="";
			}
		}
		public void F_PageNameButton(object obj,EventArgs e){
			GridData.ChangeName(GridData.CurrentPageNum,PageNameTextBox.Text);
			GridData.UpdateData(true);
		}
		public void F_AddRowButton(object obj,EventArgs e){
			GridData.AddRow();
		}
		public void F_AddColumnButton(object obj,EventArgs e){
			GridData.AddColumn();
		}
		public void F_InsertRowButton(object obj,EventArgs e){
			GridData.InsertEmptyRow();
		}
		public void F_InsertColumnButton(object obj,EventArgs e){
			GridData.InsertEmptyColumn();
		}
		public void F_UpButton(object obj,EventArgs e){
			GridData.RowMove(true);
		}
		public void F_DownButton(object obj,EventArgs e){
			GridData.RowMove(false);
		}
		public void F_LeftButton(object obj,EventArgs e){
			GridData.ColumnMove(false);
		}
		public void F_RightButton(object obj,EventArgs e){
			// Right passes true and Left passes false to ColumnMove, the reverse of Up (true) and
			// Down (false) for RowMove.
			GridData.ColumnMove(true);
		}
		public void F_ModeButton(object obj,EventArgs e){
			// UpdateData(true) runs before the mode switch and UpdateData(false) after it, the
			// same flags the rename and page-select handlers use after their own changes.
			GridData.UpdateData(true);
			GridData.ChangeDisplayMode();
			GridData.UpdateData(false);
		}
		public void F_SaveButton(object obj,EventArgs e){
			GridData.SaveFunc();
		}
		public void F_LoadButton(object obj,EventArgs e){
			GridData.LoadFunc();
		}
	}
}
