/*
 * xUnit tests that run the updater window through UpdaterRun and serve archives from a loopback
 * ZipServer. Each test writes a latest version into tmpversion.ini: Current means up to date, and
 * 1.0.1 means an update is due. The tests then check window texts, buttons, extracted files, ini
 * changes, log lines and processes started or ended. The paths covered are: already current,
 * download and extract, unreachable server, no server, failed start, starting the client, exiting,
 * and ending a running client process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Update.Tests
{
    public class FormUpdateTests
    {
        const string Current = "1.0.0"; // [Version] No of the shipped SystemSet.ini

        // Written like a streaming tool writes it: sizes only after each entry's data.
        class OneWayStream : MemoryStream
        {
            /// <summary>
            /// Reporting no seek support is enough; writes still land in the memory buffer, so
            /// ToArray below returns the whole archive.
            /// </summary>
            public override bool CanSeek { get { return false; } }
        }

        /// <summary>
        /// Writes to an ordinary seekable MemoryStream; with no entries it yields an archive with
        /// no files, as the up-to-date test serves.
        /// </summary>
        static byte[] BuildZip(params Tuple<string, byte[]>[] entries)
        {
            return BuildZip(new MemoryStream(), entries);
        }

        static byte[] BuildZip(MemoryStream memory, params Tuple<string, byte[]>[] entries)
        {
            // The archive is complete only once this using block disposes the zip stream, so
            // ToArray is called after it.
            using (var zip = new ZipOutputStream(memory))
            {
                foreach (var entry in entries)
                {
                    // Entry names keep their folder part, so "sub/b.bin" is expected to be
                    // extracted into a sub folder.
                    zip.PutNextEntry(new ZipEntry(entry.Item1));
                    zip.Write(entry.Item2, 0, entry.Item2.Length);
                }
            }
            return memory.ToArray();
        }

        [Fact]
        public void Opens_with_texts_from_language_file_and_current_version()
        {
            using (var run = new UpdaterRun(Current))
            {
                run.Start();
                // The form lives on UpdaterRun's own thread, so its properties are read through
                // OnUi.
                Assert.Equal("交易系统-更新", run.OnUi(() => run.Form.Text));
                Assert.Equal("当前版本：", run.Text("label_currentVersion"));
                Assert.Equal(Current, run.Text("label_currVersion_content"));
            }
        }

        [Fact]
        public void Up_to_date_shows_so_and_downloads_nothing()
        {
            // A server is listed, but because the version matches, no GET is expected to reach it.
            using (var server = new ZipServer(BuildZip()))
            using (var run = new UpdaterRun(Current, server.Url))
            {
                run.Start();
                Assert.Equal("已是最新版本", run.Text("lblStatus"));
                Assert.Equal("关 闭", run.Text("button_Exit"));
                Assert.True(run.OnUi(() => run.Control<Button>("button_StartClient").Visible));
                // Gets counts only GET requests, so a HEAD probe would not make this fail.
                Assert.Equal(0, server.Gets);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Update_downloads_and_extracts_every_entry_and_clears_IsUpdate(bool streamedZip)
        {
            // A fixed seed gives the same content on every run, and random bytes barely compress,
            // so the archive stays close to this size.
            var big = new byte[300000];
            new Random(7).NextBytes(big);
            byte[] zip = BuildZip(streamedZip ? new OneWayStream() : new MemoryStream(), Tuple.Create("a.txt", new byte[] { 104, 105 }), Tuple.Create("sub/b.bin", big));
            using (var server = new ZipServer(zip))
            // The first server can't be reached: the HEAD probe picks the one that answers.
            using (var run = new UpdaterRun("1.0.1", "http://127.0.0.1:" + ZipServer.FreePort(), server.Url))
            {
                run.Start();
                // label_msg is passed as the failure message, so a failed wait shows what the
                // window reported.
                Assert.True(UpdaterRun.Until(() => run.Text("lblStatus") == "更新成功"), run.Text("label_msg"));
                string target = Path.Combine(run.Dir, "telnorio_client_update_directory");
                Assert.Equal(new byte[] { 104, 105 }, File.ReadAllBytes(Path.Combine(target, "a.txt")));
                Assert.Equal(big, File.ReadAllBytes(Path.Combine(target, "sub", "b.bin")));
                // The downloaded archive must not remain in the target folder after extraction.
                Assert.False(File.Exists(Path.Combine(target, "UpdateFile.zip")));
                var bar = run.Control<ProgressBar>("progressBar1");
                // Progress events come from pool threads in no fixed order, so only the total is certain.
                Assert.True(UpdaterRun.Until(() => run.OnUi(() => bar.Maximum) == zip.Length));
                // Both files are written after the status is shown.
                Assert.True(UpdaterRun.Until(() => File.ReadAllText(run.Config("SystemSet.ini")).Contains("IsUpdate=\n")));
                // This read has no wait, so the test assumes tmpversion.ini is already written
                // once SystemSet.ini shows the cleared flag.
                Assert.Contains("IsUpdate=\n", File.ReadAllText(run.Config("tmpversion.ini")));
                Assert.True(run.OnUi(() => run.Control<Button>("button_StartClient").Visible));
            }
        }

        [Fact]
        public void Unreachable_server_shows_the_download_error_without_a_crash()
        {
            // A port that nothing listens on makes the only listed server unreachable.
            using (var run = new UpdaterRun("1.0.1", "http://127.0.0.1:" + ZipServer.FreePort()))
            {
                run.Start();
                Form box = null;
                // Any second open form is taken to be the error message box; the updater window
                // itself must stay open.
                Assert.True(UpdaterRun.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != run.Form)) != null));
                Assert.Equal("系统提示", box.Text);
                Assert.False(run.Closed);
                Assert.Equal("取 消", run.Text("button_Exit"));
                Assert.Equal("正在更新", run.Text("lblStatus"));
            }
        }

        [Fact]
        public void Empty_server_list_logs_no_server_and_downloads_nothing()
        {
            using (var run = new UpdaterRun("1.0.1"))
            {
                run.Start();
                // With UpdateServer.ini empty, the window is expected to log that no server was
                // found rather than try a download.
                Assert.Contains("未获取到可连接的服务器地址", run.Log("operationFileUpdate.txt"));
                Assert.False(run.OnUi(() => run.Control<ProgressBar>("progressBar1").Visible));
                // GetFiles throws if the folder is missing, so this also requires the download
                // folder to have been created, empty.
                Assert.Empty(Directory.GetFiles(Path.Combine(run.Dir, "telnorio_client_update_directory")));
            }
        }

        [Fact]
        public void Failure_while_starting_shows_the_fail_status()
        {
            using (var run = new UpdaterRun("1.0.1"))
            {
                // A file where the download folder must go makes the start fail.
                File.WriteAllText(Path.Combine(run.Dir, "telnorio_client_update_directory"), "");
                run.Start();
                // The failure must surface in the status, message and button labels instead of
                // closing the window.
                Assert.Equal("更新失败", run.Text("lblStatus"));
                Assert.Equal("更新程序启动失败", run.Text("label_msg"));
                Assert.Equal("关 闭", run.Text("button_Exit"));
            }
        }

        [Fact]
        public void Start_client_writes_NeedStart_and_closes()
        {
            using (var run = new UpdaterRun(Current))
            {
                run.Start();
                // Click only queues the click and returns, so Until waits for the UI thread to
                // end.
                run.Click("button_StartClient");
                Assert.True(UpdaterRun.Until(() => run.Closed));
                Assert.Contains("NeedStart=1", File.ReadAllText(run.Config("tmpversion.ini")));
            }
        }

        [Fact]
        public void Exit_closes_and_starts_Update3_when_present_else_logs_it()
        {
            // No Update3.exe exists in this first run, so exiting should log that it is missing.
            using (var run = new UpdaterRun(Current))
            {
                run.Start();
                run.Click("button_Exit");
                Assert.True(UpdaterRun.Until(() => run.Closed));
                Assert.Contains("Update3文件不存在", run.Log("operationFileUpdate.txt"));
            }
            using (var run = new UpdaterRun(Current))
            {
                string marker = Path.Combine(run.Dir, "started");
                // A shell script under the .exe name; running it creates the marker file, which
                // proves the updater started it.
                File.WriteAllText(Path.Combine(run.Dir, "Update3.exe"), "#!/bin/sh\ntouch '" + marker + "'\n");
                // The file needs the execute bit before it can be started on a Unix-like system.
                Process.Start("chmod", "+x '" + Path.Combine(run.Dir, "Update3.exe") + "'").WaitForExit();
                run.Start();
                run.Click("button_Exit");
                Assert.True(UpdaterRun.Until(() => run.Closed));
                Assert.True(UpdaterRun.Until(() => File.Exists(marker)));
            }
        }

        [Theory]
        [InlineData("updvictim")]
        [InlineData("updvictim.exe")] // a process name never carries the extension
        public void Start_ends_a_running_client_process(string mainExeName)
        {
            using (var run = new UpdaterRun(Current))
            {
                // A copy of sleep named updvictim gives a running process whose name matches
                // MainExeName, with or without the .exe suffix.
                string client = Path.Combine(run.Dir, "updvictim");
                File.Copy("/bin/sleep", client);
                Process.Start("chmod", "+x '" + client + "'").WaitForExit();
                // SystemSet.ini is replaced so that Version stays Current and MainExeName names
                // the copy.
                File.WriteAllText(run.Config("SystemSet.ini"), "[Version]\nNo=" + Current + "\n[VersionType]\nMainExeName=" + mainExeName + "\n");
                // sleep 60 keeps the process alive well past the 10-second wait, so it exits in
                // time only if the updater ends it.
                Process victim = Process.Start(client, "60");
                run.Start();
                Assert.True(victim.WaitForExit(10000));
            }
        }
    }
}
