/*
 * A Form subclass with helpers that each create one WinForms control, place it by left, top, width
 * and height, optionally hook an event handler, and add it to this form's Controls. Most controls
 * come back through out parameters so the caller can read their values later. The two grid helpers
 * at the end add columns to a grid made by AddGridView.
 */
using System;
using System.Windows.Forms;

namespace Jalvirix
{
    public class JalvirixDialog : System.Windows.Forms.Form
    {
        public JalvirixDialog()
        {

        }
        public void AddButton(out Button button, int left, int top, int width, int height, EventHandler handler, string text)
        {
            button = new Button();
            button.Width = width;
            button.Height = height;
            button.Left = left;
            button.Top = top;
            button.Text = text;
            // handler must not be null: wrapping it through handler.Invoke dereferences it right
            // here.
            button.Click += new System.EventHandler(handler.Invoke);
            this.Controls.Add(button);
        }

        /// <summary>
        /// テキストボックス追加関数
        /// </summary>
        /// <param name="textbox">追加する場所</param>
        /// <param name="left">指定場所左から</param>
        /// <param name="top">指定場所上から</param>
        /// <param name="width">横幅</param>
        /// <param name="height">縦幅</param>
        /// <param name="ismultiline">複数行表示</param>
        public void AddTextBox(out TextBox textbox,int left, int top,  int width, int height,bool ismultiline)
        {
            textbox = new TextBox();
            textbox.Width = width;
            textbox.Height = height;
            textbox.Left = left;
            textbox.Top = top;
            textbox.Multiline = ismultiline;
            this.Controls.Add(textbox);
        }

        /// <summary>
        /// ラベル追加関数
        /// </summary>
        /// <param name="text">ラベルの文字列</param>
        /// <param name="left">指定場所左から</param>
        /// <param name="top">指定場所上から</param>
        /// <param name="width">横幅</param>
        /// <param name="height">縦幅</param>
        public void AddLabel(string text, int left, int top, int width, int height)
        {
            // The caller never gets this label back; use the other overload when the text must
            // change later.
            Label label = new Label();
            label.Text = text;
            label.Left = left;
            label.Top = top;
            label.Width = width;
            label.Height = height;;
            this.Controls.Add(label);
        }
        /// <summary>
        /// Takes an existing Label, so the caller can set and update its text; only position and
        /// size are set here.
        /// </summary>
        public void AddLabel(Label label, int left, int top, int width, int height)
        {
            label.Left = left;
            label.Top = top;
            label.Width = width;
            label.Height = height;
            this.Controls.Add(label);
        }
        public void AddComboBox(out ComboBox combobox,int left,int top,int width,int height,string[] items,EventHandler changehandler)
        {
            combobox = new ComboBox();
            combobox.Left = left;
            combobox.Top = top;
            combobox.Width = width;
            combobox.Height = height;
            // Items are added in array order, so item indexes match the items array; nothing is
            // selected at first.
            for(int i = 0; i < items.Length; i++)
            {
                combobox.Items.Add(items[i]);
            }
            if (changehandler != null)
            {
                combobox.SelectedIndexChanged += new System.EventHandler(changehandler.Invoke);
            }
            this.Controls.Add(combobox);
        }
        public void AddTreeView(out TreeView treeview, int left, int top, int width, int height,EventHandler clickhandler)
        {
            treeview = new TreeView();
            treeview.Left = left;
            treeview.Top = top;
            treeview.Width = width;
            treeview.Height = height;
            // Check boxes show on every node. The tree is filled with fixed nodes: two at the top
            // level and one child under the first, whose text is then replaced.
            treeview.CheckBoxes = true;
            this.Controls.Add(treeview);
            treeview.Nodes.Add("いいね");
            treeview.Nodes.Add("yokunaine");
            treeview.Nodes[0].Nodes.Add("だめでした");
            treeview.Nodes[0].Nodes[0].Text = "駄目ではありませんでした";
        }
        public void AddListBox(out ListBox listbox,int left,int top,int width,int height,EventHandler clickhandler)
        {
            listbox = new ListBox();
            listbox.Left = left;
            listbox.Top = top;
            listbox.Width = width;
            listbox.Height = height;
            if (clickhandler != null)
            {
                // Hooked to Click rather than SelectedIndexChanged, so the handler runs on every
                // click in the list.
                listbox.Click += new System.EventHandler(clickhandler.Invoke);
            }
            this.Controls.Add(listbox);
        }

        public void AddTrackBar(out  TrackBar bar, int left, int top, int width, int height, int min, int max, EventHandler valuechange)
        {
            bar = new TrackBar();
            bar.Location = new System.Drawing.Point(left, top);
            bar.Size = new System.Drawing.Size(width, height);
            bar.Minimum = min;
            bar.Maximum = max;
            // valuechange must not be null, for the same reason as the handler in AddButton.
            bar.ValueChanged += new System.EventHandler(valuechange.Invoke);
            this.Controls.Add(bar);
        }
        public void AddCheckBox(out CheckBox box, int left, int top,EventHandler checkchange)
        {
            box = new CheckBox();
            // Fixed width of 14 pixels, and no text is set.
            box.Width = 14;
            box.Location = new System.Drawing.Point(left, top);
            if (checkchange != null)
            {
                box.CheckedChanged += new System.EventHandler(checkchange.Invoke);
            }
            this.Controls.Add(box);
        }

        public void AddGridView(out DataGridView gridview, int left, int top, int width, int height, int numcolumn, string[] headertext)
        {
            gridview = new DataGridView();
            // With AutoGenerateColumns off, data binding will not add columns beyond the ones
            // created here.
            gridview.AutoGenerateColumns = false;
            gridview.Width = width;
            gridview.Height = height;
            gridview.Top = top;
            gridview.Left = left;
            this.Controls.Add(gridview);
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(gridview);
            // Setting ColumnCount creates numcolumn text columns. headertext needs at least that
            // many entries, or the header loop throws.
            gridview.ColumnCount = numcolumn;
            // Inserts one empty row at index 0 before the headers are set.
            gridview.Rows.Insert(0);
            for (int i = 0; i < gridview.ColumnCount; i++)
            {
                gridview.Columns[i].HeaderText = headertext[i];
            }
        }

        public void AddComboBoxToDataGridView(ref DataGridView grid,  string[] items, string headertext)
        {
            DataGridViewComboBoxColumn combobox = new DataGridViewComboBoxColumn();
            for (int i = 0; i < items.Length; i++)
            {
                combobox.Items.Add(items[i]);
            }
            grid.Columns.Add(combobox);
            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
            // Fills the new column in every row except the last, which is the grid's new-row entry
            // when users may add rows. items must not be empty if any rows are filled.
            for (int i = 0; i < grid.RowCount - 1; i++)
            {
                grid[grid.ColumnCount - 1, i].Value = items[0];
            }
        }

        public void AddTextBoxToDataGridView(ref DataGridView grid,  string headertext)
        {
            // The new column is always last, which is why ColumnCount - 1 finds it.
            grid.Columns.Add(new DataGridViewTextBoxColumn());
            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
        }

    }
}
