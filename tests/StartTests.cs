using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZzalCollectShuttle.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_lists_the_sites_writes_missing_settings_and_logs_the_start()
        {
            FormMain form = Ui.Start();

            Ui.Run(() =>
            {
                Assert.Equal(new[] {
                    "[0] Stand-in booru (page) -- http://127.0.0.1:18090/post?page=[page]&limit=3&tags=[tags]",
                    "[1] Stand-in booru (post number) -- ",
                    "[2] Custom" }, Ui.Get<ComboBox>(form, "comboBoxBooruLists").Items.Cast<string>());
                Assert.Equal("짤 수집 셔틀! 1.0 (Build 1)", form.Text);
            });
            Assert.Contains("SavePath=" + Ui.Dir.TrimEnd('/') + "\\새 폴더", File.ReadAllLines(Path.Combine(Ui.Dir, "settings.ini")));

            Ui.Modal(form.Close);
            string log = Directory.GetFiles(Ui.WorkDir).Single();
            Assert.Matches(@"/\d{4}_\d\d_\d\d \d\d_\d\d_\d\d\.txt$", log);
            Assert.StartsWith("Application Start (", File.ReadAllLines(log)[0]);
        }

        [Fact]
        public void Start_sends_the_HOME_screen_view_to_the_collector()
        {
            File.WriteAllText(Ui.HitLog, "");
            FormMain form = Ui.Start();

            Ui.WaitFor(() => Ui.Hits().Contains("cd=HOME"));
            string hit = Ui.Hits().Split('\n').First(line => line.Contains("cd=HOME"));
            Assert.Contains("t=screenview", hit);
            Assert.Contains("&av=1.0&", hit);

            // A collector that answers with an error, or that nobody listens for, costs its hit
            // and nothing else: the program goes on.
            ToolStripMenuItem logView = Ui.Get<ToolStripMenuItem>(form, "로그뷰ToolStripMenuItem");
            try
            {
                Ui.Proxy(Ui.RefusingPort);
                Ui.Run(logView.PerformClick);
                Ui.WaitFor(() => Ui.Refused().Any(request => request.StartsWith("/collect ")));
                Ui.Proxy(Ui.RefusingPort + 1);
                Ui.Run(logView.PerformClick);
                Thread.Sleep(1000);
            }
            finally
            {
                Ui.Proxy(Ui.Port);
            }
            Assert.True(Ui.Run(() => form.Visible));
            Ui.Run(Ui.Get<Forms.FormLogView>(form, "_frmLog").Close);
            Ui.Modal(form.Close);
        }
    }
}
