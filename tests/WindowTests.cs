/*
 * Drives the main window and its dialogs end to end through the Ui helper. Each test starts a
 * fresh FormMain with Ui.Start and finds controls by name or private field on the UI thread. Modal
 * dialogs are handled in the onDialog callback, which runs while the dialog's own message loop is
 * active; message box texts come back from Ui.Modal as a list. Every test ends with
 * Ui.Modal(form.Close), so any box raised on closing is dismissed. settings.ini lies beside the
 * program and is shared, so each test relies on Ui.Start deleting or rewriting it, and the tests
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using INI;
using Xunit;

namespace ZzalCollectShuttle.Tests
{
    public class WindowTests
    {
        private static readonly string SettingsPath = Path.Combine(Ui.Dir, "settings.ini");

        /// <summary>
        /// Controls.Find with searchAll true searches nested panels and group boxes. Single throws
        /// when the name matches no control or several, so a renamed or duplicated control fails
        /// here. Callers reach it only on the UI thread, inside Ui.Run or a Modal callback.
        /// </summary>
        private static T Find<T>(FormMain form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Chooses the site, passing through Custom so that its fields are filled anew.
        /// </summary>
        private static void Pick(FormMain form, int site)
        {
            // Setting SelectedIndex to the value it already has raises no SelectedIndexChanged, so
            // stepping through index 2 first makes the handler run even when the site is already
            // chosen.
            ComboBox combo = Find<ComboBox>(form, "comboBoxBooruLists");
            combo.SelectedIndex = 2;
            combo.SelectedIndex = site;
        }

        private static void Menu(FormMain form, string item)
        {
            // Menu items are private fields, read by reflection. PerformClick runs the handler
            // synchronously, so an item that opens a modal dialog blocks until that dialog closes;
            // such items are clicked inside Ui.Modal.
            Ui.Get<ToolStripMenuItem>(form, item).PerformClick();
        }

        /// <summary>
        /// Column 1 holds the values. Typing into the editing control and calling EndEdit commits
        /// the text through the grid's edit path, as user input would, instead of writing
        /// Cell.Value directly.
        /// </summary>
        private static void Edit(DataGridView grid, int row, string value)
        {
            grid.CurrentCell = grid.Rows[row].Cells[1];
            grid.BeginEdit(false);
            grid.EditingControl.Text = value;
            grid.EndEdit();
        }

        private static string[] Column(DataGridView grid, int column)
        {
            // A null cell stays null; a cell value that is not a string makes the cast throw.
            return grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[column].Value).ToArray();
        }

        [Fact]
        public void Settings_dialog_lists_corrects_and_saves_the_eight_settings_and_the_window_reloads_them()
        {
            FormMain form = Ui.Start();
            string save = Ui.NewDir();
            string[] labels = null, values = null, corrected = null;
            string flagged = null;

            Ui.Modal(() => Menu(form, "환경설정ToolStripMenuItem"), dialog =>
            {
                // The callback first reads the grid as it opened, then edits it and presses OK.
                DataGridView grid = Ui.Get<DataGridView>(dialog, "kryptonDataGridView1");
                labels = Column(grid, 0);
                values = Column(grid, 1);
                // Row 7 is Save Path. Its default folder does not exist in the test folder, so the
                // row is already flagged when the dialog opens.
                flagged = grid.Rows[7].Cells[1].ErrorText;
                // Each bad value is replaced rather than kept: row 2 held "10", receives "abc" and
                // ends as "3"; row 3 held "1", receives "0" and ends as "2"; row 6 receives "yes"
                // and ends as "No", so the check is case sensitive.
                Edit(grid, 2, "abc");
                Edit(grid, 3, "0");
                Edit(grid, 6, "yes");
                corrected = new[] { 2, 3, 6 }.SelectMany(row => new[] { (string)grid.Rows[row].Cells[1].Value, grid.Rows[row].Cells[1].ErrorText }).ToArray();
                Edit(grid, 1, "a=b; c=d");
                // "Yes" with a capital is accepted where "yes" was not.
                Edit(grid, 6, "Yes");
                Edit(grid, 7, save);
                Ui.Get<Button>(dialog, "kButtonOk").PerformClick();
            });

            Assert.Equal(new[] { "(HTTP)User-Agent", "(HTTP)Cookie", "Connection Retry", "Download Thread Number",
                                 "Download Interval (ms)", "Save Folder Tags", "Use Save Path", "Save Path" }, labels);
            // Row 1, the cookie, is left out of the comparison. The default save path is Dir
            // without its trailing slash, joined to the folder name with a backslash.
            Assert.Equal(new[] { "ZCS/1.0", "10", "1", "0", "touhou,love live! school idol project", "No", Ui.Dir.TrimEnd('/') + "\\새 폴더" },
                         values.Where((value, row) => row != 1));
            Assert.Equal("폴더가 존재하지 않습니다.", flagged);
            Assert.Equal(new[] { "3", "값이 0이상이어야 합니다.", "2", "값이 1이상이어야 합니다.", "No", "값은 No 또는 Yes가 되어야 합니다." }, corrected);
            IniUtil ini = new IniUtil(SettingsPath);
            // LastSelected is written as -1 because Ui.Start with no settings leaves no site
            // chosen.
            Assert.Equal(new[] { "ZCS/1.0", "a=b; c=d", "3", "2", "0", "touhou,love live! school idol project", "Yes", save, "-1" },
                         new[] { "UserAgent", "Cookie", "MaximumTryAgain", "DownloadThreadNumber", "DownloadInterval",
                                 "SeparateSaveTags", "UseSavePath", "SavePath", "LastSelected" }.Select(key => ini.GetIniValue("ZzalCollectShuttle", key)));
            // OK also updates the open window: the save path box and _thread_number change with no
            // restart.
            Assert.Equal(save, Ui.Run(() => Find<TextBox>(form, "textBoxSavePath").Text));
            Assert.Equal(2, Ui.Get<int>(form, "_thread_number"));

            // 취소 and Esc in the grid close the dialog without writing.
            string written = File.ReadAllText(SettingsPath);
            Ui.Modal(() => Menu(form, "환경설정ToolStripMenuItem"), dialog =>
            {
                Edit(Ui.Get<DataGridView>(dialog, "kryptonDataGridView1"), 2, "5");
                Ui.Get<Button>(dialog, "kButtonCancel").PerformClick();
            });
            Ui.Modal(() => Menu(form, "환경설정ToolStripMenuItem"), dialog =>
            {
                DataGridView grid = Ui.Get<DataGridView>(dialog, "kryptonDataGridView1");
                Edit(grid, 2, "5");
                // OnKeyDown is protected on Control, so Escape is delivered to the grid by
                // reflection as a key event.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Escape) });
            });
            Assert.Equal(written, File.ReadAllText(SettingsPath));
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Choosing_a_site_fills_its_fields_and_Custom_clears_them()
        {
            IniUtil sites = new IniUtil(Path.Combine(Ui.Dir, "boorulists.ini"));
            // Site section "1" gets a second contents regex before Start reads boorulists.ini, so
            // picking site 1 shows newTextbox1. The finally block writes it back empty, even when
            // an assertion fails.
            sites.SetIniValue("1", "ContentsRegex1", "<video src=\"([^\"]+)\"");
            FormMain form = Ui.Start();
            try
            {
                Ui.Run(() =>
                {
                    Pick(form, 1);
                    // Site 1 collects by sequential post number: the check box is set and the page
                    // field is disabled.
                    Assert.True(Find<CheckBox>(form, "checkBoxSeq").Checked);
                    Assert.False(Find<TextBox>(form, "textBoxPostPage").Enabled);
                    Assert.Equal(new[] { "1", "8", "http://127.0.0.1:18090/post/show/", "href=\"/post/show/(\\d+)\"", "<a id=\"file\" href=\"([^\"]+)\"",
                                         "<embed src=\"([^\"]+)\"", "<video src=\"([^\"]+)\"", "Contents(Regex)-1" },
                                 new[] { "textBoxSeqStartNumber", "textBoxSeqEndNumber", "textBoxSourceUrl", "textBoxPostLinkRegex",
                                         "textBoxContentsRegex", "newTextbox0", "newTextbox1", "label7" }.Select(name => Find<Control>(form, name).Text));

                    // The whole detail panel shows, above the bottom panel, whatever the font's scale.
                    Panel detail = Find<Panel>(form, "panelDetail");
                    GroupBox group = Find<GroupBox>(form, "groupBoxBooruSetting");
                    Assert.True(detail.Visible);
                    // The panel must end inside the group box and the group box above panel1, at
                    // any font scale.
                    Assert.InRange(detail.Bottom, 0, group.Height);
                    Assert.InRange(group.Bottom, 0, Find<Panel>(form, "panel1").Top);

                    Pick(form, 0);
                    Assert.False(Find<CheckBox>(form, "checkBoxSeq").Checked);
                    Assert.True(Find<TextBox>(form, "textBoxPostPage").Enabled);
                    // Site 0 collects by page, with [page] and [tags] placeholders in its page
                    // URL.
                    Assert.Equal("http://127.0.0.1:18090/post?page=[page]&limit=3&tags=[tags]", Find<TextBox>(form, "textBoxPostPage").Text);
                    Assert.False(Find<TextBox>(form, "newTextbox1").Visible);

                    Pick(form, 2);
                    Assert.All(new[] { "textBoxPostPage", "textBoxSourceUrl", "textBoxPostLinkRegex", "textBoxContentsRegex" },
                               name => Assert.Equal("", Find<TextBox>(form, name).Text));
                    Assert.False(Find<TextBox>(form, "newTextbox0").Visible);
                    Assert.Equal("Contents(Regex)", Find<Label>(form, "label7").Text);
                    Assert.True(detail.Visible);
                });
            }
            finally
            {
                sites.SetIniValue("1", "ContentsRegex1", "");
            }
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Check_boxes_enable_their_fields_and_plus_adds_at_most_two_rows_that_minus_removes()
        {
            FormMain form = Ui.Start();
            Ui.Run(() =>
            {
                Pick(form, 2);
                // Tags and exclude tags each enable their box. Checking Seq afterwards disables
                // both the tags and page fields, even though the tags box stays checked.
                Find<CheckBox>(form, "checkBoxTags").Checked = true;
                Assert.True(Find<TextBox>(form, "textBoxTags").Enabled);
                Find<CheckBox>(form, "checkBoxExcludeTags").Checked = true;
                Assert.True(Find<TextBox>(form, "textBoxExcludeTags").Enabled);
                Find<CheckBox>(form, "checkBoxSeq").Checked = true;
                Assert.True(Find<TextBox>(form, "textBoxSeqStartNumber").Enabled);
                Assert.False(Find<TextBox>(form, "textBoxTags").Enabled);
                Assert.False(Find<TextBox>(form, "textBoxPostPage").Enabled);
            });

            // The first two clicks add rows; the third shows the message box, which Modal records
            // and closes.
            List<string> messages = Ui.Modal(() =>
            {
                for (int i = 0; i < 3; ++i)
                {
                    Find<Button>(form, "buttonAddContents").PerformClick();
                }
            });

            Assert.Equal(new[] { "cannot create more than 3" }, messages);
            Ui.Run(() =>
            {
                // Two rows were added, and their labels carry the suffixes -2 and -3 after the
                // base label's -1.
                Assert.Equal(2, Ui.Get<int>(form, "_newLableIdx"));
                Assert.Equal("Contents(Regex)-3", Find<Label>(form, "newLabel1").Text);
                // Minus on the last row removes it, and the index drops back to 1.
                Find<Button>(form, "newButton1").PerformClick();
                Assert.Equal(1, Ui.Get<int>(form, "_newLableIdx"));
                Assert.False(Find<TextBox>(form, "newTextbox1").Visible);
                // After the second click, label7 is expected with no suffix, as it is when no rows
                // are added.
                Find<Button>(form, "newButton1").PerformClick();
                Assert.Equal("Contents(Regex)", Find<Label>(form, "label7").Text);
            });
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Bad_input_is_refused_with_its_message_and_nothing_starts()
        {
            FormMain form = Ui.Start();
            // Shared tail of the message for a contents field lacking a capture group.
            string regex = "\n\n다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.";
            string[][] cases = {
                // site, field, value, message
                new[] { "1", "textBoxSeqStartNumber", "", "범위를 입력해 주세요." },
                new[] { "1", "textBoxSeqEndNumber", "x", "글번호는 숫자만 들어가야 합니다." },
                new[] { "1", "textBoxSeqStartNumber", "9", "글번호 시작 값보다 종료 값이 커야 합니다." },
                new[] { "1", "textBoxPostLinkRegex", "href", "게시글의 URL이 들어갈 Gruop Match 정규식 ()가 포함되어야 합니다." },
                new[] { "0", "textBoxLimit", "5", "페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)" },
                new[] { "0", "textBoxLimit", "1-5-9", "페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)" },
                new[] { "0", "textBoxLimit", "a-5", "페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)" },
                new[] { "0", "textBoxLimit", "5-1", "페이지 시작 값보다 종료 값이 커야 합니다. (ex: 1-5)" },
                new[] { "0", "textBoxSubLimit", "5", "서브 페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)" },
                new[] { "0", "textBoxSubLimit", "3-1", "서브 페이지 시작 값보다 종료 값이 커야 합니다. (ex: 1-5)" },
                new[] { "0", "textBoxPostLinkRegex", "href", "Post Link(Regex)\n\n게시글 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다." },
                new[] { "0", "textBoxContentsRegex", "src", "Contents(Regex)" + regex },
                new[] { "0", "newTextbox0", "src", "Contents(Regex)-2" + regex },
                new[] { "0", "textBoxTags", "a,b", "태그 사용은 하나만 허용됩니다." },
            };

            // Each case picks its site again, so the fields are refilled from boorulists.ini
            // before the one field is changed. In the third case site 1 gives end number 8, and
            // start 9 triggers the range message.
            foreach (string[] bad in cases)
            {
                List<string> messages = Ui.Modal(() =>
                {
                    Pick(form, int.Parse(bad[0]));
                    Find<Control>(form, bad[1]).Text = bad[2];
                    Find<Button>(form, "buttonStart").PerformClick();
                });

                // Exactly one message box per case, with the expected text.
                Assert.Equal(new[] { bad[3] }, messages);
                Assert.Equal("시작", Ui.Run(() => Find<Button>(form, "buttonStart").Text));
                // The worker flag stays false and the button keeps its start label, so nothing
                // began.
                Assert.False(Ui.Get<bool>(form, "_isThreadAlive"));
            }
            Ui.Modal(form.Close);
        }

        [Fact]
        public void The_log_window_shows_every_note_and_opens_again_after_closing()
        {
            // LastSelected=1 preselects site 1, and an end number of 1 makes the run cover post 1
            // alone.
            FormMain form = Ui.Start("LastSelected=1", "UseSavePath=Yes", "SavePath=" + Ui.NewDir());
            Ui.Run(() => Find<TextBox>(form, "textBoxSeqEndNumber").Text = "1");
            Ui.Collect(form);
            Forms.FormLogView log = Ui.Get<Forms.FormLogView>(form, "_frmLog");
            // Reads the text box inside the log window, which may differ from the buffer GetLog
            // returns.
            Func<string> shown = () => Ui.Run(() => Ui.Get<TextBox>(log, "textBoxLog").Text);

            Ui.Run(() => Menu(form, "로그뷰ToolStripMenuItem"));
            Assert.Equal(log.GetLog(), shown());
            Assert.Contains("[0] /image/1/reimu.jpg", shown());
            Assert.Contains("Done (0 min.)", shown());

            // After Close the same _frmLog instance is shown again, and its text must still match
            // GetLog.
            Ui.Run(log.Close);
            Assert.False(Ui.Run(() => log.Visible));
            Ui.Run(() => Menu(form, "로그뷰ToolStripMenuItem"));
            Assert.True(Ui.Run(() => log.Visible));
            Assert.Equal(log.GetLog(), shown());
            Ui.Run(log.Close);
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Help_and_About_open_and_close_with_OK()
        {
            FormMain form = Ui.Start();
            List<string> shown = new List<string>();
            // Records the caption and the texts of the top-level controls, then closes the dialog
            // with its buttonOk.
            Action<Form> ok = dialog =>
            {
                shown.Add(dialog.Text + ": " + string.Join(" ", dialog.Controls.Cast<Control>().Select(control => control.Text)));
                Ui.Get<Button>(dialog, "buttonOk").PerformClick();
            };

            Ui.Modal(() => Menu(form, "사용방법ToolStripMenuItem"), ok);
            Ui.Modal(() => Menu(form, "짤셔틀은ToolStripMenuItem"), ok);

            Assert.StartsWith("사용 방법: 1. booru 목록에서", shown[0]);
            Assert.Equal("짤 수집 셔틀에 대해: 짤 수집 셔틀! Version 1.0 (Build 1) 확인", shown[1]);
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Exit_is_refused_while_collecting_then_logs_the_end_saves_settings_and_the_next_start_selects_the_site()
        {
            string save = Ui.NewDir();
            // DownloadInterval=2000 slows the run, so collection is still going when Close is
            // attempted.
            FormMain form = Ui.Start("LastSelected=1", "UseSavePath=Yes", "SavePath=" + save, "DownloadInterval=2000");
            Button start = Ui.Get<Button>(form, "buttonStart");
            Ui.Run(start.PerformClick);

            // Close during collection is refused with a message box, and the window stays open.
            Assert.Equal(new[] { "수집 중입니다. 먼저 작업 스레드를 중지해 주십시오." }, Ui.Modal(form.Close));
            Assert.True(Ui.Run(() => form.Visible));

            // The second press stops the run; the status then reads Job complete.
            Ui.Run(start.PerformClick);
            Ui.WaitFor(() => form.ToolTipStatusString == "Job complete");
            // Choosing overwrite is saved on exit as DupliCheck=True.
            Ui.Run(() => Find<RadioButton>(form, "radDupliRewrite").Checked = true);
            string workDir = Ui.WorkDir;
            Ui.Modal(form.Close);

            // Ui.Start made a fresh WorkDir, so the log file is the only file in it.
            string[] log = File.ReadAllLines(Directory.GetFiles(workDir).Single());
            Assert.Contains("Job complete", log);
            Assert.StartsWith("Application End (", log.Last());
            string[] settings = File.ReadAllLines(SettingsPath);
            Assert.Contains("DupliCheck=True", settings);
            Assert.Contains("LastSelected=1", settings);
            Assert.Contains("SavePath=" + save, settings);

            // The section header is skipped because Ui.Start writes it again.
            form = Ui.Start(settings.Skip(1).ToArray());
            Assert.Equal(1, Ui.Run(() => Find<ComboBox>(form, "comboBoxBooruLists").SelectedIndex));
            Ui.Modal(form.Close);
        }

        [Fact]
        public void The_folder_button_fills_the_save_folder_with_the_choice()
        {
            FormMain form = Ui.Start();
            string chosen = Ui.NewDir();

            Ui.Modal(() => Find<Button>(form, "buttonSetSavePath").PerformClick(), dialog =>
            {
                // The modal form that the folder browser shows keeps its FolderBrowserDialog in a
                // private owner field. The test sets SelectedPath there and clicks the browser's
                // private okButton.
                FolderBrowserDialog browser = (FolderBrowserDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                browser.SelectedPath = chosen;
                Ui.Get<Button>(browser, "okButton").PerformClick();
            });

            Assert.Equal(chosen, Ui.Run(() => Find<TextBox>(form, "textBoxSavePath").Text));
            Ui.Modal(form.Close);
        }
    }
}
