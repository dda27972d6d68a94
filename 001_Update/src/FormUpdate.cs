/*
 * Runs a WinForms updater window that brings the client up to the version named in tmpversion.ini.
 * On load it reads label text from language.xml, reads the INI files under config, kills running
 * processes named after the main client executable and any Update3 process in this program's
 * directory, and then compares the target version with Version/No in SystemSet.ini. When the two
 * differ, it probes the configured servers with parallel HEAD requests, downloads client.zip with
 * WebClient, and on completion extracts it into the update folder, deletes the zip and clears
 * IsUpdate in both INI files. Progress and completion callbacks arrive off the UI thread and reach
 * the controls through BeginInvoke or Invoke. Every close path starts Update3.exe, and the start
 * button first writes NeedStart=1 to tmpversion.ini.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.Xml;
using System.Threading.Tasks;
using Update.Properties;
using WpfPicture.CommonFunction;
namespace Update
{
    public partial class FormUpdate : Form
    {
        /// <summary>
        /// Child element name that GetContent reads under each language.xml entry, so "cn" selects
        /// the cn text of every label.
        /// </summary>
        public string language = "cn";
        /// <summary>
        /// Parsed language.xml, set by Init; until then GetContent returns an empty string for
        /// every name.
        /// </summary>
        XElement root;
        /// <summary>
        /// Win32 INI writer, used by IniWriteValue.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Win32 INI reader, used by IniReadValue with a fixed 255-character buffer.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        /// <summary>
        /// 更新文件下载文件夹路径
        /// </summary>
        public string UpdateFiles = Environment.CurrentDirectory + "\\telnorio_client_update_directory";
        /// <summary>
        /// Read into serversetConfig on load and rewritten from that dictionary after a successful
        /// extraction.
        /// </summary>
        public string ServerSetFile = Directory.GetCurrentDirectory() + "\\config\\SystemSet.ini";
        /// <summary>
        /// Supplies the target Version/No and receives IsUpdate cleared on success and NeedStart=1
        /// from the start button.
        /// </summary>
        public string TmpVersionFile = Directory.GetCurrentDirectory() + "\\config\\tmpversion.ini";
        //默认更新文件服务器配置文件
        private string UpdateServerFile = Directory.GetCurrentDirectory() + "\\config\\UpdateServer.ini";
        /// <summary>
        /// Section name to key/value map of SystemSet.ini, filled in FormUpdate_Load and later
        /// saved back to the file.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> serversetConfig = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Target version read from tmpversion.ini; an empty string when the key is absent.
        /// </summary>
        public string latestVersion = "";
        //客户端主程序
        public string mainExeName = "CybeRa.exe";

        /// <summary>
        /// Stays null until FormUpdate_Load creates it, so logException and logOperation do nothing
        /// before that point, including for failures inside Init.
        /// </summary>
        WritePicLog exceptionLog;
        WritePicLog operationLog;
        #region 窗体初始化
        public FormUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every step runs inside one try, so a failure anywhere leaves the window in its failed
        /// state through the catch below.
        /// </summary>
        private void FormUpdate_Load(object sender, EventArgs e)
        {
            try
            {
                // Must come before any GetContent call, because it loads the language tree that
                // GetContent searches.
                Init();
                progressBar1.Visible = false;
                progressBar1.BackColor = ColorTranslator.FromHtml("#e6e6e6");
                string logFolderPath = System.IO.Directory.GetCurrentDirectory() + "\\Log\\";
                if (!Directory.Exists(logFolderPath))
                {
                    Directory.CreateDirectory(logFolderPath);
                }

                // Both logs go into the Log folder, which is created just above when missing.
                exceptionLog = new WritePicLog(logFolderPath + "\\exceptionLogUpdate.txt", 11);
                operationLog = new WritePicLog(logFolderPath + "\\operationFileUpdate.txt", 11);
                //默认更新文件服务器
                string[] defUpdServers = CommonFunction.getFileContent(UpdateServerFile);
                //服务器配置文件
                serversetConfig = CommonFunction.getIniFileContentToDic(ServerSetFile, true);

                //从服务器配置中获取文件名
                string exeFileName = CommonFunction.getIniValueFromDic("VersionType", "MainExeName", serversetConfig);
                // When VersionType/MainExeName is empty or missing, the default CybeRa.exe is
                // kept.
                if (!string.IsNullOrEmpty(exeFileName))
                {
                    mainExeName = exeFileName;
                }
                logOperation("mainExeName=" + mainExeName);
                //关闭客户端主程序进程
                Process[] myprocesses = Process.GetProcesses();
                if (myprocesses != null && myprocesses.Length > 0)
                {
                    // Matches on the name without extension, ignoring case: "CybeRa.exe" becomes
                    // "CYBERA" and kills a process named cybera.
                    for (int i = myprocesses.Length - 1; i >= 0; i--)
                    {
                        if (myprocesses[i].ProcessName.ToUpper() == Path.GetFileNameWithoutExtension(mainExeName).ToUpper())
                        {
                            myprocesses[i].Kill();
                        }
                    }
                }
                //关闭当前所有指定进行
                Process[] process = Process.GetProcessesByName("Update3");
                foreach (Process p in process)
                {
                    // Processes whose main module cannot be read are left running.
                    if (p.MainModule == null)
                    {
                        continue;
                    }

                    // BaseDirectory ends with a separator, so "C:\App\" becomes "C:\App", the same
                    // as the directory of "C:\App\Update3.exe". Copies in other folders are
                    // skipped.
                    if (Path.GetDirectoryName(p.MainModule.FileName) != Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory))
                    {
                        continue;
                    }
                    p.Kill();
                }


                if (!System.IO.Directory.Exists(UpdateFiles))
                {
                    System.IO.Directory.CreateDirectory(UpdateFiles);
                }
                //版本临时文件
                latestVersion = IniReadValue("Version", "No", TmpVersionFile);
                logOperation("latestVersion=" + latestVersion);
                label_currVersion_content.Text = CommonFunction.getIniValueFromDic("Version", "No", serversetConfig);

                //调整位置
                label_currVersion_content.Location = new Point(label_currentVersion.Location.X + label_currentVersion.Width + 2, label_currVersion_content.Location.Y);
                label_lastVersion_content.Text = string.Format(GetContent(label_lastVersion_content.Name), latestVersion);
                // Equal versions skip the download and offer the start button. Two empty values
                // also count as equal.
                if (latestVersion == CommonFunction.getIniValueFromDic("Version", "No", serversetConfig))
                {
                    button_Exit.Text = GetContent("button_Close");
                    lblStatus.Text = GetContent("Msg_Content_100001");
                    label_lastVersion_content.Text = "";
                    updateMsg("");
                    button_StartClient.Visible = true;
                    button_StartClient.Enabled = true;
                    return;
                }
                // Any failure to read UpdateServer.ini surfaces as an exception and lands in the
                // catch below.
                string url = GetServerByReturnSpeed(defUpdServers.ToList());
                // When no server is available, the load ends here and only a log line records it.
                if (string.IsNullOrWhiteSpace(url))
                {
                    logOperation("未获取到可连接的服务器地址");
                    return;
                }
                else
                {
                    logOperation("url=" + url);
                }
                updateMsg(GetContent("Msg_Content_100002"));
                progressBar1.Visible = true;

                // DownloadFileAsync returns at once. The two handlers fire later, off the UI
                // thread, and marshal their control updates themselves.
                Task.Factory.StartNew(() =>
                {
                    using (var client = new WebClient())
                    {
                        try
                        {
                            client.DownloadFileCompleted += client_DownloadFileCompleted;
                            client.DownloadProgressChanged += client_DownloadProgressChanged;
                            //下载文件到指定路径，该路径下已有的同名文件会被替换
                            client.DownloadFileAsync(new Uri(url + "//client.zip"), UpdateFiles + "\\UpdateFile.zip");
                        }
                        catch (WebException ex)
                        {
                            MessageBox.Show(ex.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                        }
                    }
                });//启动线程
            }
            catch (Exception ex)
            {
                // Shows the failed state: close caption, fail icon and text, plus the failure
                // message in label_msg.
                button_Exit.Text = GetContent("button_Close");
                SetStatusLblICO(false);
                updateMsg(GetContent("Msg_Content_100006"));
                this.logException(ex);
            }
        }
        private void button_StartClient_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled first so a second click cannot repeat the write while the form is
                // closing.
                button_StartClient.Enabled = false;
                //增加需要启动客户端的标识
                IniWriteValue("Version", "NeedStart", "1", TmpVersionFile);
                // Close raises FormClosing, which starts Update3.exe.
                this.Close();
            }
            catch (Exception ex)
            {

            }
        }

        private void button_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs on every close path (exit button, start button, window close box), so Update3.exe
        /// is launched each time the form closes. The NeedStart flag in tmpversion.ini is what the
        /// start button adds on top of this.
        /// </summary>
        private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                string filePath = Directory.GetCurrentDirectory() + "\\Update3.exe";
                if (File.Exists(filePath))
                {
                    Process.Start(filePath);
                }
                else
                {
                    logOperation("Update3文件不存在！file=" + filePath);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sizes the window from the button height after layout. For example, a 30-pixel button
        /// gives a 450 by 300 window.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.Width = button_Exit.Height * 15;
            this.Height = button_Exit.Height * 10;
        }

        /// <summary>
        /// Switches the status label text and icon between the success and failure resources; only
        /// failure also replaces the version line.
        /// </summary>
        private void SetStatusLblICO(bool isSuccess)
        {
            if (isSuccess)
            {
                lblStatus.Text = GetContent("Msg_Content_100018");
                lblPic.Image = Resources.success;
            }
            else
            {
                lblStatus.Text = GetContent("Msg_Content_100019");
                lblPic.Image = Resources.fail;
                label_lastVersion_content.Text = GetContent("Msg_Content_100021");

            }
        }
        #endregion


        #region 通用公共方法
        #region UI线程通用方法
        /// <summary>
        /// 更改提示信息控件的文字
        /// </summary>
        public void updateMsg(string msg)
        {
            try
            {
                // From a worker thread the label change is queued with BeginInvoke and not
                // awaited; the message is logged on either path.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        label_msg.Text = msg;
                    }));
                }
                else
                {
                    label_msg.Text = msg;
                }
                this.logOperation(msg);
                Thread.Sleep(1);
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        public void updateprogressBarMsg(string msg)
        {
            try
            {
                // Also makes the label visible, since the designer starts it hidden.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        label_progressBar.Visible = true;
                        label_progressBar.Text = msg;
                    }));
                }
                else
                {
                    label_progressBar.Visible = true;
                    label_progressBar.Text = msg;
                }
                this.logOperation(msg);
                Thread.Sleep(1);
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        /// <summary>
        /// 显示当前进度条值
        /// </summary>
        /// <param name="values"></param>
        public void updateProcessBar(int values)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        // Skips the assignment when the new value or the current value is above
                        // 100.
                        if (progressBar1.Value <= 100 && values <= 100)
                        {
                            progressBar1.Value = values;
                        }
                    }));
                }
                else
                {
                    if (progressBar1.Value <= 100 && values <= 100)
                    {
                        progressBar1.Value = values;
                    }
                }
                Thread.Sleep(1);
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        #endregion


        #region 通用公共方法
        //ini对象包装
        //读取指定目标配置文件中的value
        public static string IniReadValue(string Section, string Key, string filePath)
        {
            try
            {
                // Values longer than the 255-character buffer come back truncated, and a missing
                // key returns the "" default.
                StringBuilder temp = new StringBuilder(255);
                int i = GetPrivateProfileString(Section, Key, "", temp, 255, filePath);
                return temp.ToString();
            }
            catch (Exception ex)
            {
                return "";
            }

        }

        /// <summary>
        /// 写入指定的配置文件中，如果没有匹配的节点，会创建新的节点
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        /// <param name="filePath"></param>
        public static void IniWriteValue(string Section, string Key, string Value, string filePath)
        {
            try
            {
                // Any exception from the write is ignored.
                WritePrivateProfileString(Section, Key, Value, filePath);
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="folderPath"></param>
        public static void createDir(string folderPath)
        {
            try
            {
                // Creates the parent first by recursion: "C:\a\b" makes "C:\a" and then "C:\a\b".
                // A path with no backslash makes Substring throw, which the catch absorbs, so
                // nothing is created.
                if (!Directory.Exists(folderPath))
                {
                    createDir(folderPath.Substring(0, folderPath.LastIndexOf("\\")));
                    Directory.CreateDirectory(folderPath);

                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion


        /// <summary>
        /// 从语言文件中初始化控件内容
        /// </summary>
        private void Init()
        {
            try
            {
                // Relative path, so the file is looked up in the current working directory.
                root = XElement.Load(@"language.xml");
                var title2 = from b in root.Descendants("title2")
                             select b;
                this.Text = GetContent("title");
                lblStatus.Text = GetContent(lblStatus.Name);
                label_currentVersion.Text = GetContent(label_currentVersion.Name);
                button_Exit.Text = GetContent("button_Cancel");
                button_StartClient.Text = GetContent(button_StartClient.Name);

                // Writes each title2 ProductName to the console; these lines affect no control.
                foreach (XElement b in title2)
                {
                    Console.WriteLine(b.Element("ProductName").Value);
                }


                XmlDocument doc = new XmlDocument();
                doc.Load(@"language.xml");
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        public string GetContent(string name)
        {
            try
            {
                if (root == null) { return ""; }
                // Searches only top-level elements, comparing their name attribute with the
                // requested control or message key.
                var title = from x in root.Elements()
                            where x.Attribute("name").Value == name
                            select x;
                XElement firstTitle = title.FirstOrDefault();
                if (firstTitle == null)
                {
                    return "";
                }
                else
                {
                    // An entry without a child for the current language throws here; the exception
                    // is logged and "" is returned.
                    return firstTitle.Element(language).Value;
                }
            }
            catch (Exception ex)
            {
                logException(ex);
                return "";
            }
        }
        /// <summary>
        /// 记录异常信息
        /// </summary>
        /// <param name="ex"></param>
        public void logException(Exception ex)
        {
            if (exceptionLog != null)
            {
                // Writes the message and the stack trace as two separate entries.
                exceptionLog.log(LogLevel.SYSTEMERROR, ex.Message);
                exceptionLog.log(LogLevel.SYSTEMERROR, ex.StackTrace);
            }

        }
        /// <summary>
        /// 记录系统操作、日志
        /// </summary>
        /// <param name="msg"></param>
        public void logOperation(string msg)
        {
            if (operationLog != null)
            {
                // Operation messages are written at the SYSTEMERROR level as well.
                operationLog.log(LogLevel.SYSTEMERROR, msg);
            }

        }

        /// <summary>
        /// 下载服务器程序事件
        /// </summary>
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On a download error only a message box appears, and the zip, the INI files and the
            // buttons stay as they were.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        // The bar is filled to whatever Maximum the progress handler last set from
                        // the total byte count.
                        progressBar1.Value = progressBar1.Maximum;
                    }));
                }
                else
                {
                    progressBar1.Value = progressBar1.Maximum;
                }
                updateMsg(GetContent("Msg_Content_100020"));
                updateMsg(GetContent("Msg_Content_100007"));

                //解压文件
                bool zipResult = ZipDis();
                // A failed extraction stops here, keeping the zip and leaving IsUpdate set.
                if (!zipResult)
                {
                    return;
                }
                updateMsg(GetContent("Msg_Content_100015"));
                //删除临时文件
                System.IO.File.Delete(UpdateFiles + "\\UpdateFile.zip");
                updateMsg(GetContent("Msg_Content_100018"));
                updateprogressBarMsg("");
                // Invoke waits until the UI thread applies the success state, so the INI writes
                // below happen after the buttons are enabled.
                this.Invoke(new Action(() =>
                {
                    this.button_Exit.Text = GetContent("button_Close");
                    this.label_lastVersion_content.Text = GetContent("Msg_Content_100020");
                    SetStatusLblICO(true);
                    button_StartClient.Enabled = true;
                    button_StartClient.Visible = true;
                }));

                //更新完  删除是否更新字段
                IniWriteValue("Version", "IsUpdate", "", TmpVersionFile);
                CommonFunction.updateDictionaryValue("Version", "IsUpdate", "", serversetConfig, true);
                CommonFunction.saveFileContent(ServerSetFile, CommonFunction.changeDictionaryToListString(serversetConfig));
            }
        }

        /// <summary>
        /// Rescales the bar to the byte count on every event. For example, 500000 of 2000000 bytes
        /// shows a quarter-full bar.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                // Each progress event also writes a log line through updateMsg.
                updateMsg(GetContent("Msg_Content_100004"));

                var state = e.UserState;
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        progressBar1.Minimum = 0;
                        progressBar1.Maximum = (int)e.TotalBytesToReceive;
                        progressBar1.Value = (int)e.BytesReceived;
                    }));

                }
                else
                {
                    progressBar1.Minimum = 0;
                    progressBar1.Maximum = (int)e.TotalBytesToReceive;
                    progressBar1.Value = (int)e.BytesReceived;
                }
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        #region zip


        /// <summary>
        /// 解压缩压缩包
        /// </summary>
        /// <returns></returns>
        private bool ZipDis()
        {
            // Extracts into the update folder, not the program folder. Directory entries produce
            // nothing; their paths appear only as parents of file entries.
            try
            {
                var directoryinfo = new DirectoryInfo(UpdateFiles);
                string directoryName = directoryinfo.FullName;
                // Forces exactly one trailing separator, so a sibling such as "...directory2"
                // cannot pass the prefix test below.
                string basePath = directoryName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (ZipInputStream zipStream = new ZipInputStream(File.Open(UpdateFiles + "\\UpdateFile.zip", FileMode.Open)))
                {
                    ZipEntry entry;
                    while ((entry = zipStream.GetNextEntry()) != null)
                    {
                        if (entry.IsFile)
                        {
                            var file = new FileInfo(directoryName + string.Format("\\{0}", entry.Name));
                            // FileInfo resolves "..", so an entry "../x.dll" becomes a path beside
                            // the update folder, fails this prefix test and is skipped.
                            if (!file.FullName.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                            {
                                logOperation("跳过目录之外的文件：" + entry.Name);
                                continue;
                            }
                            if (!file.Directory.Exists)
                            {
                                file.Directory.Create();
                            }
                            var fileStream = file.Create();
                            byte[] buffer = new byte[4096];
                            int size;
                            // Copies the current entry in 4096-byte blocks until the zip stream
                            // reports the end of that entry.
                            while ((size = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fileStream.Write(buffer, 0, size);
                            }
                            fileStream.Close();
                        }
                    }
                    zipStream.Close();
                }
                return true;

            }
            catch (Exception entry)
            {
                // Any extraction exception is shown to the user and reported as false, so the
                // caller stops before deleting the zip.
                MessageBox.Show(entry.Message + "\n" + entry.Source);
                return false;
            }
        }
        #endregion

        #region 任务管理通用代码
        /// <summary>
        /// 切换到主程序进程
        /// </summary>
        /// <returns></returns>
        private void SwitchProcess()
        {
            // Starts the main executable from the application base directory without a shell or
            // window, and closes this form once it starts. That close also launches Update3.exe
            // through FormClosing.
            Process myProcess = new Process();
            try
            {
                string s = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                myProcess.StartInfo.UseShellExecute = false;
                // Only the base name is kept, so the launched file always has the ".exe"
                // extension.
                myProcess.StartInfo.FileName = s + Path.GetFileNameWithoutExtension(mainExeName) + ".exe";
                myProcess.StartInfo.CreateNoWindow = true;

                if (!File.Exists(myProcess.StartInfo.FileName))
                {
                    MessageBox.Show("未找到客户端启动程序!");
                    return;
                }
                if (myProcess.Start())
                {
                    try
                    {
                        this.Close();
                    }
                    catch (Exception ex)
                    {
                        this.logException(ex);
                        MessageBox.Show("客户端启动失败!");
                    }
                }
                else
                {
                    MessageBox.Show("客户端启动失败!");
                    return;
                }
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
        }
        /// <summary>
        /// 多线程检测下载更新文件的服务器信息
        /// </summary>
        /// <param name="serverList">服务器IP列表</param>
        /// <returns></returns>
        public string GetServerByReturnSpeed(List<string> serverList)
        {
            // With no servers it returns null, and a single server is returned without any probe.
            if (serverList == null || serverList.Count == 0)
            {
                return null;
            }
            if (serverList.Count < 2)
            {
                return serverList[0];
            }
            // The first server is the fallback when no probe succeeds within the wait.
            string urlReturn = serverList[0];
            try
            {
                #region 多线程
                AutoResetEvent autoEventStart = new AutoResetEvent(false);
                foreach (var url in serverList)
                {
                    // Each server gets its own HEAD request. The first one to answer 200 stores
                    // its URL and releases the wait.
                    Task.Factory.StartNew(() =>
                    {
                        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url + "//client.zip");
                        try
                        {
                            httpWebRequest.Method = "HEAD";
                            HttpWebResponse webResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                            if (webResponse.StatusCode == HttpStatusCode.OK)
                            {
                                urlReturn = url;
                                //通知通道
                                autoEventStart.Set();
                            }

                        }
                        catch (WebException e)
                        {
                            // An unreachable or failing server is only logged; it never signals
                            // the wait.
                            logException(e);
                        }
                        finally
                        {
                            if (httpWebRequest != null)
                            {
                                httpWebRequest.Abort();
                                httpWebRequest = null;
                            }
                        }
                    });
                }
                //等到通道返回信息，5秒超时
                autoEventStart.WaitOne(5000);

                return urlReturn;
                #endregion
            }
            catch (Exception ex)
            {
                this.logException(ex);
            }
            return urlReturn;
        }
        #endregion
        #endregion
    }
}
