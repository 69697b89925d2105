/*
 * A WinForms base window with helpers that each create one control, set its bounds and basic
 * options, add it to the form's Controls and return its index there. The caller gets the control
 * itself through the out parameter. The grid helpers create a set number of plain titled columns.
 * Separate helpers then append combo-box or text-box columns at the end. AddGridView_Original
 * applies the same layout to the DataGridView held by a DataGridView_Original.
 */
using System;
using System.Windows.Forms;

namespace CEdit
{
    public class CEditWindow : Form
    {
		public MainMenu MMenu;

		public CEditWindow(bool ismenu) { }

		public void AddMenuItems(int setposi,MenuItem item) { }

		#region OLD
		/// <summary>
		/// headertext must hold at least numcolumn entries, or the header loop throws
		/// IndexOutOfRangeException. AutoGenerateColumns is off, so binding a data source adds no
		/// columns.
		/// </summary>
		public int AddGridView(out DataGridView gridview, int left, int top, int width, int height, int numcolumn, string[] headertext)
        {
            gridview = new DataGridView();
            gridview.AutoGenerateColumns = false;
            gridview.Width = width;
            gridview.Height = height;
            gridview.Top = top;
            gridview.Left = left;
            gridview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            gridview.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.Controls.Add(gridview);

            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(gridview);

            gridview.ColumnCount = numcolumn;
            for (int i = 0; i < gridview.ColumnCount; i++)
            {
                gridview.Columns[i].HeaderText = headertext[i];
            }

            // This is the grid's index in Controls, and it stays right only while no control is
            // inserted or removed before it. For example, on a form that already holds two
            // controls this returns 2.
            return Controls.Count - 1;
        }

        /// <summary>
        /// Appends a combo-box column offering items, then fills every existing row except the last
        /// with items[0]. items must be non-empty whenever the grid has two or more rows.
        /// </summary>
        public void AddComboBoxToDataGridView(ref DataGridView grid, string[] items,string headertext)
        {
            DataGridViewComboBoxColumn columnCombo = new DataGridViewComboBoxColumn();
            for (int i = 0; i < items.Length; ++i)
            {
                columnCombo.Items.Add(items[i]);
            }
            grid.Columns.Add(columnCombo);

            // The column just added is the last one, so ColumnCount - 1 addresses it.
            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
            for (int i = 0; i < grid.RowCount - 1; ++i)
            {
                grid[grid.ColumnCount - 1,i].Value = items[0];
            }
        }

        /// <summary>
        /// Same layout as AddGridView, applied to the grid exposed by GridView. The page-name list
        /// box and text box are handed to DataGridView_Original when it is constructed.
        /// </summary>
        public int AddGridView_Original(out DataGridView_Original gridview, int left, int top, int width, int height,
            int numcolumn, string[] headertext,ListBox pagenamelistbox,TextBox pagenametextbox)
        {
            gridview = new DataGridView_Original(pagenamelistbox,pagenametextbox);
            gridview.GridView.AutoGenerateColumns = false;
            gridview.GridView.Width = width;
            gridview.GridView.Height = height;
            gridview.GridView.Top = top;
            gridview.GridView.Left = left;
            gridview.GridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            gridview.GridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.Controls.Add(gridview.GridView);

            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(gridview.GridView);

            gridview.GridView.ColumnCount = numcolumn;
            for (int i = 0; i < gridview.GridView.ColumnCount; i++)
            {
                gridview.GridView.Columns[i].HeaderText = headertext[i];
            }

            return Controls.Count - 1;
        }

        /// <summary>
        /// Appends an empty text column as the last column and sets its header.
        /// </summary>
        public void AddTextBoxToDataGridView(ref DataGridView grid, string headertext)
        {
            DataGridViewTextBoxColumn columnText = new DataGridViewTextBoxColumn();
            grid.Columns.Add(columnText);

            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
        }

        public int AddListBox(out ListBox listbox, int left, int top, int width, int height ,EventHandler clickhandler)
        {
            listbox = new ListBox();
            listbox.Left = left;
            listbox.Top = top;
            listbox.Width = width;
            listbox.Height = height;
            if (clickhandler != null)
            {
                // The same handler runs for both key presses and clicks. Wrapping it in a
                // KeyEventHandler compiles because KeyEventArgs derives from EventArgs.
                listbox.KeyDown += new KeyEventHandler(clickhandler);
                listbox.Click += clickhandler;
            }
            Controls.Add(listbox);

            return Controls.Count - 1;
        }

        public int AddComboBox(out ComboBox combobox, int left, int top, int width, int height)
        {
            combobox = new ComboBox();
            combobox.Left = left;
            combobox.Top = top;
            combobox.Width = width;
            combobox.Height = height;
            // DropDownList lets the user pick only listed items; free text cannot be typed.
            combobox.DropDownStyle = ComboBoxStyle.DropDownList;

            this.Controls.Add(combobox);
            return Controls.Count - 1;
        }

        public int AddButton(out Button button, int left, int top ,int width, int height, EventHandler handler,string text)
        {
            button = new Button();
            button.Width = width;
            button.Height = height;
            button.Left = left;
            button.Top = top;
            button.Text = text;
            button.Click += handler;
            Controls.Add(button);

            return Controls.Count - 1;
        }

        public int AddTextBox(out TextBox textbox ,int left, int top, int width, int height,bool ismultiline)
        {
            textbox = new TextBox();
            textbox.Width = width;
            textbox.Height = height;
            textbox.Left = left;
            textbox.Top = top;
            textbox.Multiline = ismultiline;
            Controls.Add(textbox);

            return Controls.Count - 1;
        }

        public int AddCheckBox(out CheckBox checkbox,int left, int top)
        {
            checkbox = new CheckBox();
            checkbox.Left = left;
            checkbox.Top = top;
            Controls.Add(checkbox);

            return Controls.Count - 1;
        }

        /// <summary>
        /// Overload for labels the caller does not need to keep; only the Controls index comes
        /// back.
        /// </summary>
        public int AddLabel(int left,int top, int width, int height, string text)
        {
            Label label = new Label();
            label.Width = width;
            label.Height = height;
            label.Left = left;
            label.Top = top;
            label.Text = text;
            Controls.Add(label);

            return Controls.Count - 1;
        }

        public int AddLabel(out Label label , int left, int top, int width, int height, string text)
        {
            label = new Label();
            label.Width = width;
            label.Height = height;
            label.Left = left;
            label.Top = top;
            label.Text = text;
            Controls.Add(label);

            return Controls.Count - 1;
        }
        #endregion
    }
}
