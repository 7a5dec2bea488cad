/*
 * Shows a settings dialog that reads the key/value pairs from settings.ini next to the executable
 * and lets the user edit them in a two-column grid. On load, DoDataBind fills eight rows from
 * built-in defaults overlaid with non-empty INI values, then any Save Path pointing to a missing
 * folder is flagged. Each edit is checked by CellEndEdit, which resets bad values or marks them
 * with error text. OK writes every row back through SaveConfig and closes. Cancel or Escape closes
 * without writing. The Column1 labels are the only link between rows and INI keys, so all three
 * methods must use identical label strings.
 */
using System;
using System.Windows.Forms;
using System.IO;
using INI;

namespace ZzalCollectShuttle.Forms
{
    public class FormConfig : Form
    {
        /// <summary>
        /// Written to the LastSelected key on save; the parameterless constructor leaves it at 0,
        /// so that value is stored.
        /// </summary>
        private int _lastSelected;

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView kryptonDataGridView1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kButtonOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kButtonCancel;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;

        public FormConfig()
        {
            InitializeComponent();
        }

        public FormConfig(int lastSelected)
        {
            _lastSelected = lastSelected;
            InitializeComponent();
        }
        /// <summary>
        /// Rows must exist before they are scanned, so DoDataBind runs first. An unset Save Path is
        /// the empty string, which Directory.Exists reports as missing, so it opens already
        /// flagged.
        /// </summary>
        private void FormConfig_Load(object sender, EventArgs e)
        {
            DoDataBind();

            DataGridViewRowCollection rows = this.kryptonDataGridView1.Rows;

            foreach (DataGridViewRow row in rows)
            {
                if (row.Cells["Column1"].Value.ToString() == "Save Path" && !Directory.Exists(row.Cells["Column2"].Value.ToString()))
                {
                    row.Cells["Column2"].ErrorText = "폴더가 존재하지 않습니다.";
                }
            }
        }
        private void kButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// DialogResult is set before saving so the caller sees OK even though SaveConfig swallows
        /// write errors; SaveConfig also does the Close.
        /// </summary>
        private void kButtonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            SaveConfig();
        }
        /// <summary>
        /// Each value starts at a built-in default and is replaced only when the INI value is
        /// non-empty, so a key present but blank keeps the default. Any exception leaves whatever
        /// was read so far, and the rows are still added.
        /// </summary>
        private void DoDataBind()
        {
            string userAgent = "ZCS/1.0";
            string cookie = "mode=view; auto_page=1; blacklisted_tags=; locale=en; _sankakucomplex_session=<SESSION_ID>; __utma=<UTMA>; __utmb=<UTMB>; __utmc=<UTMC>; __utmz=<UTMZ>";
            string maximumTryAgain = "10";
            string downloadThreadNumber = "1";
            string downloadInterval = "0";
            string separateSaveTags = "touhou,love live! school idol project";
            string savePath = "";
            string useSavePath = "No";

            try
            {
                // The INI path is the executable's own folder plus settings.ini, the same path
                // SaveConfig writes to.
                FileInfo info = new FileInfo(Application.ExecutablePath);
                string parentPath = info.Directory.FullName;
                string filePath = parentPath + @"\settings.ini";

                if (File.Exists(filePath))
                {
                    IniUtil iniUtil = new IniUtil(filePath);

                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "UserAgent").Length > 0)
                    {
                        userAgent = iniUtil.GetIniValue("ZzalCollectShuttle", "UserAgent");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "Cookie").Length > 0)
                    {
                        cookie = iniUtil.GetIniValue("ZzalCollectShuttle", "Cookie");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "MaximumTryAgain").Length > 0)
                    {
                        maximumTryAgain = iniUtil.GetIniValue("ZzalCollectShuttle", "MaximumTryAgain");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "DownloadThreadNumber").Length > 0)
                    {
                        downloadThreadNumber = iniUtil.GetIniValue("ZzalCollectShuttle", "DownloadThreadNumber");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "DownloadInterval").Length > 0)
                    {
                        downloadInterval = iniUtil.GetIniValue("ZzalCollectShuttle", "DownloadInterval");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "SeparateSaveTags").Length > 0)
                    {
                        separateSaveTags = iniUtil.GetIniValue("ZzalCollectShuttle", "SeparateSaveTags");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "UseSavePath").Length > 0)
                    {
                        useSavePath = iniUtil.GetIniValue("ZzalCollectShuttle", "UseSavePath");
                    }
                    if (iniUtil.GetIniValue("ZzalCollectShuttle", "SavePath").Length > 0)
                    {
                        savePath = iniUtil.GetIniValue("ZzalCollectShuttle", "SavePath");
                    }
                }
            }
            catch (Exception) { }

            // Row order here sets the grid order. The first-column labels are matched by string in
            // SaveConfig and CellEndEdit, so renaming one here without changing them breaks saving
            // and checking for that row.
            this.kryptonDataGridView1.Rows.Add(new string[] { "(HTTP)User-Agent", userAgent });
            this.kryptonDataGridView1.Rows.Add(new string[] { "(HTTP)Cookie", cookie });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Connection Retry", maximumTryAgain });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Download Thread Number", downloadThreadNumber });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Download Interval (ms)", downloadInterval });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Save Folder Tags", separateSaveTags });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Use Save Path", useSavePath });
            this.kryptonDataGridView1.Rows.Add(new string[] { "Save Path", savePath });
        }

        /// <summary>
        /// Maps each row's label back to its INI key and writes the cell text. The file need not
        /// exist beforehand. Any exception stops the remaining writes silently, and the form closes
        /// either way.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                FileInfo info = new FileInfo(Application.ExecutablePath);
                string parentPath = info.Directory.FullName;
                string filePath = parentPath + @"\settings.ini";
                IniUtil iniUtil = new IniUtil(filePath);

                foreach (DataGridViewRow row in this.kryptonDataGridView1.Rows)
                {
                    if (row.Cells["Column1"].Value.ToString() == "(HTTP)User-Agent")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "UserAgent", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "(HTTP)Cookie")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "Cookie", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Connection Retry")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "MaximumTryAgain", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Download Thread Number")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "DownloadThreadNumber", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Download Interval (ms)")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "DownloadInterval", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Save Folder Tags")
                    {
                        // Tags and Save Path may legitimately be blank, and Convert.ToString turns
                        // a null cell into an empty string where ToString would throw.
                        iniUtil.SetIniValue("ZzalCollectShuttle", "SeparateSaveTags", Convert.ToString(row.Cells["Column2"].Value));
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Use Save Path")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "UseSavePath", row.Cells["Column2"].Value.ToString());
                    }
                    else if (row.Cells["Column1"].Value.ToString() == "Save Path")
                    {
                        iniUtil.SetIniValue("ZzalCollectShuttle", "SavePath", Convert.ToString(row.Cells["Column2"].Value));
                    }

                    // This sits inside the loop, so the same value is written once per row, eight
                    // times in all.
                    iniUtil.SetIniValue("ZzalCollectShuttle", "LastSelected", this._lastSelected.ToString());
                }
            }
            catch (Exception) { }

            this.Close();
        }

        /// <summary>
        /// The row's read-only label chooses the rule, and the cell value is treated as "" when
        /// null. Text fields fall back to their default, numbers and Use Save Path are replaced by
        /// fallbacks with error text, and a bad Save Path is only flagged. Save Folder Tags has no
        /// rule.
        /// </summary>
        private void kryptonDataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string columnName = this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column1"].Value.ToString();
            string cellValue = "";
            int numberValue;
            
            // Each edit is checked anew, so a corrected value loses the error text of the last.
            this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "";

            if (this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value != null)
            {
                cellValue = this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value.ToString();
            }

            if (columnName == "(HTTP)User-Agent")
            {
                if (cellValue == "")
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "ZCS/1.0";
                }
            }
            else if (columnName == "(HTTP)Cookie")
            {
                if (cellValue == "")
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "mode=view; auto_page=1; blacklisted_tags=; locale=en; _sankakucomplex_session=<SESSION_ID>; __utma=<UTMA>; __utmb=<UTMB>; __utmc=<UTMC>; __utmz=<UTMZ>";
                }
            }
            else if (columnName == "Connection Retry")
            {
                // For example, "abc" fails TryParse and "-1" is below 0, so both become "3". "0"
                // is kept.
                if (!int.TryParse(cellValue, out numberValue) || numberValue < 0)
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "값이 0이상이어야 합니다.";
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "3";
                }
            }
            else if (columnName == "Download Thread Number")
            {
                // At least one thread is needed, so "0" or "x" becomes "2".
                if (!int.TryParse(cellValue, out numberValue) || numberValue < 1)
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "값이 1이상이어야 합니다.";
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "2";
                }
            }
            else if (columnName == "Download Interval (ms)")
            {
                // The fallback here is "2000", not the "0" default used at load, so a bad edit
                // lands on a different value than a fresh start.
                if (!int.TryParse(cellValue, out numberValue) || numberValue < 0)
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "값이 0이상이어야 합니다.";
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "2000";
                }
            }
            else if (columnName == "Use Save Path")
            {
                // The comparison is case-sensitive, so "yes" is replaced by "No".
                if (cellValue != "No" && cellValue != "Yes")
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "값은 No 또는 Yes가 되어야 합니다.";
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].Value = "No";
                }
            }
            else if (columnName == "Save Path")
            {
                // The path is kept even when the folder is missing, so OK still saves it; only the
                // error mark warns.
                if (!Directory.Exists(cellValue))
                {
                    this.kryptonDataGridView1.Rows[e.RowIndex].Cells["Column2"].ErrorText = "폴더가 존재하지 않습니다.";
                }
            }
        }

        /// <summary>
        /// Escape closes the dialog without saving, the same as Cancel.
        /// </summary>
        private void kryptonDataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column1 is read-only and rows can't be added or deleted, so the eight labels that act as
        /// INI keys stay fixed. The Load, CellEndEdit, KeyDown and button handlers are all wired
        /// here, so renaming a handler method needs the matching change in this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.kryptonDataGridView1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kButtonOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kButtonCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonDataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonDataGridView1
            // 
            this.kryptonDataGridView1.AllowUserToAddRows = false;
            this.kryptonDataGridView1.AllowUserToDeleteRows = false;
            this.kryptonDataGridView1.AllowUserToResizeColumns = false;
            this.kryptonDataGridView1.AllowUserToResizeRows = false;
            this.kryptonDataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.kryptonDataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.kryptonDataGridView1.Location = new System.Drawing.Point(12, 23);
            this.kryptonDataGridView1.MultiSelect = false;
            this.kryptonDataGridView1.Name = "kryptonDataGridView1";
            this.kryptonDataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.kryptonDataGridView1.RowTemplate.Height = 23;
            this.kryptonDataGridView1.Size = new System.Drawing.Size(344, 217);
            this.kryptonDataGridView1.TabIndex = 2;
            this.kryptonDataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.kryptonDataGridView1_CellEndEdit);
            this.kryptonDataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kryptonDataGridView1_KeyDown);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.FillWeight = 120F;
            this.Column1.HeaderText = "Misc";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Values";
            this.Column2.Name = "Column2";
            // 
            // kButtonOk
            // 
            this.kButtonOk.Location = new System.Drawing.Point(205, 246);
            this.kButtonOk.Name = "kButtonOk";
            this.kButtonOk.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Office2007Silver;
            this.kButtonOk.Size = new System.Drawing.Size(72, 27);
            this.kButtonOk.TabIndex = 26;
            this.kButtonOk.Values.Text = "확인";
            this.kButtonOk.Click += new System.EventHandler(this.kButtonOk_Click);
            // 
            // kButtonCancel
            // 
            this.kButtonCancel.Location = new System.Drawing.Point(284, 246);
            this.kButtonCancel.Name = "kButtonCancel";
            this.kButtonCancel.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Office2007Silver;
            this.kButtonCancel.Size = new System.Drawing.Size(72, 27);
            this.kButtonCancel.TabIndex = 26;
            this.kButtonCancel.Values.Text = "취소";
            this.kButtonCancel.Click += new System.EventHandler(this.kButtonCancel_Click);
            // 
            // FormConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 285);
            this.Controls.Add(this.kButtonCancel);
            this.Controls.Add(this.kButtonOk);
            this.Controls.Add(this.kryptonDataGridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfig";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "환경설정";
            this.Load += new System.EventHandler(this.FormConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonDataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
