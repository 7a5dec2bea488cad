using System;
using System.Windows.Forms;

namespace ZzalCollectShuttle.Forms
{
    /// <summary>
    /// 사용 방법: short usage text for the main window.
    /// </summary>
    public class FormHelp : Form
    {
        private TextBox textBoxHelp;
        private Button buttonOk;

        public FormHelp()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxHelp = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxHelp
            // 
            this.textBoxHelp.Location = new System.Drawing.Point(12, 12);
            this.textBoxHelp.Multiline = true;
            this.textBoxHelp.Name = "textBoxHelp";
            this.textBoxHelp.ReadOnly = true;
            this.textBoxHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxHelp.TabStop = false;
            this.textBoxHelp.Size = new System.Drawing.Size(516, 300);
            this.textBoxHelp.Text = String.Join(Environment.NewLine, new string[] {
                "1. booru 목록에서 사이트를 고르면 boorulists.ini에 적힌 값이 채워집니다. Custom을 고르면 모든 칸을 비우고 직접 입력합니다.",
                "",
                "2. booru /post 페이지: 목록 페이지의 URL입니다. [page]는 페이지 번호, [pid]는 글 위치(20씩 증가), [tags]는 태그, [sub_page]는 서브 페이지 번호로 바뀝니다.",
                "",
                "3. [page]범위와 [sub_page]범위는 시작-끝 형식으로 적습니다. (예: 1-5) 서브 페이지 범위는 비워 둘 수 있습니다.",
                "",
                "4. 글번호 기반: 목록 페이지 대신 Post Url 뒤에 글번호를 붙여 Post Start No.부터 Post End No.까지 받습니다.",
                "",
                "5. Post Link(Regex)는 목록 페이지에서 게시글 주소를, Contents(Regex)는 게시글에서 받을 파일 주소를 찾는 정규식입니다. 주소가 들어갈 부분을 ( )로 묶어야 합니다. + 버튼으로 Contents(Regex)를 두 개까지 더 추가하고, - 버튼으로 뺍니다.",
                "",
                "6. use [tags]: 태그 하나로 목록을 거릅니다. ignore tags: 제목에 이 태그(쉼표로 구분)가 있는 파일은 Excluded 폴더에 저장합니다.",
                "",
                "7. 저장 폴더는 … 버튼으로 고릅니다. gif와 swf 파일은 각각 gif, swf 폴더에 저장됩니다.",
                "",
                "8. 중복 건너 뜀은 이미 있는 파일을 받지 않고, 중복 덮어 씀은 다시 받아 덮어 씁니다.",
                "",
                "9. 시작을 누르면 수집을 시작하고, 중지를 누르면 받고 있는 파일까지 받은 뒤 멈춥니다." });
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(456, 320);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(72, 27);
            this.buttonOk.Text = "확인";
            // 
            // FormHelp
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 359);
            this.Controls.Add(this.textBoxHelp);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "사용 방법";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
