/*
 * Edits a set of named grid pages through one WinForms DataGridView, a page ListBox and a name
 * TextBox, with each page stored as a string table indexed [column, row]. Column 0 of every page
 * holds labels. Rows 1 and 2 of each other column hold the page and column that the column links
 * to, and rows from 3 down hold plain text or row numbers into that linked column. UpdateData,
 * ChangePage and the edit methods copy cells between the grid and the current page's array, so
 * grid edits must be pulled into the array before the array is changed or saved. Inserting or
 * moving rows and columns rewrites the link numbers on every page that points at the current page,
 * and Save and Load write and read all pages as a Shift_JIS text file with one line per cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace CEdit
{
    public class DataGridView_Original
    {
        /// <summary>
        /// One page, holding a display name and its cell table. The size given to the constructor
        /// is only a placeholder, because InitDataPage, SetDataFromGridView and LoadPage each put a
        /// new array in place.
        /// </summary>
        public class GridDataList
        {
            /// <summary>
            /// Indexed [column, row]. SetDataToGridView turns GetLength(0) into the grid's
            /// ColumnCount and GetLength(1) into its RowCount.
            /// </summary>
            public string[,] Data;
            
            public string DataListName = "";

            /// <summary>
            /// コンストラクタ
            /// 配列の時点で列数と行数が決まる
            /// </summary>
            /// <param name="name"></param>
            /// <param name="numrow"></param>
            public GridDataList(string name, int numrow)
            {
                // numrow sizes the first (column) dimension and the second is fixed at 2. Every
                // caller in this class passes 2 and then replaces the array.
                this.Data = new string[numrow, 2];
                this.DataListName = name;
            }

            /// <summary>
            /// Dataをグリッドビューのデータから設定してやる
            /// </summary>
            /// <param name="gridview"></param>
            public void SetDataFromGridView(DataGridView_Original gridview)
            {
                // Only raw link-mode contents are stored back. In display mode the grid shows
                // resolved link values, and copying those would overwrite the stored row numbers
                // with the linked text.
                if (!gridview.IsLinkMode) return;

                this.Data.Initialize();
                // The array is rebuilt at the grid's current size, so rows or columns added in the
                // grid are picked up here.
                this.Data = new string[gridview.GridView.ColumnCount, gridview.GridView.RowCount];

                for (int i = 0; i < gridview.GridView.ColumnCount; i++)
                {
                    for(int j = 0; j < gridview.GridView.RowCount; j++)
                    {
                        // A cell that was never filled holds null and is stored as null. SavePage
                        // writes such a cell as an empty line.
                        this.Data[i, j] = (string)gridview.GridView[i, j].Value; 
                    }
                }
            }

            /// <summary>
            /// Dataからグリッドビューのデータを設定してやる
            /// </summary>
            /// <param name="gridview"></param>
            public void SetDataToGridView(DataGridView_Original gridview)
            {
                // The grid is resized to the page's dimensions before the cells are filled.
                gridview.GridView.ColumnCount = this.Data.GetLength(0);
                gridview.GridView.RowCount = this.Data.GetLength(1);

                for (int i = 0; i < gridview.GridView.ColumnCount; i++)
                {
                    for (int j = 0; j < gridview.GridView.RowCount; j++)
                    {
                        // In display mode (IsLinkMode false), a data cell whose column carries a
                        // link is replaced by the value it points to.
                        if (!gridview.IsLinkMode)
                        {
                            // Rows 0 to 2 hold the title and the link numbers, and column 0 holds
                            // labels, so only cells with j > 2 and i > 0 are resolved.
                            if (j > 2 && i != 0)
                            {
                                // Row 1 of the column is the linked page index and row 2 is the
                                // linked column, and -1 in either means no link. int.Parse expects
                                // both to be integers, which CellValidated enforces for grid
                                // input.
                                int linkPage = int.Parse(this.Data[i, 1]);
                                int linkColumn = int.Parse(this.Data[i, 2]);
                                int linkRow;

                                // Example: a column with page 0 and column 2 and a cell holding 5
                                // shows page 0's Data[2, 5]. It shows "Error!" when the page,
                                // column or row is past the end, the invalid-value text for a
                                // negative row such as SetMainum's -1, and the no-value text when
                                // the target is "". A cell that is not an integer falls through
                                // and is shown as typed.
                                if (linkPage != -1 && linkColumn != -1 && int.TryParse(this.Data[i, j], out linkRow))
                                {
                                    if (gridview.Data.Count <= linkPage)
                                    {
                                        gridview.GridView[i, j].Value = "Error!";
                                        continue;
                                    }

                                    if (gridview.Data[linkPage].Data.GetLength(0) <= linkColumn)
                                    {
                                        gridview.GridView[i, j].Value = "Error!";
                                        continue;
                                    }

                                    if (gridview.Data[linkPage].Data.GetLength(1) <= linkRow)
                                    {
                                        gridview.GridView[i, j].Value = "Error!";
                                        continue;
                                    }

                                    if (linkRow < 0)
                                    {
                                        gridview.GridView[i, j].Value = "無効値";
                                        continue;
                                    }

                                    if (gridview.Data[linkPage].Data[linkColumn, linkRow] == "")
                                    {
                                        gridview.GridView[i, j].Value = "数値なし";
                                        continue;
                                    }


                                    gridview.GridView[i, j].Value = gridview.Data[linkPage].Data[linkColumn, linkRow];
                                    

                                    // Skips the plain copy below so the resolved value stays in
                                    // the cell.
                                    continue;
                                }
                            }

                            // Unlinked columns, header rows and text cells are shown unchanged.
                            gridview.GridView[i, j].Value = this.Data[i, j];
                        }
                        else {
                            gridview.GridView[i, j].Value = this.Data[i, j];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created in the constructor, with wrapping text and row heights sized to their content.
        /// </summary>
        public System.Windows.Forms.DataGridView GridView;

        /// <summary>
        /// Rebuilt by UpdateData from the page names. Load also reads its SelectedIndex to restore
        /// CurrentPageNum after a failed read.
        /// </summary>
        public System.Windows.Forms.ListBox PageListBox;

        /// <summary>
        /// UpdateData sets it from the list box entry of the current page.
        /// </summary>
        public System.Windows.Forms.TextBox PageNameTextBox;

        /// <summary>
        /// One entry per page. The list index is the page number stored in link row 1 and held by
        /// CurrentPageNum.
        /// </summary>
        public List<GridDataList> Data;

        public int NumRow = 1;

        public string GridViewName = "";

        /// <summary>
        /// Index into Data of the page shown in the grid. LoadFunc sets it to -1 while loading, and
        /// UpdateData turns -1 into 0.
        /// </summary>
        public int CurrentPageNum;

        /// <summary>
        /// When true, the grid shows raw text and edits are stored back. When false, links are
        /// resolved for viewing and SetDataFromGridView ignores the grid.
        /// </summary>
        public bool IsLinkMode = true;

        /// <summary>
        /// Shared by Save and SavePage and by Load and LoadPage. SavePage and LoadPage only work
        /// while the outer method has the stream open.
        /// </summary>
        StreamWriter SW;
        StreamReader SR;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="pagelistbox"></param>
        /// <param name="pagenemetextbox"></param>
        public DataGridView_Original(ListBox pagelistbox, TextBox pagenemetextbox)
        {
            this.PageListBox = pagelistbox;
            this.PageNameTextBox = pagenemetextbox;

            this.Data = new List<GridDataList>();
            // A page must exist before InitDataPage(0) and UpdateData, because both index Data[0].
            Data.Add(new GridDataList("NoName", 2));

            this.GridView = new DataGridView();
            this.GridView.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.GridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            //シートにパラメータを打ち込んだ際のチェック
            this.GridView.CellValidated += new DataGridViewCellEventHandler(this.F_GridView_CellValidated);

            // Replaces the placeholder array with the default page of 2 columns by 4 rows.
            this.InitDataPage(0);

            // false, because the new grid is still empty and must be filled from the page instead
            // of read into it.
            UpdateData(false);
        }

        /// <summary>
        /// 表示モードを切り替える
        /// </summary>
        /// <returns></returns>
        public bool ChangeDisplayMode()
        {
            // Entering display mode saves the raw grid first, because SetDataFromGridView does
            // nothing once IsLinkMode is false. Leaving display mode redraws from the stored array
            // without reading the grid.
            if (this.IsLinkMode)
            {
                Data[CurrentPageNum].SetDataFromGridView(this);
                this.IsLinkMode = false;
                Data[CurrentPageNum].SetDataToGridView(this);
            }
            else
            {
                this.IsLinkMode = true;
                Data[CurrentPageNum].SetDataToGridView(this);
            }
            // Returns the new mode: true for raw editing, false for resolved display.
            return this.IsLinkMode;
        }

        /// <summary>
        /// Ignores sender and e and rescans the whole grid, which is why other methods call it with
        /// null arguments after resizing the grid.
        /// </summary>
        private void F_GridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            for (int i = 0; i < GridView.RowCount; i++)
            {
                for (int j = 0; j < GridView.ColumnCount; j++)
                {

                    // Column 0 is rewritten on every pass with the three header labels and then
                    // the row index as text, so row 7 shows "7". Each continue moves on to the
                    // next column of the same row.
                    if (j == 0)
                        switch (i)
                        {
                            case 0:
                                GridView[j, 0].Value = "タイトル";
                                continue;
                            case 1:
                                GridView[j, 1].Value = "リンクページ";
                                continue;
                            case 2:
                                GridView[j, 2].Value = "リンク列";
                                continue;
                            default:
                                GridView[j, i].Value = i.ToString();
                                continue;
                        }
                    
                    //リンクページとリンク列に数値化出来ない文字が入っていないかどうかチェック
                    if (i == 1 || i == 2) {

                        int d;
                        // Any value that is not an integer, including an empty or null cell,
                        // becomes "-1" (no link). This keeps the int.Parse calls on rows 1 and 2
                        // elsewhere working on numbers.
                        if (int.TryParse((string)GridView[j, i].Value, out d) == false)
                        {
                            GridView[j, i].Value = "-1";
                        }
                        
                    }
                 
                }
            }
        }



        /// <summary>
        /// データ初期化
        /// </summary>
        public void InitDataPage(int pagenum)
        {
            this.Data[pagenum].Data.Initialize();
            // Despite the inline labels, the layout is [column, row]: 2 columns (labels and one
            // data column) by 4 rows (title, link page, link column and the first data row).
            this.Data[pagenum].Data = new string[/*行*/2, /*列*/4];


            this.Data[pagenum].Data[0, 0] = "タイトル";
            this.Data[pagenum].Data[0, 1] = "リンクページ";
            this.Data[pagenum].Data[0, 2] = "リンク列";
            // Row 3's label is its own index, matching what CellValidated writes.
            this.Data[pagenum].Data[0, 3] = "3";

            this.Data[pagenum].Data[1, 0] = "";
            // -1 in the link page and link column rows marks a column that links nowhere.
            this.Data[pagenum].Data[1, 1] = "-1";
            this.Data[pagenum].Data[1, 2] = "-1";
            this.Data[pagenum].Data[1, 3] = "";
        }

        public string GetLinkData(int pagenum,int rownum, int columnnum)
        {
            // The second argument indexes the first (column) dimension and the third indexes the
            // row.
            return this.Data[pagenum].Data[rownum, columnnum];
        }

        /// <summary>
        /// 基本的な更新を行う
        /// </summary>
        /// <param name="datareload"></param>
        public void UpdateData(bool datareload)
        {
            // -1 comes from LoadFunc, and 0 keeps the index valid for the calls below.
            if (this.CurrentPageNum == -1)
            {
                this.CurrentPageNum = 0;
            }

            //自動更新
            if (datareload)
            {
                // Pulls the grid into the page first so edits since the last redraw are kept. It
                // has no effect in display mode.
                this.Data[CurrentPageNum].SetDataFromGridView(this);

            }

            //手動更新
 
                this.Data[CurrentPageNum].SetDataToGridView(this);
                // The list box is rebuilt from the stored names on every call, so names set by
                // ChangeName or AddNewPage appear here.
                this.PageListBox.Items.Clear();
                for (int i = 0; i < this.Data.Count; i++)
                {
                    this.PageListBox.Items.Add(this.Data[i].DataListName);
                }
                // Requires CurrentPageNum to be a valid index into Data.
                this.PageListBox.SelectedIndex = this.CurrentPageNum;
                this.PageNameTextBox.Text = (string)PageListBox.Items[this.CurrentPageNum];
                    

        }

        public string GetPageName(int pagenum)
        {
            return this.Data[pagenum].DataListName;
        }

        public void InsertEmptyRow()
        {
            //挿入する行
            int rownum = this.GridView.CurrentCell.RowIndex;

            //データの一時保存
            string[,] strs = new string[this.GridView.ColumnCount, this.GridView.RowCount];
            // x walks the snapshot rows and does not advance at the inserted row, which shifts
            // every later row down by one.
            int x = 0;

            for (int i = 0; i < this.GridView.RowCount; i++)
            {
                for (int j = 0; j < this.GridView.ColumnCount; j++)
                {
                    strs[j, i] = (string)this.GridView[j, i].Value;
                }
            }

            // The grid grows before refilling, so the loop below runs to the new row count.
            this.GridView.RowCount++;

            //挿入する行以外にデータを代入
            for (int i = 0; i < this.GridView.RowCount; i++)
            {
                // Example: with rows 0 to 4 and an insert at 3, new rows 0 to 2 are old rows 0 to
                // 2, row 3 is blank, and rows 4 and 5 are old rows 3 and 4.
                if (i != rownum)
                {
                    for (int j = 0; j < this.GridView.ColumnCount; j++)
                    {
                        this.GridView[j, i].Value = strs[j, x];       
                    }

                    x++;
                }
                else
                {
                    for (int j = 0; j < this.GridView.ColumnCount; j++)
                    {
                        // The blank row's column 0 is labelled afterwards by CellValidated.
                        this.GridView[j, i].Value = "";
                    }
                }
            }

            //初期化等の都合上再度チェックをかける
            this.F_GridView_CellValidated(null, null);

            // On every page that links here, references to row rownum or later are increased by
            // one in the stored arrays.
            RepairInsertRowLink(this.CurrentPageNum, rownum);
        }


        /// <summary>
        /// 引数のデータの行を修正する。
        /// </summary>
        /// <param name="pagenum"></param>
        /// <param name="gyounum"></param>
        public void RepairInsertRowLink(int pagenum, int gyounum)
        {
            //修正用
            int pagecount = this.Data.Count;
            for (int k = 0; k < pagecount; k++)
            {
                // GetLength(0) counts columns in the [column, row] layout. Column 0 holds labels
                // and is skipped below.
                int rowcount = Data[k].Data.GetLength(0);

                for (int i = 0; i < rowcount; i++)
                {
                    
                    
                    if (i != 0) {
                        // Only columns whose link page is the page that changed are adjusted.
                        // int.Parse expects row 1 to hold an integer.
                        if (int.Parse(Data[k].Data[i, 1]) == pagenum)
                        {
                            int columcount = Data[k].Data.GetLength(1);

                            // Rows from 3 hold row references. Only integer cells are changed, and
                            // text is left as it is.
                            for (int j = 3; j < columcount; j++)
                            {
                                int num;
                                if (int.TryParse(Data[k].Data[i, j], out num))
                                {
                                    // Example: a reference to row 5 with an insert at row 4
                                    // becomes 6, while a reference to row 3 stays 3.
                                    if (num >= gyounum) //挿入によってずらす
                                    {
                                        Data[k].Data[i, j] = (num + 1).ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        public void InsertEmptyColumn()
        {
            //挿入する列
            int colnum = this.GridView.CurrentCell.ColumnIndex;

            //データの一時保存
            string[,] strs = new string[this.GridView.ColumnCount, this.GridView.RowCount];

            for (int i = 0; i < this.GridView.RowCount; i++)
            {
                for (int j = 0; j < this.GridView.ColumnCount; j++)
                {
                    strs[j, i] = (string)this.GridView[j, i].Value;
                }
            }

            this.GridView.ColumnCount++;

            //挿入する列以外にデータを代入
            for (int i = 0; i < this.GridView.RowCount; i++)
            {
                // x restarts on each row because columns shift only within a row.
                int x = 0;

                for (int j = 0; j < this.GridView.ColumnCount; j++)
                {
                    // Example: with columns 0 to 3 and an insert at 2, new columns 0 and 1 are
                    // unchanged, column 2 is blank, and columns 3 and 4 are old columns 2 and 3.
                    if (j != colnum)
                    {
                        this.GridView[j, i].Value = strs[x, i];
                        x++;
                    }
                    else
                    {
                        this.GridView[j, i].Value = "";
                    }
                }
            }

            //初期化等の都合上再度チェックをかける
            this.F_GridView_CellValidated(null, null);

            // Link column numbers that point into the current page at or after colnum are
            // increased.
            RepairInsertColumnLink(this.CurrentPageNum, colnum);
        }

        /// <summary>
        /// 列の挿入でずれるリンク列を修正する。
        /// </summary>
        /// <param name="pagenum"></param>
        /// <param name="retunum"></param>
        public void RepairInsertColumnLink(int pagenum, int retunum)
        {
            for (int k = 0; k < this.Data.Count; k++)
            {
                // Starts at column 1, skipping the label column.
                for (int i = 1; i < Data[k].Data.GetLength(0); i++)
                {
                    // Example: a column linking to column 2 of this page, with a column inserted
                    // at 1, now links to column 3. Links to columns before the insert point keep
                    // their number.
                    if (int.Parse(Data[k].Data[i, 1]) == pagenum && int.Parse(Data[k].Data[i, 2]) >= retunum) //挿入によってずらす
                    {
                        Data[k].Data[i, 2] = (int.Parse(Data[k].Data[i, 2]) + 1).ToString();
                    }
                }
            }
        }

        public void DeleteRow(int rownum)
        {

        }
        /// <summary>
        /// UpOrDown
        /// </summary>
        public void RowMove(bool isup)
        {
            // Stores grid edits first, because the swap works on the page array and the grid is
            // redrawn from it.
            UpdateData(true);

            int pagenum = this.CurrentPageNum;
            int yokonum = GridView.CurrentCell.ColumnIndex;
            int tatenum = GridView.CurrentCell.RowIndex;

            int tate1 = 0;
            int tate2 = 0;



            // Rows 0 to 2 are headers and never move, and row 3 cannot move up into them.
            if (tatenum < 3) return;
            if (tatenum == 3) if (isup) return;
            // The last grid row neither moves nor is swapped into.
            if (tatenum == GridView.RowCount - 1 || (tatenum == GridView.RowCount - 2 && !isup)) return;
      

            // temp holds one row so the two rows can be swapped cell by cell.
            string[] temp = new string[GridView.ColumnCount];

            for(int i = 0; i < GridView.ColumnCount ; i ++)
            {
                temp[i] = Data[pagenum].Data[i, tatenum];
            }


            tate1 = tatenum;

            if (isup)
            {
                tate2 = tatenum - 1;
            }
            else
            {
                tate2 = tatenum + 1;
            }
            
            
            for (int j = 0; j < GridView.ColumnCount; j++)
            {
                Data[pagenum].Data[j, tate1] = Data[pagenum].Data[j, tate2];
                Data[pagenum].Data[j, tate2] = temp[j];
            }

            // The old cell is deselected before the redraw, and the same column in the row the
            // data moved to is selected afterwards.
            this.GridView[yokonum, tatenum].Selected = false;
            tatenum = tate2;
            // Example: moving row 5 up swaps it with row 4, and on every page linking here each
            // reference to 5 becomes 4 and each reference to 4 becomes 5.
            RepairRowMoveLink(pagenum, yokonum, tate1, tate2);
            UpdateData(false);

            //再描画
            this.GridView[yokonum, tatenum].Selected = true;
            this.GridView.CurrentCell = this.GridView[yokonum, tatenum];

        }


        /// <summary>
        /// RightOrLeft
        /// </summary>
        public void ColumnMove(bool isright)
        {
            // Stores grid edits first for the same reason as in RowMove.
            UpdateData(true);

            int pagenum = this.CurrentPageNum;
            int yokonum = GridView.CurrentCell.ColumnIndex;
            int tatenum = GridView.CurrentCell.RowIndex;

            int yoko1 = 0;
            int yoko2 = 0;

            // Column 0 holds labels and stays in place. Column 1 cannot move left into it, and the
            // last column cannot move right.
            if (yokonum == 0) return;
            if (yokonum == 1) if (!isright) return;
            if (yokonum == GridView.ColumnCount - 1) if (isright) return;



            string[] temp = new string[GridView.RowCount];

            for (int i = 0; i < GridView.RowCount; i++)
            {
                temp[i] = Data[pagenum].Data[yokonum, i];
            }
            
            yoko1 = yokonum;

            if (isright)
            {
                yoko2 = yokonum + 1;
            }
            else
            {
                yoko2 = yokonum - 1;
            }

            for (int j = 0; j < GridView.RowCount; j++)
            {
                Data[pagenum].Data[yoko1, j] = Data[pagenum].Data[yoko2, j];
                Data[pagenum].Data[yoko2, j] = temp[j];
            }

            
            this.GridView[yokonum, tatenum].Selected = false;
            yokonum = yoko2;
            // Row 2 of every column that links to one of the two swapped columns is changed to
            // follow its data.
            RepairColumnMoveLink(pagenum, yokonum, yoko1, yoko2);
            UpdateData(false);

            //再描画
            this.GridView[yokonum, tatenum].Selected = true;
            this.GridView.CurrentCell = this.GridView[yokonum, tatenum];
        }
        /// <summary>
        ///  列の移動で無効になるものを修正する
        /// </summary>
        /// <param name="pagenum"></param>
        /// <param name="yokonum"></param>
        public void RepairRowMoveLink(int pagenum, int yokonum,int tate1, int tate2)
        {
            for (int i = 0; i < this.Data.Count; i++)
            {
                for (int j = 0; j < this.Data[i].Data.GetLength(0); j++)
                {
                    if (j != 0) {
                        // Only columns whose link page is pagenum are touched, and rows from 3
                        // hold the row references.
                        if (int.Parse(this.Data[i].Data[j, 1]) == pagenum)
                        {
                            for (int k = 3; k < this.Data[i].Data.GetLength(1); k++)
                            {
                                int n;

                                if (int.TryParse(this.Data[i].Data[j, k], out n))
                                {
                                    // Swaps the two numbers so references follow the moved rows.
                                    // Other numbers stay unchanged.
                                    if (n == tate1)
                                    {
                                        this.Data[i].Data[j, k] = tate2.ToString();
                                    }
                                    else if (n == tate2)
                                    {
                                        this.Data[i].Data[j, k] = tate1.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void RepairColumnMoveLink(int pagenum, int yokonum, int yoko1, int yoko2)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                for (int j = 0; j < Data[i].Data.GetLength(0); j++)
                {
                    if (j != 0)
                    {
                        if (int.Parse(Data[i].Data[j, 1]) == pagenum)
                        {
                            // Swaps the link column number between yoko1 and yoko2, leaving other
                            // numbers alone.
                            if (int.Parse(Data[i].Data[j, 2]) == yoko1)
                            {
                                Data[i].Data[j, 2] = yoko2.ToString();
                            }

                            else if (int.Parse(Data[i].Data[j, 2]) == yoko2)
                            {
                                Data[i].Data[j, 2] = yoko1.ToString();
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// ChooseSlectMarkRow
        /// 現在の行をそのページでのメインとして設定する
        /// </summary>
        public void SetMainum()
        {
            // addrow is -1 when the current cell was on the last grid row and AddRow ran. The row
            // written is then one above CurrentCell.RowIndex as read after AddRow.
            int addrow = 0;

            //追加行・・・見れば納得いく。
            if (this.GridView.RowCount - 1 == this.GridView.CurrentCell.RowIndex)
            {
                addrow = -1;
                AddRow();
            }
            UpdateData(true);
            for (int i = 1; i < this.GridView.ColumnCount; i++)
            {
                // Each data column from 1 on gets "-1" in that row. Where the column links to
                // another page, display mode shows such a cell as the invalid-value marker,
                // because the row number is negative.
                this.Data[this.CurrentPageNum].Data[i, this.GridView.CurrentCell.RowIndex + addrow] = (-1).ToString();
            }
            
            UpdateData(false);
        }

        public void AddColumn()
        {
            this.GridView.ColumnCount++;

            // The new column's empty cells fail TryParse, so CellValidated gives it "-1" in rows 1
            // and 2 and it starts with no link.
            this.F_GridView_CellValidated(null, null);

            UpdateData(true);
      
            
        }

        public void AddRow()
        {
            this.GridView.RowCount++;

            // The new row gets its index label in column 0.
            this.F_GridView_CellValidated(null, null);

            UpdateData(true);
        }

        public void AddNewPage(string name)
        {
            this.Data.Add(new GridDataList(name,2));

            // The new page is not shown. CurrentPageNum stays the same, and the page's name
            // reaches the list box through UpdateData.
            this.InitDataPage(this.Data.Count - 1);

            UpdateData(true);
        }

        public int GetNumPage()
        {
            return this.Data.Count;
        }

        public void ChangePage(int pagenum)
        {
            // The outgoing page is read from the grid before the index changes, so its edits are
            // kept. The list box selection is not updated here.
            this.Data[CurrentPageNum].SetDataFromGridView(this);
            CurrentPageNum = pagenum;
            this.Data[CurrentPageNum].SetDataToGridView(this);
        }

        public void ChangeName(int pagenum, string name)
        {
            // Only the stored name changes. The list box shows it after the next UpdateData.
            Data[pagenum].DataListName = name;
        }

        //+-------------------------
        //+   書き込み
        //+-------------------------
        public void Save(string filepath)
        {
            // Flushes grid edits into the current page before writing.
            UpdateData(true);


            // Overwrites any existing file, using Shift_JIS.
            SW = new StreamWriter(filepath, false, Encoding.GetEncoding("shift_jis"));

            // File layout: the page count, then for each page its name, row count, column count
            // and one line per cell, row by row.
            SW.WriteLine(this.Data.Count);

            for (int i = 0; i < Data.Count; i++)
            {
                SavePage(i);
            }

            SW.Close();
            SW.Dispose();
        }

        public void SavePage(int pagenum)
        {
            SW.WriteLine(Data[pagenum].DataListName);
            // The row count (GetLength(1)) is written before the column count, and LoadPage reads
            // them back in that order.
            SW.WriteLine(Data[pagenum].Data.GetLength(1));
            SW.WriteLine(Data[pagenum].Data.GetLength(0));

            for (int j = 0; j < Data[pagenum].Data.GetLength(1); ++j)
            {
                for (int i = 0; i < Data[pagenum].Data.GetLength(0); ++i)
                {
                    string cell = Data[pagenum].Data[i, j];

                    // Line breaks inside a cell become '^' and '@' so each cell stays on one line,
                    // and LoadPage maps them back. Example: "a\r\nb" is written as "a^@b".
                    if (cell != null)
                    {
                        //改行文字の置き換え
                        char[] charArray = cell.ToCharArray();

                        for (int k = 0; k < charArray.Length; k++)
                        {
                            if (charArray[k] == '\r')
                            {
                                charArray[k] = '^';
                            }

                            if (charArray[k] == '\n')
                            {
                                charArray[k] = '@';
                            }

                        }

                        string str = new string(charArray);

                        SW.WriteLine(str);
                    }
                    else
                    {
                        // A null cell is written as an empty line and read back as "".
                        SW.WriteLine(Data[pagenum].Data[i, j]);
                    }

                }
            }
        }

        //+-------------------------
        //+  読み込み
        //+-------------------------
        public void Load(string filepath)
        {
            // The old pages are kept so that a failed read leaves the editor as it was.
            List<GridDataList> olddata = this.Data;
            this.Data = new List<GridDataList>();

            try
            {
                SR = new StreamReader(filepath, Encoding.GetEncoding("shift_jis"));

                // A missing or non-numeric count makes int.Parse throw, which is handled by the
                // catch below.
                int pagecount = int.Parse(SR.ReadLine());

                for (int k = 0; k < pagecount; k++)
                {
                    LoadPage(k);
                }
            }
            catch
            {
                //読めなかったときは今のページを残す
                this.Data = olddata;
                // LoadFunc set CurrentPageNum to -1, so it is restored from the list box, which
                // still lists the old pages. The exception then goes on to the caller.
                this.CurrentPageNum = this.PageListBox.SelectedIndex;
                throw;
            }

            SR.Close();
            SR.Dispose();
            
            // A successful load always opens on page 0.
            this.CurrentPageNum = 0;
            this.Data[CurrentPageNum].SetDataToGridView(this);

            // Reads the just-drawn grid back into page 0 and rebuilds the list box with the new
            // page names.
            UpdateData(true);

        }

        public void LoadPage(int pagenum)
        {
            string name = SR.ReadLine();

            this.Data.Add(new GridDataList(name,2));

            // Despite the variable names, the first number is the row count SavePage wrote and the
            // second is the column count. The array is built [columns, rows] as rowcount by
            // columcount.
            int columcount = int.Parse(SR.ReadLine());
            int rowcount = int.Parse(SR.ReadLine());

            Data[pagenum].Data = new string[rowcount,columcount];

            // The outer loop runs over saved rows and the inner loop over columns, mirroring
            // SavePage's write order, so the cell at row i, column j lands in Data[j, i].
            for (int i = 0; i < columcount; ++i)
            {
                for (int j = 0; j < rowcount; ++j)
                {
                    string str = SR.ReadLine();


                    // At end of file ReadLine returns null, which throws in ToCharArray and ends
                    // Load through its catch.
                    if (str != "")
                    {
                        //改行文字の置き換え
                        char[] charArray = str.ToCharArray();
                        
                        for (int k = 0; k < charArray.Length; k++)
                        {
                            if (charArray[k] == '^')
                            {
                                charArray[k] = '\r';
                            }

                            if (charArray[k] == '@')
                            {
                                charArray[k] = '\n';
                            }

                        }
                        

                        str = new string(charArray);

                        
                        Data[pagenum].Data[j, i] = str;
                    }
                    else
                    {
                        Data[pagenum].Data[j, i] = "";
                    }
                }
            }
        }


        #region "GUI"
        //+---------------------
        //+   GUI
        //+---------------------
        public void SaveFunc()
        {
            SaveFileDialog o = new SaveFileDialog();

            o.Title = "名前をつけて保存";
            o.Filter = "CDD ファイル|*.cdd|すべてのファイル|*.*";

            // Nothing is written when the dialog is cancelled.
            if (o.ShowDialog() == DialogResult.OK)
            {
                Save(o.FileName);
            }
        }

        public void LoadFunc()
        {
            OpenFileDialog o = new OpenFileDialog();
            
            o.Title = "開くcddファイルを選択";
            o.Filter = "CDD ファイル|*.cdd|すべてのファイル|*.*";

            if (o.ShowDialog() == DialogResult.OK)
            {
                // -1 marks the page index as unset while Load runs. Load sets it to 0 on success
                // or restores it from the list box on failure.
                this.CurrentPageNum = -1;
                Load(o.FileName);
            }
        }
        #endregion
    }
}
