using System;
using System.Windows.Forms;
using ZzalCollectShuttle.Properties;

namespace ZzalCollectShuttle.Forms
{
    /// <summary>
    /// 짤 수집 셔틀에 대해: the program's name with its version and build.
    /// </summary>
    public class FormAbout : Form
    {
        private Label labelName;
        private Label labelVersion;
        private Button buttonOk;

        public FormAbout()
        {
            InitializeComponent();

            this.labelVersion.Text = "Version " + Resources.AppVersion + " (Build " + Resources.BuildVersion + ")";
        }

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("맑은 고딕", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelName.Location = new System.Drawing.Point(20, 20);
            this.labelName.Name = "labelName";
            this.labelName.Text = "짤 수집 셔틀!";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(22, 60);
            this.labelVersion.Name = "labelVersion";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(188, 90);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(72, 27);
            this.buttonOk.Text = "확인";
            // 
            // FormAbout
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 129);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "짤 수집 셔틀에 대해";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
