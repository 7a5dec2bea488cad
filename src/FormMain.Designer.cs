namespace ZzalCollectShuttle
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.groupBoxBooruSetting = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxSeq = new System.Windows.Forms.CheckBox();
            this.radDupliSkip = new System.Windows.Forms.RadioButton();
            this.textBoxSubLimit = new System.Windows.Forms.TextBox();
            this.textBoxLimit = new System.Windows.Forms.TextBox();
            this.textBoxExcludeTags = new System.Windows.Forms.TextBox();
            this.textBoxTags = new System.Windows.Forms.TextBox();
            this.textBoxPostPage = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.radDupliRewrite = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxExcludeTags = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxTags = new System.Windows.Forms.CheckBox();
            this.panelDetail = new System.Windows.Forms.Panel();
            this.buttonAddContents = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSeqEndNumber = new System.Windows.Forms.TextBox();
            this.textBoxContentsRegex = new System.Windows.Forms.TextBox();
            this.textBoxSeqStartNumber = new System.Windows.Forms.TextBox();
            this.textBoxPostLinkRegex = new System.Windows.Forms.TextBox();
            this.textBoxSourceUrl = new System.Windows.Forms.TextBox();
            this.textBoxSavePath = new System.Windows.Forms.TextBox();
            this.comboBoxBooruLists = new System.Windows.Forms.ComboBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.파일ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.환경설정ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.종료ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.로그뷰ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.도움말ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.사용방법ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.짤셔틀은ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonStart = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonSetSavePath = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxContentsRegex1 = new System.Windows.Forms.TextBox();
            this.textBoxContentsRegex0 = new System.Windows.Forms.TextBox();
            this.cbSystemOff = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBoxBooruSetting.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelDetail.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxBooruSetting
            // 
            this.groupBoxBooruSetting.Controls.Add(this.panel2);
            this.groupBoxBooruSetting.Controls.Add(this.panelDetail);
            this.groupBoxBooruSetting.Location = new System.Drawing.Point(12, 64);
            this.groupBoxBooruSetting.Name = "groupBoxBooruSetting";
            this.groupBoxBooruSetting.Size = new System.Drawing.Size(561, 237);
            this.groupBoxBooruSetting.TabIndex = 1;
            this.groupBoxBooruSetting.TabStop = false;
            this.groupBoxBooruSetting.Text = "booru 설정";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBoxSeq);
            this.panel2.Controls.Add(this.radDupliSkip);
            this.panel2.Controls.Add(this.textBoxSubLimit);
            this.panel2.Controls.Add(this.textBoxLimit);
            this.panel2.Controls.Add(this.textBoxExcludeTags);
            this.panel2.Controls.Add(this.textBoxTags);
            this.panel2.Controls.Add(this.textBoxPostPage);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.radDupliRewrite);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.checkBoxExcludeTags);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.checkBoxTags);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 17);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(555, 95);
            this.panel2.TabIndex = 0;
            // 
            // checkBoxSeq
            // 
            this.checkBoxSeq.AutoSize = true;
            this.checkBoxSeq.Location = new System.Drawing.Point(457, 69);
            this.checkBoxSeq.Name = "checkBoxSeq";
            this.checkBoxSeq.Size = new System.Drawing.Size(88, 16);
            this.checkBoxSeq.TabIndex = 6;
            this.checkBoxSeq.Text = "글번호 기반";
            this.checkBoxSeq.UseVisualStyleBackColor = true;
            this.checkBoxSeq.CheckedChanged += new System.EventHandler(this.checkBoxSeq_CheckedChanged);
            // 
            // radDupliSkip
            // 
            this.radDupliSkip.AutoSize = true;
            this.radDupliSkip.Checked = true;
            this.radDupliSkip.Location = new System.Drawing.Point(243, 68);
            this.radDupliSkip.Name = "radDupliSkip";
            this.radDupliSkip.Size = new System.Drawing.Size(91, 16);
            this.radDupliSkip.TabIndex = 5;
            this.radDupliSkip.TabStop = true;
            this.radDupliSkip.Text = "중복 건너 뜀";
            this.radDupliSkip.UseVisualStyleBackColor = true;
            // 
            // textBoxSubLimit
            // 
            this.textBoxSubLimit.ForeColor = System.Drawing.Color.Black;
            this.textBoxSubLimit.Location = new System.Drawing.Point(478, 37);
            this.textBoxSubLimit.Name = "textBoxSubLimit";
            this.textBoxSubLimit.Size = new System.Drawing.Size(64, 21);
            this.textBoxSubLimit.TabIndex = 3;
            this.textBoxSubLimit.Text = "0-0";
            this.textBoxSubLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxLimit
            // 
            this.textBoxLimit.ForeColor = System.Drawing.Color.Black;
            this.textBoxLimit.Location = new System.Drawing.Point(312, 37);
            this.textBoxLimit.Name = "textBoxLimit";
            this.textBoxLimit.Size = new System.Drawing.Size(64, 21);
            this.textBoxLimit.TabIndex = 2;
            this.textBoxLimit.Text = "0-0";
            this.textBoxLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxExcludeTags
            // 
            this.textBoxExcludeTags.Location = new System.Drawing.Point(131, 64);
            this.textBoxExcludeTags.Name = "textBoxExcludeTags";
            this.textBoxExcludeTags.Size = new System.Drawing.Size(103, 21);
            this.textBoxExcludeTags.TabIndex = 1;
            // 
            // textBoxTags
            // 
            this.textBoxTags.Location = new System.Drawing.Point(131, 37);
            this.textBoxTags.Name = "textBoxTags";
            this.textBoxTags.Size = new System.Drawing.Size(103, 21);
            this.textBoxTags.TabIndex = 1;
            // 
            // textBoxPostPage
            // 
            this.textBoxPostPage.Location = new System.Drawing.Point(131, 9);
            this.textBoxPostPage.Name = "textBoxPostPage";
            this.textBoxPostPage.Size = new System.Drawing.Size(411, 21);
            this.textBoxPostPage.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(378, 41);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(96, 12);
            this.label10.TabIndex = 0;
            this.label10.Text = "[sub_page]범위";
            // 
            // radDupliRewrite
            // 
            this.radDupliRewrite.AutoSize = true;
            this.radDupliRewrite.Location = new System.Drawing.Point(340, 68);
            this.radDupliRewrite.Name = "radDupliRewrite";
            this.radDupliRewrite.Size = new System.Drawing.Size(91, 16);
            this.radDupliRewrite.TabIndex = 4;
            this.radDupliRewrite.Text = "중복 덮어 씀";
            this.radDupliRewrite.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 68);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(68, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "ignore tags";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(239, 41);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "[page]범위";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "use [tags]";
            // 
            // checkBoxExcludeTags
            // 
            this.checkBoxExcludeTags.AutoSize = true;
            this.checkBoxExcludeTags.Location = new System.Drawing.Point(105, 68);
            this.checkBoxExcludeTags.Name = "checkBoxExcludeTags";
            this.checkBoxExcludeTags.Size = new System.Drawing.Size(15, 14);
            this.checkBoxExcludeTags.TabIndex = 7;
            this.checkBoxExcludeTags.UseVisualStyleBackColor = true;
            this.checkBoxExcludeTags.CheckedChanged += new System.EventHandler(this.checkBoxExcludeTags_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "booru /post 페이지";
            // 
            // checkBoxTags
            // 
            this.checkBoxTags.AutoSize = true;
            this.checkBoxTags.Location = new System.Drawing.Point(105, 41);
            this.checkBoxTags.Name = "checkBoxTags";
            this.checkBoxTags.Size = new System.Drawing.Size(15, 14);
            this.checkBoxTags.TabIndex = 7;
            this.checkBoxTags.UseVisualStyleBackColor = true;
            this.checkBoxTags.CheckedChanged += new System.EventHandler(this.checkBoxTags_CheckedChanged);
            // 
            // panelDetail
            // 
            this.panelDetail.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.panelDetail.Controls.Add(this.buttonAddContents);
            this.panelDetail.Controls.Add(this.label6);
            this.panelDetail.Controls.Add(this.label5);
            this.panelDetail.Controls.Add(this.label7);
            this.panelDetail.Controls.Add(this.label8);
            this.panelDetail.Controls.Add(this.label4);
            this.panelDetail.Controls.Add(this.textBoxSeqEndNumber);
            this.panelDetail.Controls.Add(this.textBoxContentsRegex);
            this.panelDetail.Controls.Add(this.textBoxSeqStartNumber);
            this.panelDetail.Controls.Add(this.textBoxPostLinkRegex);
            this.panelDetail.Controls.Add(this.textBoxSourceUrl);
            this.panelDetail.Location = new System.Drawing.Point(3, 115);
            this.panelDetail.Name = "panelDetail";
            this.panelDetail.Size = new System.Drawing.Size(555, 116);
            this.panelDetail.TabIndex = 4;
            // 
            // buttonAddContents
            // 
            this.buttonAddContents.Location = new System.Drawing.Point(0, 88);
            this.buttonAddContents.Name = "buttonAddContents";
            this.buttonAddContents.Size = new System.Drawing.Size(14, 23);
            this.buttonAddContents.TabIndex = 9;
            this.buttonAddContents.Text = "+";
            this.buttonAddContents.UseVisualStyleBackColor = true;
            this.buttonAddContents.Click += new System.EventHandler(this.buttonAddContents_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(284, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "Post End No.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "Post Start No.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 93);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(101, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "Contents(Regex)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 12);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "Post Link(Regex)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "Post Url";
            // 
            // textBoxSeqEndNumber
            // 
            this.textBoxSeqEndNumber.Location = new System.Drawing.Point(402, 61);
            this.textBoxSeqEndNumber.Name = "textBoxSeqEndNumber";
            this.textBoxSeqEndNumber.Size = new System.Drawing.Size(140, 21);
            this.textBoxSeqEndNumber.TabIndex = 3;
            this.textBoxSeqEndNumber.Text = "190800";
            // 
            // textBoxContentsRegex
            // 
            this.textBoxContentsRegex.Location = new System.Drawing.Point(131, 88);
            this.textBoxContentsRegex.Name = "textBoxContentsRegex";
            this.textBoxContentsRegex.Size = new System.Drawing.Size(411, 21);
            this.textBoxContentsRegex.TabIndex = 4;
            this.textBoxContentsRegex.Text = "\"sample_url\":\"";
            // 
            // textBoxSeqStartNumber
            // 
            this.textBoxSeqStartNumber.Location = new System.Drawing.Point(131, 61);
            this.textBoxSeqStartNumber.Name = "textBoxSeqStartNumber";
            this.textBoxSeqStartNumber.Size = new System.Drawing.Size(140, 21);
            this.textBoxSeqStartNumber.TabIndex = 2;
            this.textBoxSeqStartNumber.Text = "190848";
            // 
            // textBoxPostLinkRegex
            // 
            this.textBoxPostLinkRegex.Location = new System.Drawing.Point(131, 7);
            this.textBoxPostLinkRegex.Name = "textBoxPostLinkRegex";
            this.textBoxPostLinkRegex.Size = new System.Drawing.Size(411, 21);
            this.textBoxPostLinkRegex.TabIndex = 0;
            this.textBoxPostLinkRegex.Text = "href=\"/post/show/";
            // 
            // textBoxSourceUrl
            // 
            this.textBoxSourceUrl.Location = new System.Drawing.Point(131, 34);
            this.textBoxSourceUrl.Name = "textBoxSourceUrl";
            this.textBoxSourceUrl.Size = new System.Drawing.Size(411, 21);
            this.textBoxSourceUrl.TabIndex = 1;
            this.textBoxSourceUrl.Text = "http://oreno.imouto.org/post/show/";
            // 
            // textBoxSavePath
            // 
            this.textBoxSavePath.Location = new System.Drawing.Point(73, 12);
            this.textBoxSavePath.Name = "textBoxSavePath";
            this.textBoxSavePath.Size = new System.Drawing.Size(393, 21);
            this.textBoxSavePath.TabIndex = 0;
            // 
            // comboBoxBooruLists
            // 
            this.comboBoxBooruLists.BackColor = System.Drawing.Color.White;
            this.comboBoxBooruLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBooruLists.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxBooruLists.FormattingEnabled = true;
            this.comboBoxBooruLists.Location = new System.Drawing.Point(12, 33);
            this.comboBoxBooruLists.Name = "comboBoxBooruLists";
            this.comboBoxBooruLists.Size = new System.Drawing.Size(561, 20);
            this.comboBoxBooruLists.TabIndex = 0;
            this.comboBoxBooruLists.SelectedIndexChanged += new System.EventHandler(this.comboBoxBooruLists_SelectedIndexChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.파일ToolStripMenuItem,
            this.로그뷰ToolStripMenuItem,
            this.도움말ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip1.Size = new System.Drawing.Size(585, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 파일ToolStripMenuItem
            // 
            this.파일ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.환경설정ToolStripMenuItem,
            this.종료ToolStripMenuItem});
            this.파일ToolStripMenuItem.Name = "파일ToolStripMenuItem";
            this.파일ToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.파일ToolStripMenuItem.Text = "파일";
            // 
            // 환경설정ToolStripMenuItem
            // 
            this.환경설정ToolStripMenuItem.Name = "환경설정ToolStripMenuItem";
            this.환경설정ToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.환경설정ToolStripMenuItem.Text = "환경설정";
            this.환경설정ToolStripMenuItem.Click += new System.EventHandler(this.환경설정ToolStripMenuItem_Click);
            // 
            // 종료ToolStripMenuItem
            // 
            this.종료ToolStripMenuItem.Name = "종료ToolStripMenuItem";
            this.종료ToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.종료ToolStripMenuItem.Text = "종료";
            this.종료ToolStripMenuItem.Click += new System.EventHandler(this.종료ToolStripMenuItem_Click);
            // 
            // 로그뷰ToolStripMenuItem
            // 
            this.로그뷰ToolStripMenuItem.Name = "로그뷰ToolStripMenuItem";
            this.로그뷰ToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.로그뷰ToolStripMenuItem.Text = "로그";
            this.로그뷰ToolStripMenuItem.Click += new System.EventHandler(this.로그뷰ToolStripMenuItem_Click);
            // 
            // 도움말ToolStripMenuItem
            // 
            this.도움말ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.사용방법ToolStripMenuItem,
            this.짤셔틀은ToolStripMenuItem});
            this.도움말ToolStripMenuItem.Name = "도움말ToolStripMenuItem";
            this.도움말ToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.도움말ToolStripMenuItem.Text = "도움말";
            // 
            // 사용방법ToolStripMenuItem
            // 
            this.사용방법ToolStripMenuItem.Name = "사용방법ToolStripMenuItem";
            this.사용방법ToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.사용방법ToolStripMenuItem.Text = "사용 방법";
            this.사용방법ToolStripMenuItem.Click += new System.EventHandler(this.사용방법ToolStripMenuItem_Click);
            // 
            // 짤셔틀은ToolStripMenuItem
            // 
            this.짤셔틀은ToolStripMenuItem.Name = "짤셔틀은ToolStripMenuItem";
            this.짤셔틀은ToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.짤셔틀은ToolStripMenuItem.Text = "짤 수집 셔틀에 대해";
            this.짤셔틀은ToolStripMenuItem.Click += new System.EventHandler(this.짤셔틀은ToolStripMenuItem_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Font = new System.Drawing.Font("맑은 고딕", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.buttonStart.ForeColor = System.Drawing.Color.Maroon;
            this.buttonStart.Image = ((System.Drawing.Image)(resources.GetObject("buttonStart.Image")));
            this.buttonStart.Location = new System.Drawing.Point(503, 2);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(70, 70);
            this.buttonStart.TabIndex = 1;
            this.buttonStart.Text = "시작";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "저장 폴더";
            // 
            // buttonSetSavePath
            // 
            this.buttonSetSavePath.Location = new System.Drawing.Point(472, 12);
            this.buttonSetSavePath.Name = "buttonSetSavePath";
            this.buttonSetSavePath.Size = new System.Drawing.Size(22, 22);
            this.buttonSetSavePath.TabIndex = 5;
            this.buttonSetSavePath.Text = "…";
            this.buttonSetSavePath.UseVisualStyleBackColor = true;
            this.buttonSetSavePath.Click += new System.EventHandler(this.buttonSetSavePath_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxContentsRegex1);
            this.panel1.Controls.Add(this.textBoxContentsRegex0);
            this.panel1.Controls.Add(this.cbSystemOff);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.buttonStart);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textBoxSavePath);
            this.panel1.Controls.Add(this.buttonSetSavePath);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 303);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(585, 77);
            this.panel1.TabIndex = 6;
            // 
            // textBoxContentsRegex1
            // 
            this.textBoxContentsRegex1.Location = new System.Drawing.Point(99, 44);
            this.textBoxContentsRegex1.Name = "textBoxContentsRegex1";
            this.textBoxContentsRegex1.Size = new System.Drawing.Size(100, 21);
            this.textBoxContentsRegex1.TabIndex = 8;
            this.textBoxContentsRegex1.Text = "Hidden TextBox";
            this.textBoxContentsRegex1.Visible = false;
            // 
            // textBoxContentsRegex0
            // 
            this.textBoxContentsRegex0.Location = new System.Drawing.Point(99, 44);
            this.textBoxContentsRegex0.Name = "textBoxContentsRegex0";
            this.textBoxContentsRegex0.Size = new System.Drawing.Size(100, 21);
            this.textBoxContentsRegex0.TabIndex = 8;
            this.textBoxContentsRegex0.Text = "Hidden TextBox";
            this.textBoxContentsRegex0.Visible = false;
            // 
            // cbSystemOff
            // 
            this.cbSystemOff.AutoSize = true;
            this.cbSystemOff.Location = new System.Drawing.Point(339, 49);
            this.cbSystemOff.Name = "cbSystemOff";
            this.cbSystemOff.Size = new System.Drawing.Size(160, 16);
            this.cbSystemOff.TabIndex = 7;
            this.cbSystemOff.Text = "작업 완료 후 시스템 종료";
            this.cbSystemOff.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 49);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Debug Btn";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 380);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(585, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(121, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 402);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.comboBoxBooruLists);
            this.Controls.Add(this.groupBoxBooruSetting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "짤 수집 셔틀! 1.0 (####)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.groupBoxBooruSetting.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelDetail.ResumeLayout(false);
            this.panelDetail.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBoxBooruSetting;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxBooruLists;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 파일ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 환경설정ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 종료ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 도움말ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 짤셔틀은ToolStripMenuItem;
        private System.Windows.Forms.Panel panelDetail;
        private System.Windows.Forms.RadioButton radDupliSkip;
        private System.Windows.Forms.RadioButton radDupliRewrite;
        private System.Windows.Forms.TextBox textBoxTags;
        private System.Windows.Forms.TextBox textBoxSavePath;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.TextBox textBoxPostPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonSetSavePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxSeqEndNumber;
        private System.Windows.Forms.TextBox textBoxSeqStartNumber;
        private System.Windows.Forms.TextBox textBoxSourceUrl;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxContentsRegex;
        private System.Windows.Forms.CheckBox checkBoxTags;
        private System.Windows.Forms.CheckBox checkBoxSeq;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxPostLinkRegex;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TextBox textBoxLimit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripMenuItem 로그뷰ToolStripMenuItem;
        private System.Windows.Forms.CheckBox cbSystemOff;
        private System.Windows.Forms.TextBox textBoxContentsRegex0;
        private System.Windows.Forms.TextBox textBoxContentsRegex1;
        private System.Windows.Forms.TextBox textBoxSubLimit;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ToolStripMenuItem 사용방법ToolStripMenuItem;
        private System.Windows.Forms.Button buttonAddContents;
        private System.Windows.Forms.TextBox textBoxExcludeTags;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox checkBoxExcludeTags;
    }
}
