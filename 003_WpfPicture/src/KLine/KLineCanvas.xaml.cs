/*
 * A stacked K-line chart control: it keeps one kLineValue state object and hands it to every
 * drawing layer. Setup runs in a fixed order. The constructor stores the language and minMove,
 * then InitPar fills defaults and makes sure the per-user settings file exists. The layers are
 * stacked into gridContainer, then the settings file is parsed into the main and last panel lists,
 * and InitDrawContent fills each main panel with parameters and colours from
 * BaseLib.GlobalValues.strategyAllDic. restoreToDefaultParam reruns that parsing from a fresh copy
 * of the template, and the class also wraps Win32 SendInput to inject synthetic mouse and keyboard
 * events.
 */
namespace WpfPicture.KLine
{
    using global::CommonFunction;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using WpfPicture.CommonFunction;
    using WpfPicture.Test;
    using Chart;
    using INPUT = MouseMoveCanvas.INPUT;
    using KEYEVENTF = WpfPicture.Tick.TickCanvas.KEYEVENTF;

    public partial class KLineCanvas : UserControl
    {
        private bool keyUpCount = true;

        public double m_minMove
        {
            get;set;
        }
        /// <summary>
        /// Created in initPicData and passed into the constructor of each layer there, so every
        /// layer draws from the same state.
        /// </summary>
        public kLineValue self_Value;
        private PicBack backImage;
        private MouseMoveCanvas mouseCanvas;
        private PictureCanvas picCanvas;
        private LastPicCanvas lastPicCanvas;
        private FivePic selfFivePic;
        private int oldBefore;
        public const int KLineTypeMenu = 999;
        public const int KLine_MainIndex_Menu = 998;
        public const int KLine_SubIndex_Menu = 997;
        public Point MenuPosition;
        private double picScal;
        private double oldKLineWidth;
        private double oldKlineGap;
        private string picDrawFileName;
        private string picSetFileName;
        private Color drawBackColor;
        private float backPenThickness;
        private string selfPath = @"C:\Users\SYSTEM\AppData\TelnoRioApp\";
        /// <summary>
        /// Starts at int.MinValue and the constructor overwrites it with its laguage argument
        /// before any layer is built.
        /// </summary>
        private int m_language = int.MinValue;
        private float picTop;
        private float timeHeight;
        private float gridLeftWidth;
        private int oldDrawPicPart;
        public int picPartSave;
        private Point startPoint;                                           // 起始点
        private bool CreateFivePic;
        public bool m_isViewCurrPriceLine = false;
        public bool m_isViewConditionLine = true;
        public bool m_isViewYSLine = true;
        public bool m_isViewGuadanLine = true;
        public string errorLogFile = "";
        /// <summary>
        /// SetLastError is set so that Marshal.GetLastWin32Error returns the real error after
        /// SendInput reports zero inserted events.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SendInput", SetLastError=true)]
        internal static extern int SendInput(int nInputs, ref INPUT mi, int cbSize);
        /// <summary>
        /// Map type 0 converts a virtual-key code into a scan code; SendKeyboardInput uses the
        /// result to decide whether to send by scan code.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="MapVirtualKey", CharSet=CharSet.Auto)]
        internal static extern int MapVirtualKey(int nVirtKey, int nMapType);
        [DllImport("User32.dll", EntryPoint="SetCursorPos")]
        private static extern bool SetCursorPos(int x, int y);
        /// <summary>
        /// Builds one mouse INPUT (type 0) with flag 1, which is a plain move without the absolute
        /// flag, so dx and dy are relative motion and are subject to the system mouse speed
        /// settings. The casts drop fractions: a move of 2.9, -1.7 becomes 2, -1.
        /// </summary>
        private void SendMouseMove(double x, double y)
        {
            INPUT input = new INPUT();
            input.type = 0;
            input.union.mouseInput.dx = (int)x;
            input.union.mouseInput.dy = (int)y;
            input.union.mouseInput.mouseData = 0;
            input.union.mouseInput.dwFlags = 1;
            input.union.mouseInput.time = 0;
            input.union.mouseInput.dwExtraInfo = new IntPtr(0);
            // SendInput returns how many events it inserted, so 0 for this single event means it
            // was blocked or failed.
            if (SendInput(1, ref input, Marshal.SizeOf(input)) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
        /// <summary>
        /// Sends a single key press or a single key release, not both, so each press must be
        /// followed by a matching call with press false or the key stays down for the system.
        /// </summary>
        [PermissionSet(SecurityAction.Assert, Name="FullTrust")]
        private static void SendKeyboardInput(Key key, bool press)
        {
            // Demands an unrestricted permission set before any input is built; where code access
            // security applies, a failed demand throws a SecurityException before anything is
            // sent.
            PermissionSet set = new PermissionSet(PermissionState.Unrestricted);
            set.Demand();
            INPUT input = new INPUT();
            input.type = 1;
            input.union.keyboardInput.wVk = (short) KeyInterop.VirtualKeyFromKey(key);
            // Scan-code lookup for the virtual key; a result of 0 means no scan code exists, and
            // the virtual-key code is then used on its own.
            input.union.keyboardInput.wScan = (short) MapVirtualKey(input.union.keyboardInput.wVk, 0);
            int flags = 0;
            // With the SCANCODE flag the system identifies the key by wScan and ignores wVk, so
            // the flag is set only when a scan code was found.
            if (input.union.keyboardInput.wScan > 0)
            {
                flags |= (int) KEYEVENTF.SCANCODE;
            }
            if (!press)
            {
                flags |= (int) KEYEVENTF.KEYUP;
            }
            input.union.keyboardInput.dwFlags = flags;
            // Keys listed in MouseMoveCanvas.ExtendedKeys also get EXTENDEDKEY, which tells
            // Windows the key is an extended-key variant such as a navigation key rather than its
            // numeric-keypad twin.
            if (MouseMoveCanvas.ExtendedKeys.Contains<Key>(key))
            {
                input.union.keyboardInput.dwFlags |= (int) KEYEVENTF.EXTENDEDKEY;
            }
            input.union.keyboardInput.time = 0;
            input.union.keyboardInput.dwExtraInfo = new IntPtr(0);
            if (SendInput(1, ref input, Marshal.SizeOf(input)) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }
        /// <summary>
        /// 多Kline控件的语言
        /// </summary>
        public int LANGUAGE
        {
            get { return this.m_language; }
            set { this.m_language = value; }
        }
        /// <summary>
        /// Non-null after construction, because the constructor calls initPicData, which creates
        /// the layer.
        /// </summary>
        public LastPicCanvas LASTCAVAS
        {
            get { return lastPicCanvas; }
        }
        public MouseMoveCanvas MOUSEMOVECANS
        {
            get { return mouseCanvas; }
        }
        #region 事件
        public event KeyUpHandle KeyUpEvent;
        public event KeyDownHandle KeyDownEvent;
        public event OneMoreHandle OneMoreEvent;
        #endregion
        //提示语字段
        public string MsgTitle1 = "提示信息";
        public string MsgContent1 = "该指标不能绘制到主图！";
        public string MsgContent2 = "确认要删除你选中的图形？";
        public string HeYuCode = string.Empty;

        /// <summary>
        /// Discards the user's saved layout: the per-user file is deleted and recopied from
        /// picInit.txt, then parsed again. A missing template makes File.Copy throw here, since
        /// this method has no catch.
        /// </summary>
        public void restoreToDefaultParam()
        {
            this.picSetFileName = Directory.GetCurrentDirectory() + "\\picSet\\self_picInit.txt";
            if (File.Exists(this.picSetFileName))
            {
                File.Delete(this.picSetFileName);
            }
            // After the delete above, this test always passes, so a fresh copy is taken on every
            // call.
            if (!File.Exists(this.picSetFileName))
            {
                string sourceFileName = Directory.GetCurrentDirectory() + "\\picSet\\picInit.txt";
                File.Copy(sourceFileName, this.picSetFileName, true);
            }
            // Resets the six gap lines to undrawn ones. InitDrawSet writes only the lines whose
            // ratio is nonzero, so without this reset, lines from the old layout would survive.
            this.self_Value.picGapLine = new List<LineObject>();
            for (int i = 0; i < 6; i++)
            {
                LineObject item = new LineObject();
                item.b_draw = false;
                this.self_Value.picGapLine.Add(item);
            }
            this.self_Value.mainPicType = 1;
            this.InitDrawSet(true);
            this.InitDrawContent();
            this.InitLastDrawSet();
            this.InitLastDrawContent();
            // Unlike initPicData, this path goes on to the CalDataBeforeNumber,
            // CalRealDrawPicCount and CalDrawPic calls, so the reloaded layout is recalculated
            // right away.
            this.CalDataBeforeNumber();
            this.CalRealDrawPicCount(true, true);
            this.CalDrawPicParamter();
            this.CalDrawLastPicParamter();
        }
        public void initPicData(string logFile)
        {
            this.self_Value = new kLineValue();
            // An empty or null logFile leaves errorLogFile as "", which makes InitPar fall back to
            // the default log path if no shared log exists yet.
            if (!string.IsNullOrEmpty(logFile))
            {
                this.errorLogFile = logFile;
            }
            // InitPar must come first: it creates the lists and defaults in self_Value, and the
            // shared error log that the catch blocks of the Init methods write to.
            this.InitPar();
            // m_minMove has to be set before this line; the constructor assigns it before
            // initPicData runs, so the background layer gets the minMove argument.
            this.backImage = new PicBack(this.self_Value, this.m_minMove);
            // Children are added in stacking order: in a Grid, later children draw on top, so the
            // mouse layer added last sits above every drawing layer and gets mouse input first.
            this.gridContainer.Children.Add(this.backImage);
            this.picCanvas = new PictureCanvas(this.self_Value);
            this.gridContainer.Children.Add(this.picCanvas);
            // Both picture layers report their info events to the same handler.
            this.picCanvas.uInfoEvent += new UserControlInfoEvent.UserControlInfoHandler(this.backImage_uInfoEvent);
            this.lastPicCanvas = new LastPicCanvas(this.self_Value, this, this.LANGUAGE);
            this.gridContainer.Children.Add(this.lastPicCanvas);
            this.lastPicCanvas.uInfoEvent += new UserControlInfoEvent.UserControlInfoHandler(this.backImage_uInfoEvent);
            // Built with picFiveWidth, which InitPar has just set to 250.0.
            this.selfFivePic = new FivePic(this.self_Value.picFiveWidth);
            this.gridContainer.Children.Add(this.selfFivePic);
            this.mouseCanvas = new MouseMoveCanvas(this.self_Value, this);
            this.gridContainer.Children.Add(this.mouseCanvas);
            // The same parse sequence as restoreToDefaultParam, here with gap lines enabled and
            // without the later recalculation calls.
            this.InitDrawSet(true);
            this.InitDrawContent();
            this.InitLastDrawSet();
            this.InitLastDrawContent();
            this.CalDataBeforeNumber();
            base.SnapsToDevicePixels = true;
        }
        /// <summary>
        /// Cleared while the mouse layer reports that a drawn figure is selected, per the comment
        /// below; set again when the selection ends.
        /// </summary>
        private bool IsCanGoing = true;
        private void mouseCanvas_MouseIsChosingThePaintEvent(bool IsCheck)
        {
            if (IsCheck )//选择了图形，不准拖动
            {
                IsCanGoing = false;
            }
            else
            {
                IsCanGoing = true;
            }
        }
        /// <summary>
        /// Attached in the constructor to the mouse layer's Drop event, not DragOver; it only
        /// forwards an info event carrying the text "DragOver".
        /// </summary>
        private void mouseCanvas_DragOver(object sender, DragEventArgs e)
        {
            uInfoEvent(this, new UserControlInfoEvent("DragOver"));
        }

        /// <summary>
        /// Resets all shared state to defaults. Every list is replaced with an empty one, and the
        /// settings file paths are built from the current working directory, so a different working
        /// directory points at a different picSet folder.
        /// </summary>
        private void InitPar()
        {
            this.self_Value.drawDataList = new List<MarketData>();
            self_Value.GuaDanDrawArray = new UserGuaDanPosition[0];
            this.self_Value.drawKLinePicList = new List<KLinePicDraw>();
            this.self_Value.drawKRectPicList = new List<KRectDraw>();
            this.self_Value.picGapLine = new List<LineObject>();
            this.self_Value.selfDrawPicList = new List<InPicture>();
            this.self_Value.drawAppendDataList = new List<MarketData>();
            this.self_Value.appendDrawKLinePicList = new List<KLinePicDraw>();
            this.self_Value.fillDataList = new List<FillData>();
            // Exactly six undrawn gap lines, matching indices 0 to 5 written by the gapLine
            // parsing in InitDrawSet.
            for (int i = 0; i < 6; i++)
            {
                LineObject item = new LineObject();
                item.b_draw = false;
                this.self_Value.picGapLine.Add(item);
            }
            this.self_Value.picPartDrawContent = new List<PicPart>();
            this.self_Value.lastPicPartDrawContent = new List<PicPart>();
            this.picSetFileName = Directory.GetCurrentDirectory() + "\\picSet\\self_picInit.txt";
            this.picDrawFileName = Directory.GetCurrentDirectory() + "\\picSet\\picDraw.txt";
            // The per-user file is copied from picInit.txt only when it is missing, so saved user
            // settings survive later starts.
            if (!File.Exists(this.picSetFileName))
            {
                string sourceFileName = Directory.GetCurrentDirectory() + "\\picSet\\picInit.txt";
                File.Copy(sourceFileName, this.picSetFileName, true);
            }
            // The log is static and created only once: the first control to get here fixes the log
            // file, and later controls reuse it even if they were given a different logFile.
            if (PicErrLogFile.picErrorLog == null)
            {
                if (this.errorLogFile != "")
                {
                    PicErrLogFile.picErrorLog = new WritePicLog(this.errorLogFile, 11, false);
                }
                else
                {
                    PicErrLogFile.picErrorLog = new WritePicLog(Directory.GetCurrentDirectory() + "\\Log\\kLinePicError.log", 11, true);
                }
            }

            this.self_Value.picTopHeight = 18.0;
            this.self_Value.picTopFontName = "Tahoma";
            // 0x10 is a font size of 16.
            this.self_Value.picTopFontSize = 0x10;
            this.self_Value.picTopFontColor = Color.FromArgb(0xff, 0, 0xff, 140);
            this.self_Value.picPartTxtHeight = 18f;
            this.self_Value.picPartFontSize = 14;
            this.self_Value.picPartFontName = "Tahoma";
            // K-line bar width and gap both start at 3.0, and the old copies start equal to them.
            this.self_Value.kPicWidth = 3.0;
            this.oldKLineWidth = 3.0;
            this.self_Value.kPicGap = 3.0;
            this.oldKlineGap = 3.0;
            this.self_Value.kPicCount = 400;
            this.self_Value.picLeftWidth = 70f;
            this.self_Value.picRigthWidth = 50f;
            this.self_Value.picBottomHeight = 22f;
            this.self_Value.currentScreen = 1;
            this.self_Value.drawPicPart = 3;
            this.self_Value.kLineYType = 1;
            this.self_Value.gridTxtFontSize = 12;
            this.self_Value.gridTxtFontName = "Tahoma";
            this.self_Value.gridColor = Colors.DarkRed;
            this.self_Value.selfDColor = Color.FromArgb(0xff, 0, 0xff, 0);
            this.self_Value.upColor = Color.FromArgb(0xff, 0xff, 0, 0);
            this.self_Value.downColor = Color.FromArgb(0xff, 0, 0xff, 0);
            this.self_Value.udColor = Color.FromArgb(0xff, 0, 0, 0xff);
            this.self_Value.hotColor = Color.FromArgb(0xff, 0xff, 0, 0);
            this.self_Value.tenCursorTextColor = Color.FromArgb(0xff, 0xff, 0, 0);
            this.self_Value.tenCursorRectColor = Color.FromArgb(0xff, 0, 0, 0xff);
            this.self_Value.tenFontSize = 14;
            this.self_Value.tenCursor = Color.FromArgb(0xff, 0, 0, 0xff);
            this.self_Value.tenFontName = "Tahoma";
            this.self_Value.drawTenCursor = false;
            this.self_Value.timeFontSize = 14;
            this.self_Value.picTimeType = 1;
            this.self_Value.mouseSelectDataFontName = "Tahoma";
            this.self_Value.mouseSelectDataFontSize = 14;
            this.self_Value.mouseSelectDataTxtColor = Color.FromArgb(0xff, 0xff, 0, 0);
            this.self_Value.mouseSelectDataRectColor = Color.FromArgb(0xff, 10, 10, 140);
            this.self_Value.gridTxtFontColor = Color.FromArgb(0xff, 0, 0, 0xff);
            this.self_Value.timeTxtFontColor = Color.FromArgb(0xff, 10, 10, 140);
            this.self_Value.marketDotLen = "f0";
            this.self_Value.drawMainPicMA = 1;
            this.self_Value.picName = "";
            this.self_Value.DrawPicType = 0;
            this.self_Value.MouseDownCount = 0;
            this.picScal = 1.0;
            this.self_Value.beginDraw = false;
            this.self_Value.mainPicType = 1;
            this.self_Value.timeFontName = "Tahoma";
            // -1 lies outside the gap line indices 0 to 5, so no gap line starts out selected.
            this.self_Value.selectedGapLineIndex = -1;
            this.self_Value.picWidth = 150.0;
            this.self_Value.picFiveWidth = 250.0;
            this.self_Value.drawAppend = false;
            this.self_Value.appendColor = Color.FromArgb(0xff, 0xff, 0x99, 0);
            this.self_Value.picDrawType = -1;
            this.self_Value.selectedKLinePic = false;
            this.self_Value.picMouseMove = true;
            this.self_Value.formButton = "11111";
            self_Value.appDotLen = 0;
            self_Value.holdDraw = new List<HoldData>();
            self_Value.guadanDrawList = new List<OrderDrawLine>();
            self_Value.holdDraw2 = new HoldData();
        }

        /// <summary>
        /// Reads the settings file as GB2312 and parses the block between "GlableBegin;" and
        /// "GlableEnd;" into the panel list, the panel count, the MA setting, the gap lines and the
        /// protect flag. The first line of the file is always skipped, and any exception is logged
        /// and leaves whatever was parsed so far in place.
        /// </summary>
        private void InitDrawSet(bool gapLine = true)
        {
            try
            {
                bool read = false;
                this.self_Value.picPartDrawContent.Clear();
                PicPart pic = null;
                using (Stream stream = new FileStream(this.picSetFileName, FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
                    {
                        // Splitting is on '\n' only; the Trim below removes the '\r' left by CRLF
                        // line ends.
                        string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++)
                        {
                            string line = lines[lineIndex].Trim();
                            if (!read)
                            {
                                // Lines before the begin marker are skipped; the marker line
                                // itself falls through and matches none of the keys.
                                if (line != "GlableBegin;") continue;
                                read = true;
                            }
                            else if (line == "GlableEnd;")
                            {
                                break;
                            }
                            // Every key must end with ';'. A matched key line without one makes
                            // IndexOf return -1, Substring throws, and the rest of the file is
                            // abandoned through the catch.
                            if (line.IndexOf("picIndex=") == 0)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                int picId = 0;
                                // Example: "picIndex=12;" gives end 11 and text "picIndex=12", and
                                // Substring(9, 2) is "12". A failed parse leaves 0, and no panel
                                // is added.
                                int.TryParse(line.Substring(9, text.Length - 9), out picId);
                                if (picId != 0)
                                {
                                    pic = new PicPart();
                                    pic.pic_Id = picId;
                                    this.self_Value.picPartDrawContent.Add(pic);
                                }
                            }
                            else if (line.IndexOf("picName=") == 0)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                // Applies to the panel created by the latest picIndex line. A
                                // picName line before any valid picIndex finds pic null, throws,
                                // and ends the parse.
                                pic.pic_Name = text.Substring(8).Trim();
                            }
                            else if (line.IndexOf("picPart=") == 0)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                text = text.Substring(8).Trim();
                                // int.TryParse writes 0 on failure, so a malformed picPart value
                                // replaces the default of 3 with 0 instead of keeping it.
                                int.TryParse(text, out this.self_Value.drawPicPart);
                            }
                            else if (line.IndexOf("picMA=") == 0)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                text = text.Substring(6).Trim();
                                int.TryParse(text, out this.self_Value.drawMainPicMA);
                            }
                            else if (line.IndexOf("gapLine=") == 0 && gapLine)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                text = text.Substring(8).Trim();
                                string[] values = text.Split(new char[] { ',' });
                                double activeHeight = 0.0;
                                double.TryParse(values[0], out activeHeight);
                                if (double.IsNaN(activeHeight))
                                {
                                    // double.TryParse yields 0 on bad text, not NaN, so this
                                    // fallback applies only when the text parses as NaN itself.
                                    activeHeight = 508.0;
                                }
                                for (int j = 1; j < 7; j++)
                                {
                                    double ratio = 0.0;
                                    double.TryParse(values[j], out ratio);
                                    // Only in the NaN case: the first ratio falls back to 0.5 and
                                    // sets the panel count to 3, the second and third fall back to
                                    // 0.75, and from the fourth on the loop stops before that line
                                    // is set.
                                    if (double.IsNaN(ratio))
                                    {
                                        if (j == 1)
                                        {
                                            ratio = 0.5;
                                            this.self_Value.drawPicPart = 3;
                                        }
                                        else
                                        {
                                            ratio = 0.75;
                                        }
                                        if (j > 3) break;
                                    }
                                    // A ratio of 0 leaves that gap line as it was. Example: height
                                    // 508 and ratio 0.5 put the line at Y 254, spanning X from 0
                                    // to picWidth, which is 150 by default.
                                    if (ratio != 0.0)
                                    {
                                        this.self_Value.picGapLine[j - 1].SetActiveHeight(activeHeight);
                                        ratio *= activeHeight;
                                        this.self_Value.picGapLine[j - 1].SetYValue(ratio);
                                        this.self_Value.picGapLine[j - 1].SetXValue(0.0, this.self_Value.picWidth);
                                        this.self_Value.picGapLine[j - 1].b_draw = true;
                                    }
                                }
                            }
                            else if (line.IndexOf("picPro=") == 0)
                            {
                                int end = line.IndexOf(";");
                                string text = line.Substring(0, end);
                                text = text.Substring(7).Trim();
                                // Only the exact text "1" turns protection on; any other value
                                // turns it off.
                                if (text == "1")
                                {
                                    this.self_Value.drawProtect = true;
                                }
                                else
                                {
                                    this.self_Value.drawProtect = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitDrawSet|" + exception.ToString());
            }
        }

        /// <summary>
        /// Builds the last-panel list from picIndex and picName lines anywhere in the file. There
        /// is no GlableBegin/GlableEnd gate here, so entries inside the global block are read too.
        /// </summary>
        private void InitLastDrawSet()
        {
            try
            {
                this.self_Value.lastPicPartDrawContent.Clear();
                PicPart item = null;
                using (Stream stream = new FileStream(this.picSetFileName, FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
                    {
                        string[] lines = reader.ReadToEnd().Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++)
                        {
                            string line = lines[lineIndex].Trim();
                            int end = line.IndexOf(";");
                            // Unlike InitDrawSet, lines without ';' are skipped here instead of
                            // throwing.
                            if (end == -1)
                            {
                                continue;
                            }
                            // Cutting at ';' first means "picIndex=12;" becomes "picIndex=12", and
                            // Substring(9, 2) then reads "12".
                            line = line.Substring(0, end);
                            if (line.IndexOf("picIndex=") == 0)
                            {
                                int picId = 0;
                                int.TryParse(line.Substring(9, line.Length - 9), out picId);
                                if (picId != 0)
                                {
                                    item = new PicPart();
                                    item.pic_Id = picId;
                                    this.self_Value.lastPicPartDrawContent.Add(item);
                                }
                            }
                            else if (line.IndexOf("picName=") == 0)
                            {
                                // As in InitDrawSet, a picName before any valid picIndex hits a
                                // null item, and the exception ends the parse.
                                item.pic_Name = line.Substring(8).Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitLastDrawSet|" + exception.ToString());
            }
        }

        /// <summary>
        /// Case-sensitive name to code mapping, e.g. "kLine" gives 3. "line" and any unknown text
        /// both give 0, and 1 is never returned.
        /// </summary>
        private int getLineType(string lineType)
        {
            switch (lineType)
            {
                case "line":
                    return 0;

                case "colne":
                    return 2;

                case "kLine":
                    return 3;

                case "circleDot":
                    return 4;
            }
            return 0;
        }

        /// <summary>
        /// For each main panel whose pic_Name is a key of strategyAllDic, copies the draw name and
        /// position, then parses Pars into input parameters and Argos into colours, computed values
        /// and plot lines. The lists are appended to, not cleared, which works because InitDrawSet
        /// rebuilds the PicPart objects before each call.
        /// </summary>
        private void InitDrawContent()
        {
            try
            {
                PicPart part;
                // Declared outside every loop, so colour mode stays on across Argos lines, and
                // even into the next panel, until a ColorEnd item is seen.
                bool read = false;// 控制颜色参数初始化
                if (BaseLib.GlobalValues.strategyAllDic.Count == 0) return;
                if (this.self_Value.picPartDrawContent.Count == 0) return;
                for (int count = 0; count < this.self_Value.picPartDrawContent.Count; count++)
                {
                    // Find returns the first panel with that name, so with duplicate names the
                    // first panel is filled twice and the duplicate stays empty. A panel with no
                    // pic_Name makes Equals throw, and the catch ends the whole loop.
                    part = this.self_Value.picPartDrawContent.Find(p => p.pic_Name.Equals(self_Value.picPartDrawContent[count].pic_Name));
                    if (!BaseLib.GlobalValues.strategyAllDic.ContainsKey(part.pic_Name))
                    {
                        continue;
                    }
                    part.pic_drawName = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].DrawName;
                    part.pic_drawType = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].DrawPos;
                    if (!string.IsNullOrEmpty(BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Pars))
                    {
                        // Text is split on '\r' first; if that gives a single piece, it is split
                        // again on '\n', so both CR and LF-only line breaks work.
                        string[] parLines = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Pars.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parLines.Length == 1)
                            parLines = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Pars.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        for (int j = 0; j < parLines.Length; j++)
                        {
                            string[] parItems = parLines[j].Split(new char[] { ';' });
                            int index = 0;
                            while (index < parItems.Count())
                            {
                                if (!string.IsNullOrEmpty(parItems[index].Trim()))
                                {
                                    // Items without ":=" are ignored. Example: "N:=12,1,100"
                                    // stores name "N", type "1", value "12"; only the first comma
                                    // field is kept.
                                    int pos = parItems[index].IndexOf(":=");
                                    if (pos >= 0)
                                    {
                                        Paramter item = new Paramter();
                                        item.par_Name = parItems[index].Substring(0, pos).Trim();
                                        item.par_Type = "1";
                                        parItems[index] = parItems[index].Substring(pos + 2, parItems[index].Length - (pos + 2));
                                        char[] separator = new char[] { ',' };
                                        string[] values = parItems[index].Split(separator);
                                        item.par_Value = values[0].Trim();
                                        part.pic_Value_Param.Add(item);
                                    }
                                }
                                index++;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Argos))
                    {
                        string[] argoLines = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Argos.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        if (argoLines.Length == 1)
                            argoLines = BaseLib.GlobalValues.strategyAllDic[part.pic_Name].Argos.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        for (int k = 0; k < argoLines.Length; k++)
                        {
                            string[] argoItems = argoLines[k].Split(new char[] { ';' });
                            for (int m = 0; m < argoItems.Count<string>(); m++)
                            {
                                if (argoItems[m].Trim() != "")
                                {
                                    string[] segments = argoItems[m].Trim().Split(new char[] { '\r' });
                                    int index = 0;
                                    while (index < segments.Count<string>())
                                    {
                                        int pos = -1;
                                        // The ColorBegin and ColorEnd markers are tested against
                                        // the whole item before it is parsed, and the marker item
                                        // itself adds nothing unless it also contains ':'.
                                        if (argoItems[m].Trim().IndexOf("ColorBegin") == 0)
                                        {
                                            read = true;
                                        }
                                        if (argoItems[m].Trim().IndexOf("ColorEnd") == 0)
                                        {
                                            read = false;
                                        }
                                        if (segments[index].IndexOf(":=") != -1)
                                        {
                                            if (read)
                                            {
                                                DrawColor item = new DrawColor();
                                                pos = argoItems[m].IndexOf(":=");
                                                item.par_Name = argoItems[m].Substring(0, pos).Trim();
                                                argoItems[m] = argoItems[m].Substring(pos + 2, argoItems[m].Length - (pos + 2));
                                                char[] colorSeparator = new char[] { ',' };
                                                string[] colorValues = argoItems[m].Split(colorSeparator);
                                                // Four values are read as alpha, red, green, blue
                                                // and three as opaque RGB; "UP:=255,0,0" gives
                                                // opaque red. Any other count adds the item with a
                                                // default colour, and values above 255 or
                                                // non-numbers make byte.Parse throw and stop the
                                                // loop.
                                                if (colorValues.Count<string>() == 4)
                                                {
                                                    item.par_Color = Color.FromArgb(byte.Parse(colorValues[0].Trim()), byte.Parse(colorValues[1].Trim()), byte.Parse(colorValues[2].Trim()), byte.Parse(colorValues[3].Trim()));
                                                }
                                                else if (colorValues.Count<string>() == 3)
                                                {
                                                    item.par_Color = Color.FromRgb(byte.Parse(colorValues[0].Trim()), byte.Parse(colorValues[1].Trim()), byte.Parse(colorValues[2].Trim()));
                                                }
                                                part.pic_Color_Param.Add(item);
                                            }
                                            else
                                            {
                                                // Outside colour mode, "name:=expr" becomes a type
                                                // "2" parameter holding the expression text, e.g.
                                                // "MA5:=MA(C,5)" gives name "MA5" and CalStr
                                                // "MA(C,5)".
                                                pos = segments[index].IndexOf(":=");
                                                Paramter valueParam = new Paramter();
                                                valueParam.par_Name = segments[index].Substring(0, pos).Trim();
                                                valueParam.par_Type = "2";
                                                segments[index] = segments[index].Substring(pos + 2, segments[index].Length - (pos + 2));
                                                valueParam.par_CalStr = segments[index].Trim();
                                                part.pic_Value_Param.Add(valueParam);
                                            }
                                        }
                                        else if (segments[index].IndexOf(":") != -1)
                                        {
                                            pos = segments[index].IndexOf(":");
                                            if (pos >= 0)
                                            {
                                                DrawParamter drawParam = new DrawParamter();
                                                drawParam.par_Name = segments[index].Substring(0, pos).Trim();
                                                segments[index] = segments[index].Substring(pos + 1, segments[index].Length - (pos + 1));
                                                drawParam.par_CalStr = segments[index].Trim();
                                                part.pic_D_Param.Add(drawParam);
                                            }
                                        }
                                        index++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitDrawContent|" + exception.ToString());
            }
        }

        private int fiveUpDown = 1;

        /// <summary>
        /// InitializeComponent must run first because initPicData adds the layers to gridContainer.
        /// The mouse layer events are wired only afterwards, since initPicData is what creates
        /// mouseCanvas.
        /// </summary>
        public   KLineCanvas(double minMove,int laguage,string logFile="")
        {
            this.InitializeComponent();
            this.m_language = laguage;
            m_minMove = minMove;
            this.initPicData(logFile);
            mouseCanvas.MouseIsChosingThePaintEvent += new MouseMoveCanvas.MouseIsChosingThePaintHandle(mouseCanvas_MouseIsChosingThePaintEvent);
            // AllowDrop must be true, or WPF never raises Drop on the mouse layer and the handler
            // below would not run.
            mouseCanvas.AllowDrop = true;
            mouseCanvas.Drop += new DragEventHandler(mouseCanvas_DragOver);
        }

        private bool isCan = false;
        private Point m_prePoint = new Point();
        private bool isDrag = false;

        // 订单连线
        private Point m_mouseStartPosition = new Point(0, 0);
        private bool m_ShangXia = false;
        private bool m_ZuoYou = false;
        public bool m_IsOrderDrawLine = false;
        private double m_move_y_value = 0;
        private double oldHeight = 0;
        private List<OrderDrawLine> m_orderList = new List<OrderDrawLine>();
        /// <summary>
        /// These order fields start at int.MinValue or decimal.MinValue rather than zero, and vol
        /// starts at 0.
        /// </summary>
        public int direction = int.MinValue;
        public uint vol = 0;
        public int priceType = int.MinValue;
        public int goOnOption = int.MinValue;
        public decimal priceFloat = decimal.MinValue;
        private Color m_drawLineColor = Colors.Black;
    }
}
