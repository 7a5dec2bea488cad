using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZzalCollectShuttle.Stubs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZzalCollectShuttle.Tests
{
    /// <summary>
    /// Runs the program's windows on one UI thread for the whole run, beside the stand-in server
    /// (port 18090, the analytics collector reached as the proxy) and with the shutdown stand-in
    /// first on PATH. The program's folder is this one, where the console runner lies. A proxy on
    /// RefusingPort answers every request with 503 and keeps its path and Cookie header.
    /// </summary>
    static class Ui
    {
        public const int Port = 18090;
        public const int RefusingPort = 18091;
        private static readonly List<string> _refused = new List<string>();
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string HitLog = Path.Combine(Path.GetTempPath(), "zcs-hits-" + Guid.NewGuid() + ".log");
        public static readonly string ShutdownLog = Path.Combine(Path.GetTempPath(), "zcs-shutdown-" + Guid.NewGuid() + ".log");
        public static string WorkDir;

        private static Control _invoker;

        static Ui()
        {
            string stubs = Path.GetFullPath(Path.Combine(Dir, "../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("SHUTDOWN_LOG", ShutdownLog);

            new StubServer(Port, HitLog, Path.Combine(Dir, "gallery.txt")).Start();
            Proxy(Port);
            HttpListener refusing = new HttpListener();
            refusing.Prefixes.Add("http://*:" + RefusingPort + "/");
            refusing.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = refusing.GetContext();
                    context.Request.InputStream.CopyTo(Stream.Null);
                    lock (_refused)
                    {
                        _refused.Add(context.Request.Url.AbsolutePath + " " + context.Request.Headers["Cookie"]);
                    }
                    context.Response.StatusCode = 503;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            string sites = File.ReadAllText(Path.Combine(Dir, "boorulists.ini"));
            File.WriteAllText(Path.Combine(Dir, "boorulists.ini"), sites.Replace(":18080/", ":" + Port + "/"));

            // The UI thread must not touch this class's statics before this constructor ends.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control invoker = null;
            Thread thread = new Thread(() =>
            {
                Application.EnableVisualStyles();
                invoker = new Control();
                IntPtr handle = invoker.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            _invoker = invoker;
        }

        public static void Proxy(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public static string[] Refused()
        {
            lock (_refused)
            {
                return _refused.ToArray();
            }
        }

        public static void Run(Action action)
        {
            _invoker.Invoke(action);
        }

        public static T Run<T>(Func<T> func)
        {
            return (T)_invoker.Invoke(func);
        }

        /// <summary>
        /// Runs the action on the UI thread while a timer there hands each modal window it opens
        /// to onDialog (or closes it). Returns the texts of the message boxes shown.
        /// </summary>
        public static List<string> Modal(Action action, Action<Form> onDialog = null)
        {
            List<string> messages = new List<string>();
            Run(() =>
            {
                HashSet<Form> seen = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
                    {
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(form));
                        }
                        if (text == null && onDialog != null)
                        {
                            onDialog(form);
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                finally
                {
                    timer.Dispose();
                }
            });
            return messages;
        }

        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Run(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Writes settings.ini from the given key=value lines (none: no file) and starts the main
        /// window as Program.Main does, in a new working folder for its log file.
        /// </summary>
        public static FormMain Start(params string[] settings)
        {
            string settingsPath = Path.Combine(Dir, "settings.ini");
            File.Delete(settingsPath);
            if (settings.Length > 0)
            {
                File.WriteAllLines(settingsPath, new[] { "[ZzalCollectShuttle]" }.Concat(settings));
            }
            WorkDir = NewDir();
            Environment.CurrentDirectory = WorkDir;
            return Run(() =>
            {
                FormMain form = new FormMain();
                form.Show();
                return form;
            });
        }

        public static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zcs-" + Guid.NewGuid())).FullName;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static string Status(FormMain form)
        {
            return Run(() => form.ToolTipStatusString);
        }

        public static string Log(FormMain form)
        {
            return Get<Forms.FormLogView>(form, "_frmLog").GetLog();
        }

        /// <summary>
        /// Presses 시작 and waits for the run's end ("Done" in the status bar).
        /// </summary>
        public static void Collect(FormMain form)
        {
            Run(() => Get<Button>(form, "buttonStart").PerformClick());
            WaitFor(() => form.ToolTipStatusString.StartsWith("Done ("));
        }

        public static string Hits()
        {
            using (StreamReader reader = new StreamReader(new FileStream(HitLog, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
