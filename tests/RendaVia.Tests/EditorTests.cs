/*
 * Drives the CEdit editors through their event handlers and through the running game. The data
 * editor is opened on copies of Param.cd3 to test its schema dialog, data check and row deletion.
 * AtMap plays a debug-mode game to the map so the on-map point and texture tools can be used;
 * other tests cover the capture and window-size switches, the error window for a broken file, and
 * a .cdd round trip in the grid editor. Edits go to temporary copies that each test deletes.
 * Modal, or a timer, closes or drives the modal windows that would otherwise block the test
 * thread, while Pick, Raise and OnPoint stand in for clicks and keys that need the game window to
 * be active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CEdit;
using Jalvirix;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>The debug-mode data editor (CEdit), its on-map tools and the .cdd grid editor.</summary>
    [Collection("game")]
    public class EditorTests
    {
        /// <summary>
        /// Folder of the test binaries, where the data/ tree and the capture and log files are
        /// looked up.
        /// </summary>
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>A copy of the game's Param.cd3 to edit.</summary>
        static string CopyOfParam()
        {
            // A fresh GUID in "N" form (32 hex digits) gives each test its own file, so no test
            // edits the shipped Param.cd3.
            string path = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid().ToString("N") + ".cd3");
            File.Copy(Path.Combine(Dir, "data/obj/Param.cd3"), path);
            return path;
        }

        /// <summary>The editor window on a file, as MD.Load_cd3 opens it in debug mode.</summary>
        static CEditDialog Open(string path)
        {
            // Both global indexes are set to -1 before the editor is built, so a selection left by
            // an earlier test does not carry over.
            CEditGLOBAL.MainDataIndex = -1;
            CEditGLOBAL.DataSetIndex = -1;
            return new CD3Data(true, path).EditDialog;
        }

        static void Pick(CEditDialog d, int md, int ds = 0)
        {
            // Setting SelectedIndex from code does not raise the list's Click event, so each click
            // handler is called directly; the main-data handler runs before the data-set index is
            // set.
            d.AllListBox.SelectedIndex = md;
            d.F_AllListClick(null, null);
            d.DataSetListBox.SelectedIndex = ds;
            d.F_DataSetListClick(null, null);
        }

        /// <summary>Closes every modal box (message box, error window) that opens while it watches, keeping its texts.</summary>
        internal sealed class Modal : IDisposable
        {
            public readonly List<string> Seen = new List<string>();
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread and keeps ticking while ShowDialog runs
            /// its own message loop, which lets it close a dialog that is blocking the caller.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 50 };

            public Modal()
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because closing a form removes it from
                    // Application.OpenForms while the collection is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        var texts = new List<string> { f.Text };
                        texts.AddRange(f.Controls.Cast<Control>().Select(c => c.Text));
                        // Walks from the dialog's own type up to, but not including, Form and
                        // reads the string fields declared at each level, so message text kept in
                        // fields, not only in controls, can be matched by the assertions.
                        for (var t = f.GetType(); t != typeof(Form); t = t.BaseType)
                            texts.AddRange(t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                                .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f)));
                        Seen.Add(string.Join("\n", texts));
                        f.Close();
                    }
                };
                timer.Start();
            }

            public void Dispose() { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>
        /// Calls a protected Control method such as OnKeyPress on the game window by reflection,
        /// feeding it input without the window having focus.
        /// </summary>
        static void Raise(string name, EventArgs e) =>
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GV.VARIABLE.Window, new object[] { e });

        /// <summary>Runs the game in debug mode to the scenario/faction choice (the map with its points), then hands frames to step.</summary>
        static void AtMap(Func<int, CEditDialog, bool> step)
        {
            // wait is the earliest frame for the next click; at is the frame on which the map was
            // reached, -1 until then.
            int wait = 0, at = -1;
            Game.Run(frame =>
            {
                var m = CL8MC.GetCurMMode();
                int s = CL8MC.GetCurSMode();
                // Once at is set, step receives frames counted from it, so its first call sees f =
                // 1; the run ends when step returns false or after 600 more frames.
                if (at >= 0) return step(frame - at, MD.AllData.EditDialog) && frame < at + 600;
                // Nothing is clicked in the first 100 frames, and after that at most once every 30
                // frames, giving each screen time to change; the whole run is capped at 6000
                // frames.
                if (frame < 100 || frame < wait) return frame < 6000;
                wait = frame + 30;
                // Clicks through the select screens in turn (init, load, difficulty) and then the
                // opening event, until GAMESTART with sub-mode 0 marks the map.
                if (m == MAINMODE.SELECT && s == (int)DSELECT.INIT) Game.Click(930, 44);
                else if (m == MAINMODE.SELECT && s == (int)DSELECT.LOAD) Game.Click(850, 44);
                else if (m == MAINMODE.SELECT && s == (int)DSELECT.NANIDO) Game.Click(930, 44);
                else if (m == MAINMODE.OP_ED_EVENT) Game.Click(500, 300);
                else if (m == MAINMODE.GAMESTART && s == 0) at = frame;
                return frame < 6000;
            }, DEBUG.DEBUGMODE.DEBUG);
            Assert.True(at >= 0, "the game did not reach the map");
        }

        /// <summary>
        /// Screen position of a POINT row: its stored x and y (columns 0 and 1) plus the map's
        /// current offset, moved 16 pixels right and down.
        /// </summary>
        static Point OnPoint(int row) => new Point(
            int.Parse(MD.AllData.GetStringData(1, row, 0)) + GV.GD.MoveData.X + 16,
            int.Parse(MD.AllData.GetStringData(1, row, 1)) + GV.GD.MoveData.Y + 16);

        // 1. 起動: デバッグモードではゲームの横にParam.cd3のエディタが開く
        [Fact]
        public void DebugModeOpensTheEditorOnParamCd3()
        {
            bool seen = false;
            Game.Run(frame =>
            {
                // The first five frames pass before the editor is checked; returning false ends
                // the run after that single check.
                if (frame < 5) return true;
                var d = MD.AllData.EditDialog;
                // Expects 11 main-data entries, the path of the shipped file, and one text box in
                // the form.
                seen = d != null && d.Visible && d.AllListBox.Items.Count == 11 && CEditGLOBAL.FilePath == "data/obj/Param.cd3"
                    && d.DataForm_TextBox.Count == 1;
                return false;
            }, DEBUG.DEBUGMODE.DEBUG);
            Assert.True(seen);
        }

        // 2. 値の編集・オプションの移動と複製・メインデータの削除 → 上書き保存 → 読み直し
        [Fact]
        public void EditedDataSavedByTheEditorLoadsAgain()
        {
            string path = CopyOfParam();
            var d = Open(path);
            // Main data 1, row 2: field 0 is set to 777 and stored.
            Pick(d, 1, 2);
            d.DataForm_TextBox[0].Text = "777";
            d.F_DataSetListUpdateButton(null, null);

            Pick(d, 2);
            d.DataForm_TextBox[19].Text = "騎士団@星";
            d.OptionListBox.SelectedIndex = 0;
            // Option 0 moves down to 1 and then up twice; the second move at the top leaves it at
            // 0. MF_CopyOption then appends a copy, the sixth name checked at the end.
            d.F_OpListDownButton(null, null);
            Assert.Equal(1, d.OptionListBox.SelectedIndex);
            d.F_OpListUpButton(null, null);
            d.F_OpListUpButton(null, null);
            d.MF_CopyOption(null, null);

            Pick(d, 0);
            // Removing main data 0 shifts the rest down by one: the old entry 1 is now "0 POINT",
            // so the 777 edit is checked at Main_Data2[0] and the 騎士団@星 edit at [1].
            d.F_AllListDeleteButton(null, null);
            Assert.Equal(10, d.AllListBox.Items.Count);
            Assert.Equal("0 POINT", d.AllListBox.Items[0]);
            d.F_FileSaveClick(null, null);
            CD3Data again;
            using (new Modal())
            {
                // 開き直す: 前のファイルで選んでいた行のフォームも作り直した空のフォームも書き込まない
                Pick(d, 1, 2);
                d.OpenFileFromFileClick(path);
                string first = d.DataForm_TextBox[0].Text;
                Pick(d, 0, 2);
                Assert.Equal(new[] { "158", "777" }, new[] { first, d.DataForm_TextBox[0].Text });
                d.Close();
                again = new CD3Data(false, path);
            }
            Assert.Equal(10, again.Main_Data2.Count);
            Assert.Equal("騎士団@星", again.Main_Data2[1].OpList[0].DataSet[0].Data[19]);
            Assert.Equal("777", again.Main_Data2[0].OpList[0].DataSet[2].Data[0]);
            Assert.Equal(new[] { "シナリオ1", "シナリオ2", "シナリオ3", "シナリオ4", "シナリオ5", "シナリオ1" },
                again.Main_Data2[1].OpList.Select(o => o.Name));
            // POINT の外部リンク: AREA(消した) → -1, SEIRYOKU(2) → 1
            Assert.Equal(-1, again.Main_Data2[0].Format[10].LinkNum);
            Assert.Equal(1, again.Main_Data2[0].Format[21].LinkNum);
            File.Delete(path);
        }

        // 2. 属性: 外部データリンクの欄を足して上へ動かすと全行に初期値が入り、保存後も残る
        [Fact]
        public void TheSchemaEditorAddsAndMovesAField()
        {
            string path = CopyOfParam();
            var d = Open(path);
            Pick(d, 0);
            // F_AllListPropertyButton shows AddControlWindow modally and returns only when it
            // closes, so the timer fills in the window from inside that modal loop and stops on
            // the first tick that finds it.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var w = Application.OpenForms.OfType<AddControlWindow>().FirstOrDefault();
                if (w == null) return;
                timer.Stop();
                // Adds an external-link field pointing at main data 1, captioned KYOTEN with
                // initial value 3, and moves it up above the existing BONUS field before pressing
                // OK.
                w.SelectTypeListBox.SelectedIndex = (int)CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT;
                w.F_SelectTypeListBox_Click(null, null);
                w.LinkComboBox.SelectedIndex = 1;
                w.CaptionTextBox.Text = "KYOTEN";
                w.InitParamTextBox.Text = "3";
                w.F_AddButton(null, null);
                w.F_UpButton(null, null);
                w.F_OKButton_Click(null, null);
            };
            timer.Start();
            d.F_AllListPropertyButton(null, null);
            timer.Dispose();
            Assert.Equal(2, d.DataForm_TextBox.Count);
            d.F_FileSaveClick(null, null);
            d.Close();

            var again = new CD3Data(false, path).Main_Data2[0];
            Assert.Equal(new[] { "KYOTEN", "BONUS" }, again.Format.Select(f => f.Name));
            Assert.Equal(CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT, again.Format[0].Format);
            Assert.Equal(1, again.Format[0].LinkNum);
            // Every existing row of option 0 gets the initial 3 in the new first column, while
            // BONUS keeps 0.
            Assert.All(again.OpList[0].DataSet, row => Assert.Equal(new[] { "3", "0" }, row.Data));
            File.Delete(path);
        }

        // 2. データチェック: 範囲外の内部リンクを名前つきで知らせる
        [Fact]
        public void TheDataCheckFindsABadLink()
        {
            string path = CopyOfParam();
            var d = Open(path);
            Pick(d, 1, 0);
            // Field 4 of POINT row 0 gets 99, a link past the last row, which the check should
            // report as LINK_3 with a total of 1.
            d.DataForm_TextBox[4].Text = "99";
            d.F_DataSetListUpdateButton(null, null);
            using (var modal = new Modal())
            {
                d.F_CheckNumberData(null, null);
                Assert.Contains(modal.Seen, t => t.Contains("POINT: " + MD_Name(d, 0) + ": LINK_3") && t.Contains("総数：1"));
            }
            d.Close();
            File.Delete(path);
        }

        /// <summary>
        /// Drops the first two characters of the list entry, giving the form the report text is
        /// matched against.
        /// </summary>
        static string MD_Name(CEditDialog d, int row) => ((string)d.DataSetListBox.Items[row]).Substring(2);

        // 2. データセット削除: 同じブロックの内部リンクと他ブロックからの外部リンクを詰め直す
        [Fact]
        public void DeletingARowRepairsTheLinksToIt()
        {
            string path = CopyOfParam();
            var d = Open(path);
            // The row count comes from a separate load of the unchanged file, taken before the
            // delete.
            int count = new CD3Data(false, path).Main_Data2[1].OpList[0].DataSet.Count;
            Pick(d, 1, 1);
            // Deletes POINT row 1; the links asserted below show that references to it become -1
            // and higher row numbers drop by one.
            d.F_DataSetListDeleteButton(null, null);
            d.F_FileSaveClick(null, null);
            d.Close();

            var after = new CD3Data(false, path);
            var rows = after.Main_Data2[1].OpList[0].DataSet;
            Assert.Equal(count - 1, rows.Count);
            // 点0のリンク 1,6 → -1,5 ; 点2(今は1)のリンク 1,3 → -1,2
            Assert.Equal(new[] { "-1", "5" }, rows[0].Data.Skip(2).Take(2));
            Assert.Equal(new[] { "-1", "2" }, rows[1].Data.Skip(2).Take(2));
            // SEIRYOKU の INITPOINTNUM(POINTへの外部リンク) も同じく: 0,1,6 → 0,-1,5
            Assert.Equal(new[] { "0", "-1", "5" }, after.Main_Data2[2].OpList[0].DataSet[0].Data.Take(3));
            // 勢力(シナリオ2)の行の入れ替え・末尾の削除: オプション1つの POINT の SYOZOKU_SEIRYOKU も直す
            after.Main_Data2[2].CurOpNum = 1;
            after.LinkRepair_SubDataMoveOrErase_Out(2, 0, 2);
            after.LinkRepair_SubDataMoveOrErase_Out(2, 0, 0);
            Assert.Equal(new[] { "1", "-1", "-1", "0" }, rows.Take(4).Select(r => r.Data[21]));
            File.Delete(path);
        }

        // 3. 地図上の拠点エディタ: Z でカーソル下の拠点へのリンクを付け外しし、X でその拠点をエディタで選ぶ
        [Fact]
        public void ThePointEditorTogglesALinkAndSelectsThePoint()
        {
            string[] links = null, shown = null;
            int selected = -1;
            AtMap((f, d) =>
            {
                // Frame script: at f 1 pick POINT row 0, at f 3 put the cursor on point 2, at f 5
                // press Z, at f 10 read the links and press X, at f 15 read the selection.
                if (f == 1) Pick(d, 1, 0);
                if (f == 3) Game.MoveTo(OnPoint(2).X, OnPoint(2).Y);
                if (f == 5) Game.Key(Keys.Z);
                if (f == 10)
                {
                    // Columns 2 to 5 of POINT row 0 hold its links; the expected 1, 2, 6, -1
                    // places the new link 2 between the existing 1 and 6.
                    links = Enumerable.Range(2, 4).Select(i => MD.AllData.GetStringData(1, 0, i)).ToArray();
                    shown = Enumerable.Range(2, 4).Select(i => d.DataForm_TextBox[i].Text).ToArray();
                    Game.Key(Keys.X);
                }
                if (f == 15) selected = d.DataSetListBox.SelectedIndex;
                return f < 15;
            });
            Assert.Equal(new[] { "1", "2", "6", "-1" }, links);
            // The form's text boxes must show the same values, so the toggle updates the open
            // editor as well as the data.
            Assert.Equal(links, shown);
            Assert.Equal(2, selected);
        }

        // 3. 直接入力: Enter の文字を値に入れない
        [Fact]
        public void DirectEntryStoresTheNumberWithoutTheEnterKey()
        {
            string value = null;
            AtMap((f, d) =>
            {
                if (f == 1) Pick(d, 1, 0);
                if (f == 3) Game.MoveTo(OnPoint(3).X, OnPoint(3).Y);
                // → (直接入力 欄0) : 矢印はゲーム窓がアクティブな時だけ効き、窓マネージャのない Xvfb ではそうならないので欄を直に選ぶ
                if (f == 6) typeof(PointDataSet).GetField("CurTextBox", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GAMEDATA.P_DataSet, 0);
                if (f == 10)
                {
                    GV.P_Input.ResetKeyboardString();
                    // Types 4, 2 and a carriage return as key-press characters, then sends the
                    // Enter key; the stored value must be "42" without the '\r'.
                    foreach (char c in "42\r") Raise("OnKeyPress", new KeyPressEventArgs(c));
                    Game.Key(Keys.Enter);
                }
                if (f == 15) value = MD.AllData.GetStringData(1, 3, 0);
                return f < 15;
            });
            Assert.Equal("42", value);
        }

        // 4. テクスチャ切り出し: プレビューのコードが欄に入り、矢印で UV、右ボタンで位置が動く
        [Fact]
        public void TheTextureHelperWritesTheTex2DCode()
        {
            string first = null, moved = null;
            AtMap((f, d) =>
            {
                if (f == 1) Pick(d, 7, 0);
                // The code read at f 4 is the starting text; Right then changes the UV, and a
                // right click at (300, 250) changes the position, both checked at f 24.
                if (f == 4) { first = d.DataForm_TextBox[7].Text; Game.Key(Keys.Right); }
                if (f == 8) Game.Click(300, 250, true);
                if (f == 24)
                {
                    moved = MD.AllData.GetStringData(7, 0, 7);
                    d.DataForm_TextBox[5].Text = "x";
                    d.F_DataSetListUpdateButton(null, null);
                }
                return f < 30;
            });
            Assert.Equal("SampleTex = new Tex2D(0, 1, 100, 100, 32, 32);\r\nSampleTex.SetTexUV(0, 0, 0, 32, 32);", first);
            // Compared with first: the position 100, 100 became 300, 250 and the second SetTexUV
            // value went from 0 to 1, with all other values unchanged.
            Assert.Equal("SampleTex = new Tex2D(0, 1, 300, 250, 32, 32);\r\nSampleTex.SetTexUV(0, 1, 0, 32, 32);", moved);
        }

        // 5. 画面のキャプチャ保存 / Windowのデバッグモード化・通常モード化
        [Fact]
        public void CaptureAndTheBigWindowSwitch()
        {
            string capture = Path.Combine(Dir, "capture.bmp"), log = Path.Combine(Dir, "debuglog.txt");
            // Both files are removed first so the checks below see only what this run writes.
            File.Delete(capture);
            File.Delete(log);
            string[] written = null;
            bool removed = false;
            Modal modal = null;
            AtMap((f, d) =>
            {
                // The capture's message box opens inside the frame callback, so Modal is created
                // there and disposed at f 10, after both size switches.
                if (f == 1) { modal = new Modal(); d.MF_SaveCaptureBMP(null, null); }
                if (f == 10)
                {
                    // The first call writes debuglog.txt with two lines of 3200, and the second
                    // call removes the file.
                    d.MF_ChangeWindowToDebugSize(null, null);
                    written = File.ReadAllLines(log);
                    d.MF_ChangeWindowToDebugSize(null, null);
                    removed = !File.Exists(log);
                    modal.Dispose();
                }
                return f < 10;
            });
            Assert.Equal(new[] { "3200", "3200" }, written);
            Assert.True(removed);
            Assert.Contains(modal.Seen, t => t.Contains("capture.bmp"));
            using (var bmp = new Bitmap(capture))
            {
                Assert.Equal(new Size(990, 660), bmp.Size);
                // the message bar of the map screen (top left) is left out: the map background shows there
                Assert.Equal(bmp.GetPixel(500, 20), bmp.GetPixel(100, 30));
            }
        }

        // 6. 壊れたデータファイル: エラー窓に見つからない記号と前後の行が出る
        [Fact]
        public void AMalformedFileShowsTheErrorWindow()
        {
            string path = CopyOfParam();
            var lines = File.ReadAllLines(path, System.Text.Encoding.GetEncoding("shift_jis"));
            // Index 12 is the thirteenth line; the error window numbers lines from 0, so the
            // expected text shows "12:Main Dat" and the line before it as "11:STORY_EVENT".
            lines[12] = "Main Dat";
            File.WriteAllLines(path, lines, System.Text.Encoding.GetEncoding("shift_jis"));
            using (var modal = new Modal())
            {
                // Loading alone opens the error window; Assert.Single requires that exactly one
                // modal appeared.
                new CD3Data(false, path);
                string seen = Assert.Single(modal.Seen);
                Assert.Contains("データ読み込みエラー：シンボルが見つかりませんでした", seen);
                Assert.Contains("「Main Data」が見つかりません", seen);
                Assert.Contains("12:Main Dat", seen);
                Assert.Contains("11:STORY_EVENT", seen);
            }
            File.Delete(path);
        }

        // 7. 表エディタ: ページ・セル・行列の挿入と移動 → .cdd に保存 → 開き直し、LoadSaveFunc で読む
        [Fact]
        public void TheGridEditorRoundTripsACddFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid().ToString("N") + ".cdd");
            var w = new GridViewWindow();
            w.Show();
            var g = w.GridData.GridView;
            w.F_AddColumnButton(null, null);
            w.F_AddRowButton(null, null);
            w.F_AddRowButton(null, null);
            // Row 0 holds the headers and rows 3 and 4 the entries; the moves below leave に/20 in
            // row 3 and いち/10 in row 4.
            g[1, 0].Value = "名前"; g[2, 0].Value = "値";
            g[1, 3].Value = "いち"; g[2, 3].Value = "10";
            g[1, 4].Value = "に"; g[2, 4].Value = "20";
            // Up on row 4 moves に to row 3, Down on row 4 moves いち to row 5, and Up on row 5
            // brings it back to row 4.
            g.CurrentCell = g[1, 4];
            w.F_UpButton(null, null);
            g.CurrentCell = g[1, 4];
            w.F_DownButton(null, null);
            g.CurrentCell = g[1, 5];
            w.F_UpButton(null, null);
            g.CurrentCell = g[1, 3];
            // Right on column 1 swaps columns 1 and 2, so the reloaded page shows 値 in column 1
            // and 名前 in column 2.
            w.F_RightButton(null, null);
            w.PageNameTextBox.Text = "表1";
            w.F_PageNameButton(null, null);
            w.GridData.AddNewPage("表2");
            // Saves and loads through GridData directly instead of the SaveFunc and LoadFunc calls
            // that the buttons use.
            w.GridData.Save(path);
            w.Close();

            var again = new GridViewWindow();
            again.GridData.Load(path);
            Assert.Equal(new[] { "表1", "表2" }, again.PageListBox.Items.Cast<string>());
            var a = again.GridData.GridView;
            Assert.Equal(new[] { "値", "20", "10" }, new[] { a[1, 0].Value, a[1, 3].Value, a[1, 4].Value });
            Assert.Equal(new[] { "名前", "に", "いち" }, new[] { a[2, 0].Value, a[2, 3].Value, a[2, 4].Value });

            // 表2 から 表1 へのリンク: 小数のリンク番号は -1 に、表示切り替えは未反映の入力から、小数の値や表1にない列でも落ちない
            again.PageListBox.SelectedIndex = 1;
            again.F_PageListBox_Click(null, null);
            again.F_AddColumnButton(null, null);
            again.F_AddRowButton(null, null);
            a[2, 1].Value = "0.5";
            again.F_AddRowButton(null, null);
            // Adding a row turns the fractional link number 0.5 in row 1 into -1.
            Assert.Equal("-1", a[2, 1].Value);
            a[1, 1].Value = "0"; a[1, 2].Value = "2"; a[1, 3].Value = "3"; a[1, 4].Value = "1.5";
            a[2, 1].Value = "0"; a[2, 2].Value = "3"; a[2, 3].Value = "3";
            again.GridData.ChangeDisplayMode();
            Assert.Equal(new[] { "に", "1.5", "Error!" }, new[] { a[1, 3].Value, a[1, 4].Value, a[2, 3].Value });
            again.GridData.ChangeDisplayMode();
            Assert.Equal("3", a[1, 3].Value);

            // 表1 の列挿入・列移動・行移動・行挿入で 表2 のリンク列と行番号を直す
            a[2, 2].Value = "1";
            again.PageListBox.SelectedIndex = 0;
            again.F_PageListBox_Click(null, null);
            a.CurrentCell = a[1, 3];
            again.F_InsertColumnButton(null, null);
            a.CurrentCell = a[2, 3];
            again.F_RightButton(null, null);
            again.F_DownButton(null, null);
            a.CurrentCell = a[1, 3];
            again.F_InsertRowButton(null, null);
            var link = again.GridData.Data[1].Data;
            // Page 2's link table after the four edits on page 1; the values are checked in the
            // stored data, not in the grid.
            Assert.Equal(new[] { "0", "2", "5", "0", "3", "5" }, new[] { link[1, 1], link[1, 2], link[1, 3], link[2, 1], link[2, 2], link[2, 3] });

            // 開けないファイルを開こうとしても今のページは残る
            Assert.Throws<FileNotFoundException>(() => again.GridData.Load(path + ".none"));
            // The failed Load throws FileNotFoundException and leaves both pages in place.
            Assert.Equal(2, again.GridData.GetNumPage());
            again.GridData.Save(path + ".2");
            again.Close();

            var pages = new EditData[2];
            // LoadSaveFunc reads the same .cdd file into EditData pages; GetIntData(3, 1) is the
            // 20 that ended up in row 3, column 1 after the column swap.
            LoadSaveFunc.Load(path, pages);
            Assert.Equal(20, pages[0].GetIntData(3, 1));
            Assert.Equal("に", pages[0].GetStringData(3, 2));
            LoadSaveFunc.Load(path + ".2", pages);
            Assert.Equal("1.5", pages[1].GetStringData(4, 1));
            File.Delete(path);
            File.Delete(path + ".2");
        }
    }
}
