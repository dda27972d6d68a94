/*
 * A WPF user control that draws a price-over-time chart for a single instrument, with an optional
 * side panel of quotes and trade detail. It stacks four drawing layers in one grid and gives each
 * the same MinuteLineValue instance. Whatever the control writes into that instance is read by the
 * layers on their next render. Data is loaded with InitMinuteData, InsertMinuteData or
 * AddMinuteDataMultiDays, and InitOverData is then called to start drawing. Live ticks go through
 * AddMinuteData and ModifyLastData. Mouse and key handlers either move the crosshair or send
 * string codes out through uInfoEvent. Stop intervals added by AddStopExchangeTime decide which
 * points TimeIsStop lets the crosshair land on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WpfPicture.CommonFunction;

namespace WpfPicture.Minute
{
    /// <summary>
    /// MinuteCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class MinuteCanvas : UserControl
    {
        /// <summary>
        /// Background layer. Its CloseWindows turns a click position into a region code that
        /// gridContainer_MouseLeftButtonDown acts on. Its SelectPicGapLine and SetPicGapLine handle
        /// hovering over and dropping the draggable divider line.
        /// </summary>
        MinutePicBack backPic = null;
        /// <summary>
        /// Layer for the price line. AddMinuteData redraws only this layer when a new tick stays
        /// inside the current scale.
        /// </summary>
        MinutePic minutePic = null;
        /// <summary>
        /// Overlay layer that holds the crosshair position in MX and MY. The Left and Right keys
        /// move it by one data slot through getXValueIndex.
        /// </summary>
        MinuteMouseMove mouseMove = null;
        /// <summary>
        /// Side panel for quotes and trade detail. It is built with self_Value.picFiveWidth, so
        /// InitPar must set that width before the constructor creates the panel.
        /// </summary>
        WpfPicture.Test.FivePic selfFivePic = null;

        private double formOldHigh = 0;
        private double minuteHPer = 0;
        /// <summary>
        /// Shared state object that every layer receives. Replacing this reference after
        /// construction would split the control from the layers that still hold the old instance.
        /// </summary>
        public MinuteLineValue self_Value = null;
        /// <summary>
        /// Backing field for BackBrushColor. It holds the default Color value until the setter
        /// first runs.
        /// </summary>
        private System.Windows.Media.Color drawBackColor;

        #region private void SendMouseInput(...)
        /// <summary>
        /// Bit values for the dwFlags field of the Win32 MOUSEINPUT structure. SendMouseMove sets
        /// only Move, and without Absolute Windows reads dx and dy as relative motion.
        /// </summary>
        [Flags]
        internal enum SendMouseInputFlags
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100,
            Wheel = 0x0800,
            Absolute = 0x8000
        }
        /// <summary>
        /// Sequential layout matches the Win32 MOUSEINPUT field order, so the struct can be
        /// marshalled straight into SendInput.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct MOUSEINPUT
        {
            internal int dx;
            internal int dy;
            internal int mouseData;
            internal int dwFlags;
            internal int time;
            internal IntPtr dwExtraInfo;
        }

        /// <summary>
        /// SendInput returns how many events it inserted. SetLastError = true keeps the Win32 error
        /// code, so Marshal.GetLastWin32Error can read it when the result is 0.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int SendInput(int nInputs, ref INPUT mi, int cbSize);

        /// <summary>
        /// The type field selects the union member: 0 for mouse input and 1 for keyboard input,
        /// matching INPUT_MOUSE and INPUT_KEYBOARD.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct INPUT
        {
            internal int type;
            internal INPUTUNION union;
        }
        /// <summary>
        /// Both members sit at offset 0, which imitates a C union. Marshal.SizeOf on INPUT then
        /// covers the larger member, and SendInput checks that size through cbSize.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct INPUTUNION
        {
            [FieldOffset(0)]
            internal MOUSEINPUT mouseInput;
            [FieldOffset(0)]
            internal KEYBDINPUT keyboardInput;
        }

        /// <summary>
        /// Sequential layout matching the Win32 KEYBDINPUT structure, which SendKeyboardInput
        /// fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct KEYBDINPUT
        {
            internal short wVk;
            internal short wScan;
            internal int dwFlags;
            internal int time;
            internal IntPtr dwExtraInfo;
        }

        /// <summary>
        /// With map type 0, MapVirtualKey turns a virtual-key code into a hardware scan code. It
        /// returns 0 when no mapping exists.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern int MapVirtualKey(int nVirtKey, int nMapType);

        [DllImport("User32.dll")]
        private static extern bool SetCursorPos(int x, int y);
        /// <summary>
        /// Keys that need the extended-key flag 0x1 set in KEYBDINPUT. Without it, Windows can read
        /// some of them as their numeric-keypad twins.
        /// </summary>
        private static readonly Key[] ExtendedKeys =
        {
            Key.RightAlt, Key.RightCtrl, Key.NumLock, Key.Insert, Key.Delete,
            Key.Home, Key.End, Key.Prior, Key.Next, Key.Up, Key.Down, Key.Left,
            Key.Right, Key.Apps, Key.RWin, Key.LWin
        };
        
        /// <summary>
        /// Injects one relative mouse move. The doubles are cut down to ints, so 3.9 becomes 3.
        /// Because Absolute is not set, the values are offsets from the current cursor position,
        /// not screen coordinates.
        /// </summary>
        private void SendMouseMove(double x, double y)
        {
            INPUT structInput = new INPUT();
            structInput.type = 0;
            structInput.union.mouseInput.dx = (int)x;
            structInput.union.mouseInput.dy =  (int)y;
            structInput.union.mouseInput.mouseData = 0;
            structInput.union.mouseInput.dwFlags = (int)SendMouseInputFlags.Move;
            structInput.union.mouseInput.time = 0;
            structInput.union.mouseInput.dwExtraInfo = new IntPtr(0);
            // A return of 0 means Windows inserted nothing. The Win32 error is rethrown so the
            // caller sees the failure.
            if (SendInput(1, ref structInput, Marshal.SizeOf(structInput)) == 0)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Builds one keyboard INPUT and sends it. Flags are combined from three checks. Example:
        /// releasing Key.Left when MapVirtualKey finds a scan code gives 0x8 (use scan code), 0x2
        /// (key up) and 0x1 (extended key), so dwFlags is 0xB.
        /// </summary>
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        private static void SendKeyboardInput(Key key, bool press)
        {
            // Demanding an unrestricted permission set makes code access security check the
            // callers before any input is injected. If a caller lacks it, a SecurityException is
            // thrown.
            PermissionSet ps = new PermissionSet(PermissionState.Unrestricted);
            ps.Demand();

            INPUT structInput = new INPUT();
            structInput.type = 1;
            structInput.union.keyboardInput.wVk = (short)KeyInterop.VirtualKeyFromKey(key);
            // The scan code comes from the virtual-key code already stored in wVk, so wVk must be
            // set before this line.
            structInput.union.keyboardInput.wScan = (short)MapVirtualKey(structInput.union.keyboardInput.wVk, 0);
            int flags = 0;
            if (structInput.union.keyboardInput.wScan > 0) flags |= 0x8; //scan code used; ignore virtual key
            if (!press) flags |= 0x2; //key up
            structInput.union.keyboardInput.dwFlags = flags;
            // The extended bit is added after flags is assigned, so it is not lost when dwFlags is
            // overwritten on the line above.
            if (ExtendedKeys.Contains(key))
                structInput.union.keyboardInput.dwFlags |= 0x1; //extended key
            structInput.union.keyboardInput.time = 0;
            structInput.union.keyboardInput.dwExtraInfo = new IntPtr(0);
            if (SendInput(1, ref structInput, Marshal.SizeOf(structInput)) == 0)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        #endregion


        /// <summary>
        /// Guards UserControl_KeyUp. A key-up is forwarded to minute_OnKeyDown only while this is
        /// true, and the first forward sets it to false.
        /// </summary>
        bool boolKeyUp = true;

        /// <summary>
        /// Instrument code added to the end of the fill-order message built in OnMouseDoubleClick.
        /// </summary>
        public string HeYuCode = "";

        /// <summary>
        /// The order of steps matters. InitPar has to fill self_Value before the layers are built
        /// with it. Children added later draw on top of earlier ones, so the mouse overlay ends up
        /// above the background, the line and the side panel.
        /// </summary>
        public MinuteCanvas()
        {
            InitializeComponent();
            self_Value = new MinuteLineValue();
            InitPar();
  
            backPic = new MinutePicBack(self_Value);
            this.gridContainer.Children.Add(backPic);

            minutePic = new MinutePic(self_Value);
            this.gridContainer.Children.Add(minutePic);

            

            // The side panel gets the width InitPar set, which is 250 by default.
            selfFivePic = new WpfPicture.Test.FivePic(self_Value.picFiveWidth);
            this.gridContainer.Children.Add(selfFivePic);

            ///创建鼠标层移动分时图显示
            mouseMove = new MinuteMouseMove(self_Value);
            // The overlay is added last so it draws above the other layers and receives mouse
            // input first.
            this.gridContainer.Children.Add(mouseMove);

            // Snaps rendering to device pixels, so thin grid and chart lines are not blurred
            // across two pixels.
            this.SnapsToDevicePixels = true;

            // ClearPicData needs selfFivePic and the lists InitPar created, so it must run at the
            // end of the constructor. It resets the running totals and the position objects again.
            ClearPicData();
            
        }

        /// <summary>
        /// Fills self_Value with default colours, fonts, sizes and empty collections. It runs once
        /// from the constructor, before any layer exists. Public properties can later overwrite
        /// each value.
        /// </summary>
        private void InitPar()
        {
            self_Value.allDrawData = new List<MinuteData>();
            self_Value.drawTenCursor = false;
            self_Value.drawDataDay = 1;
            self_Value.backGridColor = System.Windows.Media.Colors.DarkRed;
            self_Value.gapLineColor = System.Windows.Media.Colors.DarkRed;
            self_Value.picTopTxtFontName = "宋体";
            self_Value.picTopTxtFontColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            self_Value.picTopTxtSize = 14;
            self_Value.picTopHeight = 20;
            self_Value.picLeftWidth = 70;
            self_Value.timeHeight = 20;
            self_Value.picRightWidth = 60;
            // With these defaults, the end date is one day before the begin date. TimeIsStop
            // therefore sees a date gap of -1 days and skips its night-session check until
            // TradeBeginTime or TradeEndTime change the values.
            self_Value.marketEndTime = DateTime.Parse("2013-3-08 6:00:00");
            self_Value.marketBeginTime = DateTime.Parse("2013-3-09 7:00:00");
            self_Value.perPicHeight = 18;

            self_Value.timeTxtFontSize = 14;
            self_Value.timeTxtFontName = "宋体";
            self_Value.timeTxtFontColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            self_Value.otherdayFilleColor = System.Windows.Media.Color.FromArgb(95, 202, 192, 0);
            self_Value.otherdayGapColor = System.Windows.Media.Color.FromArgb(95, 202, 192, 0);
            self_Value.beginDraw = false;
            self_Value.picGridFontName = "宋体";
            self_Value.picGridFontSize = 14;
            self_Value.upYesPriceColor = System.Windows.Media.Color.FromArgb(255, 255, 0, 0);
            self_Value.downYesPriceColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            // .NET numeric format string for prices. "f0" means no decimal places until DotLen
            // replaces it.
            self_Value.marketDotLen = "f0";
            self_Value.perPicTopFontName = "宋体";
            self_Value.minuteLineColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            self_Value.perLineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            self_Value.volLineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            self_Value.tenCursorTextColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            
            self_Value.tenCursorRectColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            self_Value.tenFontSize = 14;
            self_Value.mouseSelectDataRectColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            self_Value.mouseSelectDataTxtColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 255);
            
            self_Value.mouseSelectDataFontSize = 14;
            self_Value.tenCursorColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            self_Value.yesterPriceColor = System.Windows.Media.Color.FromArgb(255, 120, 255, 140);
            self_Value.drawLastData = new MinuteData();
            
            // The log object is static and shared by every instance. Only the first control
            // creates it, in a Log folder under the current directory. MinuteErrorLogName can
            // replace it later.
            if (PicErrLogFile.picMinuteErrorLog == null)
            {
                PicErrLogFile.picMinuteErrorLog = new WritePicLog(Environment.CurrentDirectory + "\\Log\\minutePicError.log", 11, true);
            }
            self_Value.picFiveWidth = 250;
            // During the constructor, layout has not run yet and ActualWidth is 0, so
            // minutePicWidth starts at -250. UserControl_SizeChanged sets the real value once the
            // control is measured.
            self_Value.minutePicWidth = this.ActualWidth - self_Value.picFiveWidth;
            self_Value.stopBeginList = new List<MinuteTimeDate>();
            self_Value.stopEndList = new List<MinuteTimeDate>();
            self_Value.formButton = "11111";
            // Two position objects, one per direction. DrawHoldInfo fills only the first, and
            // DrawHoldInfo2 fills both.
            self_Value.holdDraw = new HoldData();
            self_Value.holdDraw2 = new HoldData();
        }

        /// <summary>
        /// Turns arrow keys into actions. Up and Down raise info codes "3" and "4" directly,
        /// without the day-count checks that doKeyDown applies. Left and Right move the crosshair
        /// through doKeyDown. Nothing happens when there is no uInfoEvent subscriber, including for
        /// Left and Right.
        /// </summary>
        void minute_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                String strKey = "";

                // The method returns early when the control itself has focus.
                if (this.IsFocused) return;

                if (this.uInfoEvent != null)
                {
                    if (e.Key == Key.Up)
                    {
                        strKey = "3";
                        this.uInfoEvent(this, new UserControlInfoEvent("3"));

                    }
                    else if (e.Key == Key.Down)
                    {
                        strKey = "4";
                        this.uInfoEvent(this, new UserControlInfoEvent("4"));
                    }
                    else if(e.Key == Key.Left){
                        doKeyDown("left");
                    }else if(e.Key == Key.Right){
                        doKeyDown("right");
                    }
                }
            }
            catch (Exception exArr)
            {
                // Exceptions are logged at level 5 and not passed on, so a failing handler does
                // not break WPF's event routing.
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|minute_OnKeyDown|" + exArr.ToString());
            }

        }

        /// <summary>
        /// 时间停顿判断
        /// </summary>
        /// <param name="drawTime"></param>
        /// <param name="drawCount"></param>
        /// <returns></returns>
        public bool TimeIsStop(DateTime drawTime, out int drawCount)
        {
            // Returns true when drawTime may hold the crosshair and false when it falls inside a
            // stop interval. drawCount starts at 30, and some branches overwrite it with the
            // minutes between drawTime and a stop edge. The pairs are matched by index, so
            // stopEndList must have at least as many entries as stopBeginList. A later pair can
            // overwrite the ret value set by an earlier one.
            drawCount = 30;
            Boolean ret = true;

            for (int i = 0; i < self_Value.stopBeginList.Count(); i++)
            {
                String strEndTime = self_Value.stopEndList[i].DateValue;
                String strBeginTime = self_Value.stopBeginList[i].DateValue;

                // Both edges are parsed again on every call and for every pair, so a badly
                // formatted stop string throws here each time a point is checked.
                DateTime dtEnd = DateTime.Parse(MinuteLineValue.NormalizeDate(strEndTime));
                DateTime dtBegin = DateTime.Parse(MinuteLineValue.NormalizeDate(strBeginTime));
                // Sign convention: tsBegin is negative once drawTime is past the stop start, and
                // tsEnd is positive while drawTime is before the stop end. TimeSpan.Hours and
                // TimeSpan.Minutes are components of the span, not totals, so 1h15m gives Hours 1
                // and Minutes 15.
                TimeSpan tsBegin = dtBegin.Subtract(drawTime);
                TimeSpan tsEnd = dtEnd.Subtract(drawTime);
                TimeSpan tsComp = dtEnd.Subtract(dtBegin);
                ///可能夜盘是平日晚上和第二天白天同时发生，如果时间在中间的是非交易时间
                if ((self_Value.marketEndTime.Date - self_Value.marketBeginTime.Date).TotalDays > 1)
                {
                    if (DateTime.Compare(dtBegin, drawTime) < 0 && DateTime.Compare(drawTime, dtEnd) < 0)
                    {
                        ret = false;
                        break;
                    }
                }
                // A stop shorter than 30 minutes, such as 10:15 to 10:30. A point exactly at the
                // stop end takes drawCount from the start minute: 10:30 gives drawCount 15. ret
                // keeps its current value.
                if (tsComp.Hours == 0 && tsComp.Minutes > 0 && tsComp.Minutes < 30)
                {
                    if (tsEnd.Hours == 0 && tsEnd.Minutes == 0)
                    {
                        drawCount = dtBegin.Minute;
                    }
                }
                else if (tsComp.Hours > 0 && tsComp.Minutes > 0 && tsComp.Minutes < 30)//1点到1点 ，1点到2点半这样的情况
                {
                    // Here drawTime is past the stop start by less than an hour. Example: a stop
                    // from 10:20 with drawTime 10:30 gives tsBegin.Minutes -10, and 30 + (-10)
                    // equals the start minute 20, so drawCount becomes 20.
                    if (tsBegin.Hours == 0 && tsBegin.Minutes < 0)
                    {
                        if (dtBegin.Minute == 30 + tsBegin.Minutes)
                        {
                            drawCount = dtBegin.Minute;
                        }
                        else if (tsBegin.Hours == 0 && Math.Abs(tsBegin.Minutes) < 30)
                        {
                            drawCount = Math.Abs(tsBegin.Minutes);
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    else if (tsEnd.Hours >= 0 && tsEnd.Minutes >= 0)
                    {
                        if (tsBegin.Hours <= -1 && tsEnd.Hours >= 1)
                        {
                            ret = false;
                        }
                        else if (tsEnd.Hours > 0 && tsEnd.Minutes >= 0)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
                else
                {
                    // Covers every other stop length, such as exact hours or spans whose minute
                    // component is 30 or more. This first test matches drawTime between start and
                    // end by component signs. It starts from "not drawable" and then loosens that
                    // for points near the start.
                    if (tsBegin.Hours <= 0 && tsBegin.Minutes <= 0 && tsEnd.Hours >= 0 && tsEnd.Minutes >= 0)
                    {
                        ret = false;
                        ///15分到1点， 这样的数据是30分到1点，不会是16分之类的数据
                        if (tsBegin.Hours == 0 && tsBegin.Minutes == 0)
                        {
                            // A point exactly at the stop start can still be drawn.
                            ret = true;
                        }
                        else if (tsBegin.Hours > 0 && tsBegin.Minutes < 0)
                        {
                            if (Math.Abs(tsBegin.Minutes) <= 30)
                            {
                                drawCount = Math.Abs(tsBegin.Minutes);
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        else if (tsBegin.Hours == 0 && Math.Abs(tsBegin.Minutes) < 30)
                        {
                            drawCount = Math.Abs(tsBegin.Minutes);
                            ret = true;
                        }
                        else if (tsBegin.Hours == 0 && Math.Abs(tsBegin.Minutes) == 30)
                        {
                            // Exactly 30 minutes past the start cannot be drawn. Later points keep
                            // the false value set above.
                            ret = false;
                        }
                    }
                    ///30分到15分
                    else if (tsBegin.Hours <= 0 && tsBegin.Minutes <= 0 && tsEnd.Hours >= 0 && tsEnd.Minutes < 0)
                    {
                        // tsEnd.Hours >= 0 together with negative minutes means drawTime is up to
                        // an hour past the stop end. Such points can be drawn, and drawCount is
                        // the minutes past the end, capped at 30. Example: an end at 10:15 with
                        // drawTime 10:20 gives drawCount 5.
                        ret = true;
                        drawCount = Math.Abs(tsEnd.Minutes);
                        if (drawCount > 30)
                        {
                            drawCount = 30;
                        }
                        else if (tsEnd.Hours == 0 && tsEnd.Minutes < 0)
                        {
                            drawCount = Math.Abs(tsEnd.Minutes);
                            ret = true;
                        }
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Finds the drawable data point under screen x position mx and returns its screen x and
        /// price y. The slot for index i is centred at (i + 1) * picWidth + picLeftWidth. Points
        /// skipped by TimeIsStop still take up their slot. Example: with picWidth 2 and
        /// picLeftWidth 70, index 4 is centred at 80 and matches mx in (79, 81].
        /// </summary>
        private Boolean getXValueIndex(double mx, out double Vx, out double Vy)
        {
            int allCount = self_Value.allDrawData.Count();
            // The selection is cleared first, so a miss leaves mouseSelectDataIndex at -1 and no
            // point is shown as selected.
            self_Value.mouseSelectDataIndex = -1;
            Vx = 0; Vy = 0;
            int allCanCount = 0;
            Boolean cursorCanDraw = false;
            for (int i = 0; i < allCount; i++)
            {
                string strTime = self_Value.allDrawData[i].dateTime;
                // A compact 17-character timestamp of the form yyyyMMdd HH:mm:ss gets dashes after
                // the year and the month, giving yyyy-MM-dd HH:mm:ss, which DateTime.Parse
                // accepts. Other lengths are parsed unchanged.
                if (strTime.Length == 17)
                {
                    strTime = strTime.Substring(0, 4) + "-" + strTime.Substring(4, 2) + "-" +
                         strTime.Substring(6, 2) + strTime.Substring(8);
                }
                DateTime drawTime = DateTime.Parse(strTime);

                int drawCount = 0;
                // Points inside a stop interval are skipped, so the crosshair cannot land on them.
                bool canDraw = TimeIsStop(drawTime, out drawCount);
                if (!canDraw)
                {
                    continue;
                }
                double x = (i + 1) * self_Value.picWidth + self_Value.picLeftWidth;

                if ((x - self_Value.picWidth / 2 < mx && mx <= x + (self_Value.picWidth / 2)))
                {
                    self_Value.mouseSelectDataIndex = i;
                    Vx = x;
                    // Vy is the newPrice Y coordinate stored on the data point. It is only
                    // meaningful after a layer has drawn the point and filled newPriceY.
                    Vy = self_Value.allDrawData[i].newPriceY;
                    return true;
                }

                allCanCount++;
            }
            return false;
        }

        /// <summary>
        /// Sends a key-up through the key-down logic, but only once: boolKeyUp is cleared after the
        /// first forward.
        /// </summary>
        void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(boolKeyUp == true){
                minute_OnKeyDown(sender, e);
                boolKeyUp = false;
            }
        }

        void minute_OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        /// <summary>
        /// Acts on the region code from backPic.CloseWindows, called with a hit tolerance of 10.
        /// Codes 1 and 2 are sent on unchanged. Code 3 asks for one more day. Code 4 drops the
        /// first day in the list. Code 7 toggles the side panel. Any other code raises "15".
        /// MousePoint is stored first because the keyboard crosshair checks read it later.
        /// </summary>
        private void gridContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                self_Value.MousePoint = e.GetPosition(this);
                int retInt = backPic.CloseWindows(self_Value.MousePoint, 10);
                if (retInt == 1 || retInt == 2)///关闭窗口
                {
                    if (this.uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent(retInt.ToString()));
                    }
                }
                else if (retInt == 3)
                {
                    // At most 10 days are shown, the same cap that doKeyDown applies for "up". At
                    // the cap the request is dropped without raising an event.
                    if (self_Value.drawDataDay + 1 > 10)
                    {
                        return;
                    }
                    if (this.uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent(retInt.ToString()));
                    }
                }
                else if (retInt == 4)
                {
                    // The count is lowered first. If it falls below 1 it is restored to 1 and
                    // nothing is removed. Otherwise, every point and stop entry whose day number
                    // matches allDrawData[0] is removed. For example, going from 3 days to 2
                    // removes all points of the day stored at index 0.
                    self_Value.drawDataDay--;
                    if (self_Value.drawDataDay < 1)
                    {
                        self_Value.drawDataDay = 1;
                    }
                    else
                    {
                        int dayNum = self_Value.allDrawData[0].dayNum;
                        int currentCount = self_Value.allDrawData.FindAll(p => p.dayNum == dayNum).Count();
                        self_Value.allDrawData.RemoveAll(p => p.dayNum == dayNum);
                        self_Value.stopBeginList.RemoveAll(p => p.DayNum == dayNum);
                        self_Value.stopEndList.RemoveAll(p => p.DayNum == dayNum);
                    
                        InitOverData(true);
                    }
                }
                else if (retInt == 7)
                {
                    // CreateFivePic is false while the control is too narrow for the panel (see
                    // UserControl_SizeChanged), so clicks on the toggle are ignored then.
                    if (CreateFivePic == false)
                    {
                        return;
                    }
                    // Switches the panel between 250 pixels and 0. The chart width and the
                    // middle-line X range are then recalculated from ActualWidth before a full
                    // redraw.
                    bool bShow = !selfFivePic.DrawFivePic;
                    selfFivePic.DrawFivePic = bShow;
                    if (bShow)
                    {
                        self_Value.picFiveWidth = 250;
                        self_Value.minutePicWidth = this.ActualWidth - self_Value.picFiveWidth;
                    }
                    else
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.minutePicWidth = this.ActualWidth - self_Value.picFiveWidth;
                    }
                    self_Value.lineObject.SetXValue(0, self_Value.minutePicWidth);
                    InitOverData(true);
                }
                else
                {
                    //驱动tab焦点
                    if (this.uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("15"));
                    }
                }
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|gridContainer_MouseLeftButtonDown|" + ex.ToString());
            }

        }

        /// <summary>
        /// 向控件发送按键，直接模拟控件响应。
        /// </summary>
        /// <param name="key"></param>
        public void receiveKeyDown(Key key)
        {
            // key.ToString().ToLower() turns the arrow keys into "up", "down", "left" and "right",
            // the strings doKeyDown checks. Other keys have no effect, and the result is not used.
            if (doKeyDown(key.ToString().ToLower()))
            {
                
            }
        }

        /// <summary>
        /// A double-click left of the side panel toggles the crosshair. The 4-pixel margin means,
        /// for example, that with ActualWidth 800 and picFiveWidth 250 any X below 554 counts. On
        /// the panel, a non-empty fill order raises "FillOrder@&lt;order&gt;@&lt;HeYuCode&gt;".
        /// mouseMove.DoubleClickDraw runs in both cases.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            try
            {
                if (e.GetPosition(this).X < this.ActualWidth - self_Value.picFiveWidth + 4)
                {
                    self_Value.drawTenCursor = !self_Value.drawTenCursor;
                }else{
                    //选中成交明细
                    String fillOrder = selfFivePic.MouseSelectXY(e.GetPosition(this).X, e.GetPosition(this).Y);
                    if (fillOrder != "")
                    {
                        if (this.uInfoEvent != null)
                        {
                            fillOrder = "FillOrder@" + fillOrder + "@" + HeYuCode;
                            uInfoEvent(this, new UserControlInfoEvent(fillOrder));
                        }
                    }
                }
                mouseMove.DoubleClickDraw(e);
                
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|OnMouseDoubleClick|" + ex.ToString());
            }
        }

        /// <summary>
        /// Stores the pointer position for the keyboard bounds checks and its screen coordinates in
        /// static fields of PicErrLogFile. It also sets the cursor: a vertical-resize arrow only
        /// when the background layer reports the divider line under the pointer and the pointer is
        /// inside the chart area.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                self_Value.MousePoint = e.GetPosition(this);
                // PointToScreen throws InvalidOperationException when the control is not attached
                // to a presentation source. The catch below logs that case.
                Point p = this.PointToScreen(self_Value.MousePoint);
                PicErrLogFile.XPoint = p.X;
                PicErrLogFile.YPoint = p.Y;


                if (e.LeftButton != MouseButtonState.Pressed)
                {

                    if (self_Value.drawTenCursor)
                    {

                    }
                }

                if (backPic.SelectPicGapLine(e))
                {
                    if (self_Value.MousePoint.X < self_Value.minutePicWidth)
                    {
                        this.Cursor = System.Windows.Input.Cursors.SizeNS;
                    }
                    else
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                    }
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                }


            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|OnMouseMove|" + ex.ToString());
            }
        }

        

        /// <summary>
        /// When the left button is released, SetPicGapLine commits any divider drag. On true, the
        /// cursor goes back to an arrow and every layer redraws with the new split.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                self_Value.MousePoint = e.GetPosition(this);
                if (e.ChangedButton == MouseButton.Left)
                {
                    if (backPic.SetPicGapLine(e.GetPosition(this)))
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        InitOverData(true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|UserControl_MouseLeftButtonUp|" + ex.ToString());
            }
        }

        /// <summary>
        /// Hides the side panel when the control is no wider than picFiveWidth + 120. With the
        /// default 250, that is 370 pixels or less. Because the test uses the current picFiveWidth,
        /// once the panel is hidden and its width is 0, the test becomes ActualWidth &lt;= 120. It
        /// then recalculates widths, the middle line and every layer's height, and redraws
        /// everything.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.ActualWidth <= self_Value.picFiveWidth + 120)
            {
                selfFivePic.DrawFivePic = false;
                self_Value.picFiveWidth = 0;
                CreateFivePic = false;
            }
            else
            {
                selfFivePic.DrawFivePic = true;
                // The 250 width comes back only while picDraw is 0. A nonzero value set through
                // FivePicSee keeps the width at 0.
                if(selfFivePic.picDraw == 0){
                    self_Value.picFiveWidth = 250;
                }
                CreateFivePic = true;
            }
            self_Value.minutePicWidth = this.ActualWidth - self_Value.picFiveWidth;
            self_Value.lineObject.SetActiveHeight(this.ActualHeight);
            self_Value.lineObject.SetXValue(0, self_Value.minutePicWidth);
            // The divider line is placed at two thirds of the height, for example at 400 in a
            // 600-pixel control. Any earlier drag or MiddleLineY value is overwritten on each
            // resize.
            self_Value.lineObject.SetYValue(this.ActualHeight * 2 / 3);
            minutePic.Height = this.ActualHeight;
            backPic.Height = this.ActualHeight;
            selfFivePic.Height = this.ActualHeight;
            mouseMove.Height = this.ActualHeight;
            InitOverData();
        }

        /// <summary>
        /// Allows the code-7 panel toggle. It is false until the first SizeChanged and is updated
        /// on every resize.
        /// </summary>
        private bool CreateFivePic = false;

        /// <summary>
        /// Outgoing channel for string codes such as "1" to "4", "15" and the "FillOrder@" message.
        /// Every sender checks for null first, so without subscribers those actions do nothing.
        /// </summary>
        public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent = null;

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Lets the overlay redraw as it needs to when the pointer leaves the control.
            mouseMove.DrawMouseLeavePicture();
        }


        /// <summary>
        /// 画图背景色
        /// </summary>
        public System.Windows.Media.Color BackBrushColor
        {
            get
            {
                return drawBackColor;
            }
            set
            {
                // Only a real change creates a new SolidColorBrush. The brush is stored under
                // resource key "Control_BackColor", so elements that look up that key as a dynamic
                // resource pick up the new colour.
                if (drawBackColor != value)
                {
                    drawBackColor = value;
                    System.Windows.Media.BrushConverter bc = new BrushConverter();
                    System.Windows.Media.Brush b = new SolidColorBrush(value);
                    this.Resources["Control_BackColor"] = b;
                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// 中间线在Y坐标的位置
        /// </summary>
        public double MiddleLineY
        {
            get { return self_Value.lineObject.GetYValue() ; }
            set 
            {
                // NaN is ignored so an unset binding value cannot move the divider line. The
                // getter reads from the same lineObject.
                if (self_Value.lineObject.GetYValue() != value)
                {
                    if (!double.IsNaN(value))
                    {
                        self_Value.lineObject.SetYValue(value);
                    }
                }
            }
        }
        
        /// <summary>
        /// 显示五档行情合约名称
        /// </summary>
        public string YueName
        {
            set
            {
                // Stores the instrument name and passes it to the side panel. The null check
                // covers the case where the panel does not exist.
                if (self_Value.heYueName != value)
                {
                    self_Value.heYueName = value;
                    if (selfFivePic != null)
                    {
                        selfFivePic.HeYueName = value;
                    }
                }
            }
        }

        /// <summary>
        /// 设置小数点的位数
        /// </summary>
        public int DotLen
        {
            set
            {
                // Values below 3 get one extra decimal place in the format string, while the raw
                // value still goes into dotLen. Examples: 0 gives "f1", 2 gives "f3", 3 gives
                // "f3", and 4 gives "f4".
                if (value < 3)
                {
                    string strDotLen = "f" + (value + 1).ToString();
                    if (self_Value.marketDotLen != strDotLen)
                    {
                        self_Value.marketDotLen = strDotLen;
                    }
                }
                else
                {
                    string strDotLen = "f" + (value.ToString());
                    if (self_Value.marketDotLen != strDotLen)
                    {
                        self_Value.marketDotLen = strDotLen;
                    }
                }
                self_Value.dotLen = value;
            }
        }

        /// <summary>
        /// 成交量的换算单位
        /// </summary>
        public int ComUnit
        {
            // Unit for converting volume, stored in shared state for the layers. Like most setters
            // below, it only stores the value, and the change shows at the next redraw.
            get { return self_Value.comUnit; }
            set 
            {
                if (self_Value.comUnit != value)
                {
                    self_Value.comUnit = value;
                }
            }
        }

        /// <summary>
        /// 交易开始时间
        /// </summary>
        public DateTime TradeBeginTime
        {
            // Read by TimeIsStop through marketBeginTime for its night-session date-gap test,
            // together with TradeEndTime.
            get { return self_Value.marketBeginTime; }
            set
            {
                if (self_Value.marketBeginTime != value)
                {
                    self_Value.marketBeginTime = value;
                }
            }
        }

        /// <summary>
        /// 交易结束时间
        /// </summary>
        public DateTime TradeEndTime
        {
            get { return self_Value.marketEndTime; }
            set
            {
                if (self_Value.marketEndTime != value)
                {
                    self_Value.marketEndTime = value;
                }
            }
        }

        /// <summary>
        /// 最后一条分时数据。
        /// </summary>
        public MinuteData LastData
        {
            get 
            {
                // Returns null, not an exception, when no data is loaded.
                if (self_Value.allDrawData.Count() > 0)
                {
                    return self_Value.allDrawData.Last();
                }else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 当前屏幕上的分时图里面的第一条记录
        /// </summary>
        public MinuteData ScreenFirstData
        {
            get
            {
                // Index 0 is the front of the list, where InsertMinuteData puts each new point.
                // This is also the day that code 4 and the "down" key remove.
                if (self_Value.allDrawData.Count() > 0)
                {
                    return self_Value.allDrawData[0];
                }else{
                    return null;
                }
            }
        }

        /// <summary>
        /// 画十字光标
        /// </summary>
        public bool PDrawTenCursor
        {
            // Only stores the flag. The crosshair appears or disappears at the overlay's next
            // render, not at once.
            set
            {
                if (self_Value.drawTenCursor != value)
                {
                    self_Value.drawTenCursor = value;
                }
            }
        }

        /// <summary>
        /// 横坐标时间文本颜色
        /// </summary>
        public System.Windows.Media.Color TimeFontColor
        {
            set
            {
                if (self_Value.timeTxtFontColor != value)
                {
                    self_Value.timeTxtFontColor = value;
                }
            }
        }

        /// <summary>
        /// 左上和右上部的文本颜色
        /// </summary>
        public System.Windows.Media.Color TopTxtFontColor
        {
            set
            {
                if (self_Value.picTopTxtFontColor != value)
                {
                    self_Value.picTopTxtFontColor = value;
                }
            }
        }

        /// <summary>
        /// 鼠标点击选中的文本颜色
        /// </summary>
        public System.Windows.Media.Color MouseSelectDataTxtColor 
        {
            // Writes the same field as SelectedDataColor, so whichever of the two is set last
            // wins.
            set
            {
                if (self_Value.mouseSelectDataTxtColor != value)
                {
                    self_Value.mouseSelectDataTxtColor = value;
                }
            }
        }

        public void setDataCountOneDay()
        {
            // Delegates the per-day point count calculation to the shared state object.
            // getDataCountOneDay reads the result back.
            self_Value.setDataCountOneDay();
        }

        public int getDataCountOneDay()
        {
            return self_Value.dataCountOneDay;
        }

        /// <summary>
        /// 十字光标文本框矩形颜色
        /// </summary>
        public System.Windows.Media.Color TenCursorRectColor
        {
            set
            {
                if (self_Value.tenCursorRectColor != value)
                {
                    self_Value.tenCursorRectColor = value;
                }
            }
        }

        /// <summary>
        /// 分时线价格在昨结之上的颜色
        /// </summary>
        public System.Windows.Media.Color UpdateColor
        {
            set
            {
                if (self_Value.upYesPriceColor != value)
                {
                    self_Value.upYesPriceColor = value;
                }
            }
        }

        /// <summary>
        /// 分时线价格在昨结之下的颜色
        /// </summary>
        public System.Windows.Media.Color DownColor
        {
            set
            {
                if (self_Value.downYesPriceColor != value)
                {
                    self_Value.downYesPriceColor = value;
                }
            }
        }

        /// <summary>
        /// 昨结线的颜色
        /// </summary>
        public System.Windows.Media.Color YesterDayColor
        {
            set
            {
                if (self_Value.yesterPriceColor != value)
                {
                    self_Value.yesterPriceColor = value;
                }
            }
        }

        /// <summary>
        /// 分时线白线颜色
        /// </summary>
        public System.Windows.Media.Color TickLineColor
        {
            set
            {
                if (self_Value.minuteLineColor != value)
                {
                    self_Value.minuteLineColor = value;
                }
            }
        }

        /// <summary>
        /// 分时均价线颜色
        /// </summary>
        public System.Windows.Media.Color PerLineColor
        {
            set
            {
                if (self_Value.perLineColor != value)
                {
                    self_Value.perLineColor = value;
                }
            }
        }

        /// <summary>
        /// 十字光标虚线颜色
        /// </summary>
        public System.Windows.Media.Color TenCursorColor
        {
            set
            {
                if (self_Value.tenCursorColor != value)
                {
                    self_Value.tenCursorColor = value;
                }
            }
        }

        /// <summary>
        /// 分时图中背景网格颜色
        /// </summary>
        public System.Windows.Media.Color GridLineColor
        {
            set
            {
                if (self_Value.backGridColor != value)
                {
                    self_Value.backGridColor = value;
                }
            }
        }

        /// <summary>
        /// 分时图日期之间隔线颜色
        /// </summary>
        public System.Windows.Media.Color GapLineColor
        {
            set
            {
                if (self_Value.gapLineColor != value)
                {
                    self_Value.gapLineColor = value;
                }
            }
        }

        /// <summary>
        /// 点击内容提示框的文本颜色
        /// </summary>
        public System.Windows.Media.Color SelectedDataColor
        {
            set
            {
                if (self_Value.mouseSelectDataTxtColor != value)
                {
                    self_Value.mouseSelectDataTxtColor = value;
                }
            }
        }

        /// <summary>
        /// 十字刻度光标文本颜色 
        /// </summary>
        public System.Windows.Media.Color CursorColor
        {
            set
            {
                if (self_Value.tenCursorTextColor != value)
                {
                    self_Value.tenCursorTextColor = value;
                }
            }
        }

        /// <summary>
        /// 成交量的颜色
        /// </summary>
        public System.Windows.Media.Color TradeColor
        {
            set
            {
                if (self_Value.volLineColor != value)
                {
                    self_Value.volLineColor = value;
                }
            }
        }

        public System.Windows.Media.Color GapColor
        {
            set
            {
                if (self_Value.otherdayGapColor != value)
                {
                    self_Value.otherdayGapColor = value;
                }
            }
        }

        /// <summary>
        /// 非当天的背景填充色
        /// </summary>
        public System.Windows.Media.Color OtherDayColor
        {
            set
            {
                if (self_Value.otherdayFilleColor != value)
                {
                    self_Value.otherdayFilleColor = value;
                }
            }
        }

        /// <summary>
        /// 左上和右上部的文字类型
        /// </summary>
        public string FontFamilyName
        {
            set
            {
                if (self_Value.picTopTxtFontName != value)
                {
                    self_Value.picTopTxtFontName = value;
                }
            }
        }

        /// <summary>
        /// 成交量中间指标文字类型
        /// </summary>
        public string PerPicFontName
        {
            set
            {
                if (self_Value.perPicTopFontName != value)
                {
                    self_Value.perPicTopFontName = value;
                }
            }
        }

        /// <summary>
        /// 最高，最低的文字类型
        /// </summary>
        public string PicGridFontName
        {
            set
            {
                if (self_Value.picGridFontName != value)
                {
                    self_Value.picGridFontName = value;
                }
            }
        }

        /// <summary>
        /// 横坐标文字类型
        /// </summary>
        public string TimeTxtFontName
        {
            set
            {
                if (self_Value.timeTxtFontName != value)
                {
                    self_Value.timeTxtFontName = value;
                }
            }
        }

        /// <summary>
        /// 左上和右上部的文字大小
        /// </summary>
        public double CanvasFontSize
        {
            set
            {
                if (self_Value.picTopTxtSize != value)
                {
                    self_Value.picTopTxtSize = value;
                }
            }
        }

        /// <summary>
        /// 成交量中间指标文字大小
        /// </summary>
        public double PerPicTxtSize
        {
            set
            {
                if (self_Value.perPicTxtSize != value)
                {
                    self_Value.perPicTxtSize = value;
                }
            }
        }

        /// <summary>
        /// 图中最高最低文字大小
        /// </summary>
        public double PicGridFontSize
        {
            set
            {
                if (self_Value.picGridFontSize != value)
                {
                    self_Value.picGridFontSize = value;
                }
            }
        }

        /// <summary>
        /// 横坐标文字大小
        /// </summary>
        public double TimeTxtFontSize
        {
            set
            {
                if (self_Value.timeTxtFontSize != value)
                {
                    self_Value.timeTxtFontSize = value;
                }
            }
        }

        /// <summary>
        /// 十字光标文字大小
        /// </summary>
        public double TenFontSize
        {
            set
            {
                if (self_Value.tenFontSize != value)
                {
                    self_Value.tenFontSize = value;
                }
            }
        }

        /// <summary>
        /// 鼠标点击选中的数据提示文本量大小
        /// </summary>
        public double SelectDataFontSize
        {
            set
            {
                if (self_Value.mouseSelectDataFontSize != value)
                {
                    self_Value.mouseSelectDataFontSize = value;
                }
            }
        }

        /// <summary>
        ///  鼠标点击选中的数据提示文本框边框的颜色
        /// </summary>
        public System.Windows.Media.Color SelectDataRectColor
        {
            set
            {
                if (self_Value.mouseSelectDataRectColor != value)
                {
                    self_Value.mouseSelectDataRectColor = value;
                }
            }
        }

        /// <summary>
        /// 设置显示几日的数据
        /// </summary>
        public int DrawDayNum
        {
            set
            {
                if (self_Value.drawDataDay != value)
                {
                    self_Value.drawDataDay = 1;
                }
            }
        }

        public string MinuteErrorLogName
        {
            set
            {
                // An empty name is ignored. Otherwise the shared static log is closed and reopened
                // at the new path, which affects every MinuteCanvas instance.
                if (value != "")
                {
                    if (PicErrLogFile.picMinuteErrorLog == null)
                    {
                        PicErrLogFile.picMinuteErrorLog = new WritePicLog(value, 11, true);
                    }
                    else
                    {
                        //先关闭之前的日志
                        PicErrLogFile.picMinuteErrorLog.close();
                        //重新打开一个新的日志
                        PicErrLogFile.picMinuteErrorLog = new WritePicLog(value, 11, true);
                    }
                }
            }
        }

        private int fiveUpDown = 1;//0买下1卖上
        public int FiveUpDown
        {
            set
            {
                // Forwarded to the side panel only on a change. The field starts at 1, so setting
                // 1 first does nothing.
                if (fiveUpDown != value)
                {
                    fiveUpDown = value;
                    selfFivePic.FiveUpDown = fiveUpDown;
                }
            }
        }

        /// <summary>
        /// 初始化画图数据
        /// 在OpenChart，init都该方法
        /// </summary>
        /// <param name="data"></param>
        public void InitMinuteData(MinuteData data)
        {
            // Appends one point and keeps a running volume-weighted average price. Example: points
            // (10, vol 2) and (12, vol 2) give totals of 44 and 4, so the second point's perPrice
            // is 11. A tradeVol of -1 leaves the point out of the totals and keeps its supplied
            // perPrice. With zero total volume, perPrice falls back to newPrice. Call InitOverData
            // once loading is finished.
            try
            {
                ///统计所有日内成交量，数目
                if (data.tradeVol != -1)
                {
                    self_Value.todayTotalVol += data.tradeVol;
                    self_Value.todayTotalPrice += data.newPrice * data.tradeVol;
                    if (self_Value.todayTotalVol > 0)
                    {
                        data.perPrice = self_Value.todayTotalPrice / self_Value.todayTotalVol;
                    }
                    else
                    {
                        data.perPrice = data.newPrice;
                    }
                }
                if (self_Value.yesterdayPrice != data.yesDayPrice)
                {
                    self_Value.yesterdayPrice = data.yesDayPrice;
                }
                // The point is added after the average is computed, so it counts toward its own
                // perPrice.
                self_Value.allDrawData.Add(data);
                
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|InitMinuteData|" + ex.ToString());
            }
        }
        /// <summary>
        /// 初始化画图数据
        /// 当前处理多日数据的地方
        /// </summary>
        /// <param name="data"></param>
        public void InsertMinuteData(MinuteData data)
        {
            // Prepends a point. Day 1 feeds the today totals. Points with dayNum above 1 use
            // separate running totals that are reset whenever a new day shows up at the front.
            // Unlike InitMinuteData, a zero total volume sets perPrice to 0 here.
            try
            {
                ///统计所有日内成交量，数目
                if (data.tradeVol != -1 && data.dayNum == 1)
                {
                    self_Value.todayTotalVol += data.tradeVol;
                    self_Value.todayTotalPrice += data.newPrice * data.tradeVol;
                    if (self_Value.yesterdayPrice != data.yesDayPrice)
                    {
                        self_Value.yesterdayPrice = data.yesDayPrice;
                    }
                    if (self_Value.todayTotalVol > 0)
                    {
                        data.perPrice = self_Value.todayTotalPrice / self_Value.todayTotalVol;
                    }
                    else
                    {
                        data.perPrice = 0;
                    }
                }
                // A new day is detected by comparing with the current first element. Example: with
                // day 2 at the front, inserting a day-3 point resets the other-day totals and
                // raises drawDataDay by one.
                if (data.dayNum > 1 && (self_Value.allDrawData.Count == 0 || data.dayNum != self_Value.allDrawData[0].dayNum))
                {
                    self_Value.otherTotalPrice = 0;
                    self_Value.otherTotalVol = 0;
                    self_Value.drawDataDay++;
                }
                if (data.dayNum > 1)
                {
                    if (data.tradeVol != -1)
                    {
                        self_Value.otherTotalVol += data.tradeVol;
                        self_Value.otherTotalPrice += data.newPrice * data.tradeVol;
                    }
                    
                    if (self_Value.otherTotalVol > 0)
                    {
                        data.perPrice = self_Value.otherTotalPrice / self_Value.otherTotalVol;
                    }
                    else
                    {
                        data.perPrice = 0;
                    }
                    ///如果是多日数据，且是头一笔数据，记录昨结价格
                    if (self_Value.yesterdayPrice == 0)
                    {
                        self_Value.yesterdayPrice = data.yesDayPrice;
                    }
                }
                
                self_Value.allDrawData.Insert(0, data);
                
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|InsertMinuteData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 初始化画图数据，
        /// 如果处理实时行情多天的数据则用这个
        /// </summary>
        /// <param name="data"></param>
        public void AddMinuteDataMultiDays(MinuteData data)
        {
            // Same averaging as InsertMinuteData, except the point is appended and a new day is
            // detected against the last element. A zero total volume falls back to newPrice
            // instead of 0.
            try
            {
                ///统计所有日内成交量，数目
                if (data.tradeVol != -1 && data.dayNum == 1)
                {
                    self_Value.todayTotalVol += data.tradeVol;
                    self_Value.todayTotalPrice += data.newPrice * data.tradeVol;
                    if (self_Value.yesterdayPrice != data.yesDayPrice)
                    {
                        self_Value.yesterdayPrice = data.yesDayPrice;
                    }
                    if (self_Value.todayTotalVol > 0)
                    {
                        data.perPrice = self_Value.todayTotalPrice / self_Value.todayTotalVol;
                    }
                    else
                    {
                        data.perPrice = data.newPrice;
                    }
                }
                if (data.dayNum > 1 && (self_Value.allDrawData.Count == 0 || data.dayNum != self_Value.allDrawData[self_Value.allDrawData.Count-1].dayNum))
                {
                    self_Value.otherTotalPrice = 0;
                    self_Value.otherTotalVol = 0;
                    self_Value.drawDataDay++;
                }
                if (data.dayNum > 1)
                {
                    if(data.tradeVol != -1){
                        self_Value.otherTotalVol += data.tradeVol;
                        self_Value.otherTotalPrice += data.newPrice * data.tradeVol;
                    }
                    if (self_Value.otherTotalVol > 0)
                    {
                        data.perPrice = self_Value.otherTotalPrice / self_Value.otherTotalVol;
                    }
                    else
                    {
                        data.perPrice = data.newPrice;
                    }
                    ///如果是多日数据，且是头一笔数据，记录昨结价格
                    if (self_Value.yesterdayPrice == 0)
                    {
                        self_Value.yesterdayPrice = data.yesDayPrice;
                    }
                }

                self_Value.allDrawData.Add(data);

            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|InsertMinuteData|" + ex.ToString());
            }
        }


        /// <summary>
        /// 初始化画图数据，所有数据导入完毕后调用
        /// </summary>
        /// <param name="initFlag"></param>
        public void InitOverData(bool initFlag = true)
        {
            // With initFlag false this does nothing. With true, it first assigns a day to any
            // pending stop entries, then sets beginDraw and invalidates all four layers, so each
            // layer rebuilds from self_Value.
            try
            {
                if(initFlag){
                    SetMinuteTimeDateDay();
                    self_Value.beginDraw = true;
                    this.selfFivePic.InvalidateVisual();
                    minutePic.InvalidateVisual();
                    mouseMove.InvalidateVisual();
                    backPic.InvalidateVisual();
                }
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|InitOverData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 流数据实时添加的方法
        /// </summary>
        /// <param name="data"></param>
        public void AddMinuteData(MinuteData data)
        {
            // Appends a live tick. A tradeVol of -1 is dropped completely. Before adding, the
            // price total is rebuilt from the last point's perPrice. For example, volume 100 with
            // last perPrice 10.5 gives a total of 1050, so the running average agrees with any
            // change ModifyLastData made.
            try
            {
                if (data.tradeVol == -1) return;
                
                if (self_Value.allDrawData.Count > 0)
                {
                    MinuteData last = self_Value.allDrawData[self_Value.allDrawData.Count() - 1];
                    if (self_Value.todayTotalPrice / self_Value.todayTotalVol != last.perPrice)
                    {
                        self_Value.todayTotalPrice = self_Value.todayTotalVol * last.perPrice;
                    }
                }
                

                ///统计所有日内成交量，数目
                self_Value.todayTotalVol += data.tradeVol;
                self_Value.todayTotalPrice += data.newPrice * data.tradeVol;
                if (self_Value.todayTotalVol > 0)
                {
                    data.perPrice = self_Value.todayTotalPrice / self_Value.todayTotalVol;
                }
                else
                {
                    data.perPrice = 0;
                }
                self_Value.allDrawData.Add(data);
                if (self_Value.yesterdayPrice != data.yesDayPrice)
                {
                    self_Value.yesterdayPrice = data.yesDayPrice;
                }
                // A price or volume outside the current scale bounds held in shared state forces a
                // full redraw of every layer. Otherwise only the price-line layer is invalidated.
                if (data.newPrice > self_Value.maxMinutePrice || data.newPrice < self_Value.minMinutePrice 
                    || data.tradeVol > self_Value.maxTradeVol)
                {
                    this.InitOverData();
                }
                else
                {
                    minutePic.InvalidateVisual();
                }

            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|AddMinuteData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 当交易所优化的时候会修改最新的数据，这个方法是把最新数据的成交量等数据替换
        /// 修改数据的时候只放剩余的成交量就行，如果数据完全重新发送，则先调用ClearPicData方法，然后在调用InitMinuteData覆盖之前数据
        /// </summary>
        /// <param name="data"></param>
        public void ModifyLastData(MinuteData data)
        {
            // Replaces the last point with a revised tick. Its perPrice includes the new volume,
            // but the running totals are not updated. Example: totals 1000 over volume 100, plus a
            // tick at 12 with volume 10, give (1000 + 120) / 110 ≈ 10.18. The next AddMinuteData
            // rebuilds the price total from that perPrice.
            try
            {
                ///统计所有日内成交量，数目
                if (data.tradeVol == -1) return;
                
                MinuteData last = self_Value.allDrawData[self_Value.allDrawData.Count() - 1];
                if (self_Value.todayTotalPrice / self_Value.todayTotalVol != last.perPrice)
                {
                    self_Value.todayTotalPrice = self_Value.todayTotalVol * last.perPrice;
                }
                data.perPrice = (self_Value.todayTotalPrice + data.newPrice * data.tradeVol) / (self_Value.todayTotalVol + data.tradeVol);
                
                self_Value.allDrawData[self_Value.allDrawData.Count() - 1] = data;
                self_Value.drawLastData = data;
                if (data.newPrice > self_Value.maxMinutePrice || data.newPrice < self_Value.minMinutePrice
                    || data.tradeVol > self_Value.maxTradeVol)
                {
                    this.InitOverData();
                }
                else
                {
                    mouseMove.InvalidateVisual();
                }
            }
            catch (System.Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|ModifyLastData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 清空画图数据
        /// </summary>
        public void ClearPicData()
        {
            // Resets data, totals, scale bounds, the day count and the position objects, and
            // empties the side panel. Stop intervals stay, because ClearStopTimeData clears them
            // separately. Only this control is invalidated here. The layers redraw when
            // InitOverData runs again.
            try
            {
		
                self_Value.holdDraw = new HoldData();
                self_Value.holdDraw.holdNum = 0;
                self_Value.holdDraw2 = new HoldData();
                self_Value.holdDraw2.holdNum = 0;
                self_Value.allDrawData.Clear();///分时的画图数据清空
                self_Value.todayTotalPrice = 0;
                self_Value.todayTotalVol = 0;
                self_Value.yesterdayPrice = 0;
                self_Value.otherTotalPrice = 0;
                self_Value.otherTotalVol = 0;
                self_Value.maxMinutePrice = 0;
                self_Value.minMinutePrice = 0;
                self_Value.maxTradeVol = 0;
                self_Value.beginDraw = false;
                self_Value.drawLastData = null;
                self_Value.drawDataDay = 1;
                if (selfFivePic != null) selfFivePic.ClearFiveData(); ///5档行情的画图数据清空
                this.InvalidateVisual();
            }catch(System.Exception ex){
                PicErrLogFile.picMinuteErrorLog.log(5, "MinuteCanvas|ClearPicData|" + ex.ToString());
            }	
        }

        /// <summary>
        /// 添加五档行情
        /// </summary>
        /// <param name="data"></param>
        public void ModifyFiveInfo(global::CommonFunction.FiveMarketData data)
        {
            // Sends a new quote snapshot to the side panel. Nothing happens if the panel was never
            // created.
            if (selfFivePic != null)
            {
                selfFivePic.MyMarketData = data;
            }
        }

        /// <summary>
        /// 历史逐笔成交
        /// </summary>
        /// <param name="strTime"></param>
        /// <param name="strPrice"></param>
        /// <param name="strNum"></param>
        public void AddTradeData(String strTime,String strPrice,String strNum)
        {
            // Passes the time, price and volume strings to the side panel without parsing them.
            this.selfFivePic.AddTradeData(strTime, strPrice, strNum);
        }

        /// <summary>
        /// Handles "up", "down", "left" and "right". It returns false only when "up" hits the
        /// 10-day cap or an exception is caught. Any other string returns true with no effect. "up"
        /// raises "3". "down" removes the front day's points and raises "4". Left and right move
        /// the crosshair by one slot.
        /// </summary>
        private bool doKeyDown(String strKey)
        {

            try
            {
                if (strKey == "up")
                {
                    if (self_Value.drawDataDay + 1 > 10)//屏幕上最多放10天的数据，需要用户处理多余默认数据
                    {
                        return false;
                    }
                    if (this.uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("3"));
                    }
                }
                else if (strKey == "down")
                {
                    if (self_Value.drawDataDay > 1)
                    {
                        // Unlike code 4 in the mouse handler, this path removes only data points
                        // and leaves stop entries. It lowers the day count only when points of
                        // that day existed.
                        int dayNum = self_Value.allDrawData[0].dayNum;
                        int currentCount = self_Value.allDrawData.FindAll(p => p.dayNum == dayNum).Count();
                        if (currentCount != 0)
                        {
                            self_Value.drawDataDay--;
                        }
                        self_Value.allDrawData.RemoveAll(p => p.dayNum == dayNum);
                    
                        this.InitOverData(true);
                        if (this.uInfoEvent != null)
                        {
                            uInfoEvent(this, new UserControlInfoEvent("4"));
                        }
                    }
                }
                else if (strKey == "left")
                {
                    self_Value.drawTenCursor = true;
                    int picWidthTemp = (int)Math.Ceiling(self_Value.picWidth);
                    // The bound uses the last recorded mouse position, while the step uses the
                    // overlay's MX. Example: with picLeftWidth 70 and picWidth 2, nothing moves
                    // while MousePoint.X is 72 or less.
                    if (self_Value.MousePoint.X <= self_Value.picLeftWidth + self_Value.picWidth)
                    {
                        return true;
                    }
                    double x = mouseMove.MX - self_Value.picWidth;

                    double Vx, Vy;
                    // When the target slot has no drawable point, for example inside a stop
                    // interval, MX and MY stay the same. The cursor is still hidden and the
                    // overlay still redrawn.
                    if (getXValueIndex(x, out Vx, out Vy))
                    {
                        mouseMove.MX = Vx;
                        mouseMove.MY = Vy;
                    }
                    mouseMove.Cursor = System.Windows.Input.Cursors.None;
                    mouseMove.InvalidateVisual();
                }
                else if (strKey == "right")
                {
                    self_Value.drawTenCursor = true;
                    int picWidthTemp = (int)Math.Ceiling(self_Value.picWidth);
                    // Right bound: the chart width minus the right margin minus one slot. Example:
                    // with a chart width of 550, picRightWidth 60 and picWidth 2, nothing moves at
                    // X 488 or more.
                    if (self_Value.MousePoint.X >= this.self_Value.minutePicWidth - self_Value.picRightWidth - self_Value.picWidth)
                    {
                        return true;
                    }
                    double x = mouseMove.MX + self_Value.picWidth;
                    
                    double Vx, Vy;
                    if (getXValueIndex(x, out Vx, out Vy))
                    {
                        mouseMove.MX = Vx;
                        mouseMove.MY = Vy;
                    }
                    mouseMove.Cursor = System.Windows.Input.Cursors.None;
                    mouseMove.InvalidateVisual();
                }

            }
            catch (System.Exception ex)
            {
                // This path logs to picErrorLog, a different static log from the picMinuteErrorLog
                // used by every other handler in this control.
                PicErrLogFile.picErrorLog.log(5, "MinuteCanvas|doKeyDown|" + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 用户自设键盘操作传入本控件中
        /// </summary>
        public void KeyPress(string strKey)
        {
            // Accepts the same strings as doKeyDown, so a host can drive the crosshair and day
            // changes without real key events.
            if (doKeyDown(strKey))
			{
				
			}
        }
        /// <summary>
        /// 设置时间轴停顿的时间间隔，如果设置5分钟则时间轴为 1点 1点05分 1点10分 ....
        /// </summary>
        /// <param name="timeMinutes"></param>
        public void setTimeStepMinutes(int timeMinutes)
        {
            // Stored for the layers that draw the time axis. The summary above gives the 5-minute
            // example.
            self_Value.timeMinutes = timeMinutes;
        }

        /// <summary>
        /// 清空时间数据
        /// </summary>
        public void ClearStopTimeData()
        {
            // Clears both stop lists together, so begin and end entries stay paired by index.
            // ClearStopExchangeTime does the same.
            self_Value.stopBeginList.Clear();
            self_Value.stopEndList.Clear();
        }

        /// <summary>
        /// 市场交易数据停顿时间添加
        /// </summary>
        /// <param name="dateTime">2010-02-07 12:00:00.00</param>
        /// <param name="stop">0. 开始 1. 结束</param>
        public void AddStopExchangeTime(String dateTime, int stop)
        {
            // stop 0 fills the begin list and any other value fills the end list. Duplicate date
            // strings are skipped. DayNum -1 marks an entry not yet tied to a day;
            // SetMinuteTimeDateDay fills it in. Begin and end must be added in matching order,
            // because TimeIsStop pairs them by index.
            if (stop == 0)
            {
                // Duplicates are found by exact string match, so the same moment written in a
                // different format is added again.
                if(self_Value.stopBeginList.Find(p=>(p).DateValue == dateTime) == null)
                {
                    MinuteTimeDate minuteTime = new MinuteTimeDate();
                    minuteTime.DayNum = -1;
                    minuteTime.DateValue = dateTime;
                    self_Value.stopBeginList.Add(minuteTime);
                }
            }
            else
            {
                if (self_Value.stopEndList.Find(p => (p).DateValue == dateTime) == null)
                {
                    MinuteTimeDate minuteTime = new MinuteTimeDate();
                    minuteTime.DayNum = -1;
                    minuteTime.DateValue = dateTime;
                    self_Value.stopEndList.Add(minuteTime);
                }
            }
        }

        /// <summary>
        /// 给用于需要停顿的时间添加日期
        /// </summary>
        private void SetMinuteTimeDateDay()
        {
            // Pending stop entries, marked with DayNum -1, take the day number of the first data
            // point. With no data loaded they stay pending until a later InitOverData. Code 4
            // relies on these numbers when it removes a day's stop entries.
            List<MinuteTimeDate> list = self_Value.stopBeginList.FindAll(p => (p).DayNum == -1);
            if (self_Value.allDrawData.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].DayNum = self_Value.allDrawData[0].dayNum;
                }
                list = self_Value.stopEndList.FindAll(p => (p).DayNum == -1);
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].DayNum = self_Value.allDrawData[0].dayNum;
                }
            }
        }

        /// <summary>
        /// 清空时间数据
        /// </summary>
        public void ClearStopExchangeTime()
        {

            // Same effect as ClearStopTimeData: both lists are emptied together.
            self_Value.stopBeginList.Clear();
            self_Value.stopEndList.Clear();

        }


        /// <summary>
        /// 显示持仓信息
        /// </summary>
        /// <param name="BuySale"></param>
        /// <param name="holdNum"></param>
        /// <param name="price"></param>
        /// <param name="yinKui"></param>
        public void DrawHoldInfo(int BuySale,int holdNum, double price, double yinKui)
        {
            // Fills only the first position object and redraws the price-line layer. holdDraw2
            // keeps whatever it held before.
            self_Value.holdDraw.holdDire = BuySale;
            self_Value.holdDraw.holdNum = holdNum;
            self_Value.holdDraw.holdPrice = price;
            self_Value.holdDraw.holdMoney = yinKui;
            minutePic.InvalidateVisual();
        }

        /// <summary>
        /// 显示持仓信息
        /// </summary>
        /// <param name="holdNumBuy"></param>
        /// <param name="priceBuy"></param>
        /// <param name="yinKuiBuy"></param>
        /// <param name="holdNumSale"></param>
        /// <param name="priceSale"></param>
        /// <param name="yinKuiSale"></param>
        public void DrawHoldInfo2(int holdNumBuy, double priceBuy, double yinKuiBuy,
            int holdNumSale,double priceSale,double yinKuiSale)
        {
            // Fills both position objects with fixed directions, 1 for the buy side and 2 for the
            // sell side, then redraws the price-line layer.
            self_Value.holdDraw.holdDire = 1;
            self_Value.holdDraw.holdNum = holdNumBuy;
            self_Value.holdDraw.holdPrice = priceBuy;
            self_Value.holdDraw.holdMoney = yinKuiBuy;

            self_Value.holdDraw2.holdDire = 2;
            self_Value.holdDraw2.holdNum = holdNumSale;
            self_Value.holdDraw2.holdPrice = priceSale;
            self_Value.holdDraw2.holdMoney = yinKuiSale;
            minutePic.InvalidateVisual();
        }
        /// <summary>
        /// 五档行情标题字体大小
        /// </summary>
        public int FiveTitleFontSize
        {
            set
            {
                // This setter and the side-panel setters below pass values straight to the panel
                // without a change check. Each call sets the panel property again.
                this.selfFivePic.TitleFontSize = value;
            }
        }
        /// <summary>
        /// 五档行情数据字体大小
        /// </summary>
        public int FiveNewValueFontSize
        {
            set
            {
                this.selfFivePic.NewValueFontSize = value;
            }
        }
        /// <summary>
        /// 五档行情买卖价格字体大小
        /// </summary>
        public int FiveBuySaleFontSize
        {
            set
            {
                this.selfFivePic.BuySaleFontSize = value;
            }
        }
        /// <summary>
        /// 五档行情中间输出价格字体大小
        /// </summary>
        public int FivePriceFontSize
        {
            set
            {
                this.selfFivePic.FivePriceFontSize = value;
            }
        }

        /// <summary>
        /// 五档行情字体
        /// </summary>
        public string FiveFontName
        {
            set
            {
                this.selfFivePic.FontName = value;
            }
        }

        /// <summary>
        /// 五档行情合约名称颜色
        /// </summary>
        public System.Windows.Media.Color FiveHeYueNameColor
        {
            set
            {
                this.selfFivePic.HeYueNameColor = value;
            }
        }

        /// <summary>
        /// 卖量颜色和实际价格小于昨结颜色
        /// </summary>
        public System.Windows.Media.Color FiveSellOutColor
        {
            set
            {
                this.selfFivePic.SellOutColor = value;
            }
        }

        /// <summary>
        /// 买量颜色和实际价格大于昨结颜色
        /// </summary>
        public System.Windows.Media.Color FiveBuyInColor
        {
            set
            {
                this.selfFivePic.BuyInColor = value;
            }
        }

        /// <summary>
        /// 小数点位数
        /// </summary>
        public int FiveDotLen
        {
            set
            {
                this.selfFivePic.DotLen = value;
            }
        }


        public System.Windows.Media.Color FiveUpColor
        {
            set
            {
                this.selfFivePic.UpColor = value;
            }
        }


        public System.Windows.Media.Color FiveDownColor
        {
            set
            {
                this.selfFivePic.DownColor = value;
            }
        }

        public System.Windows.Media.Color FiveLineColor
        {
            set
            {
                this.selfFivePic.LineColor = value;
            }
        }

        /// <summary>
        /// 五档行情行间距
        /// </summary>
        public double FiveRowGap
        {
            set
            {
                this.selfFivePic.RowGap = value;
            }
        }

        /// <summary>
        /// A nonzero value sets the panel width to 0 and redraws at once. Setting it back to 0 only
        /// stores picDraw. The 250 width returns at the next SizeChanged, because that handler
        /// restores it only when picDraw is 0.
        /// </summary>
        public int FivePicSee
        {
            set
            {
                if (selfFivePic.picDraw != value)
                {
                    this.selfFivePic.picDraw = value;
                    
                    if (value != 0)
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.minutePicWidth = this.ActualWidth - self_Value.picFiveWidth;
                        this.InitOverData(true);
                    }
                }
            }
        }

       public string FormButton
       {
           set
           {
               // The string is stored in shared state as it is, with no check and no redraw.
               self_Value.formButton = value;
           }
       }
    }
}
