using System;
using System.Text;
using System.Windows.Forms;

namespace ZzalCollectShuttle.Forms
{
    /// <summary>
    /// Log window. It keeps every note of a session; FormMain writes the whole log to the log file
    /// on exit. Closing the window only hides it, so the 로그 menu can show it again.
    /// </summary>
    public class FormLogView : Form
    {
        private StringBuilder _log = new StringBuilder();

        private TextBox textBoxLog;

        public FormLogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called from worker and stop threads. The line is kept at once; the text box is only
        /// touched on the window's thread, and only once its handle exists (the handle's creation
        /// fills it with every line so far).
        /// </summary>
        public void AddLog(string log)
        {
            lock (this._log)
            {
                this._log.AppendLine(log);

                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action<string>(this.textBoxLog.AppendText), log + Environment.NewLine);
                }
            }
        }

        public string GetLog()
        {
            lock (this._log)
            {
                return this._log.ToString();
            }
        }

        private void FormLogView_HandleCreated(object sender, EventArgs e)
        {
            lock (this._log)
            {
                this.textBoxLog.Text = this._log.ToString();
            }
        }

        private void FormLogView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void InitializeComponent()
        {
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBoxLog
            // 
            this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLog.TabStop = false;
            this.textBoxLog.WordWrap = false;
            // 
            // FormLogView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.textBoxLog);
            this.Name = "FormLogView";
            this.ShowIcon = false;
            this.Text = "로그";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLogView_FormClosing);
            this.HandleCreated += new System.EventHandler(this.FormLogView_HandleCreated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
