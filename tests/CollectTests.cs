using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZzalCollectShuttle.Tests
{
    public class CollectTests
    {
        /// <summary>
        /// settings.ini lines for a run on shipped site 0 (pages) or 1 (post numbers).
        /// </summary>
        private static string[] Settings(string save, int threads, int site, int interval = 0)
        {
            return new[] { "UseSavePath=Yes", "SavePath=" + save, "DownloadThreadNumber=" + threads,
                           "MaximumTryAgain=2", "DownloadInterval=" + interval, "LastSelected=" + site };
        }

        private static string[] Files(string save)
        {
            return Directory.GetFiles(save, "*", SearchOption.AllDirectories)
                            .Select(file => file.Substring(save.Length + 1)).OrderBy(file => file).ToArray();
        }

        private static void Range(FormMain form, string start, string end)
        {
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(form, "textBoxSeqStartNumber").Text = start;
                Ui.Get<TextBox>(form, "textBoxSeqEndNumber").Text = end;
            });
        }

        [Fact]
        public void Page_mode_saves_two_listing_pages_with_two_threads_into_their_folders()
        {
            string save = Ui.NewDir();
            FormMain form = Ui.Start(Settings(save, 2, 0).Concat(new[] { "UseExcludeTags=Yes", "ExcludeTags=swimsuit" }).ToArray());
            Ui.Run(() => Ui.Get<TextBox>(form, "textBoxLimit").Text = "1-2");

            Ui.Collect(form);

            // Three posts a page, newest first: page 1 holds posts 8, 7, 6 and page 2 posts 5, 4, 3.
            Assert.Equal(new[] { "Excluded/swimsuit.jpg", "scenery.jpg", "shimakaze.jpg",
                                 "touhou/gif/flandre.gif", "touhou/swf/bad_apple.swf" }, Files(save));
            Assert.Equal(36000, new FileInfo(Path.Combine(save, "shimakaze.jpg")).Length);
            Assert.Contains("[1] Page = 1", Ui.Log(form));
            Assert.Contains("[0] Page = 2", Ui.Log(form));

            // In pid mode the threads take turns by the 20 items the counter steps: pid 1, then 21.
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(form, "textBoxPostPage").Text = "http://127.0.0.1:18090/post?pid=[pid]&limit=3&tags=[tags]";
                Ui.Get<TextBox>(form, "textBoxLimit").Text = "0-21";
                Ui.Get<TextBox>(form, "textBoxSavePath").Text = Ui.NewDir();
            });
            Ui.Collect(form);
            Assert.Equal(new[] { "[0] Pid = 1", "[1] Pid = 21" },
                         Regex.Matches(Ui.Log(form), @"\[\d\] Pid = \d+").Cast<Match>().Select(match => match.Value).OrderBy(note => note));
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Post_number_mode_shares_the_posts_out_across_two_threads()
        {
            string save = Ui.NewDir();
            FormMain form = Ui.Start(Settings(save, 2, 1).Concat(new[] { "Cookie=session=abc" }).ToArray());
            Range(form, "1", "3");

            Ui.Collect(form);

            Assert.Equal(new[] { "love live! school idol project/honoka.png", "touhou/gif/flandre.gif", "touhou/reimu.jpg" }, Files(save));
            Assert.Contains("[1] /image/1/reimu.jpg", Ui.Log(form));
            Assert.Contains("[0] /image/2/honoka.png", Ui.Log(form));
            Assert.Contains("[1] /image/3/flandre.gif", Ui.Log(form));

            // A post page goes out with the Cookie setting (here refused, then fetched again). The
            // site is named, as loopback addresses pass by the proxy.
            Range(form, "1", "1");
            Ui.Run(() => Ui.Get<TextBox>(form, "textBoxSourceUrl").Text = "http://booru.test/post/show/");
            try
            {
                Ui.Proxy(Ui.RefusingPort);
                Ui.Run(() => Ui.Get<Button>(form, "buttonStart").PerformClick());
                Ui.WaitFor(() => Ui.Refused().Any(request => request.StartsWith("/post/show/1 ")));
            }
            finally
            {
                Ui.Proxy(Ui.Port);
            }
            Ui.WaitFor(() => form.ToolTipStatusString.StartsWith("Done ("));
            Assert.Contains("/post/show/1 session=abc", Ui.Refused());
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Saving_skips_or_overwrites_duplicates_retries_small_files_and_notes_missing_contents()
        {
            string save = Ui.NewDir();
            string scenery = Path.Combine(save, "scenery.jpg");
            File.WriteAllText(scenery, "old");
            FormMain form = Ui.Start(Settings(save, 1, 1));

            // A file under 35000 bytes fails, is not kept and is tried twice more.
            Range(form, "4", "7");
            Ui.Collect(form);
            Assert.Equal("old", File.ReadAllText(scenery));
            Assert.Contains("중복 파일 발견", Ui.Log(form));
            Assert.Equal(3, Regex.Matches(Ui.Log(form), "Download Failed; sky.jpg").Count);
            Assert.False(File.Exists(Path.Combine(save, "sky.jpg")));
            Assert.Contains("t=exception", Ui.Hits().Split('\n').First(hit => hit.Contains("exd=DownloadFailed")));

            // Overwriting fetches it again.
            Ui.Run(() => Ui.Get<RadioButton>(form, "radDupliRewrite").Checked = true);
            Ui.Collect(form);
            Assert.Equal(39000, new FileInfo(scenery).Length);

            // With the extra row removed ("-"), no contents regex matches the flash post's <embed>.
            Ui.Run(() => ((Button)Ui.Get<Panel>(form, "panelDetail").Controls["newButton1"]).PerformClick());
            Range(form, "5", "5");
            Ui.Collect(form);
            Assert.Contains("Contents 찾기 실패 http://127.0.0.1:18090/post/show/5", Ui.Log(form));
            Ui.Modal(form.Close);
        }

        [Fact]
        public void Stop_waits_for_the_threads_then_runs_the_shutdown_stand_in_when_checked()
        {
            string save = Ui.NewDir();
            File.Delete(Ui.ShutdownLog);
            FormMain form = Ui.Start(Settings(save, 2, 1, 3000));
            Button start = Ui.Get<Button>(form, "buttonStart");
            Ui.Run(() => Ui.Get<CheckBox>(form, "cbSystemOff").Checked = true);

            // A run that ends by itself shuts down once too.
            Range(form, "1", "1");
            Ui.Collect(form);
            Ui.WaitFor(() => File.Exists(Ui.ShutdownLog));
            Thread.Sleep(500);
            Assert.Equal(new[] { "/s /f /t 0" }, File.ReadAllLines(Ui.ShutdownLog));
            File.Delete(Ui.ShutdownLog);

            Range(form, "1", "8");
            Ui.Run(start.PerformClick);
            Ui.WaitFor(() => Ui.Log(form).Contains("/image/"));

            List<string> messages = Ui.Modal(() =>
            {
                start.PerformClick();
                start.PerformClick();
            });

            Assert.Equal(new[] { "중지 중입니다.\n\n현재 받고 있는 이미지까지 받고 중지 합니다.(남은 스레드: 2 개)" }, messages);
            Ui.WaitFor(() => form.ToolTipStatusString == "Job complete" && start.Text == "시작");
            Assert.True(Files(save).Length < 8);
            Ui.WaitFor(() => File.Exists(Ui.ShutdownLog));
            Assert.Equal("/s /f /t 0", File.ReadAllLines(Ui.ShutdownLog)[0]);
            Ui.WaitFor(() => Ui.Hits().Contains("ec=SYSTEM_OFF"));
            Assert.Contains("ec=STOP", Ui.Hits());
            Assert.Contains("ec=JOB_COMPLETE", Ui.Hits());
            Ui.Modal(form.Close);
        }
    }
}
