/*
 * Test harness for the updater window. UpdaterRun builds a fresh temp folder with the shipped
 * language.xml and SystemSet.ini plus generated tmpversion.ini and UpdateServer.ini. It then runs
 * FormUpdate on its own message-loop thread, reads private controls by reflection, and sends reads
 * and clicks to that thread. ZipServer answers HTTP on a loopback port with one fixed archive and
 * counts GETs. Tests run one at a time because Start changes the process-wide current directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Update.Tests
{
    /// <summary>
    /// Runs FormUpdate as Program starts it, in a temp working folder holding the shipped data files.
    /// </summary>
    sealed class UpdaterRun : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each run's folder apart from every other run.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "updtest_" + Guid.NewGuid().ToString("N"));
        public FormUpdate Form;
        Thread ui;

        public UpdaterRun(string latestVersion, params string[] servers)
        {
            string shipped = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(Dir, "config"));
            File.Copy(Path.Combine(shipped, "language.xml"), Path.Combine(Dir, "language.xml"));
            File.Copy(Path.Combine(shipped, "config", "SystemSet.ini"), Config("SystemSet.ini"));
            // IsUpdate=1 marks an update as pending, and No is the latest version the window
            // compares with the installed one.
            File.WriteAllText(Config("tmpversion.ini"), "[Version]\nNo=" + latestVersion + "\nIsUpdate=1\n");
            // One server URL per line, in probe order; with no arguments the file is empty.
            File.WriteAllLines(Config("UpdateServer.ini"), servers);
        }

        public string Config(string name) { return Path.Combine(Dir, "config", name); }

        public void Start()
        {
            // The form is created after this, so any relative path it opens resolves inside Dir.
            Environment.CurrentDirectory = Dir;
            var shown = new ManualResetEventSlim();
            // The form is created and run on this thread, which leaves the test thread free to
            // poll and wait.
            ui = new Thread(() =>
            {
                Form = new FormUpdate();
                // Start returns only after the window is first displayed, or fails the test after
                // 20 seconds.
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            ui.Start();
            Xunit.Assert.True(shown.Wait(20000), "the window did not open");
        }

        public T Control<T>(string name) where T : Control
        {
            // Controls are private fields of FormUpdate; a wrong name makes GetField return null
            // and GetValue throw.
            return (T)typeof(FormUpdate).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>
        /// Invoke runs read on the form's thread and waits for its result; the handle it needs
        /// exists once Start has returned.
        /// </summary>
        public TResult OnUi<TResult>(Func<TResult> read) { return (TResult)Form.Invoke(read); }

        public string Text(string control) { return OnUi(() => Control<Control>(control).Text); }

        /// <summary>
        /// BeginInvoke queues the click and returns at once, so a click that closes the form cannot
        /// block the test.
        /// </summary>
        public void Click(string button) { Form.BeginInvoke(new Action(() => Control<Button>(button).PerformClick())); }

        /// <summary>
        /// The UI thread ends when Application.Run returns, which happens once the form has closed.
        /// </summary>
        public bool Closed { get { return !ui.IsAlive; } }

        public string Log(string name)
        {
            // The log folder is named by today's date, so the updater is expected to write into a
            // dated folder under Log.
            string file = Path.Combine(Dir, "Log", DateTime.Now.ToString("yyyyMMdd"), name);
            if (!File.Exists(file)) return "";
            // Mono lets no other reader into a file that the program holds open for appending.
            var cat = Process.Start(new ProcessStartInfo("cat", "'" + file + "'") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
            return cat.StandardOutput.ReadToEnd();
        }

        /// <summary>
        /// Polls every 50 ms and returns false once ms milliseconds have passed; the default 20000
        /// allows about 400 checks.
        /// </summary>
        public static bool Until(Func<bool> condition, int ms = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > ms) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public void Dispose()
        {
            if (ui != null && ui.IsAlive)
            {
                // ToArray takes a snapshot because closing forms changes OpenForms; each Close is
                // queued onto that form's own thread.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
                    open.BeginInvoke(new Action(open.Close));
                // Waits up to 10 seconds so the next test does not start while this window is
                // still running.
                ui.Join(10000);
            }
            // Moves the process out of Dir so the folder is no longer the current directory.
            Environment.CurrentDirectory = Path.GetTempPath();
        }
    }

    /// <summary>
    /// An update server on a loopback port: answers every request with the zip it was given.
    /// </summary>
    sealed class ZipServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Url has no trailing slash; the prefix below adds one, as HttpListener requires.
        /// </summary>
        public readonly string Url = "http://127.0.0.1:" + FreePort();
        public int Gets;

        public ZipServer(byte[] zip)
        {
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is closed, and that ends the serving
                    // thread.
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    // The length is set for every method, so a HEAD reply reports the archive size
                    // without sending a body.
                    context.Response.ContentLength64 = zip.Length;
                    if (context.Request.HttpMethod == "GET")
                    {
                        // Only GET requests are counted and sent the archive body.
                        Gets++;
                        context.Response.OutputStream.Write(zip, 0, zip.Length);
                    }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        public static int FreePort()
        {
            // Port 0 asks the system for any free port; stopping the probe releases it, so nothing
            // is listening there.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() { listener.Close(); }
    }
}
