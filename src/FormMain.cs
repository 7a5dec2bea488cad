/*
 * Runs a download job on a pool of worker threads and keeps the form's booru settings in two ini
 * files next to the executable. boorulists.ini fills the site list, and settings.ini restores the
 * save path, the thread count, the last selected entry and the exclude tags. Choosing an entry
 * first clears the form through initData, then fills it from that entry's ini section, adding up
 * to two extra contents-regex rows. Start validates the form, copies the extra rows into the
 * hidden text boxes and calls DoCollect, which starts one Worker thread per configured thread.
 * Pressing the button again starts one stop thread per worker, and shared counters guarded by
 * _mutex let whichever thread finishes last close the run.
 */
namespace ZzalCollectShuttle
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Diagnostics;


    using System.Windows.Forms;
    using INI;

    using ZzalCollectShuttle.Classes;
    using ZzalCollectShuttle.Forms;
    using ZzalCollectShuttle.Properties;

    public partial class FormMain : Form
    {
        // String to show on tooltip status string.
        public String ToolTipStatusString
        {
            get { return this.toolStripStatusLabel1.Text; }
            set { this.toolStripStatusLabel1.Text = value; }
        }

        // Worker objects.
        private Worker[] _workerObjects;

        //Sub thread objects.
        private Thread[] _workerThreads;

        //Threads running indicator flag.
        private bool _isThreadAlive;

        // Threads stopping indicator flag.
        private bool _isThreadStopping;

        // Threads index sync.
        private int _thread_index_sync;

        // Stop threads index sync, apart from the workers' one.
        private int _stop_index_sync;

        // Finished stop thread count, guarded by _mutex.
        private int _stop_complete_number;

        /// <summary>
        /// Copy of _thread_number taken by DoCollect. The completion and stop counters are compared
        /// against this copy, so a settings reload during a run does not change how many threads
        /// must finish.
        /// </summary>
        private int _thread_number_sync;

        /// <summary>
        /// Number of worker threads per run. loadSetting reads it from DownloadThreadNumber and
        /// uses 1 when the key is empty.
        /// </summary>
        private int _thread_number = 1;

        /// <summary>
        /// Number of workers whose DoWork has returned in the current run. DoCollect resets it and
        /// OnWorkComplete raises it.
        /// </summary>
        private int _thread_complete_number;

        // Google Analytics class.
        private GAUtil _ga = new GAUtil("UA-XXXXXXXX-X", Resources.AppVersion);

        // Time of the current run, for "Done (N min.)".
        private Stopwatch _sw = new Stopwatch();

        // Collect log
        public StreamWriter writer = new StreamWriter(DateTime.Now.ToString("yyyy_MM_dd hh_mm_ss") + ".txt");

        /// <summary>
        /// One log window for the whole life of the form. Workers, stop threads and Noted events
        /// append to it, and FormMain_FormClosing copies its whole text into writer.
        /// </summary>
        FormLogView _frmLog = new FormLogView();

        /// <summary>
        /// Heights of the group box and the form, with the detail panel shown and no extra rows.
        /// showDetail and initData add or remove 30 pixels per extra contents row on top of these.
        /// </summary>
        private int _defHeightGroupBox = 237;
        /// <summary>
        /// Hiding the detail panel subtracts panelDetail.Height from this full form height.
        /// </summary>
        private int _defHeightPanel = 430;



        /// <summary>
        /// Number of extra contents-regex rows now shown, from 0 to 2. It is also the suffix of the
        /// next row's control names, newLabelN and newTextboxN, so names start at 0.
        /// </summary>
        private int _newLableIdx = 0;

        /// <summary>
        /// Guards _thread_index_sync, _stop_index_sync, _thread_complete_number and
        /// _stop_complete_number across the worker and stop threads.
        /// </summary>
        private Mutex _mutex = new Mutex();

        /// <summary>
        /// Constructor
        /// </summary>
        public FormMain()
        {
            this.InitializeComponent();

            // The base heights are design units (a 7x12 font): scale them as the font scaled the
            // form, so the detail panel still fits where the font is larger (Mono).
            _defHeightGroupBox = (int)(_defHeightGroupBox * this.CurrentAutoScaleDimensions.Height / 12F);
            // For example, a font that scales the height to 15 instead of 12 gives 430 * 15 / 12 =
            // 537.5, truncated to 537.
            _defHeightPanel    = (int)(_defHeightPanel * this.CurrentAutoScaleDimensions.Height / 12F);

            // The site list is loaded before the settings because loadSetting checks LastSelected
            // against the item count. Assigning SelectedIndex then loads that entry's ini section.
            loadBooruList();
            loadSetting();

            // Title setting(build version).
            this.Text = "짤 수집 셔틀! 1.0" + " (Build " + Resources.BuildVersion + ")";
            this.toolStripStatusLabel1.Text = "Application Start";

            // The writer field opened this file with a relative, timestamped name, so it is
            // created in the process's current directory.
            writer.WriteLine("Application Start" + " (" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + ")");
        }

        ~FormMain()
        {
        }


        /// <summary>
        /// Reads the sections "0", "1", ... of boorulists.ini and stops at the first one with an
        /// empty BooruName, so the sections must be numbered without gaps. The Custom entry is
        /// added after the loop whether or not the file exists, so its index equals the number of
        /// ini entries. With no file it becomes the only item, "[0] Custom".
        /// </summary>
        private void loadBooruList()
        {
            System.IO.FileInfo fi          = new FileInfo(Application.ExecutablePath);
            string             parentPath  = fi.Directory.FullName;
            // The path comes from the executable's folder, not from the working directory.
            string             listIniPath = parentPath + "\\boorulists.ini";

            int i = 0;
            if (File.Exists(listIniPath))
            {
                IniUtil settings = new IniUtil(listIniPath);

                while (true)
                {
                    String booruName  = settings.GetIniValue(i.ToString(), "BooruName");
                    if (booruName == "")
                    {
                        break;
                    }
                    String postPageUrl = settings.GetIniValue(i.ToString(), "PostPageUrl");

                    // The item's position in the combo box equals its ini section number, and
                    // comboBoxBooruLists_SelectedIndexChanged relies on this when it uses
                    // SelectedIndex as the section name.
                    this.comboBoxBooruLists.Items.Add("[" + i.ToString() + "] " + booruName + " -- " + postPageUrl);
                    ++i;
                }
            }
            else
            {
                MessageBox.Show("boorulists.ini 파일이 없습니다.");
            }
            this.comboBoxBooruLists.Items.Add("[" + i.ToString() + "] Custom");
        }

        /// <summary>
        /// Applies settings.ini to the form. When the file does not exist, it sets the default save
        /// folder and calls saveSetting, which creates the file.
        /// </summary>
        private void loadSetting()
        {
            System.IO.FileInfo fi = new FileInfo(Application.ExecutablePath);
            string  parentPath    = fi.Directory.FullName;
            string  settingsPath  = parentPath + "\\settings.ini";

            if (File.Exists(settingsPath))
            {
                IniUtil settings = new IniUtil(settingsPath);

                String useSavePath = settings.GetIniValue("ZzalCollectShuttle", "UseSavePath");
                String savePath    = settings.GetIniValue("ZzalCollectShuttle", "SavePath");
                // The stored path is used only when UseSavePath is exactly "Yes" and the path is
                // not empty; otherwise the folder under the startup path is used.
                if (savePath.Length > 0 && useSavePath == "Yes")
                {
                    this.textBoxSavePath.Text = savePath;
                }
                else
                {
                    this.textBoxSavePath.Text = Application.StartupPath + "\\새 폴더";
                }

                if (settings.GetIniValue("ZzalCollectShuttle", "DownloadThreadNumber").Length > 0)
                {
                    _thread_number = Convert.ToInt32(settings.GetIniValue("ZzalCollectShuttle", "DownloadThreadNumber"));
                }
                else
                {
                    _thread_number = 1;
                }

                try
                {
                    // Convert.ToInt32 throws FormatException on an empty or non-numeric value. The
                    // catch below swallows it and leaves the combo box unselected.
                    int lastSelected = Convert.ToInt32(settings.GetIniValue("ZzalCollectShuttle", "LastSelected"));
                    // With 3 items, indexes 0 to 2 pass. A stored -1 also passes and only clears
                    // the selection. Assigning an index raises
                    // comboBoxBooruLists_SelectedIndexChanged, which resets the form and loads
                    // that entry.
                    if (comboBoxBooruLists.Items.Count -1 >= lastSelected)
                    {
                        this.comboBoxBooruLists.SelectedIndex = lastSelected;
                    }
                }
                catch (System.FormatException)
                {
                }


                // The exclude tags are applied after the entry is selected. initData does not
                // touch these controls, so the values set here stay.
                String usedExcludeTags = settings.GetIniValue("ZzalCollectShuttle", "UseExcludeTags");
                if (usedExcludeTags == "Yes")
                {
                    this.checkBoxExcludeTags.Checked = true;
                    this.textBoxExcludeTags.Enabled = true;
                    this.textBoxExcludeTags.Text = settings.GetIniValue("ZzalCollectShuttle", "ExcludeTags");
                }
                else
                {
                    this.checkBoxExcludeTags.Checked = false;
                    this.textBoxExcludeTags.Enabled = false;
                    this.textBoxExcludeTags.Text = "";
                }
            }
            else
            {
                this.textBoxSavePath.Text = Application.StartupPath + "\\새 폴더";
                // On a first run nothing is selected yet, so saveSetting stores LastSelected as
                // -1.
                this.saveSetting();
            }
        }

        /// <summary>
        /// Writes only DupliCheck (as True/False from bool.ToString), LastSelected and SavePath.
        /// The other keys that loadSetting reads are left as they are in the file.
        /// </summary>
        private void saveSetting()
        {
            System.IO.FileInfo fi = new FileInfo(Application.ExecutablePath);
            string parentPath     = fi.Directory.FullName;
            string settingsPath   = parentPath + "\\settings.ini";

            IniUtil settings = new IniUtil(settingsPath);

            settings.SetIniValue("ZzalCollectShuttle", "DupliCheck", radDupliRewrite.Checked.ToString());
            settings.SetIniValue("ZzalCollectShuttle", "LastSelected", comboBoxBooruLists.SelectedIndex.ToString());
            settings.SetIniValue("ZzalCollectShuttle", "SavePath", textBoxSavePath.Text);
        }

        /// <summary>
        /// Sizes the group box and the form for the current number of extra rows. The group box
        /// gets the same height in both branches; only the form height and the panel's visibility
        /// differ. For example, two rows at design sizes give a group box of 237 + 60 = 297 and a
        /// form of 430 + 60 = 490 while shown.
        /// </summary>
        private void showDetail(bool show)
        {
            if (show == true)
            {
                groupBoxBooruSetting.Height = _defHeightGroupBox + (_newLableIdx * 30);
                panelDetail.Show();
                this.Height = _defHeightPanel + (_newLableIdx * 30);
            }
            else
            {
                groupBoxBooruSetting.Height = _defHeightGroupBox + (_newLableIdx * 30);
                panelDetail.Hide();
                this.Height = _defHeightPanel - panelDetail.Height + (_newLableIdx * 30);
            }
        }

        /// <summary>
        /// Switches between post-number mode (show true), where only the start and end number boxes
        /// are enabled, and page mode, which enables the post page, the tags checkbox, the link
        /// regex and both page ranges.
        /// </summary>
        private void showSeq(bool show)
        {
            textBoxPostPage.Enabled = !show;

            if (show == true)
            {
                textBoxTags.Enabled = false;
            }
            else
            {
                // Back in page mode, the tags box follows its checkbox, so the user's choice is
                // kept.
                textBoxTags.Enabled = checkBoxTags.Checked;
            }

            checkBoxTags.Enabled            = !show;
            textBoxPostLinkRegex.Enabled    = !show;
            textBoxSeqStartNumber.Enabled   = show;
            textBoxSeqEndNumber.Enabled     = show;
            textBoxLimit.Enabled            = !show;
            textBoxSubLimit.Enabled         = !show;

        }

        /// <summary>
        /// Clears the entry fields before another entry is loaded and removes the extra rows. Their
        /// text boxes are hidden, not disposed, so addContentsControl can find them by name and
        /// reuse them. The exclude tags are not touched.
        /// </summary>
        private void initData()
        {
            textBoxPostPage.Text            = "";
            checkBoxTags.Checked            = false;
            textBoxTags.Text                = "";
            textBoxLimit.Text               = "1-1";
            // An empty sub-page range means no sub-page limit to ValidateCheck.
            textBoxSubLimit.Text            = "";
            radDupliRewrite.Checked         = false;
            radDupliSkip.Checked            = true;
            textBoxPostLinkRegex.Text       = "";
            checkBoxSeq.Checked             = false;
            textBoxSourceUrl.Text           = "";
            textBoxSeqStartNumber.Text      = "";
            textBoxSeqEndNumber.Text        = "";
            textBoxContentsRegex.Text       = "";
            textBoxContentsRegex0.Text      = "";
            textBoxContentsRegex1.Text      = "";

            for (int i = 0; i < _newLableIdx; ++i)
            {
                // Find with false searches only the direct children of panelDetail.
                // addContentsControl created a text box for every index below the count, so index
                // 0 of the result exists.
                Control[] controlArr = panelDetail.Controls.Find("newTextbox" + i.ToString(), false);
                controlArr[0].Visible = false;
            }

            // The heights must shrink before the count is reset to 0; resetting first would leave
            // the extra 60 or 30 pixels in place.
            groupBoxBooruSetting.Height = groupBoxBooruSetting.Height - (_newLableIdx * 30);
            this.Height                 = this.Height               - (_newLableIdx * 30);
            panelDetail.Height          = panelDetail.Height        - (_newLableIdx * 30);
            label7.Text = "Contents(Regex)";
            _newLableIdx = 0;
        }

        private void checkBoxTags_CheckedChanged(object sender, EventArgs e)
        {
            textBoxTags.Enabled = checkBoxTags.Checked;
        }

        private void checkBoxExcludeTags_CheckedChanged(object sender, EventArgs e)
        {
            textBoxExcludeTags.Enabled = checkBoxExcludeTags.Checked;
        }




        private void checkBoxSeq_CheckedChanged(object sender, EventArgs e)
        {
            showSeq(checkBoxSeq.Checked);
        }

        /// <summary>
        /// Checks the form before a run. At the first problem it shows a message, sends a
        /// VALIDATE_FAIL event and returns false. Post-number mode needs integer start &lt;= end;
        /// page mode needs textBoxLimit as "a-b" with a &lt;= b, and the same for a non-empty
        /// sub-page range. Every regex in use must contain '(' and ')'; only their presence is
        /// checked, not their pairing.
        /// </summary>
        private bool ValidateCheck()
        {
            if (checkBoxSeq.Checked == true)
            {
                if (textBoxSeqStartNumber.Text.Length == 0 || textBoxSeqEndNumber.Text.Length == 0)
                {
                    MessageBox.Show("범위를 입력해 주세요.");
                    // Focus goes to the first empty box, the start box if both are empty.
                    if (textBoxSeqStartNumber.Text.Length == 0)
                    {
                        textBoxSeqStartNumber.Focus();
                    }
                    else
                    {
                        textBoxSeqEndNumber.Focus();
                    }
                    return false;
                }

                int start_seq = 0;
                int end_seq   = 0;
                try
                {
                    // int.Parse throws FormatException for non-digits and OverflowException for
                    // values beyond the int range. The bare catch treats both as a non-number
                    // error.
                    start_seq = int.Parse(textBoxSeqStartNumber.Text);
                    end_seq   = int.Parse(textBoxSeqEndNumber.Text);
                }
                catch
                {
                    MessageBox.Show("글번호는 숫자만 들어가야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUMBER", "글번호는 숫자만 들어가야 합니다.");
                    return false;
                }

                // Equal values pass, so "100" to "100" covers a single post.
                if (end_seq < start_seq)
                {
                    MessageBox.Show("글번호 시작 값보다 종료 값이 커야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUMBER", "글번호 시작 값보다 종료 값이 커야 합니다.");
                    return false;
                }

                if (!textBoxPostLinkRegex.Text.Contains('(') || !textBoxPostLinkRegex.Text.Contains(')'))
                {
                    MessageBox.Show("게시글의 URL이 들어갈 Gruop Match 정규식 ()가 포함되어야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "REGEX", "게시글의 URL이 들어갈 Gruop Match 정규식 ()가 포함되어야 합니다.");
                    return false;
                }
            }
            else
            {
                if (textBoxLimit.Text.Contains('-'))
                {
                    // "1-5" splits into "1" and "5". "1-2-3" gives three parts and fails the
                    // length check. "-5" gives "" and "5", and int.Parse("") then fails.
                    String[] limitArray    = textBoxLimit.Text.Split('-');
                    String[] sublimitArray = textBoxSubLimit.Text.Split('-');

                    if ( limitArray.Length != 2)
                    {
                        MessageBox.Show("페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)", "짤 수집 셔틀!");
                        _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUMBER", "페이지 범위 형식이 올바르지 않습니다.");
                        return false;
                    }

                    bool parse_success = true;
                    int  start_num     = 0;
                    int  end_num       = 0;
                    try
                    {
                        start_num = int.Parse(limitArray[0]);
                        end_num   = int.Parse(limitArray[1]);
                    }
                    catch
                    {
                        parse_success = false;
                    }

                    if (parse_success == false)
                    {
                        MessageBox.Show("페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)", "짤 수집 셔틀!");
                        _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUMBER", "페이지 범위 형식이 올바르지 않습니다.");
                        return false;
                    }

                    // "5-1" is rejected, while "3-3" passes.
                    if (end_num < start_num)
                    {
                        MessageBox.Show("페이지 시작 값보다 종료 값이 커야 합니다. (ex: 1-5)", "짤 수집 셔틀!");
                        _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUNBER", "페이지 시작 값보다 종료 값이 커야 합니다.");
                        return false;
                    }

                    // An empty sub-page range means no sub-page limit. A single number such as "5"
                    // gives only one part, so reading sublimitArray[1] throws and is reported as a
                    // format error.
                    if (sublimitArray.Length == 1 && sublimitArray[0].Length == 0)
                    {
                    }
                    else
                    {
                        // The variables are reset here because they are reused for the sub-page
                        // range.
                        parse_success = true;
                        start_num = 0;
                        end_num   = 0;
                        try
                        {
                            start_num = int.Parse(sublimitArray[0]);
                            end_num = int.Parse(sublimitArray[1]);
                        }
                        catch
                        {
                            parse_success = false;
                        }

                        if (parse_success == false)
                        {
                            MessageBox.Show("서브 페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)", "짤 수집 셔틀!");
                            _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUNBER", "서브 페이지 범위 형식이 올바르지 않습니다.");
                            return false;
                        }

                        if (end_num < start_num)
                        {
                            MessageBox.Show("서브 페이지 시작 값보다 종료 값이 커야 합니다. (ex: 1-5)", "짤 수집 셔틀!");
                            _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUNBER", "서브 페이지 시작 값보다 종료 값이 커야 합니다.");
                            return false;
                        }
                    }
                }
                else
                {
                    // A range without '-', such as "3", is rejected; a single page must be written
                    // as "3-3".
                    MessageBox.Show("페이지 범위 형식이 올바르지 않습니다. (ex: 1-5)", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "NUNBER", "페이지 범위 형식이 올바르지 않습니다.");
                    return false;
                }

                if (!textBoxPostLinkRegex.Text.Contains('(') || !textBoxPostLinkRegex.Text.Contains(')'))
                {
                    MessageBox.Show("Post Link(Regex)\n\n게시글 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "REGEX", "게시글 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.");
                    return false;
                }
            }

            if (!textBoxContentsRegex.Text.Contains('(') || !textBoxContentsRegex.Text.Contains(')'))
            {
                MessageBox.Show("Contents(Regex)\n\n다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.", "짤 수집 셔틀!");
                _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "REGEX", "다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.");
                return false;
            }

            // An empty hidden field means that row is not in use. buttonStart_Click fills these
            // fields from the added rows before calling this method.
            if (textBoxContentsRegex0.TextLength > 0)
            {
                if (!textBoxContentsRegex0.Text.Contains('(') || !textBoxContentsRegex0.Text.Contains(')'))
                {
                    MessageBox.Show("Contents(Regex)-2\n\n다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "REGEX", "다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.");
                    return false;
                }
            }

            if (textBoxContentsRegex1.TextLength > 0)
            {
                if (!textBoxContentsRegex1.Text.Contains('(') || !textBoxContentsRegex1.Text.Contains(')'))
                {
                    MessageBox.Show("Contents(Regex)-3\n\n다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.", "짤 수집 셔틀!");
                    _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "REGEX", "다운로드 받을 URL이 들어갈 Group Match 정규식 ( )가 포함되어야 합니다.");
                    return false;
                }
            }

            // A comma means more than one tag. This check runs even when the tags checkbox is
            // cleared.
            if (textBoxTags.Text.Contains(','))
            {
                MessageBox.Show("태그 사용은 하나만 허용됩니다.", "짤 수집 셔틀!");
                _ga.SendEvent(GAUtil.EventType.VALIDATE_FAIL, "TAGS", "태그 사용은 하나만 허용됩니다.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The added text boxes are copied into the hidden textBoxContentsRegex0/1 fields before
        /// validation, because ValidateCheck reads the hidden fields. Only the first _newLableIdx
        /// boxes are copied; the fields of rows not shown are emptied.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            textBoxContentsRegex0.Text = "";
            textBoxContentsRegex1.Text = "";

            if (_newLableIdx >= 1)
            {
                textBoxContentsRegex0.Text = (panelDetail.Controls.Find("newTextbox0", false))[0].Text;
            }

            if (_newLableIdx >= 2)
            {
                textBoxContentsRegex1.Text = (panelDetail.Controls.Find("newTextbox1", false))[0].Text;
            }

            // The button starts a run when none is alive and stops one otherwise. The stop branch
            // acts only while the button shows the stop label set below.
            if (!_isThreadAlive)
            {
                // Validation runs after the hidden fields are copied, because it reads them. A
                // failure returns with no state changed.
                if (false == ValidateCheck()) return;

                this.DoCollect();

                this.buttonStart.Text = "중지";

                _isThreadAlive     = true;
                _isThreadStopping  = false;
                this.toolStripStatusLabel1.Text = "Start";

                _ga.UseThread = true;
                _ga.SendEvent(GAUtil.EventType.START, HtmlNewEncode(textBoxSourceUrl.Text), HtmlNewEncode(textBoxPostPage.Text));
            }
            else
            {
                if (this.buttonStart.Text == "중지")
                {
                    // A second press while stopping only reports how many threads remain. For
                    // example, 4 threads with 1 finished report 3.
                    if (_isThreadStopping)
                    {
                        int remainingThread = _thread_number_sync - _thread_complete_number;
                        MessageBox.Show("중지 중입니다.\n\n현재 받고 있는 이미지까지 받고 중지 합니다.(남은 스레드: " + remainingThread + " 개)", "짤 수집 셔틀!");
                        return;
                    }

                    // The stop threads claim slots 0..N-1 the same way the workers did, from an
                    // index of their own, so workers that have not claimed theirs yet keep theirs.
                    _stop_index_sync = 0;
                    _stop_complete_number = 0;

                    // All stop threads share one delegate, created on the first pass. Each thread
                    // claims the next slot under the mutex, so N threads cover slots 0 to N-1 once
                    // each.
                    ThreadStart stopThreadDelegate = null;
                    for (int i = 0; i < _thread_number_sync; ++i)
                    {
                        if (stopThreadDelegate == null)
                        {
                            stopThreadDelegate = delegate
                            {
                                _mutex.WaitOne();
                                int threadIndex    = _stop_index_sync++;
                                _mutex.ReleaseMutex();

                                String stopMsg = "Stopping thread " + threadIndex + " now";
                                _frmLog.AddLog(stopMsg);

                                // A worker that has already ended is not joined. Join blocks this
                                // stop thread, not the UI thread, until the worker's DoWork
                                // returns.
                                if (_workerThreads[threadIndex].IsAlive)
                                {
                                    _workerObjects[threadIndex].RequestStop();
                                    _workerThreads[threadIndex].Join();
                                }
                                // Every stop thread reports here, whether or not its worker was
                                // still alive, so the stop count can reach _thread_number_sync.
                                OnThreadStopComplete();
                            };
                        }

                        Thread t = new Thread(stopThreadDelegate);
                        t.Start();
                    }

                    this.buttonStart.Text = "중지";

                    toolStripStatusLabel1.Text = "Stopping thread now ...";
                    // The flag is set after the stop threads start. A later press then takes the
                    // message branch above, and OnWorkComplete uses the flag to skip its own
                    // shutdown.
                    _isThreadStopping = true;
                    _ga.SendEvent(GAUtil.EventType.STOP, HtmlNewEncode(textBoxSourceUrl.Text), HtmlNewEncode(textBoxPostPage.Text));
                }
            }
        }

        /// <summary>
        /// Shows the final state only in the stop thread that finished last, when every worker has
        /// ended. Otherwise it shows progress, e.g. "2/4 Thread stopped".
        /// </summary>
        private void OnThreadStopComplete()
        {
            _mutex.WaitOne();
            int stopCompleteNumber = ++_stop_complete_number;
            _mutex.ReleaseMutex();

            // Only the thread whose increment reached the thread count runs the final step,
            // because the counter is read under the mutex.
            if (stopCompleteNumber == _thread_number_sync)
            {
                // This runs on a stop thread, so UI changes go through Invoke, which waits until
                // the UI thread has applied them.
                this.Invoke((MethodInvoker)delegate
                {
                    this.buttonStart.Text = "시작";
                    toolStripStatusLabel1.Text = "Job complete";
                });
                _frmLog.AddLog("Job complete");
                // Clearing the flag lets the next press start a new run.
                _isThreadAlive = false;

                _ga.SendEvent(GAUtil.EventType.JOB_COMPLETE, HtmlNewEncode(textBoxSourceUrl.Text), HtmlNewEncode(textBoxPostPage.Text));

                if (cbSystemOff.Checked)
                {
                    _ga.SendEvent(GAUtil.EventType.SYSTEM_OFF, HtmlNewEncode(textBoxSourceUrl.Text), HtmlNewEncode(textBoxPostPage.Text));
                    // shutdown /s /f /t 0 asks Windows to power off now and forces open
                    // applications to close.
                    Process.Start("shutdown", "/s /f /t 0");
                }
            }
            else
            {
                this.Invoke((MethodInvoker)delegate { this.toolStripStatusLabel1.Text = _thread_complete_number + "/" + _thread_number_sync + " Thread stopped"; });
            }
        }

        private string HtmlNewEncode(string html)
        {
            return html.Replace("&", "amp;");
        }

        /// <summary>
        /// Restarts the run timer, resets the counters and builds one Worker and one Thread per
        /// configured thread, then starts each thread right away. Each worker is bound to the
        /// form's controls here, on the UI thread, before its thread starts.
        /// </summary>
        public void DoCollect()
        {
            _sw.Restart();

            _thread_index_sync      = 0;
            _thread_number_sync     = _thread_number;
            _thread_complete_number = 0;


            _workerObjects = new Worker[_thread_number];
            _workerThreads = new Thread[_thread_number];
            for (int i = 0; i < _thread_number; ++i)
            {
                _workerObjects[i]             = new Worker();
                _workerObjects[i].ThreadIndex = i;
                _workerObjects[i].ThreadNumber = _thread_number;
                _workerObjects[i].GAUtil       = _ga;
                _workerObjects[i].DoDataBind(this.Controls);
                // Notes raised on the worker threads arrive at FormMain_Noted, which moves the
                // status update onto the UI thread.
                _workerObjects[i].Noted += new NotedEventHandler(FormMain_Noted);

                _workerThreads[i] = new Thread(delegate()
                {
                    _mutex.WaitOne();                
                    // The index comes from the shared counter instead of the loop variable i. All
                    // the closures share that one variable, so it may have moved on by the time a
                    // thread runs. Taking the index under the mutex gives each slot to exactly one
                    // thread.
                    int threadIndex     = _thread_index_sync++;
                    _mutex.ReleaseMutex();

                    String startMsg = "Thread " + threadIndex + " starts";
                    _frmLog.AddLog(startMsg);
                    _workerObjects[threadIndex].DoWork();
                    // Called once per worker thread after DoWork returns, and the run ends when
                    // the last thread reports.
                    OnWorkComplete();
                });

                _workerThreads[i].Start();
            }
        }

        /// <summary>
        /// Runs on the thread that raised the note. BeginInvoke posts the status change without
        /// waiting, so the worker is not held up by the UI thread.
        /// </summary>
        private void FormMain_Noted(object sender, NotedArgs e)
        {
            this.BeginInvoke((MethodInvoker)delegate { this.toolStripStatusLabel1.Text = e.Note; });
            _frmLog.AddLog(e.Note);
        }

        /// <summary>
        /// The counter is raised under the same mutex as the index, so two threads finishing
        /// together both count, and only the one that raised it to the thread count ends the run.
        /// </summary>
        private void OnWorkComplete()
        {
            _mutex.WaitOne();
            int completeNumber = ++_thread_complete_number;
            _mutex.ReleaseMutex();

            if (completeNumber == _thread_number_sync)
            {
                _sw.Stop();

                // This runs on a worker thread, so UI changes must be marshalled through Invoke.
                this.Invoke((MethodInvoker)delegate { this.buttonStart.Text = "시작"; });
                _isThreadAlive          = false;

                String strDone = "Done (" + _sw.Elapsed.Minutes + " min.)";
                _frmLog.AddLog(strDone);
                this.Invoke((MethodInvoker)delegate { this.toolStripStatusLabel1.Text = strDone; });

                // A run that ends by itself shuts down here; a stopped one in OnThreadStopComplete.
                if (cbSystemOff.Checked && !_isThreadStopping)
                {
                    _ga.SendEvent(GAUtil.EventType.SYSTEM_OFF, HtmlNewEncode(textBoxSourceUrl.Text), HtmlNewEncode(textBoxPostPage.Text));
                    Process.Start("shutdown", "/s /f /t 0");
                }
            }
        }

        private void FinishWebRequest(IAsyncResult result)
        {
        }

        private void buttonSetSavePath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description         = "저장할 폴더를 선택해주세요.";

            // Cancelling the dialog keeps the current path.
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                this.textBoxSavePath.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Resets the form, then reads the ini section whose name is the selected index, which
        /// matches the numbering made by loadBooruList. A post-number entry switches the form to
        /// number mode and shows the detail panel. Each non-empty ContentsRegex0 or ContentsRegex1
        /// adds a visible row. Any exception while reading is swallowed and leaves the fields
        /// partly filled.
        /// </summary>
        private void comboBoxBooruLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            initData();

            // The test is a substring match on the item text, so any entry whose text contains
            // "Custom" takes the custom branch.
            if (comboBoxBooruLists.Items[comboBoxBooruLists.SelectedIndex].ToString().Contains("Custom") == false)
            {
                try
                {
                    System.IO.FileInfo fi = new FileInfo(Application.ExecutablePath);
                    string parentPath     = fi.Directory.FullName;
                    string listIniPath    = parentPath + "\\boorulists.ini";

                    if (File.Exists(listIniPath))
                    {
                        IniUtil settings = new IniUtil(listIniPath);

                        toolStripStatusLabel1.Text = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "BooruName");
                        textBoxPostPage.Text       = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "PostPageUrl");
                        if (settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "UseTags") == "True")
                        {
                            this.textBoxTags.Enabled = true;
                            // Setting Checked also raises checkBoxTags_CheckedChanged, which sets
                            // Enabled the same way.
                            this.checkBoxTags.Checked = true;
                        }
                        else
                        {
                            this.textBoxTags.Enabled = false;
                            this.checkBoxTags.Checked = false;
                        }
                        textBoxTags.Text           = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "Tags");
                        textBoxPostLinkRegex.Text  = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "PostLinkRegex");
                        textBoxSourceUrl.Text      = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "SourceUrl");


                        if (settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "IsSeqBase") == "True")
                        {
                            // Setting checkBoxSeq.Checked below raises checkBoxSeq_CheckedChanged,
                            // which calls showSeq again with the same value, so the order does not
                            // matter.
                            showSeq(true);
                            showDetail(true);
                            this.checkBoxSeq.Checked = true;
                            textBoxSeqStartNumber.Text  = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "SeqStartNumber");
                            textBoxSeqEndNumber.Text    = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "SeqEndNumber");                   
                        }
                        else
                        {
                            showSeq(false);
                            this.checkBoxSeq.Checked = false;
                        }
                        textBoxContentsRegex.Text   = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "ContentsRegex");
                        // The hidden fields hold the ini values only until Start.
                        // buttonStart_Click overwrites them from the visible rows, so later edits
                        // in the rows are what get validated.
                        textBoxContentsRegex0.Text  = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "ContentsRegex0");
                        textBoxContentsRegex1.Text  = settings.GetIniValue(this.comboBoxBooruLists.SelectedIndex.ToString(), "ContentsRegex1");

                        if (textBoxContentsRegex0.Text != "")
                        {
                            addContentsControl(textBoxContentsRegex0.Text);
                        }

                        if (textBoxContentsRegex1.Text != "")
                        {
                            addContentsControl(textBoxContentsRegex1.Text);
                        }
                    }
                }
                catch (System.Exception)
                {

                }
            }
            else
            {
                showDetail(true);
            }
        }

        /// <summary>
        /// Refuses to close while a run is alive. Otherwise it writes the log window's text and an
        /// end line into the log file, closes the writer and saves the settings.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this._isThreadAlive)
            {
                MessageBox.Show("수집 중입니다. 먼저 작업 스레드를 중지해 주십시오.");
                e.Cancel = true;
            }
            else
            {
                writer.WriteLine(_frmLog.GetLog());
                writer.WriteLine("Application End" + " (" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + ")");
                writer.Close();

                // 설정 저장.
                this.saveSetting();                
            }
        }

        private void 짤셔틀은ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ga.SendScreenName(GAUtil.ScreenType.ABOUT);
            FormAbout dlg = new FormAbout();
            dlg.ShowDialog();
        }

        private void 사용방법ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ga.SendScreenName(GAUtil.ScreenType.HELP);
            FormHelp dlg = new FormHelp();
            dlg.ShowDialog();
        }

        private void 종료ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close goes through FormMain_FormClosing, so the running-job check applies here too.
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            _frmLog.AddLog("Start");

            try
            {
                HttpWebRequest thisRequest = (HttpWebRequest)WebRequest.Create("https://images.example/sample.jpg");
                thisRequest.UserAgent = "ZCS/1.0";
                HttpWebResponse thisResponse = (HttpWebResponse)thisRequest.GetResponse();

                Stream resStream = thisResponse.GetResponseStream();
                Byte[] buffer = new Byte[1024];
                int sz = resStream.Read(buffer, 0, 1024);
                FileStream fs = new FileStream("C:\\aa.jpg", FileMode.OpenOrCreate, FileAccess.Write);
                while (sz > 0)
                {
                    fs.Write(buffer, 0, sz);
                    sz = resStream.Read(buffer, 0, 1024);
                }
                if (fs.Length < 45000)
                {
                    MessageBox.Show("Failed");
                }
                fs.Close();
            }
            catch (System.Net.WebException)
            {
                return;
            }

            _frmLog.AddLog("Done;");
        }



        /// <summary>
        /// The dialog receives the current selection. After OK, loadSetting reassigns SelectedIndex
        /// from LastSelected, which reloads the entry's fields only when that index differs from
        /// the current one.
        /// </summary>
        private void 환경설정ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ga.SendScreenName(GAUtil.ScreenType.CONFIG);
            FormConfig dlg = new FormConfig(comboBoxBooruLists.SelectedIndex);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.loadSetting();
            }
        }

        private void 로그뷰ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _ga.SendScreenName(GAUtil.ScreenType.LOG);
            _frmLog.WindowState = FormWindowState.Normal;
            _frmLog.Show();
            // Turning TopMost on and off brings the log window to the front without leaving it
            // always on top.
            _frmLog.TopMost = true ;
            _frmLog.TopMost = false;
        }

        /// <summary>
        /// Adds one extra contents-regex row, at most two, making three regexes with the base one.
        /// It grows the group box, the form and the panel by 30 pixels, then places the row at the
        /// panel's new bottom. At design sizes the panel goes from 116 to 146, so the label sits at
        /// y 121 and the text box at y 117. Existing controls are found by name and shown again
        /// rather than created twice.
        /// </summary>
        private void addContentsControl(String contentsText)
        {
            // A count of 2 means both extra rows are already shown.
            if (_newLableIdx >= 2)
            {
                MessageBox.Show("cannot create more than 3");
                return;
            }


            groupBoxBooruSetting.Height = groupBoxBooruSetting.Height + 30;
            this.Height = this.Height + 30;
            panelDetail.Height = panelDetail.Height + 30;
            // While extra rows exist, the base row is labelled -1 and the new rows -2 and -3, from
            // _newLableIdx + 2.
            label7.Text = "Contents(Regex)-1";

            // Only one '-' button exists, made with the first row. Its handler always removes the
            // last row.
            if (_newLableIdx == 0)
            {
                if (panelDetail.Controls.Find("newButton1", false).Length <= 0)
                {
                    Button newButton = new Button();
                    newButton.Name = "newButton1";
                    newButton.Parent = panelDetail;
                    // The X positions follow the group box's X of 12, which puts the button at 0,
                    // the label at 12 and the text box at 131, in line with the designed columns.
                    newButton.Location = new System.Drawing.Point(groupBoxBooruSetting.Location.X - 12, panelDetail.Height - 30);
                    newButton.Size = this.buttonAddContents.Size;
                    newButton.Tag = "";
                    newButton.Text = "-";
                    newButton.Click += new EventHandler(newButton1_Click);
                    newButton.FlatStyle = FlatStyle.System;

                }
            }

            if (panelDetail.Controls.Find("newLabel" + _newLableIdx.ToString(), false).Length <= 0)
            {
                Label newLabel = new Label();
                newLabel.Name = "newLabel" + _newLableIdx.ToString();
                newLabel.Parent = panelDetail;
                newLabel.Location = new System.Drawing.Point(groupBoxBooruSetting.Location.X, panelDetail.Height - 25);
                newLabel.Size = new System.Drawing.Size(115, 20);
                newLabel.Text = "Contents(Regex)-" + (_newLableIdx + 2).ToString();

                // 라벨을 컨트롤에 등록 
                panelDetail.Controls.Add(newLabel);
            }

            if (panelDetail.Controls.Find("newTextbox" + _newLableIdx.ToString(), false).Length > 0)
            {
                Control[] controlArr = panelDetail.Controls.Find("newTextbox" + _newLableIdx.ToString(), false);
                controlArr[0].Visible = true;
                controlArr[0].Text = contentsText;
            }
            else
            {
                TextBox newTextbox = new TextBox();
                newTextbox.Name = "newTextbox" + _newLableIdx.ToString();
                newTextbox.Parent = panelDetail;
                newTextbox.Location = new System.Drawing.Point(groupBoxBooruSetting.Location.X + 119, panelDetail.Height - 29);
                newTextbox.Size = this.textBoxContentsRegex.Size;
                newTextbox.Text = contentsText;
            }
            // The count is raised after the names are built, so names are numbered from 0.
            _newLableIdx += 1;
        }

        /// <summary>
        /// The sizes and the count are reduced and the row's text box is hidden. buttonStart_Click
        /// copies only the first _newLableIdx boxes, so a removed row is no longer used.
        /// </summary>
        private void removeContentsControl()
        {
            if (_newLableIdx <= 0)
            {
                return;
            }

            groupBoxBooruSetting.Height = groupBoxBooruSetting.Height - 30;
            this.Height                 = this.Height               - 30;
            panelDetail.Height          = panelDetail.Height        - 30;

            // Lowering the count first makes it the index of the last shown row: with 2 rows,
            // newTextbox1 is hidden. The row's label is not hidden; shrinking the panel by 30
            // pixels moves it below the visible area.
            _newLableIdx -= 1;
            panelDetail.Controls.Find("newTextbox" + _newLableIdx.ToString(), false)[0].Visible = false;

            if (_newLableIdx == 0)
            {
                // With no extra rows left, the base row loses its -1 suffix.
                label7.Text = "Contents(Regex)";
            }
        }

        private void newButton1_Click(object sender, EventArgs e)
        {
            removeContentsControl();
        }

        private void buttonAddContents_Click(object sender, EventArgs e)
        {
            addContentsControl("");
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            this._ga.SendScreenName(GAUtil.ScreenType.HOME);
        }
    }
}
