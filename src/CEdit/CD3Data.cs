/*
 * Keeps an editable model of table-like data, loaded from and saved to a text file through the
 * Jalvirix reader and writer, and serves it to an edit dialog and a game window. The model is a
 * list of main data entries. Each has a list of column formats and a list of options. Each option
 * holds named data sets whose string values line up with those formats by index. The New_ methods
 * change the model and then rebuild the single shared CD3Resut, which the dialog reads for list
 * contents, enabled buttons and selection. Link columns store data-set indices, so every move or
 * delete first rewrites those indices through RepairLink and ReapirOutLink, or through the manual
 * LinkRepair/LinkDelete family, before the list itself changes.
 */
using System;
using System.Windows.Forms;
using Jalvirix;
using Microsoft.DirectX.Direct3D;
using System.Collections.Generic;


namespace CEdit
{
    /// <summary>
    /// Owner of the whole data tree (Main_Data2), of the shared Result snapshot and of the optional
    /// edit dialog. Every index-based getter resolves the option through each main data's CurOpNum,
    /// so that value must be valid before data is read.
    /// </summary>
    public class CD3Data
    {
        /// <summary>
        /// File path given to the constructor; it is also passed to the dialog's ResetControll
        /// after the dialog starts.
        /// </summary>
        public string DataPath = "";
        #region 共通処理


        public int numDataControl;
        /// <summary>
        /// Result is created before Load so that it already exists when the dialog is built and
        /// asks for its first snapshot. With isedit_window set, the dialog is constructed with this
        /// instance, started with Run(null), and then reset with the loaded path. Otherwise no
        /// dialog is created and End has nothing to close.
        /// </summary>
        public CD3Data(bool isedit_window, string datapath)
        {
            Result = new CD3Resut();
            DataPath = datapath;
            this.numDataControl = 0;
            this.Load(datapath);

            if (isedit_window)
            {
                EditDialog = new CEditDialog(this);
                EditDialog.Run(null);
                EditDialog.ResetControll(this.DataPath);
            }
        }
        /// <summary>
        /// Form used by New_SetDataFromGameWindow to mirror game-window edits. It is held
        /// separately from EditDialog and is set only through SetEditForm, so SetEditForm must be
        /// called before game-window edits arrive.
        /// </summary>
        private CEditDialog EditDataForm;
        public void SetEditForm(CEditDialog form)
        {
            EditDataForm = form;
        }
        #endregion


        #region ゲームウィンドウとの対応
        /// <summary>
        /// Sets which option the getters and the New_ data-set methods use for this main data. The
        /// message boxes only report a bad index; the assignment runs after them.
        /// </summary>
        public void SetOptionNum(int main_num, int op_num)
        {
            if (main_num > this.Main_Data2.Count)
            {
                MessageBox.Show("メインデータ番号が不正です:SetOptionNum()");
            }
            if (op_num > this.Main_Data2[main_num].OpList.Count - 1)
            {
                MessageBox.Show("オプション番号が不正です：SetOptionNum()");
            }
            this.Main_Data2[main_num].CurOpNum = op_num;
            return;
        }
        #region データ処理
        #region ダイアログで編集する処理
        #region データ構築処理・取得処理

        /// <summary>
        /// Root of the model; Load replaces it with a fresh list each time a file is read.
        /// </summary>
        public List<MainData2> Main_Data2;
        public CEditDialog EditDialog;
        /// <summary>
        /// Snapshot of what the edit dialog should show: names for the three list boxes, enable
        /// flags for add, delete/rename and move buttons at each level, the selected data set's
        /// values with their captions and control types, and the resolved selection indices. The
        /// lists are cleared and refilled on every CheckStatus call.
        /// </summary>
        public class CD3Resut
        {
            #region プロパティ・Win上での処理
            public bool IsEnableDelete_RenameMD;

            public bool IsEnableMoveMD;
            public List<string> MainDataNameList; //リストボックスに反映する名前

            public bool IsEnableAddOP;
            public bool IsEnableDelete_RenameOP;
            public bool IsEnableMoveOP;
            public List<string> OptionNameList;

            public bool IsEnableAddDS;
            public bool IsEnableDelete_RenameDS;
            public bool IsEnableMoveDS;
            public List<string> DataSetNameList;

            public List<string> DataList; //対象のオプション・データセット行に表記されるべきデータ

            public List<string> DataControlNameCaptionList; //データ編集コントロールの名称
            public List<int> DataControlTypeList; // データコントロールの種類

            /// <summary>
            /// Selection indices, where -1 means nothing is selected. CheckStatus replaces -1 with
            /// 0 whenever the matching list is non-empty.
            /// </summary>
            public int CurSelectMD=-1;
            public int CurSelectOP=-1;
            public int CurSelectDS=-1;
            #endregion
            public CD3Resut()
            {
                MainDataNameList = new List<string>();
                OptionNameList = new List<string>();
                DataSetNameList = new List<string>();
                DataList = new List<string>();
                DataControlNameCaptionList = new List<string>();
                DataControlTypeList = new List<int>();
            }
            /// <summary>
            /// Rebuilds the whole snapshot from scratch by cascading from main data to option to
            /// data set. Each level sets its flags by list size: with none, delete and move are off
            /// and the lower levels are disabled; with one, move is off; with two or more,
            /// everything is on. For example, with three main entries and cur_mdnum = -1, main
            /// entry 0 is selected and both flags are true. Indices passed in are used as given, so
            /// they must be inside their lists unless they are -1.
            /// </summary>
            public void CheckStatus(CD3Data cd3d, int cur_mdnum,int cur_opnum,int cur_dsnum) 
            {
                //元データのクリア
                MainDataNameList.Clear();
                OptionNameList.Clear();
                DataSetNameList.Clear();
                DataList.Clear();
                DataControlNameCaptionList.Clear();
                DataControlTypeList.Clear();
                CurSelectMD = cur_mdnum;
                CurSelectOP = cur_opnum;
                CurSelectDS = cur_dsnum;
                // With no main data, every lower level is disabled and all selections reset to -1,
                // and no name lists are filled, so the dialog gets empty lists.
                if (cd3d.Main_Data2.Count == 0)
                {
                    IsEnableDelete_RenameMD = false;
                    IsEnableMoveMD = false;
                    CurSelectMD = -1;
                    CurSelectOP = -1;
                    CurSelectDS = -1;
                    DisableOption();
                    return;
                }
                else if (cd3d.Main_Data2.Count == 1)
                {
                    if (CurSelectMD == -1)
                    {
                        CurSelectMD = 0;
                    }
                    IsEnableDelete_RenameMD = true;
                    IsEnableMoveMD = false;
                }
                else 
                {
                    if (CurSelectMD == -1)
                    {
                        CurSelectMD = 0;
                    }
                    IsEnableDelete_RenameMD = true;
                    IsEnableMoveMD = true;
                }

                // The option level works on the chosen main entry only; its Format list is passed
                // down so the data-set level can label each value.
                CheckOption(cd3d.Main_Data2[CurSelectMD]);

                for (int a = 0; a < cd3d.Main_Data2.Count; a++)
                {
                    // List entries are prefixed with their index, so main entry 2 named "Enemy"
                    // shows as "2 Enemy".
                    MainDataNameList.Add(a.ToString() + " " + cd3d.Main_Data2[a].Name);
                }
                return;
            }

            /// <summary>
            /// Option level of the cascade. Adding an option stays enabled even when the list is
            /// empty, unlike DisableOption, which turns adding off when no main data exists.
            /// </summary>
            private void CheckOption(MainData2 md)
            {
                if (md.OpList.Count == 0)
                {
                    IsEnableAddOP = true;
                    IsEnableDelete_RenameOP = false;
                    IsEnableMoveOP = false;
                    CurSelectOP = -1;
                    DisableDataSet();
                    return;
                }
                else if (md.OpList.Count == 1)
                {
                    if (CurSelectOP == -1)
                    {
                        CurSelectOP = 0;
                    }
                    IsEnableAddOP = true;
                    IsEnableDelete_RenameOP = true;
                    IsEnableMoveOP = false;
                }
                else
                {
                    if (CurSelectOP == -1)
                    {
                        CurSelectOP = 0;   
                    }
                    IsEnableAddOP = true;
                    IsEnableDelete_RenameOP = true;
                    IsEnableMoveOP = true;
                }
                // The data-set level is filled before the option names are added, so a failure
                // deep in the cascade leaves OptionNameList empty.
                CheckDataSet(md.OpList[CurSelectOP], md.Format);

                for (int a = 0; a < md.OpList.Count; a++)
                {
                    this.OptionNameList.Add(md.OpList[a].Name);
                }
            }
            /// <summary>
            /// Data-set level of the cascade. The formatset is indexed in step with the data
            /// values, so every data set must have no more values than its main data has formats.
            /// </summary>
            public void CheckDataSet(MainData2.OptionSet op, List<MainData2.MainData2_Format> formatset)
            {
                if (op.DataSet.Count == 0)
                {
                    IsEnableAddDS = true;
                    IsEnableDelete_RenameDS = false;
                    IsEnableMoveDS = false;
                    CurSelectDS = -1;
                    return;
                }
                else if (op.DataSet.Count == 1)
                {
                    if (CurSelectDS == -1)
                    {
                        CurSelectDS = 0;
                    }
                    IsEnableAddDS = true;
                    IsEnableDelete_RenameDS = true;
                    IsEnableMoveDS = false;
                }
                else 
                {
                    if (CurSelectDS == -1)
                    {
                        CurSelectDS = 0;
                    }
                    IsEnableAddDS = true;
                    IsEnableDelete_RenameDS = true;
                    IsEnableMoveDS = true;
                }
                // Data-set names get the same "index name" prefix as main entries; option names
                // are listed without one.
                for (int a = 0; a < op.DataSet.Count; a++)
                {
                    DataSetNameList.Add(a.ToString() + " " + op.DataSet[a].Name);
                }


                // Value a of the selected data set goes to the edit control captioned by format a,
                // and the DATAFORMAT cast to int picks the control type.
                for (int a = 0; a < op.DataSet[CurSelectDS].Data.Count; a++)
                {
                    DataList.Add(op.DataSet[CurSelectDS].Data[a]);
                    DataControlNameCaptionList.Add(formatset[a].Name);
                    DataControlTypeList.Add((int)formatset[a].Format);
                }

            }
            /// <summary>
            /// Used when no main data exists: options cannot be added, and the data-set level is
            /// disabled as well.
            /// </summary>
            private void DisableOption()
            {
                IsEnableAddOP = false;
                IsEnableDelete_RenameOP = false;
                IsEnableMoveOP = false;
                CurSelectOP = -1;
                DisableDataSet();
            }
            private void DisableDataSet()
            {
                IsEnableAddDS = false; ;
                IsEnableDelete_RenameDS = false;
                IsEnableMoveDS = false;
                CurSelectDS = -1;
            }
        }
        /// <summary>
        /// A single instance shared by all New_ calls. Each call overwrites it and returns the same
        /// reference, so a caller keeping an earlier result sees the newest state.
        /// </summary>
        public CD3Resut Result;
        //Formに初期状態のデータを渡す
        public CD3Resut New_GetInitDataForForm()
        {
            // Passing -1 for every level lets CheckStatus select the first item at each non-empty
            // level.
            Result.CheckStatus(this, -1, -1, -1);
            return Result; 
        }
     
        /// <summary>
        /// データセットリストボックス変更に対応するため、強引にパラメータを決める。
        /// ここでのみ特殊に扱う
        /// </summary>
        public void New_SelectDS_ForDialog(int ds_num)
        {
            // Setting SelectedIndex and then calling the click handler directly with null
            // arguments runs the dialog's own selection path.
            this.EditDialog.DataSetListBox.SelectedIndex = ds_num;
            this.EditDialog.F_DataSetListClick(null, null);
        }
        /// <summary>
        /// The option comes from the stored CurOpNum and not from a parameter, so the dialog's
        /// option choice has to be stored first (SetOptionNum or SelectCurOption).
        /// </summary>
        public CD3Resut New_GetDataForForm(int md_num, int ds_num)
        {

            Result.CheckStatus(this, md_num, this.Main_Data2[md_num].CurOpNum, ds_num);
            return Result;
        }
        //オプションを新しく作る
        public CD3Resut New_AddOption(int md_num, string name)
        {
            //新しいオプションを1つ追加
            this.Main_Data2[md_num].OpList.Add(new MainData2.OptionSet(name));

            //今select中のopnumを変更する。
            int op_num = this.Main_Data2[md_num].OpList.Count - 1;

            //フォームに返す情報の計算
            Result.CheckStatus(this, md_num, op_num, 0);

            // The snapshot selects the new option, which is last in the list, and data set 0.
            // Main_Data2[md_num].CurOpNum itself is not changed here.
            return Result;
        }

        //データセットを新しく作る
        public CD3Resut New_AddDataSet(int md_num, string name)
        {
            // New data sets always go into the current option, which is taken from the stored
            // CurOpNum.
            int op_num = this.Main_Data2[md_num].CurOpNum;
            // The DATA constructor that takes the format list fills one value per format from that
            // format's InitData, so the new row is aligned with the columns from the start.
            this.Main_Data2[md_num].OpList[op_num].DataSet.Add(new MainData2.DATA(name, this.Main_Data2[md_num].Format));

            // The snapshot selects the new data set, which is at index Count - 1.
            Result.CheckStatus(this, md_num, op_num, this.Main_Data2[md_num].OpList[op_num].DataSet.Count - 1);
            return Result;
        }
        //  データセットを削除するときは、
        //  1.リンクしているデータセットを修正し、
        //  リンク変数を減らすか、又はリンク変数を切る。
        //  2.自身のリンクをきる
        public CD3Resut New_DeleteDataSet(int md_num, int ds_num)
        {
            // Deletion works inside the current option only.
            int op_num = this.Main_Data2[md_num].CurOpNum;


            //1・2
            this.RepairLink(md_num,ds_num, -1);
            // Both link repairs must run before RemoveAt, because they read the list while the
            // deleted row is still present. With type -1, links to ds_num become -1 and links to
            // later rows move down by one.
            this.ReapirOutLink(md_num, op_num, ds_num, -1);

            //3 指定したデータセットを削除
            this.Main_Data2[md_num].OpList[op_num].DataSet.RemoveAt(ds_num);
            // Deleting the last row moves the selection back by one. For example, with 3 rows,
            // deleting index 2 leaves Count 2, so index 1 is selected. Deleting the only row gives
            // -1, which CheckDataSet also uses for an empty list.
            if (this.Main_Data2[md_num].OpList[op_num].DataSet.Count == ds_num)
            {
                ds_num--;
            }

            //4.データをクラスに渡す準備
            Result.CheckStatus(this, md_num, op_num, ds_num);
            return Result;
        }
        //データセットを一個上に動かす
        public CD3Resut New_MoveUpDataSet(int md_num, int ds_num)
        {
            // Rows move inside the current option only.
            int op_num = this.Main_Data2[md_num].CurOpNum;

            // The top row cannot move up; the snapshot is still rebuilt with the unchanged index.
            if (ds_num != 0)
            {
                // Type 0 swaps links to rows ds_num-1 and ds_num, both inside this option and from
                // other main data, before the rows themselves are swapped.
                this.RepairLink(md_num, ds_num, 0);
                this.ReapirOutLink(md_num, op_num, ds_num, 0);

                // Removing the row and inserting it one place earlier swaps it with its neighbour.
                // The selection then follows the moved row.
                MainData2.DATA data = this.Main_Data2[md_num].OpList[op_num].DataSet[ds_num];
                this.Main_Data2[md_num].OpList[op_num].DataSet.RemoveAt(ds_num);
                this.Main_Data2[md_num].OpList[op_num].DataSet.Insert(ds_num - 1, data);
                ds_num -= 1;
            }
            Result.CheckStatus(this, md_num, op_num, ds_num);
            return Result;
        }
        //データセットを一個下に動かす
        public CD3Resut New_MoveDownDataSet(int md_num, int ds_num)
        {
            // Mirror of New_MoveUpDataSet, moving one place toward the end.
            int op_num = this.Main_Data2[md_num].CurOpNum;

            // The last row cannot move down; otherwise type 1 swaps links to ds_num and ds_num+1
            // before the rows are swapped.
            if (ds_num != this.Main_Data2[md_num].OpList[op_num].DataSet.Count - 1)
            {
                this.RepairLink(md_num, ds_num, 1);
                this.ReapirOutLink(md_num, op_num, ds_num, 1);

                MainData2.DATA data = this.Main_Data2[md_num].OpList[op_num].DataSet[ds_num];
                this.Main_Data2[md_num].OpList[op_num].DataSet.RemoveAt(ds_num);
                this.Main_Data2[md_num].OpList[op_num].DataSet.Insert(ds_num + 1, data);
                ds_num += 1;
            }
            Result.CheckStatus(this, md_num, op_num, ds_num);

            return Result;
        }

        //オプションをコピーする
        public CD3Resut New_CopyOption(int md_num, int op_num, int ds_num)
        {
            // The source option is read by reference; its rows are cloned below, so later edits to
            // the copy do not touch the original's value lists.
            MainData2.OptionSet copy_data = Main_Data2[md_num].OpList[op_num];

            // The copy keeps the source's name and is appended at the end of the option list.
            Main_Data2[md_num].OpList.Add(new MainData2.OptionSet(copy_data.Name));
            
            for (int a = 0; a < copy_data.DataSet.Count; a++)
            {
                // GetCloneData copies the name and the value list; each clone is added to the
                // newly appended option, which is the last one in the list.
                Main_Data2[md_num].OpList[Main_Data2[md_num].OpList.Count-1].DataSet.Add(copy_data.DataSet[a].GetCloneData());
            }
            // The selection stays on the stored current option and does not switch to the copy.
            Result.CheckStatus(this, md_num, this.Main_Data2[md_num].CurOpNum, ds_num);
            return Result;
        }
        //オプションを削除する
        public CD3Resut New_DeleteOptionSet(int md_num, int op_num)
        {
            // The option index passed on to CheckStatus starts from the stored CurOpNum, not from
            // the deleted index.
            int cur_opnum = this.Main_Data2[md_num].CurOpNum;

            // The last remaining option is never removed, so a main entry that has options always
            // keeps at least one.
            if (Main_Data2[md_num].OpList.Count != 1)
            {
                Main_Data2[md_num].OpList.RemoveAt(op_num);   
            }
            // When the removed index equals the new Count, the deleted option was the last one, so
            // both the snapshot's option selection and the index passed on move back by one.
            if (Main_Data2[md_num].OpList.Count == op_num)
            {
                Result.CurSelectOP -= 1;
                cur_opnum-=1;
            }
            
            //4.データをクラスに渡す準備
            Result.CheckStatus(this, md_num, cur_opnum, 0);

            return Result;
        }
        //オプションを一個上に動かす
        public CD3Resut New_MoveUpOption(int md_num, int op_num)
        {
            // Swaps the option with the one above it; the snapshot then selects the moved option
            // and data set 0. Option moves need no link repair, because links store data-set
            // indices only.
            if (op_num != 0)
            {
                MainData2.OptionSet data = this.Main_Data2[md_num].OpList[op_num];
                this.Main_Data2[md_num].OpList.RemoveAt(op_num);
                this.Main_Data2[md_num].OpList.Insert(op_num - 1, data);
                op_num -= 1;
            }
            Result.CheckStatus(this, md_num, op_num, 0);
            return Result;
        }
        //オプションを一個下に動かす
        public CD3Resut New_MoveDownOption(int md_num, int op_num)
        {
            // The last option cannot move down; otherwise it swaps with the next one and stays
            // selected.
            if (op_num != this.Main_Data2[md_num].OpList.Count - 1)
            {
                MainData2.OptionSet data = this.Main_Data2[md_num].OpList[op_num];
                this.Main_Data2[md_num].OpList.RemoveAt(op_num);
                this.Main_Data2[md_num].OpList.Insert(op_num + 1, data);
                op_num += 1;
            }
            Result.CheckStatus(this, md_num, op_num, 0);
            return Result;
        }
        #endregion
        #region リンク関連(主にどのデータセットリストをいじられるのか判定してから送る)

        /// <summary>
        /// データセットを消したりするとき、リンクしているリスト番号と
        /// 実際に動かすリスト番号とがずれるので、補完する。
        /// </summary>

        //リンクデータをいじる・消す場合もこの関数を用いる
        //md_num: 対象となるマザーデータ番号 ds_num: 対象となるサブデータ番号 type: 内部処理の引き分け 
        public void RepairLink(int md_num,int ds_num, int type)
        {
            // Repairs IN-type link columns inside one main data and its current option. Those
            // columns hold indices into the same option's data-set list.
            int cur_op = this.Main_Data2[md_num].CurOpNum;

            List<MainData2.MainData2_Format> format = this.Main_Data2[md_num].Format;
            for (int a = 0; a < format.Count; a++)
            {
                // Each IN-type column is handled on its own; column a is read from every row.
                if (format[a].Format == DATAFORMAT.DATALINKTEXTBOX_IN)
                {
                    // Every row's link value is parsed into a snapshot first, and all matching
                    // below tests this snapshot. This keeps a value already rewritten in this pass
                    // from being matched again. Every value in the column must parse as an int.
                    int[] data = new int[this.Main_Data2[md_num].OpList[cur_op].DataSet.Count];
                    for (int b = 0; b < data.Length; b++)
                    {
                        data[b] = int.Parse(this.Main_Data2[md_num].OpList[cur_op].DataSet[b].Data[a]);
                    }
                    int first = -1;
                    int last = -1;
                    // Range of affected target indices: for delete (-1), from the removed row to
                    // the end; for move up (0), the row and the one above; for move down (1), the
                    // row and the one below.
                    switch (type)
                    {
                        case -1:
                            first = ds_num;
                            last = data.Length-1;
                            break;
                        case 0:
                            first = ds_num-1;
                            last = ds_num;
                            break;
                        case 1:
                            first = ds_num;
                            last = ds_num+1;
                            break;
                        default:
                            MessageBox.Show("リンク修正の処理内容が異常です。：RepairLink(), type=" + type);
                            break;
                    }

                    // For every affected target b, every row whose link pointed at b is rewritten.
                    for(int b=first;b<=last;b++)
                    {
                        for (int c = 0; c < data.Length; c++)
                        {
                            if (b == data[c])
                            {
                                switch (type)
                                {
                                    // Delete: links to the removed row become -1 (no link), and
                                    // links to later rows drop by one to follow the shift. For
                                    // example, deleting row 2 of 5 turns 2 into -1, 3 into 2 and 4
                                    // into 3.
                                    case -1:
                                        if (b == first)
                                        {
                                            this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = "-1";
                                        }
                                        else
                                        {
                                            this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = (b - 1).ToString();
                                        }
                                        break;
                                    // Move up with first = ds_num-1: links to the upper row now
                                    // point one lower, and links to the lower row point one
                                    // higher, so the two indices swap.
                                    case 0:
                                        if (b == first)
                                        {
                                            this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = (b + 1).ToString();
                                            break;
                                        }
                                        this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = (b - 1).ToString();
                                        break;
                                    // Move down (type 1) uses the same swap rule with first =
                                    // ds_num and last = ds_num+1.
                                    default:
                                        if (b == first)
                                        {
                                            this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = (b + 1).ToString();
                                            break;
                                        }           
                                        this.Main_Data2[md_num].OpList[cur_op].DataSet[c].Data[a] = (b - 1).ToString();
                                        break;
                                }
                            }
                        }
                    }

                }
            }        
        }

        /// <summary>
        /// Repairs OUT-type link columns in every main data whose format links to md_num. Those
        /// columns hold indices into md_num's data sets, and all options of the linking main data
        /// are rewritten. op_num is used only to find the end of the range for a delete.
        /// </summary>
        public void ReapirOutLink(int md_num,int op_num, int ds_num, int type)
        {
            List<int> out_link_md_num = new List<int>();
            List<int> out_link_index = new List<int>();
            // Collects pairs of (main data index, column index) for every OUT column whose LinkNum
            // points at md_num; the two lists stay aligned by position.
            for (int a = 0; a < this.Main_Data2.Count; a++)
            {
                for (int b = 0; b < this.Main_Data2[a].Format.Count; b++)
                {
                    if (this.Main_Data2[a].Format[b].Format == DATAFORMAT.DATALINKTEXTBOX_OUT && this.Main_Data2[a].Format[b].LinkNum == md_num)
                    {
                        out_link_md_num.Add(a);
                        out_link_index.Add(b);
                    }
                }
            }
            int first = -1;
            int last = -1;
            // Same range rules as in RepairLink: delete runs from ds_num to the last row of
            // op_num, and the moves cover the two swapped rows.
            switch (type)
            {
                case -1:
                    first = ds_num;
                    last = this.Main_Data2[md_num].OpList[op_num].DataSet.Count-1;
                    break;
                case 0:
                    first = ds_num - 1;
                    last = ds_num;
                    break;
                case 1:
                    first = ds_num;
                    last = ds_num + 1;
                    break;
                default:
                    MessageBox.Show("リンク修正の処理内容が異常です。：RepairLink(), type=" + type);
                    break;
            }

            // Builds a deep copy of every value in the model. All matches below compare against
            // this copy, so a value rewritten once, such as 3 becoming 2, is not matched again
            // when target 2 is processed.
            List<MainData2> data = new List<MainData2>();
            for (int a = 0; a < this.Main_Data2.Count; a++)
            {
                data.Add(new MainData2(""));
                for (int b = 0; b < this.Main_Data2[a].OpList.Count; b++)
                {
                    data[a].OpList.Add(new MainData2.OptionSet(""));
                    for (int c = 0; c < this.Main_Data2[a].OpList[b].DataSet.Count; c++)
                    {
                        data[a].OpList[b].DataSet.Add(new MainData2.DATA(""));
                        for (int d=0;d<this.Main_Data2[a].OpList[b].DataSet[c].Data.Count;d++)
                        {
                            data[a].OpList[b].DataSet[c].Data.Add(this.Main_Data2[a].OpList[b].DataSet[c].Data[d]);
                        }
                    }

                }
            }

            // Rewrite rules match RepairLink: -1 for a link to the deleted row, minus one for
            // later rows on delete, and a swap of the two indices on a move.
            for (int a = first; a <= last; a++)
            {
                for (int b = 0; b < out_link_md_num.Count; b++)
                {
                    for (int c = 0; c < this.Main_Data2[out_link_md_num[b]].OpList.Count; c++)
                    {
                        for (int d = 0; d < this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet.Count; d++)
                        {
                            if (data[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] == a.ToString())
                            {
                                switch (type)
                                {
                                    case -1:
                                        if (a == first)
                                        {
                                            this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = "-1";
                                        }
                                        else
                                        {
                                            this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = (a - 1).ToString();
                                        }
                                        break;
                                    case 0:
                                        if (a == first)
                                        {
                                            this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = (a + 1).ToString();
                                            break;
                                        }
                                        this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = (a - 1).ToString();
                                        break;
                                    default:
                                        if (a == first)
                                        {
                                            this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = (a + 1).ToString();
                                            break;
                                        }
                                        this.Main_Data2[out_link_md_num[b]].OpList[c].DataSet[d].Data[out_link_index[b]] = (a - 1).ToString();
                                        break;
                                }
                            }
                        }
                    }
                }
            }


            // The temporary copies are cleared through End once the rewrite is finished.
            for (int a = 0; a < data.Count; a++) { data[a].End(); }
        }
        #endregion
        #region ゲームウィンドウ関連

        //引数では、マザーデータ番号・セットデータ番号・入力先の番号・直接入力する値
        public void New_SetDataFromGameWindow(int md_num, int ds_num, int dl_num, string data)
        {
            // Only changed values are written, so the dialog is not updated when the game window
            // sends the value already stored. The row is looked up in the current option.
            if (Main_Data2[md_num].OpList[Main_Data2[md_num].CurOpNum].DataSet[ds_num].Data[dl_num] != data)
            {
                Main_Data2[md_num].OpList[Main_Data2[md_num].CurOpNum].DataSet[ds_num].Data[dl_num] = data;


                CEditDialog form = this.EditDataForm;

                // The dialog's text box is updated only when it shows the same main entry and data
                // set; otherwise the new value appears when that row is next selected.
                if (form.AllListBox.SelectedIndex == md_num && form.DataSetListBox.SelectedIndex == ds_num)
                {
                    EditDataForm.DataForm_TextBox[dl_num].Text = data;
                }
            }
        }
        //ゲームウィンドウでDATAの編集が終わったときに呼び出される
        public void New_UpdataDataList(int cur_md, int cur_ds, List<System.Windows.Forms.TextBox> dataset)
        {
            // -1 means no data set is selected, so there is nothing to write back.
            if (cur_ds == -1)
            {
                return;
            }
            MainData2.DATA data_box = this.Main_Data2[cur_md].OpList[this.Main_Data2[cur_md].CurOpNum].DataSet[cur_ds];
            // Text box a is written to value a of the current option's row, so the list must not
            // hold more boxes than the row has values.
            for (int a = 0; a < dataset.Count; a++)
            {
                data_box.Data[a] = dataset[a].Text;
            }
        }
        #endregion

        #endregion
        
        #region 手動書き換え関連

        /// <summary>
        /// The new entry has no formats or options, and its CurOpNum stays -1 until an option is
        /// chosen.
        /// </summary>
        public void AddMainData(string name)
		{
			MainData2 data2 = new MainData2(name);
			Main_Data2.Add(data2);
		}

		/// <summary>
		/// The entry is cleared through End before it is removed. Links that point at it are not
		/// changed here; LinkRepair_MainDataMoveOrErase handles that.
		/// </summary>
		public void RemoveMainData(int num) { Main_Data2[num].End(); Main_Data2.RemoveAt(num); }

		/// <summary>
		/// Swaps the entry with the one above it. Index 0 and a single-entry list are left alone.
		/// LinkNum values in OUT columns are not updated here.
		/// </summary>
		public void MoveUpMainData(int num)
		{
			if(num==0) return;
			if(Main_Data2.Count==1)return;
			MainData2 data = Main_Data2[num];

			Main_Data2.RemoveAt(num);
			Main_Data2.Insert(num-1, data);
		}
		/// <summary>
		/// Swaps the entry with the one below it; the last index is left alone.
		/// </summary>
		public void MoveDownMainData(int num)
		{
			if(Main_Data2.Count-1 == num)return;
			if (Main_Data2.Count == 1)return;
			MainData2 data = Main_Data2[num];
			Main_Data2.RemoveAt(num);
			Main_Data2.Insert(num+1, data);
		}
        
		public void AddOptionData(string name)
		{
			var newdata=new MainData2.OptionSet(name);
		}

		/// <summary>
		/// Moves a data set up inside the current option of mainnum without touching link columns;
		/// the LinkRepair_SubDataMoveOrErase methods do that. The current option is read before the
		/// range check runs.
		/// </summary>
		public void MoveUpSubData(int mainnum, int subnum)
		{
			int op_num = Main_Data2[mainnum].CurOpNum;
			if (mainnum > Main_Data2.Count - 1 || mainnum < 0) { MessageBox.Show("対象のメインデータ番号が異常です：MoveupSubData() メインデータ番号: " + mainnum); return; }

			if (subnum == 0)return;
			if (Main_Data2[mainnum].OpList[op_num].DataSet.Count == 1)return;
			MainData2.DATA data = Main_Data2[mainnum].OpList[op_num].DataSet[subnum];
			Main_Data2[mainnum].OpList[op_num].DataSet.RemoveAt(subnum);
			Main_Data2[mainnum].OpList[op_num].DataSet.Insert(subnum-1, data);
			

		}
		/// <summary>
		/// Moves a data set down inside the current option; the last row is left alone. Link
		/// columns are not touched.
		/// </summary>
		public void MoveDownSubData(int mainnum, int subnum)
		{
			int op_num = Main_Data2[mainnum].CurOpNum;
			if (mainnum > Main_Data2.Count - 1 || mainnum < 0) 
			{
				MessageBox.Show("対象のメインデータ番号が異常です：MoveupSubData() メインデータ番号: " + mainnum);
				return; 
			}
			if (subnum == Main_Data2[mainnum].OpList[op_num].DataSet.Count - 1)return;
			if (Main_Data2[mainnum].OpList[op_num].DataSet.Count == 1)return;
			MainData2.DATA data = Main_Data2[mainnum].OpList[op_num].DataSet[subnum];
			Main_Data2[mainnum].OpList[op_num].DataSet.RemoveAt(subnum);
			Main_Data2[mainnum].OpList[op_num].DataSet.Insert(subnum+1, data);
		}
		
        /// <summary>
        /// Moves format column form_num one place earlier and moves value form_num in every data
        /// set of every option the same way. This keeps the rule that Data[i] belongs to Format[i].
        /// </summary>
        public void DataFormatMoveUp(int main_num, int form_num)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：DataFormatMoveUp() main_num = " + main_num);
				return ;
			}
			if (form_num < 0 || form_num >= Main_Data2[main_num].Format.Count)
			{
                MessageBox.Show("form_num値が異常です：DataFormatMoveUp() form_num = " + form_num);
				return;
			}
			if (form_num == 0 || Main_Data2[main_num].Format.Count == 1)return;

			MainData2.MainData2_Format data = Main_Data2[main_num].Format[form_num];


			Main_Data2[main_num].Format.RemoveAt(form_num);
			Main_Data2[main_num].Format.Insert(form_num - 1, data);
			// The value reorder covers all options, not only the current one, because every option
			// shares the one Format list.
			for (int a = 0; a < Main_Data2[main_num].OpList.Count; a++)
			{
				for (int b = 0; b < Main_Data2[main_num].OpList[a].DataSet.Count; b++)
				{
					string d = Main_Data2[main_num].OpList[a].DataSet[b].Data[form_num];
					Main_Data2[main_num].OpList[a].DataSet[b].Data.RemoveAt(form_num);
					Main_Data2[main_num].OpList[a].DataSet[b].Data.Insert(form_num - 1, d);
				}
			}
		}
		/// <summary>
		/// Mirror of DataFormatMoveUp: moves the column and each row's matching value one place
		/// later; the last column is left alone.
		/// </summary>
		public void DataFormatMoveDown(int main_num, int form_num)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：DataFormatMoveUp() main_num = " + main_num);
				return;
			}
			if (form_num < 0 || form_num >= Main_Data2[main_num].Format.Count)
			{
                MessageBox.Show("form_num値が異常です：DataFormatMoveUp() form_num = " + form_num);
				return;
			}
			if (form_num == Main_Data2[main_num].Format.Count-1 || Main_Data2[main_num].Format.Count == 1)return;

			MainData2.MainData2_Format data = Main_Data2[main_num].Format[form_num];


			Main_Data2[main_num].Format.RemoveAt(form_num);
			Main_Data2[main_num].Format.Insert(form_num + 1, data);

			for (int a = 0; a < Main_Data2[main_num].OpList.Count; a++)
			{
				for (int b = 0; b < Main_Data2[main_num].OpList[a].DataSet.Count; b++)
				{
					string d = Main_Data2[main_num].OpList[a].DataSet[b].Data[form_num];
					Main_Data2[main_num].OpList[a].DataSet[b].Data.RemoveAt(form_num);
					Main_Data2[main_num].OpList[a].DataSet[b].Data.Insert(form_num + 1, d);
				}
			}
		}
		/// <summary>
		/// Appends one value to every data set in every option, using the InitData of the last
		/// format. A new format therefore has to be appended before this runs, so the rows grow to
		/// match it.
		/// </summary>
		public void SubDataSizeUp(int main_num)
		{
			int op_num = Main_Data2[main_num].CurOpNum;
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：SubDataSizeUp() main_num = " + main_num);
				return;
			}

			for (int a = 0; a < Main_Data2[main_num].OpList.Count; a++)
			{
				for (int b = 0; b < Main_Data2[main_num].OpList[a].DataSet.Count; b++)
				{
					// Each row gets the last format's InitData. For example, with 4 formats and
					// rows of 3 values, each row becomes 4 values, the last set to that InitData.
					Main_Data2[main_num].OpList[a].DataSet[b].Data.Add(Main_Data2[main_num].Format[Main_Data2[main_num].Format.Count-1].InitData);
				}
			}
		}
		/// <summary>
		/// Removes the value at format_num from every row of every option; the Format list itself
		/// is left as it is.
		/// </summary>
		public void SubDataSizeDown(int main_num, int format_num)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：SubDataSizeDown() main_num = " + main_num);
				return;
			}
			for (int a = 0; a < Main_Data2[main_num].OpList.Count; a++)
			{
				for (int b = 0; b < Main_Data2[main_num].OpList[a].DataSet.Count; b++)
				{
					Main_Data2[main_num].OpList[a].DataSet[b].Data.RemoveAt(format_num);
				}
			}
		}
		
        /// <summary>
        /// Entry point for repairing OUT links after a main entry moves or is erased: 0 erase, 1
        /// up, 2 down. For the moves it swaps LinkNum between the entry and its neighbour.
        /// </summary>
        public void LinkRepair_MainDataMoveOrErase(int main_num, int type)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：LinkRepair_MainDataMoveOrErase() main_num = " + main_num);
				return;
			}
			switch (type)
			{
			// Erase clears links that point at the index Count-1 and does not use main_num beyond
			// the range check.
			case 0://erase
				this.LinkDeleteMainData();
				break;
			case 1://up
				this.LinkRepairMainData(main_num - 1, main_num);
				break;
			case 2://down
				this.LinkRepairMainData(main_num   , main_num + 1);
				break;
			default:
                MessageBox.Show("登録されていない処理です：LinkRepair_MainDataMoveOrErase()");
				break;
			}
		}
		/// <summary>
		/// Swaps the two main-data indices in the LinkNum of every OUT-type column, so links follow
		/// two entries that traded places. For example, LinkNum 3 becomes 4 and 4 becomes 3.
		/// </summary>
		private void LinkRepairMainData(int sub_data1,int sub_data2)
		{
			for (int a = 0; a < Main_Data2.Count; a++)
			{
				for (int b = 0; b < Main_Data2[a].Format.Count; b++)
				{
					if (Main_Data2[a].Format[b].Format == DATAFORMAT.DATALINKTEXTBOX_OUT)
					{
						if (Main_Data2[a].Format[b].LinkNum == sub_data1) { Main_Data2[a].Format[b].LinkNum = sub_data2; }
						else if (Main_Data2[a].Format[b].LinkNum == sub_data2) { Main_Data2[a].Format[b].LinkNum = sub_data1; }
					}
				}
			}
		}
		/// <summary>
		/// Sets LinkNum to -1 in every OUT column that points at the highest current main-data
		/// index, Count-1.
		/// </summary>
		private void LinkDeleteMainData()
		{
			int list_num = Main_Data2.Count - 1;
			for (int a = 0; a < Main_Data2.Count; a++)
			{
				for (int b = 0; b < Main_Data2[a].Format.Count; b++)
				{
					if (Main_Data2[a].Format[b].Format == DATAFORMAT.DATALINKTEXTBOX_OUT&&Main_Data2[a].Format[b].LinkNum == list_num)
					{
							Main_Data2[a].Format[b].LinkNum = -1;
					}
				}
			}
		}

		/// <summary>
		/// Repairs IN-type link values in one main data's current option after a data set moves or
		/// is erased: 0 erase, 1 up, 2 down.
		/// </summary>
		public void LinkRepair_SubDataMoveOrErase_In(int main_num, int sub_data, int type)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：LinkRepair_SubDataMoveOrErase() main_num = " + main_num);
				return;
			}
			MainData2 maindata=Main_Data2[main_num];
			switch (type)
			{
			case 0://erase
				this.LinkDelete_In(ref maindata);
				break;
			case 1://up
				this.LinkRepair_In(ref maindata, sub_data - 1, sub_data);
				break;
			case 2://down
				this.LinkRepair_In(ref maindata, sub_data, sub_data + 1);
				break;
			default:
                MessageBox.Show("登録されていない処理です：LinkRepair_SubDataMoveOrErase()");
				break;
			}
		}
		/// <summary>
		/// Repairs OUT-type link values that point into main_num's data sets, across all main data
		/// and all their options: 0 erase, 1 up, 2 down.
		/// </summary>
		public void LinkRepair_SubDataMoveOrErase_Out(int main_num, int sub_data, int type)
		{
			if (main_num < 0 || main_num >= Main_Data2.Count)
			{
                MessageBox.Show("main_num値が異常です：LinkRepair_SubDataMoveOrErase() main_num = " + main_num);
				return;
			}
			MainData2 maindata =Main_Data2[main_num];
			switch (type)
			{
			case 0://erase
				this.LinkDelete_Out(main_num);
				break;
			case 1://up
				this.LinkRepair_Out(main_num, sub_data - 1, sub_data);
				break;
			case 2://down
				this.LinkRepair_Out(main_num, sub_data, sub_data + 1);
				break;
			default:
                MessageBox.Show("登録されていない処理です：LinkRepair_SubDataMoveOrErase()");
				break;
			}
		}

		/// <summary>
		/// Swaps sub_data1 and sub_data2 in every IN-type column of the current option. Each value
		/// is parsed once, and the else branch makes sure a value changed from sub_data1 to
		/// sub_data2 is not changed back.
		/// </summary>
		private void LinkRepair_In(ref MainData2 maindata, int sub_data1,int sub_data2)
		{
			int op_num = maindata.CurOpNum;
			for (int a = 0; a < maindata.Format.Count; a++)
			{
				if (maindata.Format[a].Format == DATAFORMAT.DATALINKTEXTBOX_IN)
				{
					for (int b = 0; b < maindata.OpList[op_num].DataSet.Count; b++)
					{
						int data = int.Parse(maindata.OpList[op_num].DataSet[b].Data[a]);
						if (data == sub_data1)
						{
							maindata.OpList[op_num].DataSet[b].Data[a] = (sub_data2).ToString();
						}
						else if (data == sub_data2)
						{
							maindata.OpList[op_num].DataSet[b].Data[a] = (sub_data1).ToString();
						}
					}
				}
			}
		}
		/// <summary>
		/// Swaps the two data-set indices in every OUT column that links to main_num, through every
		/// option and row of the linking main data.
		/// </summary>
		private void LinkRepair_Out(int main_num, int sub_data1, int sub_data2)
		{
			for (int a = 0; a < Main_Data2.Count; a++)
			{
				for(int b=0;b<Main_Data2[a].Format.Count;b++)
				{
					if (Main_Data2[a].Format[b].Format == DATAFORMAT.DATALINKTEXTBOX_OUT && Main_Data2[a].Format[b].LinkNum == main_num)
					{
						for (int op_num = 0; op_num < Main_Data2[a].OpList.Count; op_num++)
						{
							for (int c = 0; c < Main_Data2[a].OpList[op_num].DataSet.Count; c++)
							{
								int data = int.Parse(Main_Data2[a].OpList[op_num].DataSet[c].Data[b]);
								if ( data== sub_data1)
								{
									Main_Data2[a].OpList[op_num].DataSet[c].Data[b] = (sub_data2).ToString();
								}
								else if (data==sub_data2)
								{
									Main_Data2[a].OpList[op_num].DataSet[c].Data[b] = (sub_data1).ToString();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets to -1 every IN link in the current option that points at the highest row index,
		/// Count-1.
		/// </summary>
		private void LinkDelete_In (ref MainData2 maindata)
		{
			int op_num = maindata.CurOpNum;
			for (int a = 0; a < maindata.Format.Count; a++)
			{
				if (maindata.Format[a].Format == DATAFORMAT.DATALINKTEXTBOX_IN)
				{
					for (int b = 0; b < maindata.OpList[op_num].DataSet.Count; b++)
					{
						int data = int.Parse(maindata.OpList[op_num].DataSet[b].Data[a]);
						if (data == maindata.OpList[op_num].DataSet.Count-1)
						{
							maindata.OpList[op_num].DataSet[b].Data[a] = "-1";
						}
					}
				}
			}

		}
		/// <summary>
		/// Finds the highest row index of main_num's current option and sets every OUT link that
		/// points at it to -1, across all options of every linking main data.
		/// </summary>
		private void LinkDelete_Out(int main_num)
		{
			int op_num = Main_Data2[main_num].CurOpNum;
            int list_num = Main_Data2[main_num].OpList[op_num].DataSet.Count - 1;
			for (int a = 0; a < Main_Data2.Count; a++)
			{
				for (int b = 0; b < Main_Data2[a].Format.Count; b++)
				{
					if (Main_Data2[a].Format[b].Format == DATAFORMAT.DATALINKTEXTBOX_OUT&&Main_Data2[a].Format[b].LinkNum == main_num)
					{
						for (int o = 0; o < Main_Data2[a].OpList.Count; o++)
						{
							for (int c = 0; c < Main_Data2[a].OpList[o].DataSet.Count; c++)
							{
								int data = int.Parse(Main_Data2[a].OpList[o].DataSet[c].Data[b]);
								if (data == list_num)
								{
									Main_Data2[a].OpList[o].DataSet[c].Data[b] = "-1";
								}
							}
						}
					}
				}
			}
		}
        /// <summary>
        /// Removes the row from the current option only and does not repair links.
        /// </summary>
        public void RemoveSubData(int mainnum,int subnum) 
		{
			int op_num = Main_Data2[mainnum].CurOpNum;
			if (mainnum < 0 || Main_Data2.Count <= mainnum)
			{
                MessageBox.Show("メインデータ番号が異常です：RemoveSubData() mainnum =" + mainnum + ", subnum = " + subnum);
				return;
			}
            
			Main_Data2[mainnum].OpList[op_num].DataSet.RemoveAt(subnum); 
		}

        public int GetMainDataNum() { return Main_Data2.Count; }
        public void SelectCurOption(int main_num,int tar_option) { Main_Data2[main_num].CurOpNum = tar_option; }
		/// <summary>
		/// Parses with int.Parse, so a value that is not an integer throws FormatException. The row
		/// comes from the current option.
		/// </summary>
		public int GetIntData(int main_num, int sub_num, int content_num) { return int.Parse(Main_Data2[main_num].OpList[Main_Data2[main_num].CurOpNum].DataSet[sub_num].Data[content_num]); }
		public string GetStringData(int main_num, int sub_num, int content_num) { return Main_Data2[main_num].OpList[Main_Data2[main_num].CurOpNum].DataSet[sub_num].Data[content_num]; }
        /// <summary>
        /// Uses float.Parse with the current culture, so the decimal separator depends on the
        /// machine's settings.
        /// </summary>
        public float GetFloatData(int main_num,int sub_num,int content_num)
        {
            return float.Parse(Main_Data2[main_num].OpList[Main_Data2[main_num].CurOpNum].DataSet[sub_num].Data[content_num]);
        }

        /// <summary>
        /// Counts rows in the current option only; other options may hold a different number.
        /// </summary>
        public int GetSubDataNum(int maindatanum) {

            int op_num = Main_Data2[maindatanum].CurOpNum;

            return Main_Data2[maindatanum].OpList[op_num].DataSet.Count; 
        }

        public void Clear()
        {
        }

        #endregion


        #region ファイル処理関連

        /// <summary>
        /// Reads the file in the same order Save writes it: the entry count, one name per entry,
        /// the "Main Data" marker, one block per entry, then "--End".
        /// </summary>
        public void Load(string path)
        {
            this.Clear();
            /////////////////////////////////
            //Stream
            Jalvirix.JalvirixSR sr = new Jalvirix.JalvirixSR(path,false);
            // The names are read before the blocks because each MainData2.Load expects its block
            // to start with the name from this header.
            int num =sr.ReadInt(-1); //データ種類数
            string[] mainname=new string[num];
            for (int a=0;a<num;a++)
            {
                mainname[a] = sr.Read(-1);
            }
            // A marker is expected here, between the name header and the first block.
            sr.CheckString("Main Data");
            Main_Data2 = new List<MainData2>();
            for (int a=0;a<num;a++)
            {
                Main_Data2.Add(new MainData2(""));
                // Each block starts from an empty MainData2 and is filled by Load; the name comes
                // from the header array at the same position.
                Main_Data2[a].Load(mainname[a], sr);
            }
            sr.CheckString("--End");
            sr.End();
        }

        /// <summary>
        /// Writes the layout that Load reads: count, names, "Main Data", one block per entry, and
        /// the "--End" marker.
        /// </summary>
        public void Save(string path)
        {
            /////////////////////////////////
            //Stream
            Jalvirix.JalvirixSW sw = new Jalvirix.JalvirixSW(path);
            sw.Write(Main_Data2.Count);
            for (int a=0;a<Main_Data2.Count;a++)
            {
                sw.Write(Main_Data2[a].Name);
            }
            sw.Write("Main Data");
            for (int a=0;a<Main_Data2.Count;a++)
            {
                Main_Data2[a].Save(sw);
            }
            sw.Write("--End");
            sw.End();
        }
        public string GetMainDataName(int main_num)
        {
            return Main_Data2[main_num].Name;
        }
        public string GetSubDataName(int main_num, int sub_num)
        {
            int op_num = Main_Data2[main_num].CurOpNum;
            return Main_Data2[main_num].OpList[op_num].DataSet[sub_num].Name;
        }
        public void SetMainDataName(int main_num, string name)
        {
            Main_Data2[main_num].Name = name;
        }
        public void SetOptionDataName(int main_num ,int op_num, string name)
        {
            Main_Data2[main_num].OpList[op_num].Name = name;
        }

        public void SetSubDataName(int main_num,int sub_num,string name)
        {
            int op_num = Main_Data2[main_num].CurOpNum;
            Main_Data2[main_num].OpList[op_num].DataSet[sub_num].Name = name;
        }

        /// <summary>
        /// Closes and disposes the dialog only when the constructor created one.
        /// </summary>
        public void End()
        {
            if (this.EditDialog != null)
            {
                EditDialog.Close();
                EditDialog.Dispose();
            }
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// One main data entry: column formats shared by all its options, a list of options each
        /// holding rows of values, and CurOpNum, which picks the option that the outer class's
        /// getters and edits use.
        /// </summary>
        public class MainData2 : System.IDisposable
        {
            public List<OptionSet> OpList;
            public List<MainData2_Format> Format;

            /// <summary>
            /// -1 means no option is selected; Load sets it to 0 when the file has at least one
            /// option.
            /// </summary>
            public int CurOpNum { get { return _CurOpNum; } set { _CurOpNum = value; } }
            private int _CurOpNum = -1;

            public string Name = "";

            public MainData2(string name)
            {
                Format = new List<MainData2_Format>();
                OpList = new List<OptionSet>();
                CurOpNum = -1;
                this.Name = name;
            }
            /// <summary>
            /// Reads one block: name, format count, "--Format", one line per format, "--Option
            /// Name", option count, option names, "--Option", option blocks, "--MainData End". The
            /// names must come before the option blocks, because each OptionSet.Load expects its
            /// block to start with its own name.
            /// </summary>
            public void Load(string name, Jalvirix.JalvirixSR sr)
            {
                sr.CheckString(name);
                this.Name = name;
                int format_num= sr.ReadInt(-1);
                sr.CheckString("--Format");
                for (int a = 0; a < format_num; a++)
                {
                    Format.Add(new MainData2_Format());
                    this.Format[a].Load(sr);
                }
                sr.CheckString("--Option Name");
                int option = sr.ReadInt(-1);
                // A file with no options leaves CurOpNum at -1, and getters that use it will then
                // fail.
                if (option > 0) { this.CurOpNum = 0; }

                string[] option_name = new string[option];
                for (int a = 0; a < option; a++)
                {
                    option_name[a] = sr.Read(-1);
                }
                sr.CheckString("--Option");
                for (int a = 0; a < option; a++)
                {
                    OpList.Add(new OptionSet(option_name[a]));
                    OpList[a].Load(sr);
                }


                sr.CheckString("--MainData End");
            }

            /// <summary>
            /// Writes the layout read by Load, in the same order, including the name and count
            /// lines before the bodies.
            /// </summary>
            public void Save(Jalvirix.JalvirixSW sw)
            {
                sw.Write(this.Name);
                sw.Write(Format.Count);
                sw.Write("--Format");

                for (int a = 0; a < this.Format.Count; a++)
                {
                    Format[a].Save(sw);
                }
                sw.Write("--Option Name");
                sw.Write(OpList.Count);
                for (int a = 0; a < OpList.Count; a++)
                {
                    sw.Write(OpList[a].Name);
                }
                sw.Write("--Option");
                for (int a = 0; a < OpList.Count; a++)
                {
                    OpList[a].Save(sw);
                }

                sw.Write("--MainData End");
            }
            /// <summary>
            /// Ends every row, then empties the option and format lists; the entry's Name and
            /// CurOpNum are kept.
            /// </summary>
            public void Clear()
            {
                for (int a = 0; a < OpList.Count; a++)
                {
                    for (int b = 0; b < OpList[a].DataSet.Count; b++)
                    {
                        OpList[a].DataSet[b].End();
                    }
                    OpList[a].DataSet.Clear();
                }
                OpList.Clear();
                Format.Clear();

            }

            /// <summary>
            /// Clears the contents and then calls Dispose, which has no body.
            /// </summary>
            public void End()
            {
                this.Clear();
                this.Dispose();
            }
            public void Dispose()
            {
            }

            /// <summary>
            /// One column definition: control type, caption, linked main-data index for OUT
            /// columns, and the starting value for new rows.
            /// </summary>
            public class MainData2_Format
            {
                public DATAFORMAT Format;
                public string Name = "";
                /// <summary>
                /// Main-data index that an OUT column points into; -1 means no link.
                /// </summary>
                public int LinkNum = -1;
                public string InitData = "";

                public MainData2_Format()
                {
                }
                public MainData2_Format(string name)
                {
                    this.Name = name;
                }

                /// <summary>
                /// Reads one line split on '$' into four fields: the type as an integer, the name,
                /// the link index and the initial value. For example, "4$Target$2$0" gives
                /// DATALINKTEXTBOX_OUT, "Target", LinkNum 2 and InitData "0".
                /// </summary>
                public void Load(JalvirixSR sr)
                {
                    Format = (DATAFORMAT)sr.ReadInt(0, '$');
                    this.Name = sr.SplitData[1];
                    LinkNum = int.Parse(sr.SplitData[2]);
                    InitData = (sr.SplitData[3]);
                }
                /// <summary>
                /// Joins the same four fields with '$' in the order Load expects.
                /// </summary>
                public void Save(JalvirixSW sw)
                {
                    sw.Write((int)Format+"$"+Name+"$"+LinkNum+"$"+InitData);
                }
                public void SetName(string name)
                {
                    this.Name = name;
                }
            }
            /// <summary>
            /// A named set of rows; options of one main entry share that entry's formats.
            /// </summary>
            public class OptionSet : System.IDisposable
            {
                public List<DATA> DataSet;
                public string Name = "";

                public OptionSet(string name)
                {
                    this.Name = name;
                    DataSet = new List<DATA>();
                }
                /// <summary>
                /// Writes the name, "--DataSet Name", the row count, every row name, "--DataSet",
                /// the rows, and "--Option End".
                /// </summary>
                public void Save(Jalvirix.JalvirixSW sw)
                {
                    sw.Write(Name);
                    sw.Write("--DataSet Name");
                    sw.Write(DataSet.Count);
                    for (int a = 0; a < this.DataSet.Count; a++)
                    {
                        sw.Write(this.DataSet[a].Name);
                    }

                    sw.Write("--DataSet");
                    for (int a = 0; a < this.DataSet.Count; a++)
                    {
                        DataSet[a].Save(sw);
                    }

                    sw.Write("--Option End");
                }
                /// <summary>
                /// The name was already set by the constructor from the header; it is checked again
                /// at the start of the block before the row names and rows are read.
                /// </summary>
                public void Load(Jalvirix.JalvirixSR sr)
                {
                    sr.CheckString(Name);

                    sr.CheckString("--DataSet Name");
                    int data_num = sr.ReadInt(-1);
                    string[] dataset_name = new string[data_num];
                    for (int a = 0; a < data_num; a++)
                    {
                        dataset_name[a] = sr.Read(-1);
                    }

                    sr.CheckString("--DataSet");
                    for (int a = 0; a < data_num; a++)
                    {
                        DataSet.Add(new DATA(dataset_name[a]));
                        DataSet[a].Load(sr);
                    }

                    sr.CheckString("--Option End");
                }

                public void End()
                {
                    for (int a = 0; a < DataSet.Count; a++)
                    {
                        DataSet[a].End();
                    }
                    DataSet.Clear();
                    this.Dispose();
                }
                public void Dispose()
                {
                }
            }
            /// <summary>
            /// One row: its name and its values as strings, where value i belongs to format i of
            /// the main entry.
            /// </summary>
            public class DATA : System.IDisposable
            {
                public List<string> Data;
                public string Name = "";
			    /// <summary>
			    /// Neither Save nor Load writes or reads this value, so it always starts as its
			    /// default.
			    /// </summary>
			    public string OptionName= "基本";


                public DATA(string name)
                {
                    this.Name = name;
                    Data = new List<string>();
                }
                /// <summary>
                /// Builds a row that matches the columns: one value per format, each set to that
                /// format's InitData.
                /// </summary>
                public DATA(string name, List<MainData2.MainData2_Format> formatlist)
                {
                    this.Name = name;
                    Data = new List<string>();
                    for (int a = 0; a < formatlist.Count; a++)
                    {
                        Data.Add(formatlist[a].InitData);
                    }
                }

                public void Load(Jalvirix.JalvirixSR sr)
                {
                    sr.CheckString(Name);
                    int data_size = sr.ReadInt(-1);
                    sr.CheckString("--Data");
                    for (int a = 0; a < data_size; a++)
                    {
                        string text = "";
                        while (true)
                        {
                            // Reads the next piece up to '@'; ReadData is then tested for the "@k"
                            // ending that Save adds after every value.
                            sr.Read(-1, '@');

                            if (sr.ReadData.EndsWith("@k"))
                            {
                                text += sr.ReadData.Substring(0, sr.ReadData.Length - 2);
                                
                                Data.Add(text);
                                break;
                            }
                            text = text + sr.ReadData + "\r\n";
                            

                        }

                    }
                    sr.CheckString("--Data End");
                }
                public void Save(Jalvirix.JalvirixSW sw)
                {
                    sw.Write(this.Name);
                    sw.Write(Data.Count);
                    sw.Write("--Data");
                    for (int a = 0; a < Data.Count; a++)
                    {
                        sw.Write(Data[a] + "@k");
                    }
                    sw.Write("--Data End");
                }
                /// <summary>
                /// Copies the name and a new list of the same strings; OptionName is not copied and
                /// keeps its default.
                /// </summary>
                public MainData2.DATA GetCloneData()
                {
                    MainData2.DATA data = new DATA(this.Name);
                    for (int a=0;a<this.Data.Count;a++)
                    {
                        data.Data.Add(this.Data[a]);
                    }
                    return data;
                }
                public void End()
                {
                    Data.Clear();
                    this.Dispose();
                }
                public void Dispose()
                {

                }
            }
        }

        /// <summary>
        /// Plain holder for a control type, a control number (-1 by default) and a name.
        /// </summary>
        public class CD3BaseFormat : IDisposable
        {
            public DATAFORMAT Format;
            
            public int ControlNum = -1;
            
            public string Name = "";
            
            public CD3BaseFormat()
            {
                this.Name = "";
                this.ControlNum = -1;
            }
            public void Dispose()
            {

            }
        }
        /// <summary>
        /// Column control types. OUT columns store indices of data sets in the main data named by
        /// LinkNum; IN columns store indices of data sets in the same option. Link repairs change
        /// only these two kinds.
        /// </summary>
        public enum DATAFORMAT { NOSET,MAINTEXTBOX, SUBTEXTBOX,NUMBERSETTEXTBOX, DATALINKTEXTBOX_OUT,DATALINKTEXTBOX_IN, };
    }
}
