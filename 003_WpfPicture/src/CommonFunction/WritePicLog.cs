/*
 * Appends timestamped text lines to a log file and drops each line whose level does not pass a
 * threshold. A constructor stores the path and calls initFile, which splits the path into a
 * directory and a file name, can insert a yyyyMMdd folder, creates the directory, and opens the
 * stream s and the StreamWriter sw that the object keeps for its whole life. Each log overload
 * writes only while both are open and the level passes. close releases both, and nothing reopens
 * the file afterwards.
 */
using System;
using System.IO;
using System.Text;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 写日志的类(分优先级)
    /// </summary>
    public class WritePicLog
    {
        /// <summary>
        /// 文件全路径
        /// </summary>
        private string logFile;
        /// <summary>
        /// 配置文件中，优先级(值越小，优先级越高，1≥10≥50≥100≥1000)
        /// </summary>
        private int configLogLevel = 0;
        /// <summary>
        /// s and sw stay null when initFile returns early, and each log overload checks them to see
        /// whether a file is open.
        /// </summary>
        private Stream s = null;
        private StreamWriter sw = null;

        /// <summary>
        /// 打开一个日志文件
        /// </summary>
        /// <param name="logFile">文全部件路径</param>
        public WritePicLog(string logFile)
        {
            // This constructor leaves configLogLevel at 0. The two- and three-argument log
            // overloads then write only negative levels.
            this.logFile = logFile;
            initFile();
        }

        /// <summary>
        /// 写日志的对象(可控制写入到日志文件中优先等级为多少的话)
        /// </summary>
        /// <param name="logFile">文件全部路径</param>
        /// <param name="configLevel">写入到日志文件的配置优先级</param>
        public WritePicLog(string logFile,int configLevel, bool needAddDate = true)
        {
            this.logFile = logFile;
            this.configLogLevel = configLevel;
            initFile(needAddDate);
        }

        ~WritePicLog()
        {
        }


        /// <summary>
        /// 初始化日志文件
        /// </summary>
        private void initFile(bool needAddDate = true)
        {
            try
            {
                // A null or empty path returns without opening a file, and later log calls then
                // write nothing.
                if (this.logFile == null || this.logFile == "")
                {
                    return;
                }
                string filePath = "";
                string fileName = "";
                // A backslash is used if one is present, and the split is at the last separator.
                // For logs\app.txt the directory part is logs\, with its trailing separator, and
                // the name is app.txt.
                if (logFile.IndexOf("\\") >= 0)
                {
                    filePath = logFile.Substring(0, logFile.LastIndexOf("\\") + 1);
                    fileName = logFile.Substring(logFile.LastIndexOf("\\") + 1);
                }
                else if (logFile.IndexOf("/") >= 0)
                {
                    filePath = logFile.Substring(0, logFile.LastIndexOf("/") + 1);
                    fileName = logFile.Substring(logFile.LastIndexOf("/") + 1);
                }
                else
                {
                    // A bare file name with no separator opens no file.
                    return;
                }

                // The date text is appended to the directory text. With the default needAddDate,
                // logs\app.txt therefore lands in a folder named logs\ followed by the eight-digit
                // yyyyMMdd of today, which gives one folder per day.
                if (needAddDate)
                {
                    string dateTime = System.DateTime.Now.ToString("yyyyMMdd");
                    filePath += dateTime;
                }
                if (!System.IO.Directory.Exists(filePath))
                {
                    System.IO.Directory.CreateDirectory(filePath);
                }
                // The name is always joined back with a backslash, whichever separator the input
                // used.
                fileName = filePath + "\\" + fileName;
                if (System.IO.File.Exists(fileName))
                {
                    s = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                }
                else
                {
                    // A missing file is first created empty and then reopened in Append mode, so
                    // both branches end with the same write-only append stream.
                    s = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write);
                    s.Flush();
                    s.Close();
                    s = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                }
                this.sw = new StreamWriter(s, Encoding.Default);
                // AutoFlush sends each WriteLine to the file at once, so written lines do not wait
                // in the buffer for close.
                this.sw.AutoFlush = true;
            }
            catch (Exception ex)
            {
                // Any I/O failure while opening the file leaves the constructor as an exception.
                throw ex;
            }
        }

        /// <summary>
        /// 写日志,向写文件中写入内容
        /// </summary>
        /// <param name="logLevel">日志优先级</param>
        /// <param name="configLevel">日志的配置优先级</param>
        /// <param name="logContent">日志内容</param>
        public void log(int logLevel, int configLevel, string logContent)
        {
            // The test is strict and lower numbers rank higher. With configLevel 100, level 50 is
            // written and level 100 is not. This overload compares against the configLevel it is
            // given, not the stored one.
            if (logLevel < configLevel)
            {
                if (sw != null && s != null)
                {
                    try
                    {
                        // Each line is the local time text, a dot and the millisecond, then both
                        // levels and the content.
                        sw.WriteLine(System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString() +
                            "：logLevel=" + logLevel.ToString() +
                            " ;configLevel=" + configLevel.ToString() +
                            " ;" + logContent);

                    }
                    catch (Exception ex)
                    {
                        // Write errors are caught and dropped, so logging does not throw into the
                        // caller. This includes writes after close, which find the writer already
                        // closed.
                        ex.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// 写日志,需要用到没有打开日志文件的方法，直接往文件中写
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="logContent"></param>
        public void log(int logLevel, string logContent)
        {
            // Filters against the configLogLevel fixed by the constructor.
            if (logLevel < this.configLogLevel)
            {
                if (sw != null && s != null)
                {
                    try
                    {
                        sw.WriteLine(System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString() +
                            "：logLevel=" + logLevel.ToString() +
                            " ;configLevel=" + configLogLevel.ToString() +
                            " ;" + logContent);
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                }
            }
        }

       /// <summary>
       /// 向log中写入方法名
       /// </summary>
       /// <param name="logLevel"></param>
       /// <param name="logContent"></param>
       /// <param name="methodName"></param>
        public void log(int logLevel, string logContent, string methodName)
        {
            if (logLevel < this.configLogLevel)
            {
                if (sw != null && s != null)
                {
                    try
                    {
                        // Uses the same layout as the other overloads, with method= and content=
                        // fields added.
                        sw.WriteLine(System.DateTime.Now.ToString() + "." + System.DateTime.Now.Millisecond.ToString() +
                            "：logLevel=" + logLevel.ToString() +
                            " ;configLevel=" + configLogLevel.ToString() +
                            " ;method=" + methodName + ";content=" + logContent);
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void close()
        {
            try
            {
                // The writer is closed before its underlying stream. Neither field is set back to
                // null afterwards.
                if (sw != null)
                {
                    sw.Close();
                }
                if (s != null)
                {
                    s.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
