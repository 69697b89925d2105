/*
 * Implements the main editing window for a CD3Data model, with three list boxes (main entries, the
 * options of the current entry, and the data sets of the current option) and a column of labelled
 * text boxes built from the current entry's Format list. Most handlers follow one order: they
 * first write the text boxes back into the model with New_UpdataDataList, using the indexes held
 * in CEditGLOBAL.MainDataIndex and DataSetIndex. They then call a CD3Data operation that returns a
 * CD3Resut, and they hand that result to FormUpdate. FormUpdate refills the lists and text boxes,
 * sets which buttons are enabled and stores the new selection back into CEditGLOBAL. Names are
 * typed in a modal SubWindow that leaves its text in CEditGLOBAL.NameData, where an empty string
 * means nothing to apply, and each handler clears it after use. DataListFormSet must build the
 * text boxes for an entry before FormUpdate fills them by position.
 */
using System;
using System.Windows.Forms;
using Jalvirix;

using System.Collections.Generic;


namespace CEdit
{
	/// <summary>
	/// Owns no data of its own beyond the control references; the edited content lives in EditData,
	/// and the current selection is shared with other windows through the static CEditGLOBAL
	/// fields.
	/// </summary>
	public class CEditDialog : CEditWindow
	{
		/// <summary>
		/// Model being edited; the constructor registers this form with it through SetEditForm, and
		/// every list and text box here is filled from it.
		/// </summary>
		CD3Data EditData;

		/// <summary>
		/// Main-entry list; entries are usually shown as "index name", so the displayed number
		/// changes whenever entries move.
		/// </summary>
		public ListBox AllListBox;
		public Button AllListAddButton;
		public Button AllListDeleteButton;

		public Button AllListDataUpButton;
		public Button AllListDataDownButton;
		public Button AllListDataPropertyButton;
		public Button AllListDataNameChangeButton;

		/// <summary>
		/// Options of the current main entry, shown by name only; the model's CurOpNum on the entry
		/// is what handlers treat as the selected option.
		/// </summary>
		public ListBox OptionListBox;
		public Button OpListAddButton;
		public Button OpListDeleteButton;
		public Button OpListDataUpButton;
		public Button OpListDataDownButton;
		public Button OpListDataNameChangeButton;

		/// <summary>
		/// Data sets of the current option, shown as "index name".
		/// </summary>
		public ListBox DataSetListBox;
		public Button DataSetListAddButton;
		public Button DataSetListDeleteButton;
		public Button DataSetListDataUpButton;
		public Button DataSetListDataDownButton;
		public Button DataSetListDataNameChangeButton;
		public Button DataSetListDataUpdateButton;

		public List<FormPart> FormData;
		/// <summary>
		/// One text box per Format entry of the current main entry, in Format order;
		/// New_UpdataDataList and FormUpdate both match boxes to data fields by this position.
		/// </summary>
		public List<TextBox> DataForm_TextBox;
		/// <summary>
		/// Labels created alongside DataForm_TextBox, kept only so DataListFormSet can dispose them
		/// when the layout is rebuilt.
		/// </summary>
		public List<Label> LabelData;

		/// <summary>
		/// Kept as a field for the link-mode toggle entry; its handler flips CEditGLOBAL.LinkMode.
		/// </summary>
		public MenuItem LinkModeMenuItem;
		/// <summary>
		/// Builds the menus and the three list panels, then disables buttons that need a selection
		/// until data is loaded or FormUpdate enables them.
		/// </summary>
		public CEditDialog(CD3Data data) : base(false)
		{
			Width = 900;
			Height = 1000;

			EditData = data;
			EditData.SetEditForm(this);

			MMenu = new MainMenu();

			Menu = MMenu;

			// The "&" in each caption marks the following letter as the keyboard access key for
			// that menu item.
			MenuItem F_FileMenuItem = MMenu.MenuItems.Add("ファイル(&F)");

			MenuItem F_FileNewMenuItem = new MenuItem("新規(&N)");
			F_FileNewMenuItem.Click += new EventHandler(F_FileOpenClick);
			F_FileMenuItem.MenuItems.Add(F_FileNewMenuItem);

			MenuItem F_FileOpenMenuItem = new MenuItem("開く(&O)");
			F_FileOpenMenuItem.Click += new EventHandler(F_FileOpenClick);
			F_FileMenuItem.MenuItems.Add(F_FileOpenMenuItem);

			MenuItem F_FileSaveMenuItem = new MenuItem("上書き保存(&S)");
			F_FileSaveMenuItem.Click += new EventHandler(F_FileSaveClick);
			F_FileMenuItem.MenuItems.Add(F_FileSaveMenuItem);

			MenuItem F_FileSaveAsMenuItem = new MenuItem("名前をつけて保存(&A)");
			F_FileSaveAsMenuItem.Click += new EventHandler(F_FileSaveAsClick);
			F_FileMenuItem.MenuItems.Add(F_FileSaveAsMenuItem);

			MenuItem F_FileCloseMenuItem = new MenuItem("終了(&X)");
			F_FileCloseMenuItem.Click += new EventHandler(F_FileCloseClick);
			F_FileMenuItem.MenuItems.Add(F_FileCloseMenuItem);


			MenuItem F_EditMenuItem = MMenu.MenuItems.Add("編集(&E)");
			
			LinkModeMenuItem = new MenuItem("モードチェンジ");
			LinkModeMenuItem.Click += new EventHandler(F_LinkModeChange);
			F_EditMenuItem.MenuItems.Add(LinkModeMenuItem);
			
			MenuItem F_EditCheckData = new MenuItem("データチェック");
			F_EditCheckData.Click += new EventHandler(F_CheckNumberData);
			F_EditMenuItem.MenuItems.Add(F_EditCheckData);

			MenuItem F_EditCopyOption = new MenuItem("オプション複製");
			F_EditCopyOption.Click += new EventHandler(MF_CopyOption);
			F_EditMenuItem.MenuItems.Add(F_EditCopyOption);

			MenuItem F_Edit_EditText = new MenuItem("Edit文字の設定");
			F_Edit_EditText.Click += new EventHandler(MF_EditTextDialogStart);
			F_EditMenuItem.MenuItems.Add(F_Edit_EditText);

			MenuItem F_Edit_GridView = new MenuItem("表データ(cdd)の編集");
			F_Edit_GridView.Click += new EventHandler(MF_GridViewWindowStart);
			F_EditMenuItem.MenuItems.Add(F_Edit_GridView);

			// The caption is chosen once at construction from whether debuglog.txt exists in the
			// working directory, so it reflects the file's state at startup, not after toggling.
			MenuItem F_WindowModeEdit;
			if (!System.IO.File.Exists("debuglog.txt"))
			{
				F_WindowModeEdit = new MenuItem("Windowのデバッグモード化");
			}
			else
			{
				F_WindowModeEdit = new MenuItem("Windowの通常モード化");
			}
			F_WindowModeEdit.Click += new EventHandler(MF_ChangeWindowToDebugSize);
			F_EditMenuItem.MenuItems.Add(F_WindowModeEdit);


			MenuItem F_CapEdit = new MenuItem("画面のキャプチャ保存");
			F_CapEdit.Click += new EventHandler(MF_SaveCaptureBMP);
			F_EditMenuItem.MenuItems.Add(F_CapEdit);





			// A fixed border and no maximize box keep the window at the size the absolute control
			// positions below assume.
			MaximizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedSingle;



			// The main list spans x 0 to 100 and y 0 to 400; its six buttons sit below it in three
			// rows of two 50-pixel buttons at y 400, 420 and 440.
			AddListBox(out AllListBox, 0, 0, 100, 400, new EventHandler(F_AllListClick));
			AddButton(out AllListAddButton, 0, 0 + 400, 50, 20, new EventHandler(F_AllListAddButton), "追加");
			AddButton(out AllListDeleteButton, 50, 0 + 400, 50, 20, new EventHandler(F_AllListDeleteButton), "削除");
			AddButton(out AllListDataUpButton, 0, 0 + 420, 50, 20, new EventHandler(F_AllListUpButton), "上移動");
			AddButton(out AllListDataDownButton, 50, 0 + 420, 50, 20, new EventHandler(F_AllListDownButton), "下移動");
			AddButton(out AllListDataPropertyButton, 0, 0 + 440, 50, 20, new EventHandler(F_AllListPropertyButton), "属性");
			AddButton(out AllListDataNameChangeButton, 50, 0 + 440, 50, 20, new EventHandler(F_AllListChangeNameButton), "名前");


			// The data set list sits to the right of the main list at x 100, 150 pixels wide, with
			// its button rows at the same y values as the main list's.
			AddListBox(out DataSetListBox, 100, 0, 150, 400, new EventHandler(F_DataSetListClick));
			AddButton(out DataSetListAddButton, 0 + 100, 0 + 400, 50, 20, new EventHandler(F_DataSetListAddButton), "追加");
			AddButton(out DataSetListDeleteButton, 50 + 100, 0 + 400, 50, 20, new EventHandler(F_DataSetListDeleteButton), "削除");
			AddButton(out DataSetListDataUpButton, 0 + 100, 0 + 420, 50, 20, new EventHandler(F_DataSetListUpButton), "上移動");
			AddButton(out DataSetListDataDownButton, 50 + 100, 0 + 420, 50, 20, new EventHandler(F_DataSetListDownButton), "下移動");
			AddButton(out DataSetListDataNameChangeButton, 0 + 100, 0 + 440, 50, 20, new EventHandler(F_DataSetListNamaChagngeButton), "名前");
			AddButton(out DataSetListDataUpdateButton, 50 + 100, 0 + 440, 50, 20, new EventHandler(F_DataSetListUpdateButton), "更新");




			// The option list starts at y 540, below the help label, and its buttons start at y
			// 737.
			AddListBox(out OptionListBox, 0, 540, 100, 200, new EventHandler(F_OptionListClick));
			AddButton(out OpListAddButton, 0, 737, 50, 20, new EventHandler(F_OpListAddButton), "追加");
			AddButton(out OpListDeleteButton, 50, 737, 50, 20, new EventHandler(F_OpListDeleteButton), "削除");
			AddButton(out OpListDataUpButton, 0, 757, 50, 20, new EventHandler(F_OpListUpButton), "上移動");
			AddButton(out OpListDataDownButton, 50, 757, 50, 20, new EventHandler(F_OpListDownButton), "下移動");
			AddButton(out OpListDataNameChangeButton, 0, 777, 50, 20, new EventHandler(F_OpListNameChangeButton), "名前");


			// Both lists must exist before any load or FormUpdate runs, because DataListFormSet
			// disposes their contents and FormUpdate indexes DataForm_TextBox.
			LabelData = new List<Label>();
			DataForm_TextBox = new List<TextBox>();


			// Until an entry is chosen, only adding stays possible in the main list; each data set
			// button starts disabled.
			AllListDeleteButton.Enabled = false;
			AllListDataPropertyButton.Enabled = false;
			AllListDataUpButton.Enabled = false;
			AllListDataDownButton.Enabled = false;

			DataSetListAddButton.Enabled = false;
			DataSetListDataDownButton.Enabled = false;
			DataSetListDataUpButton.Enabled = false;
			DataSetListDataUpdateButton.Enabled = false;
			DataSetListDeleteButton.Enabled = false;
			DataSetListDataNameChangeButton.Enabled = false;

			

			// Static help text placed between the data set buttons (ending at y 460) and the
			// option list (starting at y 540).
			this.AddLabel(3, 470, 250, 300, "・イベント用テキストは@で区切る事.\n・各命令一覧\n 0$～: 画像用意\n 1$～: 画像表示\n 2$～: 画像消去");
		}

		/// <summary>
		/// Shows the window modelessly with the given form as owner, so Windows Forms keeps it in
		/// front of that form and closes it along with it.
		/// </summary>
		public void Run(Form parent_form)
		{
			Owner = parent_form;
			Show();
		}

		/// <summary>
		/// Requires CEditGLOBAL.MainDataIndex to point at an existing entry; refills the option
		/// names, then refreshes the data set list for that entry's CurOpNum option.
		/// </summary>
		public void SetOpListData()
		{
			OptionListBox.Items.Clear();
			int count = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList.Count;
			for (int i = 0; i < count; i++)
			{
				OptionListBox.Items.Add(EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList[i].Name);
			}
			SetDataSetListData();

			OpListAddButton.Enabled = true;
		}

		/// <summary>
		/// Lists the data sets of the option at CurOpNum; when the entry has no options the list
		/// stays empty, but the add button is still enabled.
		/// </summary>
		public void SetDataSetListData()
		{
			DataSetListBox.Items.Clear();
			int index = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum;

			int count = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList.Count;
			if (EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList.Count != 0)
			{
				for (int i = 0; i < EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList[index].DataSet.Count; i++)
				{
					DataSetListBox.Items.Add(i.ToString() + " " +
						EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList[index].DataSet[i].Name);
				}
			}
			
			DataSetListAddButton.Enabled = true;

		}




		/// <summary>
		/// Saves the form under the old indexes first, because DataListFormSet then disposes those
		/// text boxes and builds new ones for the newly selected entry; fetching data set 0 and
		/// rebuilding before FormUpdate lets the new boxes receive the values.
		/// </summary>
		public void F_AllListClick(Object obj, EventArgs e)
		{
			if (AllListBox.Items.Count == 0)
			{
				return;
			}

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex,CEditGLOBAL.DataSetIndex,DataForm_TextBox);


			CD3Data.CD3Resut result = EditData.New_GetDataForForm(AllListBox.SelectedIndex,0);
			DataListFormSet(AllListBox.SelectedIndex);


			FormUpdate(result);

		}

		/// <summary>
		/// Data sets of one entry share that entry's Format, so the text boxes are kept and only
		/// their contents are replaced through FormUpdate.
		/// </summary>
		public void F_DataSetListClick(Object obj, EventArgs e)
		{
			if (DataSetListBox.Items.Count == 0)
			{
				return;
			}

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex,
				CEditGLOBAL.DataSetIndex, 
				DataForm_TextBox);


			CD3Data.CD3Resut result = EditData.New_GetDataForForm(
				CEditGLOBAL.MainDataIndex,
				DataSetListBox.SelectedIndex);

			FormUpdate(result);
		}

		/// <summary>
		/// CurOpNum is updated in the model before the fetch, and data set 0 of the chosen option
		/// is requested; the text boxes stay, since the layout belongs to the main entry.
		/// </summary>
		public void F_OptionListClick(Object obj, EventArgs e)
		{
			if (OptionListBox.Items.Count == 0)
			{
				return;
			}
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex,
				CEditGLOBAL.DataSetIndex, 
				DataForm_TextBox);

			EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum = OptionListBox.SelectedIndex;

			CD3Data.CD3Resut result = EditData.New_GetDataForForm(CEditGLOBAL.MainDataIndex, 0);
			FormUpdate(result);
		}

		/// <summary>
		/// Appends the new entry without saving or refreshing the form; for example, with 3 entries
		/// already present, the new one shows as "3 name", since the index is Count - 1 after
		/// AddMainData.
		/// </summary>
		public void F_AllListAddButton(Object obj, EventArgs e)
		{
			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);

			if (CEditGLOBAL.NameData != "")
			{
				EditData.AddMainData(CEditGLOBAL.NameData);
				AllListBox.Items.Add((EditData.Main_Data2.Count - 1).ToString() + " " + CEditGLOBAL.NameData);
				CEditGLOBAL.NameData = "";
			}
			// Copies the list's current selection, which adding does not change; it is -1 when
			// nothing is selected.
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
		}

		/// <summary>
		/// Example: with 5 entries and index 1 selected, the loop moves the entry down at i = 1, 2
		/// and 3, so it ends at index 4, which is then removed.
		/// </summary>
		public void F_AllListDeleteButton(Object obj, EventArgs e)
		{
			int selecti = AllListBox.SelectedIndex;

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			//末尾まで下移動させてから削除する(リンクは移動・削除の処理で直す)
			for (int i = selecti; i < EditData.GetMainDataNum() - 1; i++)
			{
				// Link repair runs before each move with the pre-move index, paired with mode 2 as
				// in the down button; the final erase uses mode 0.
				EditData.LinkRepair_MainDataMoveOrErase(i, 2);
				EditData.MoveDownMainData(i);
			}
			EditData.LinkRepair_MainDataMoveOrErase(EditData.GetMainDataNum() - 1, 0);
			EditData.RemoveMainData(EditData.GetMainDataNum() - 1);

			// If the last entry was deleted, the selection steps back one; when the list becomes
			// empty this yields -1 and the initial empty result is used instead.
			if (selecti == EditData.GetMainDataNum())
			{
				selecti--;
			}
			CEditGLOBAL.MainDataIndex = selecti;
			// Reset so later saves do not write the form into a data set index that no longer
			// matches.
			CEditGLOBAL.DataSetIndex = -1;

			CD3Data.CD3Resut result;
			if (selecti == -1)
			{
				result = EditData.New_GetInitDataForForm();
			}
			else
			{
				result = EditData.New_GetDataForForm(selecti, 0);
			}
			// With selecti -1 and no entries left, DataListFormSet only removes the old text boxes
			// and returns.
			DataListFormSet(selecti);

			FormUpdate(result);
		}

		/// <summary>
		/// The first entry cannot move up; the links are repaired with mode 1 against the old index
		/// before MoveUpMainData changes positions.
		/// </summary>
		public void F_AllListUpButton(Object obj, EventArgs e)
		{
			int selecti = AllListBox.SelectedIndex;
			if (selecti == 0)
			{
				return;
			}

			EditData.LinkRepair_MainDataMoveOrErase(selecti, 1);

			EditData.MoveUpMainData(selecti);
			// The list is rebuilt rather than swapped so that every item's number prefix matches
			// its new position.
			AllListBox.Items.Clear();

			for (int i = 0; i < EditData.GetMainDataNum(); i++)
			{
				AllListBox.Items.Add(i.ToString() + " " + EditData.Main_Data2[i].Name);
			}
			AllListBox.SelectedIndex = selecti - 1;
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
		}

		/// <summary>
		/// Mirrors the up button: the last entry cannot move down, and link repair with mode 2 must
		/// precede MoveDownMainData.
		/// </summary>
		public void F_AllListDownButton(Object obj, EventArgs e)
		{
			int selecti = AllListBox.SelectedIndex;
			if (selecti == AllListBox.Items.Count - 1)
			{
				return;
			}

			EditData.LinkRepair_MainDataMoveOrErase(selecti, 2);

			EditData.MoveDownMainData(selecti);
			AllListBox.Items.Clear();

			for (int i = 0; i < EditData.GetMainDataNum(); i++)
			{
				AllListBox.Items.Add(i.ToString() + " " + EditData.Main_Data2[i].Name);
			}
			AllListBox.SelectedIndex = selecti + 1;
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
		}

		/// <summary>
		/// Hands the selected entry to AddControlWindow through CEditGLOBAL.MData; after the modal
		/// window closes, the text boxes are rebuilt, since the entry's Format may have changed,
		/// and then refilled for the current data set.
		/// </summary>
		public void F_AllListPropertyButton(Object obj, EventArgs e)
		{
			CEditGLOBAL.MData = EditData.Main_Data2[AllListBox.SelectedIndex];
			AddControlWindow NWin = new AddControlWindow(EditData);
			NWin.ShowDialog(this);


			DataListFormSet(CEditGLOBAL.MainDataIndex);
			CD3Data.CD3Resut result = EditData.New_GetDataForForm(
				CEditGLOBAL.MainDataIndex,
				DataSetListBox.SelectedIndex);


			FormUpdate(result);
		}

		/// <summary>
		/// MainDataIndex is taken from the list before the dialog, so the rename applies to the
		/// highlighted entry; nothing is refreshed if no name was entered.
		/// </summary>
		public void F_AllListChangeNameButton(Object obj, EventArgs e)
		{
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);
			if (CEditGLOBAL.NameData != "")
			{
				EditData.SetMainDataName(CEditGLOBAL.MainDataIndex, CEditGLOBAL.NameData);
				CEditGLOBAL.NameData = "";

				AllListBox.Items.Clear();
				for (int i = 0; i < EditData.GetMainDataNum(); i++)
				{
					AllListBox.Items.Add(i.ToString() + " " + EditData.GetMainDataName(i));
				}
				AllListBox.SelectedIndex = CEditGLOBAL.MainDataIndex;
			}
		}

		/// <summary>
		/// The option removed is the one highlighted in OptionListBox; FormUpdate then shows
		/// whatever selection the model reports.
		/// </summary>
		public void F_OpListDeleteButton(Object obj, EventArgs e)
		{

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			CD3Data.CD3Resut result = EditData.New_DeleteOptionSet(CEditGLOBAL.MainDataIndex, OptionListBox.SelectedIndex);

			FormUpdate(result);
		}

		/// <summary>
		/// Saves the form, then moves the highlighted option up; the model decides the new
		/// selection, which FormUpdate applies.
		/// </summary>
		public void F_OpListUpButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			CD3Data.CD3Resut result = EditData.New_MoveUpOption(CEditGLOBAL.MainDataIndex, OptionListBox.SelectedIndex);
			FormUpdate(result);
		}

		public void F_OpListDownButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			CD3Data.CD3Resut result = EditData.New_MoveDownOption(CEditGLOBAL.MainDataIndex, OptionListBox.SelectedIndex);
			FormUpdate(result);
		}

		/// <summary>
		/// Renames the option at CurOpNum, not the list highlight, and reselects CurOpNum after
		/// refilling the names.
		/// </summary>
		public void F_OpListNameChangeButton(Object obj, EventArgs e)
		{
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);
			if (CEditGLOBAL.NameData != "")
			{
				int index = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum;
				EditData.SetOptionDataName(CEditGLOBAL.MainDataIndex, index, CEditGLOBAL.NameData);
				CEditGLOBAL.NameData = "";

				OptionListBox.Items.Clear();
				for (int i = 0; i < EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList.Count; i++)
				{
					OptionListBox.Items.Add(EditData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList[i].Name);
				}
				OptionListBox.SelectedIndex = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum;
			}
		}


		/// <summary>
		/// Applies a CD3Resut to the whole window: each flag enables or disables a group of
		/// buttons, the three lists are refilled with the names exactly as the result gives them,
		/// and the text boxes receive DataList values by position.
		/// </summary>
		public void FormUpdate(CD3Data.CD3Resut result)
		{
			if (result.IsEnableDelete_RenameMD)
			{
				AllListDeleteButton.Enabled = true;
				AllListDataNameChangeButton.Enabled = true;
				AllListDataPropertyButton.Enabled = true;
			}
			else
			{
				AllListDeleteButton.Enabled = false;
				AllListDataNameChangeButton.Enabled = false;
				AllListDataPropertyButton.Enabled = false;
			}
			if (result.IsEnableMoveMD)
			{
				AllListDataUpButton.Enabled = true;
				AllListDataDownButton.Enabled = true;
			}
			else
			{
				AllListDataUpButton.Enabled = false;
				AllListDataDownButton.Enabled = false;
			}
			if (result.IsEnableAddOP)
			{
				OpListAddButton.Enabled = true;
			}
			else
			{
				OpListAddButton.Enabled = false;
			}
			if (result.IsEnableDelete_RenameOP)
			{
				OpListDeleteButton.Enabled = true;
				OpListDataNameChangeButton.Enabled = true;
			}
			else
			{
				OpListDeleteButton.Enabled = false;
				OpListDataNameChangeButton.Enabled = false;
			}
			if (result.IsEnableMoveOP)
			{
				OpListDataUpButton.Enabled = true;
				OpListDataDownButton.Enabled = true;
			}
			else
			{
				OpListDataUpButton.Enabled = false;
				OpListDataDownButton.Enabled = false;
			}
			if (result.IsEnableAddDS)
			{
				DataSetListAddButton.Enabled = true;
			}
			else
			{
				DataSetListAddButton.Enabled = false;
			}
			if (result.IsEnableDelete_RenameDS)
			{
				DataSetListDeleteButton.Enabled = true;
				DataSetListDataNameChangeButton.Enabled = true;
				DataSetListDataUpdateButton.Enabled = true;
			}
			else
			{
				DataSetListDeleteButton.Enabled = false;
				DataSetListDataNameChangeButton.Enabled = false;
				DataSetListDataUpdateButton.Enabled = false;
			}
			if (result.IsEnableMoveDS)
			{
				DataSetListDataUpButton.Enabled = true;
				DataSetListDataDownButton.Enabled = true;
			}
			else
			{
				DataSetListDataUpButton.Enabled = false;
				DataSetListDataDownButton.Enabled = false;
			}

			AllListBox.Items.Clear();
			for (int i = 0; i < result.MainDataNameList.Count; i++)
			{
				AllListBox.Items.Add(result.MainDataNameList[i]);
			}
			OptionListBox.Items.Clear();
			for (int i = 0; i < result.OptionNameList.Count; i++)
			{
				OptionListBox.Items.Add(result.OptionNameList[i]);
			}
			DataSetListBox.Items.Clear();
			for (int i = 0; i < result.DataSetNameList.Count; i++)
			{
				DataSetListBox.Items.Add(result.DataSetNameList[i]);
			}
			// DataList must not have more items than DataForm_TextBox, so DataListFormSet for the
			// same entry has to run before this call.
			for (int i = 0; i < result.DataList.Count; i++)
			{
				DataForm_TextBox[i].Text = result.DataList[i];
			}

			// The globals are set before the list selections below, so code that reads CEditGLOBAL
			// during those assignments already sees the new selection.
			CEditGLOBAL.MainDataIndex = result.CurSelectMD;
			CEditGLOBAL.DataSetIndex = result.CurSelectDS;
			// An index of -1 means no main entry, so there is no CurOpNum to store.
			if (CEditGLOBAL.MainDataIndex != -1)
			{
				EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum = result.CurSelectOP;
			}

			// Assigning -1 to SelectedIndex clears that list's highlight.
			AllListBox.SelectedIndex = CEditGLOBAL.MainDataIndex;
			OptionListBox.SelectedIndex = result.CurSelectOP;
			DataSetListBox.SelectedIndex = CEditGLOBAL.DataSetIndex;
		}


		/// <summary>
		/// Saves the form before the dialog, so the data set being edited keeps its text even when
		/// the new option changes the selection.
		/// </summary>
		public void F_OpListAddButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);
			if (CEditGLOBAL.NameData != "")
			{
				CD3Data.CD3Resut result = EditData.New_AddOption(CEditGLOBAL.MainDataIndex, CEditGLOBAL.NameData);
				FormUpdate(result);	
				CEditGLOBAL.NameData = "";
			}
			
		}

		/// <summary>
		/// Same flow as adding an option: save the form, ask for a name, then let New_AddDataSet
		/// decide the selection for FormUpdate.
		/// </summary>
		public void F_DataSetListAddButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);
			if (CEditGLOBAL.NameData != "")
			{
				CD3Data.CD3Resut result = EditData.New_AddDataSet(CEditGLOBAL.MainDataIndex, CEditGLOBAL.NameData);
				FormUpdate(result);	
				CEditGLOBAL.NameData = "";
			}
			
		}

		/// <summary>
		/// Only sets the flag; nothing in this window clears it. Link text boxes are not hooked to
		/// it.
		/// </summary>
		public void F_MDataFormTextChanged(Object o, EventArgs e)
		{
			CEditGLOBAL.IsTextChanged = true;
		}


		/// <summary>
		/// Writes the text boxes into the current data set; both save commands call it first so
		/// unsaved edits are included.
		/// </summary>
		public void F_DataSetListUpdateButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);
		}
		/// <summary>
		/// Removes the data set held in CEditGLOBAL.DataSetIndex rather than reading the list
		/// highlight.
		/// </summary>
		public void F_DataSetListDeleteButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);
			
			CD3Data.CD3Resut result = EditData.New_DeleteDataSet(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex);
			FormUpdate(result);
		}
		/// <summary>
		/// Saves the form, then moves the data set at CEditGLOBAL.DataSetIndex up; FormUpdate shows
		/// the result.
		/// </summary>
		public void F_DataSetListUpButton(Object obj, EventArgs e)
		{
			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			CD3Data.CD3Resut result = EditData.New_MoveUpDataSet(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex);
			FormUpdate(result);
		}
		/// <summary>
		/// Same as moving up, but the data set moves down one place.
		/// </summary>
		public void F_DataSetListDownButton(Object obj, EventArgs e)
		{

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			CD3Data.CD3Resut result = EditData.New_MoveDownDataSet(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex);
			FormUpdate(result);
		}

		/// <summary>
		/// Both indexes are taken from the list highlights before the dialog; on rename the data
		/// set list is rebuilt from the model with "index name" items, then reselected.
		/// </summary>
		public void F_DataSetListNamaChagngeButton(Object obj, EventArgs e)
		{
			CEditGLOBAL.MainDataIndex = AllListBox.SelectedIndex;
			CEditGLOBAL.DataSetIndex = DataSetListBox.SelectedIndex;
			SubWindow NWin = new SubWindow();
			NWin.ShowDialog(this);
			if (CEditGLOBAL.NameData != "")
			{
				EditData.SetSubDataName(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, CEditGLOBAL.NameData);
				CEditGLOBAL.NameData = "";

				DataSetListBox.Items.Clear();
				for (int i = 0; i < EditData.GetSubDataNum(CEditGLOBAL.MainDataIndex); i++)
				{
					DataSetListBox.Items.Add(i.ToString() + " " + EditData.GetSubDataName(CEditGLOBAL.MainDataIndex,i));
				}
				DataSetListBox.SelectedIndex = CEditGLOBAL.DataSetIndex;
			}
		}




		/// <summary>
		/// Disables selection-dependent buttons and empties the data set list before loading, then
		/// selects the first entry and, if present, its first data set.
		/// </summary>
		public void F_FileOpenClick(Object obj, EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();

			fileDialog.Title = "開くcd3ファイルを選択";

			fileDialog.Filter = "CD3 ファイル|*.cd3|すべてのファイル|*.*";

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				AllListDataDownButton.Enabled = false;
				AllListDataUpButton.Enabled = false;
				AllListDataPropertyButton.Enabled = false;
				AllListDeleteButton.Enabled = false;
				DataSetListAddButton.Enabled = false;
				DataSetListDataDownButton.Enabled = false;
				DataSetListDataUpButton.Enabled = false;
				DataSetListDeleteButton.Enabled = false;
				DataSetListDataNameChangeButton.Enabled = false;
				DataSetListDataUpdateButton.Enabled = false;
				DataSetListBox.Items.Clear();

				//前のファイルのフォームを読み込んだデータに書き込まない
				CEditGLOBAL.DataSetIndex = -1;
				// OpListToForm, called next, selects entry 0 and builds its text boxes through
				// F_AllListClick; SetDataSetListData then lists the data sets of that entry's
				// current option.
				EditData.Load(fileDialog.FileName);
				CEditGLOBAL.FilePath = fileDialog.FileName;

				OpListToForm();
				if (EditData.Main_Data2.Count != 0)
				{
					SetDataSetListData();
				}

				// SafeFileName gives only the file name without its folder, which is used as the
				// window title.
				Text = fileDialog.SafeFileName;

				// DataSetIndex is set to 0 before the click handler runs, so that handler saves
				// the boxes, just filled from data set 0, back into data set 0 and then reloads
				// it.
				if (DataSetListBox.Items.Count != 0)
				{
					CEditGLOBAL.DataSetIndex = 0;
					DataSetListBox.SelectedIndex = 0;
					F_DataSetListClick(null, null);
				}
				// The up and down buttons are enabled as a pair whenever entries exist, whatever
				// the selection.
				if (EditData.GetMainDataNum() != 0)
				{
					AllListDataDownButton.Enabled = true;
					AllListDataUpButton.Enabled = true;
					AllListDeleteButton.Enabled = true;
					AllListDataPropertyButton.Enabled = true;
				}
			}

		}


		/// <summary>
		/// Loads a given path with the same steps as the open command, but takes the title from the
		/// text after the last backslash; for example "dir\\sample.cd3" gives "sample.cd3".
		/// </summary>
		public void OpenFileFromFileClick(string path)
		{
			AllListDataDownButton.Enabled = false;
			AllListDataUpButton.Enabled = false;
			AllListDataPropertyButton.Enabled = false;
			AllListDeleteButton.Enabled = false;
			DataSetListAddButton.Enabled = false;
			DataSetListDataDownButton.Enabled = false;
			DataSetListDataUpButton.Enabled = false;
			DataSetListDeleteButton.Enabled = false;
			DataSetListDataNameChangeButton.Enabled = false;
			DataSetListDataUpdateButton.Enabled = false;
			DataSetListBox.Items.Clear();

			//前のファイルのフォームを読み込んだデータに書き込まない
			CEditGLOBAL.DataSetIndex = -1;
			EditData.Load(path);
			CEditGLOBAL.FilePath = path;

			OpListToForm();
			if (EditData.Main_Data2.Count != 0)
			{
				SetOpListData();
			}

			string[] spstr = path.Split('\\');

			Text = spstr[spstr.Length - 1];

			// Rebuilds entry 0's text boxes as empty ones, replacing the filled boxes OpListToForm
			// created, so the data set click below must refill them.
			DataListFormSet(0);
			if (DataSetListBox.Items.Count != 0)
			{
				//作り直した空のフォームを書き込まない
				CEditGLOBAL.DataSetIndex = -1;
				DataSetListBox.SelectedIndex = 0;
				F_DataSetListClick(null, null);
			}
			if (EditData.GetMainDataNum() != 0)
			{
				AllListDataDownButton.Enabled = true;
				AllListDataUpButton.Enabled = true;
				AllListDeleteButton.Enabled = true;
				AllListDataPropertyButton.Enabled = true;
			}


		}


		/// <summary>
		/// Stores the path and shows the model's initial state; DataListFormSet(0) builds boxes for
		/// entry 0, or only clears them when the model is empty.
		/// </summary>
		public void ResetControll(string path)
		{
			CEditGLOBAL.FilePath =path;
			
			CD3Data.CD3Resut result = EditData.New_GetInitDataForForm();

			DataListFormSet(0);

			FormUpdate(result);
		}


		/// <summary>
		/// The dialog opens in the application's startup folder; on confirmation the form is saved
		/// into the model before writing, and the title and CEditGLOBAL.FilePath follow the new
		/// name.
		/// </summary>
		public void F_FileSaveAsClick(Object obj, EventArgs e)
		{
			SaveFileDialog sfDialog = new SaveFileDialog();

			sfDialog.Title = "名前をつけて保存";
			sfDialog.Filter = "CD3 ファイル|*.cd3|すべてのファイル|*.*";
			sfDialog.InitialDirectory = Application.StartupPath;


			if (sfDialog.ShowDialog() == DialogResult.OK)
			{
				F_DataSetListUpdateButton(null,null);


				EditData.Save(sfDialog.FileName);
				string[] spstr = sfDialog.FileName.Split('\\');

				Text = spstr[spstr.Length - 1];
				CEditGLOBAL.FilePath = sfDialog.FileName;
			}
		}

		public void F_FileCloseClick(Object obj, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// An empty FilePath means the data has never been saved or loaded, so the command falls
		/// through to Save As.
		/// </summary>
		public void F_FileSaveClick(Object obj, EventArgs e)
		{

			if (CEditGLOBAL.FilePath == "")
			{
				F_FileSaveAsClick(null, null);
			}
			else
			{
				F_DataSetListUpdateButton(null,null);

				EditData.Save(CEditGLOBAL.FilePath);
			}
		}


		/// <summary>
		/// Fills the main-entry list with "index name" items and, when any exist, selects entry 0
		/// and runs F_AllListClick to build and fill its form.
		/// </summary>
		public void OpListToForm()
		{
			AllListBox.Items.Clear();
			for (int i = 0; i < EditData.GetMainDataNum(); i++)
			{
				AllListBox.Items.Add(i.ToString()+ " " +  EditData.Main_Data2[i].Name);
			}

			if (AllListBox.Items.Count >= 1)
			{
				AllListBox.SelectedIndex = 0;
				CEditGLOBAL.MainDataIndex =  0;
				F_AllListClick(null, null);
			}
		}


		/// <summary>
		/// Removes the previous boxes and labels; Dispose also takes each control off its parent.
		/// It then lays out one label and one text box per Format entry of md_num, starting at x
		/// 253, with addy as the vertical cursor.
		/// </summary>
		public void DataListFormSet(int md_num)
		{

			for (int i = 0; i < DataForm_TextBox.Count; i++)
			{
				DataForm_TextBox[i].Dispose();
			}
			DataForm_TextBox.Clear();

			for (int i = 0; i < LabelData.Count; i++)
			{
				LabelData[i].Dispose();
			}
			LabelData.Clear();

			if (EditData.Main_Data2.Count == 0)
			{
				return;
			}

			// Moves a -1 main index to 0, so later saves target the entry whose boxes are built
			// here when md_num is 0.
			if (CEditGLOBAL.MainDataIndex == -1)
			{
				CEditGLOBAL.MainDataIndex = 0;
			}

			int addy = 0;
			// Column slot 0 to 3 used to pack short numeric and link fields four to a row, 103
			// pixels apart.
			int addx_num = 0;


			List<CD3Data.MainData2.MainData2_Format> formats = EditData.Main_Data2[md_num].Format;

			DataForm_TextBox = new List<TextBox>();

			for (int i = 0; i < formats.Count; i++)
			{
				switch (formats[i].Format)
				{
					#region SUBTEXTBOX
					// A single-line field takes a full 435-pixel row 40 pixels tall and ends any
					// row of packed fields.
					case CD3Data.DATAFORMAT.SUBTEXTBOX:
						Label newlabel1 = null;
						AddLabel(out newlabel1, 253, addy + 2, 435, 13, formats[i].Name);

						LabelData.Add(newlabel1);


						TextBox ntBox1 = null;
						AddTextBox(out ntBox1, 253, addy + 16, 435, 20, false);
						ntBox1.TextChanged += new EventHandler(F_MDataFormTextChanged);

						DataForm_TextBox.Add(ntBox1);
						addy += 40;
						addx_num = 0;
						break;
					#endregion
					#region MAINTEXTBOX
					// A multiline field uses a 180-pixel box and advances the cursor by 200; it
					// also ends any packed row.
					case CD3Data.DATAFORMAT.MAINTEXTBOX:
						Label newlabel2 = null;
						AddLabel(out newlabel2, 253, addy + 2, 435, 13, formats[i].Name);

						LabelData.Add(newlabel2);


						TextBox ntBox2 = null;
						AddTextBox(out ntBox2, 253, addy + 16, 435, 180, true);
						ntBox2.ScrollBars = ScrollBars.Vertical;
						DataForm_TextBox.Add(ntBox2);
						ntBox2.TextChanged += new EventHandler(F_MDataFormTextChanged);

						addy += 200;
						addx_num = 0;
						break;
					#endregion
					#region NUMBERSETTEXTBOX
					// For names under 10 characters, addy -= 40 undoes the previous field's
					// advance, so the box sits beside it. Example: three short fields give x 253,
					// 356 and 459, all at y 0, and the cursor ends at 40. A long name is not
					// stepped back, gets a 435-wide label at the current column's x and does not
					// advance the column.
					case CD3Data.DATAFORMAT.NUMBERSETTEXTBOX:
						{
							string name = formats[i].Name;
							bool islongname = false;

							if (name.Length < 10)
							{
								if (addx_num != 0)
								{
									addy -= 40;
								}
							}
							else
							{
								islongname = true;
							}


							Label newlabel = null;
							if (!islongname)
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 100, 13, name);
							}
							else
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 435, 13, name);
							}
							LabelData.Add(newlabel);


							TextBox ntBox = null;
							AddTextBox(out ntBox, 253 + addx_num * 103, addy + 16, 100, 20, false);
							ntBox.TextChanged += new EventHandler(F_MDataFormTextChanged);

							DataForm_TextBox.Add(ntBox);
							addy += 40;
							if (name.Length < 10)
							{
								addx_num++;
							}

							// After four packed fields the column wraps to 0; the previous advance
							// of 40 already moved the cursor to the next row.
							if (addx_num == 4)
							{
								addx_num = 0;
							}
						}
						break;
					#endregion
					#region DATALINKTEXTBOX_OUT
					// Laid out exactly like a numeric field but without the TextChanged hook, so
					// editing it does not set IsTextChanged.
					case CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT:

						{
							string name = formats[i].Name;
							bool islongname = false;

							if (name.Length < 10)
							{
								if (addx_num != 0)
								{
									addy -= 40;
								}
							}
							else
							{
								islongname = true;
							}


							Label newlabel = null;
							if (!islongname)
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 100, 13, name);
							}
							else
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 435, 13, name);
							}

							LabelData.Add(newlabel);


							TextBox ntBox = null;
							AddTextBox(out ntBox, 253 + addx_num * 103, addy + 16, 100, 20, false);



							DataForm_TextBox.Add(ntBox);

							addy += 40;

							if (name.Length < 10)
							{
								addx_num++;
							}

							if (addx_num == 4)
							{
								addx_num = 0;
							}

						}

						break;
					#endregion
					#region DATALINKTEXTBOX_IN
					// Uses the same layout as the outgoing link field; the data check treats its
					// value as an index into the option's data sets.
					case CD3Data.DATAFORMAT.DATALINKTEXTBOX_IN:

						{
							string name = formats[i].Name;
							bool islongname = false;

							if (name.Length < 10)
							{
								if (addx_num != 0)
								{
									addy -= 40;
								}
							}
							else
							{
								islongname = true;
							}


							Label newlabel = null;
							if (!islongname)
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 100, 13, name);
							}
							else
							{
								AddLabel(out newlabel, 253 + addx_num * 103, addy + 2, 435, 13, name);
							}

							LabelData.Add(newlabel);


							TextBox ntBox = null;
							AddTextBox(out ntBox, 253 + addx_num * 103, addy + 16, 100, 20, false);


							DataForm_TextBox.Add(ntBox);
							addy += 40;


							if (name.Length < 10)
							{
								addx_num++;
							}

							if (addx_num == 4)
							{
								addx_num = 0;
							}

						}
						break;
					#endregion
					// An unknown format gets no text box, so the name and a notice are shown
					// instead.
					default:
						MessageBox.Show(formats[i].Name);
						MessageBox.Show("実装されていないフォーマットです：SubDataFormSet()");
						break;
				}
			}


		}



		/// <summary>
		/// Both guards return quietly; the option checked for emptiness is the one of the list
		/// highlight, while the copy uses CEditGLOBAL.MainDataIndex and that entry's CurOpNum.
		/// </summary>
		public void MF_CopyOption(Object obj, EventArgs e)
		{
			if (EditData.Main_Data2.Count == 0)
			{
				return;
			}

			if (EditData.Main_Data2[AllListBox.SelectedIndex].OpList.Count == 0)
			{
				return;
			}

			EditData.New_UpdataDataList(CEditGLOBAL.MainDataIndex, CEditGLOBAL.DataSetIndex, DataForm_TextBox);

			int md_index = CEditGLOBAL.MainDataIndex;
			int op_index = EditData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum;
			int ds_index = CEditGLOBAL.DataSetIndex;


			CD3Data.CD3Resut result = EditData.New_CopyOption(md_index, op_index, ds_index);
			FormUpdate(result);
		}

		/// <summary>
		/// The edit-text window is modal, so this window waits until it closes.
		/// </summary>
		public void MF_EditTextDialogStart(Object obj, EventArgs e)
		{
			EditTextWindow etw = new EditTextWindow();
			etw.ShowDialog();
		}

		/// <summary>
		/// The grid window opens modeless and is not given an owner.
		/// </summary>
		public void MF_GridViewWindowStart(Object obj, EventArgs e)
		{
			GridViewWindow gvw = new GridViewWindow();
			gvw.Show();
		}

		/// <summary>
		/// Toggles the existence of debuglog.txt, writing two "3200" lines when creating it;
		/// nothing is resized now, which is why a restart is requested.
		/// </summary>
		public void MF_ChangeWindowToDebugSize(Object obj, EventArgs e)
		{
			
			if (!System.IO.File.Exists("debuglog.txt"))
			{
				JalvirixSW log = new JalvirixSW("debuglog.txt");
				log.Write("3200");
				log.Write("3200");
				log.End();
			}
			else
			{
				System.IO.File.Delete("debuglog.txt");
			}

			MessageBox.Show("画面サイズを変更するため、プログラムを再起動してください。");
		}

		/// <summary>
		/// Does no capture here; it only calls Set on IsCapture with 0 and a note.
		/// </summary>
		public void MF_SaveCaptureBMP(Object obj, EventArgs e)
		{
			GV.P_Debug.IsCapture.Set(0,"キャプチャ処理Flag On");
		}


		/// <summary>
		/// Pairs a data format with a control number, which defaults to -1 until the constructor
		/// sets it.
		/// </summary>
		public class FormPart
		{
			public int ControlNumber = -1;
			public CD3Data.DATAFORMAT Format;

			public FormPart(CD3Data.DATAFORMAT format, int controlnumber)
			{
				Format = format;
				ControlNumber = controlnumber;
			}
		}

		/// <summary>
		/// Checks the current option of every main entry. Numeric fields must parse as int.
		/// Incoming link fields must parse and lie between -1 and the option's data set count minus
		/// one. Field j's value is read as Data[j], so data fields follow Format order.
		/// </summary>
		public void F_CheckNumberData(Object obj, EventArgs e)
		{
			// Holds at most 20 problem lines; the numeric check fills only the first 10, while
			// link range errors may fill up to index 19.
			string[] strs = new string[20];

			for (int i=0;i<20;i++)
			{
				strs[i] = "";
			}
			int check_num = 0;



			if (EditData.Main_Data2.Count == 0)
			{
				return;
			}
			for (int i = 0; i < EditData.Main_Data2.Count; i++)
			{
				for (int j = 0; j < EditData.Main_Data2[i].Format.Count; j++)
				{
					// Once 20 problems are counted, each remaining field is skipped, although
					// counting can pass 20 inside one numeric field's data set loop.
					if (check_num >= 20)
					{
						break;
					}

					// Free-text fields have no format to check.
					if (EditData.Main_Data2[i].Format[j].Format == CD3Data.DATAFORMAT.MAINTEXTBOX
						||
						EditData.Main_Data2[i].Format[j].Format == CD3Data.DATAFORMAT.SUBTEXTBOX)
					{
						continue;
					}

					int optionnumber = EditData.Main_Data2[i].CurOpNum;

					if (EditData.Main_Data2[i].Format[j].Format == CD3Data.DATAFORMAT.NUMBERSETTEXTBOX)
					{
						for (int k = 0; k < EditData.Main_Data2[i].OpList[optionnumber].DataSet.Count; k++)
						{
							try
							{
								string str = EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Data[j];

								int number = int.Parse(str);

							}
							catch
							{
								if (check_num < 10)
								{
									strs[check_num] = check_num.ToString() + ": " +
										EditData.Main_Data2[i].Name + ": " +
										EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Name + ": " +
										EditData.Main_Data2[i].Format[j].Name;
								}
								check_num++;
							}
						}
					}
					if (EditData.Main_Data2[i].Format[j].Format == CD3Data.DATAFORMAT.DATALINKTEXTBOX_IN)
					{
						for (int k = 0; k < EditData.Main_Data2[i].OpList[optionnumber].DataSet.Count; k++)
						{
							// Stopping at 20 keeps strs[check_num] in range for the range-error
							// writes below, which have no under-10 guard.
							if (check_num >= 20)
							{
								break;
							}

							bool isok = false;
							int linkIndex = -1;
							try
							{
								string str = EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Data[j];

								linkIndex = int.Parse(str);

							}
							catch
							{
								if (check_num < 10)
								{
									strs[check_num] = check_num.ToString() + ": " +
										EditData.Main_Data2[i].Name + ": " +
										EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Name + ": " +
										EditData.Main_Data2[i].Format[j].Name;
								}
								check_num++;

								// isok is set when parsing fails, so the range test is skipped for
								// a value already reported.
								isok = true;
							}



							if (!isok)
							{

								// Example: with 3 data sets, -1 and 0 to 2 pass, while -2 and 3
								// are each reported.
								if (linkIndex <= -2)
								{
									strs[check_num] = check_num.ToString() + ": " +
										EditData.Main_Data2[i].Name + ": " +
										EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Name + ": " +
										EditData.Main_Data2[i].Format[j].Name;
									check_num++;
								}
								else if (linkIndex >= EditData.Main_Data2[i].OpList[optionnumber].DataSet.Count)
								{
									strs[check_num] = check_num.ToString() + ": " +
										EditData.Main_Data2[i].Name + ": " +
										EditData.Main_Data2[i].OpList[optionnumber].DataSet[k].Name + ": " +
										EditData.Main_Data2[i].Format[j].Name;
									check_num++;
								}
							}



						}
					}

				}
			}

			// Lists up to 20 collected lines, then the total count, which can be larger than the
			// number of lines shown.
			if (check_num != 0)
			{
				string message = "問題箇所\n";

				for (int i = 0; i < check_num && i < strs.Length; i++)
				{
					message += strs[i]+"\n";
				}

				message += "総数：" + check_num.ToString();
					

				 MessageBox.Show(message);

			}
			else
			{
				 MessageBox.Show("問題箇所はありません");
			}


		}

		/// <summary>
		/// Flips CEditGLOBAL.LinkMode and reloads the selected data set, so its display follows the
		/// new mode; the refresh saves the form first.
		/// </summary>
		public void F_LinkModeChange(Object obj, EventArgs e)
		{
			if (CEditGLOBAL.LinkMode)
			{
				CEditGLOBAL.LinkMode = false;
			}
			else
			{
				CEditGLOBAL.LinkMode = true;
			}

			if (CEditGLOBAL.DataSetIndex != -1)
			{
				F_DataSetListClick(null, null);
			}

			// This runs after the refresh because FormUpdate inside it also sets this button, and
			// the mode rule must take precedence: update is allowed only outside link mode with an
			// entry selected.
			if (!CEditGLOBAL.LinkMode && CEditGLOBAL.MainDataIndex != -1)
			{
				DataSetListDataUpdateButton.Enabled = true;
			}
			else
			{
				DataSetListDataUpdateButton.Enabled = false;
			}
		}

	}

}
