/*
 * Shows a tick price chart as a WPF user control built from four layers stacked in gridContainer:
 * a background layer, the price and volume drawing, the FivePic side panel and a mouse crosshair
 * layer. Except for FivePic, the layers draw from one shared TickLineValue, self_Value. Ticks
 * arrive in bulk through InitTickData, followed by one InitOverData call, or live through
 * AddTickData, and each keeps a running volume-weighted average in perPrice. InitOverData then
 * takes the visible slice drawTickData out of allTickData, based on the column width, the chart
 * width and the current page, and queues a redraw. Keyboard, wheel and mouse handlers change the
 * zoom, the page or the crosshair column through that same state, and they report gestures and
 * clicks to the host as short strings through uInfoEvent. Most setters only store colours, fonts
 * and panel options, and a few Win32 imports move the system cursor and build synthetic input.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Input;
using WpfPicture.CommonFunction;
using Path = System.IO.Path;

namespace WpfPicture.Tick
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for TickCanvas.xaml
    /// </summary>
    public partial class TickCanvas : System.Windows.Controls.UserControl
    {
        #region Public Variable
        /// <summary>
        /// 三种价格及分笔成交的所有设置
        /// </summary>
        public TickLineValue self_Value;
        #endregion

        #region Private Variable
        /// <summary>
        /// Zoom factor applied to oldPicWidth to give self_Value.picWidth. InitPar sets it to 1 and
        /// PicZoom changes it in steps of 0.1.
        /// </summary>
        private double picScal;

        /// <summary>
        /// Baseline column width, 4 from InitPar. Every zoom level multiplies this fixed value, so
        /// repeated zooms do not compound on the previous picWidth.
        /// </summary>
        private double oldPicWidth;

        /// <summary>
        /// Running sums over every tick passed to InitTickData or AddTickData, so perPrice =
        /// totalPrice / totalVol is the volume-weighted average so far. ClearPic sets both back to
        /// 0.
        /// </summary>
        private double totalVol;

        /// <summary>
        /// Sum of newPrice * tradeVol; it pairs with totalVol above and must be reset together with
        /// it.
        /// </summary>
        private double totalPrice;

        /// <summary>
        /// Last colour applied through DrawBackColor, kept so that setting the same colour again
        /// does not rebuild the background brush.
        /// </summary>
        private Color drawBackColor = new Color();

        /// <summary>
        /// Set by UserControl_SizeChanged when the control is wider than 370. MouseLeftButtonDown
        /// checks it before handling toggle code 7, so the side panel cannot be switched on in a
        /// narrow control.
        /// </summary>
        private bool CreateFivePic = false;

        /// <summary>
        /// 背景图
        /// </summary>
        private TickPicBack backImage;

        /// <summary>
        /// 价格系别表示线
        /// </summary>
        private TickPictureCanvas pictureCanvas;

        /// <summary>
        /// 鼠标十字线
        /// </summary>
        private TickMouseMoveCanvas mouseCanvas;

        /// <summary>
        /// Side panel layer, created with the 250 width set by InitPar. ModifyFiveInfo,
        /// AddTradeData and the Five* setters feed it, and AddTickData reads its
        /// MyMarketData.lastHigh and lastLow to widen the price range.
        /// </summary>
        private Test.FivePic selfFivePic;

        private double formOldHigh;

        private double minuteHPer;

        /// <summary>
        /// MousePoint as it was just before the latest left press. It is compared with the current
        /// position on release and while dragging, and a vertical difference of 30 or more counts
        /// as a swipe.
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// Last value forwarded to selfFivePic.FiveUpDown. It starts at 1, so a first assignment of
        /// 1 is not passed on to the panel.
        /// </summary>
        private int fiveUpDown = 1;

        /// <summary>
        /// Read only by UserControl_KeyUp, which forwards a key-up to Tick_OnKeyDown while this is
        /// true and then clears it.
        /// </summary>
        private bool boolKeyUp = true;  //合约第一次加载键盘按键只响应 1 次
        #endregion

        #region Public Function
        /// <summary>
        /// 分时到盘口参数
        /// </summary>
        public String HeYuCode = "";

        /// <summary>
        /// InitPar reads this only when the shared PicErrLogFile.picTicketErrorLog does not exist
        /// yet, so the path matters only for the first control that creates the log.
        /// </summary>
        public String errorLogFile = "";    //recorded error log file

        /// <summary>
        /// The order of steps matters: the shared value object exists before InitPar fills it, and
        /// it is filled before any layer receives it, so every layer starts from the same lists and
        /// defaults.
        /// </summary>
        public TickCanvas(string logFile = "")
        {
            // gridContainer comes from the XAML and exists only after this call, so every
            // Children.Add below depends on it.
            InitializeComponent();

            self_Value = new TickLineValue();

            if (!string.IsNullOrEmpty(logFile))
            {
                errorLogFile = logFile;
            }

            // errorLogFile is assigned just above, so InitPar can use it when it creates the
            // shared error log.
            InitPar();
            backImage = new TickPicBack(self_Value);
            // In a Grid, later children are drawn on top of earlier ones. With this order the
            // background is lowest and mouseCanvas, added last, is topmost.
            gridContainer.Children.Add(backImage);
            pictureCanvas = new TickPictureCanvas(self_Value);
            gridContainer.Children.Add(pictureCanvas);
            
            // Receives the panel width that InitPar has just set to 250.
            selfFivePic = new Test.FivePic(self_Value.picFiveWidth);
            gridContainer.Children.Add(selfFivePic);

            mouseCanvas = new TickMouseMoveCanvas(self_Value);
            gridContainer.Children.Add(mouseCanvas);

            // Only mouseCanvas accepts drops. Its Drop event is routed to mouseCanvas_DragOver,
            // which reports the string DragOver to the host.
            mouseCanvas.AllowDrop = true;
            mouseCanvas.Drop += new DragEventHandler(mouseCanvas_DragOver);

            // Aligns rendering to device pixels so that thin grid and price lines are not blurred
            // across two pixels.
            this.SnapsToDevicePixels = true;
        }

        #region 键盘事件处理
        /// <summary>
        /// Keys that SendKeyboardInput marks with KEYEVENTF.EXTENDEDKEY when it builds a keyboard
        /// INPUT. Prior and Next are the WPF names for Page Up and Page Down.
        /// </summary>
        private static readonly Key[] ExtendedKeys =
            new[]
                {
                Key.RightAlt, Key.RightCtrl, Key.NumLock, Key.Insert,
                Key.Delete, Key.Home, Key.End, Key.Prior,
                Key.Next, Key.Up, Key.Down, Key.Left,
                Key.Right, Key.Apps, Key.RWin, Key.LWin
                };


        /// <summary>
        /// Up and Down zoom, Left and Right move the crosshair one column or scroll the window by
        /// one tick at an edge, and any other key is reported to the host. Each exception is logged
        /// instead of rethrown.
        /// </summary>
        private void Tick_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // XPoint and YPoint hold the last screen position stored by OnMouseMove. Once
                // converted back into control coordinates, they show whether the pointer is still
                // over the chart part, left of tickPicWidth.
                Point p1 = this.PointFromScreen(new Point(PicErrLogFile.XPoint, PicErrLogFile.YPoint));
                if (p1.Y > this.ActualHeight || p1.Y <= 0 || p1.X <= 0 || p1.X > self_Value.tickPicWidth)
                {
                    // If the pointer is outside, the system cursor is moved to the chart centre.
                    // For example, with tickPicWidth 750 and height 400, it is placed at control
                    // point (375, 200).
                    Point pointValue = new Point(Math.Ceiling(self_Value.tickPicWidth / 2), Math.Ceiling(this.ActualHeight / 2));
                    //Convert control coordinates into screen coordinates
                    Point pointToScreen = this.PointToScreen(pointValue);
                    SetCursorPos((int)pointToScreen.X, (int)pointToScreen.Y);
                }
                // Same zoom codes as the mouse wheel: 2 zooms in and 1 zooms out.
                if (e.Key == Key.Up)
                {
                    PicZoom(2);
                    // Marking the arrow key handled stops the routed event here, so WPF keyboard
                    // navigation does not also move focus to another element.
                    e.Handled = true;   //this is very important
                }
                else if (e.Key == Key.Down)
                {
                    PicZoom(1);
                    e.Handled = true;
                }
                else if (e.Key == Key.Left)
                {
                    this.self_Value.drawTenCursor = true;
                    int currentPicWidth = (int)this.self_Value.picWidth;
                    // True when the crosshair is on the first column. Column 0 is centred at
                    // picLeftWidth, so with margin 75 and width 4 any X up to 79 scrolls instead
                    // of moving.
                    if (self_Value.MousePoint.X <= self_Value.picLeftWidth + self_Value.picWidth)
                    {
                        // At index 0 the window already starts at the oldest tick, so nothing
                        // happens.
                        if (self_Value.drawDataIndex > 0)
                        {
                            this.self_Value.drawLastPic = false;
                            // The window slides one tick back while keeping its length: the newest
                            // visible tick is dropped and allTickData[drawDataIndex] is inserted
                            // in front.
                            self_Value.drawDataIndex--;
                            int len = self_Value.drawTickData.Count() - 1;
                            self_Value.drawTickData.RemoveAt(len);
                            self_Value.drawTickData.Insert(0, self_Value.allTickData[self_Value.drawDataIndex]);
                            // The crosshair stays on the first column, so its Y follows the newly
                            // inserted tick, computed from the price with the current tickMaxValue
                            // and tickMinValue.
                            mouseCanvas.MY = getPriceY(self_Value.drawTickData[0].newPrice);
                            this.DrawAllPic();
                        }
                    }
                    else
                    {
                        double XV1;
                        double YV1;
                        // Looks up the column one width to the left of the crosshair. If no column
                        // matches, MX and MY are kept, but the arrow is still hidden and the layer
                        // repainted.
                        double mX = mouseCanvas.MX - self_Value.picWidth;
                        if (this.getXValueIndex(mX, out XV1, out YV1))
                        {
                            mouseCanvas.MX = XV1;
                            mouseCanvas.MY = YV1;
                            this.self_Value.MousePoint.X = XV1;
                        }
                        // Hiding the system arrow leaves only the drawn crosshair visible while
                        // moving by keyboard.
                        mouseCanvas.Cursor = System.Windows.Input.Cursors.None;
                        mouseCanvas.InvalidateVisual();
                    }
                    e.Handled = true;   //this is very important
                }
                else if (e.Key == Key.Right)
                {
                    this.self_Value.drawTenCursor = true;
                    int currentPicWidth = (int)this.self_Value.picWidth;
                    // True when the crosshair is on the last column. For example, with
                    // tickPicWidth 750, right margin 75 and width 4, any X of 671 or more scrolls
                    // forward.
                    if (self_Value.MousePoint.X >= (self_Value.tickPicWidth - self_Value.picRightWidth - self_Value.picWidth))
                    {
                        // When one screen holds more ticks than exist, there is nothing beyond the
                        // window to scroll to.
                        if (self_Value.drawDataCount > self_Value.allTickData.Count())
                        {
                            return;
                        }
                        // The window already ends with the newest tick.
                        if (self_Value.drawTickData.Last() == self_Value.allTickData.Last())
                        {
                            return;
                        }
                        if (self_Value.allTickData.Count() > self_Value.drawDataIndex + 1)
                        {
                            this.self_Value.drawLastPic = false;
                            self_Value.drawDataIndex++;
                            self_Value.drawTickData.RemoveAt(0);
                            // After RemoveAt(0), Count is one less than the window, so this index
                            // is the new last position. For example, with index 10 and 100 visible
                            // ticks (10..109), the index becomes 11, 99 ticks remain, and
                            // allTickData[110] is appended, giving 11..110.
                            self_Value.drawTickData.Add(self_Value.allTickData[self_Value.drawDataIndex + self_Value.drawTickData.Count]);
                            // Uses the newPriceY already stored on the appended tick rather than
                            // computing it with getPriceY as the Left branch does.
                            mouseCanvas.MY = self_Value.drawTickData.Last().newPriceY;

                            this.DrawAllPic();
                        }
                        else
                        {
                            // Set when scrolling cannot go further. While it is true, AddTickData
                            // stores new ticks without sliding the visible window.
                            this.self_Value.drawLastPic = true;
                            return;
                        }
                    }
                    else
                    {
                        double XV2;
                        double YV2;
                        double mX = mouseCanvas.MX + self_Value.picWidth;
                        if (this.getXValueIndex(mX, out XV2, out YV2))
                        {
                            mouseCanvas.MX = XV2;
                            mouseCanvas.MY = YV2;
                            this.self_Value.MousePoint.X = XV2;
                        }
                        mouseCanvas.Cursor = System.Windows.Input.Cursors.None;
                        mouseCanvas.InvalidateVisual();
                    }
                    e.Handled = true;   //this is very important
                }
                else
                {
                    // Any other key is sent to the host as key@ followed by the Key name, for
                    // example key@A or key@D1 for the digit 1. With no subscriber the key is
                    // ignored.
                    if (uInfoEvent != null)
                    {
                        // With Ctrl held down the key is not reported at all.
                        if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
                        {
                            return;
                        }
                        string s = e.Key.ToString();
                        this.uInfoEvent(this, new UserControlInfoEvent("key@" + s));
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|Tick_OnKeyDown|" + ex.ToString()));
            }
        }

        /// <summary>
        /// Finds the visible column whose slot contains mx. On success it returns that column's
        /// centre X and the tick's newPriceY and records the column in mouseSelectDataIndex.
        /// </summary>
        private bool getXValueIndex(double mx, out double Vx, out double Vy)
        {
            int nCount = self_Value.drawTickData.Count();
            self_Value.mouseSelectDataIndex = -1;
            Vx = 0.0;
            Vy = 0.0;
            for (int i = 0; i < nCount; i++)
            {
                double xTemp = i * self_Value.picWidth + self_Value.picLeftWidth;
                // Each column owns the half-open interval (centre - w/2, centre + w/2]. With
                // picLeftWidth 75 and width 4, column 2 is centred at 83 and owns (81, 85].
                if (xTemp - self_Value.picWidth / 2 < mx && mx <= xTemp + self_Value.picWidth / 2)
                {
                    self_Value.mouseSelectDataIndex = i;
                    Vx = xTemp;
                    Vy = self_Value.drawTickData[i].newPriceY;
                    return true;
                }
            }
            // When nothing matches, Vx and Vy stay 0 and mouseSelectDataIndex stays -1; the
            // callers then keep the crosshair where it was.
            return false;
        }

        /// <summary>
        /// Maps a price linearly onto the chart: tickMaxValue sits at the top offset and
        /// tickMinValue tickHeight pixels below it. For example, with tickHeight 200, max 110, min
        /// 100 and both offsets 18, a price of 105 gives 5 * 20 + 36 = 136.
        /// </summary>
        private double getPriceY(double price)
        {
            // If tickMaxValue equals tickMinValue, this double division gives infinity, and a
            // price equal to the maximum then yields NaN.
            double yUnitValue = self_Value.tickHeight / (self_Value.tickMaxValue - self_Value.tickMinValue);
            double vy = (self_Value.tickMaxValue - price) * yUnitValue + self_Value.picTopHeight + self_Value.perPicTxtHeight;
            return vy;
        }

        #endregion

        //托管键盘事件，不与原来键盘事件冲突
        private void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Key-ups reach the same handler as key-downs, but only once: the flag is cleared
            // after the first forward, and later key-ups are ignored until something sets it true
            // again.
            if (boolKeyUp == true)
            {
                this.Tick_OnKeyDown(sender, e);
                boolKeyUp = false;
            }
        }

        #region 窗口大小改变事件
        /// <summary>
        /// Recomputes the split between chart and side panel from the new size, passes the height
        /// and X range to lineObject, resizes the layers and rebuilds the visible window.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The depth panel is dropped when the control is not wider than the 250 px panel plus
            // 120 px. The whole width then goes to the chart.
            if (this.ActualWidth <= 250 + 120)
            {
                selfFivePic.DrawFivePic = false;
                self_Value.picFiveWidth = 0;
                CreateFivePic = false;
            }
            else
            {
                selfFivePic.DrawFivePic = true;
                // A nonzero picDraw comes from FivePicSee, which also zeroes picFiveWidth. Only
                // with picDraw 0 is the 250 panel width restored here; otherwise the current width
                // is kept.
                if (selfFivePic.picDraw == 0)
                {
                    self_Value.picFiveWidth = 250;
                }
                CreateFivePic = true;
            }
            // For example, a width of 1000 with the panel shown leaves 750 for the chart; with the
            // panel hidden the chart gets all 1000.
            self_Value.tickPicWidth = this.ActualWidth - self_Value.picFiveWidth;

            // lineObject gets the full height and the X span 0..tickPicWidth, so it never reaches
            // into the side panel.
            self_Value.lineObject.SetActiveHeight(this.ActualHeight);
            self_Value.lineObject.SetXValue(0, self_Value.tickPicWidth);

            // Only heights are set on the layers here; their widths are left to the Grid layout.
            backImage.Height = this.ActualHeight;

            selfFivePic.Height = this.ActualHeight;

            mouseCanvas.Height = this.ActualHeight;
            pictureCanvas.Height = this.ActualHeight;
            // A new chart width changes how many columns fit, so the window and drawDataCount are
            // recomputed before the queued redraw.
            InitOverData();
        }

        #endregion
        //鼠标放大缩小图片大小
        private void Tick_OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            try
            {
                // Wheel down zooms out (1) and wheel up zooms in (2). A zero delta does nothing.
                if (e.Delta < 0)
                    PicZoom(1);
                if (e.Delta > 0)
                    PicZoom(2);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|Tick_OnMouseWheel|" + ex.ToString()));
            }
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The release point becomes the shared mouse position before the swipe test
                // compares it with startPoint.
                self_Value.MousePoint = e.GetPosition(this);
                Point p = e.GetPosition(this);
                // A release at least 30 above the press point counts as an upward swipe and is
                // reported as 3018; the same distance downward is reported as 3019.
                if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) >= 30 && startPoint.Y > self_Value.MousePoint.Y)
                {
                    // The early return happens only when a host is subscribed. Without a
                    // subscriber, the swipe falls through to the gap-line test below.
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent(this, new UserControlInfoEvent("3018"));
                        return;
                    }
                }
                else if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) >= 30 && startPoint.Y < self_Value.MousePoint.Y)
                {
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent(this, new UserControlInfoEvent("3019"));
                        return;
                    }
                }

                // SetPicGapLine receives the release point. When it returns true, the cursor goes
                // back to an arrow and all layers are repainted.
                if (backImage.SetPicGapLine(e.GetPosition(this)))
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                    this.DrawAllPic();
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|UserControl_MouseLeftButtonUp|" + ex.ToString()));
            }
        }
        private void gridContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Keeps the previous position for the swipe test before MousePoint is overwritten
                // with the press position.
                startPoint = self_Value.MousePoint;
                self_Value.MousePoint = e.GetPosition(this);
                // CloseWindows hit-tests the press against the background layer with 14 as its
                // size argument and returns the action code this chain dispatches on.
                int startCloseWind = backImage.CloseWindows(self_Value.MousePoint, 14);
                // Codes 1 and 2 are forwarded to the host unchanged, with no local effect.
                if (startCloseWind == 1 || startCloseWind == 2)
                {
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent(this, new UserControlInfoEvent(startCloseWind.ToString()));
                    }
                }
                else if (startCloseWind == 3)   //前一页
                {
                    // Raising currentScreen moves the window one screen further into the past. For
                    // example, with 1000 ticks and 150 per screen, screen 2 starts at index 1000 -
                    // 300 = 700.
                    self_Value.currentScreen++;
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent(this, new UserControlInfoEvent(startCloseWind.ToString()));
                    }
                    // currentScreen must change before InitOverData, because CalScreenDrawCount
                    // reads it to pick the new window.
                    InitOverData();
                    // Freezes the window on the history page so that live ticks from AddTickData
                    // do not slide it.
                    this.self_Value.drawLastPic = true;
                }
                else if (startCloseWind == 4) //后一页
                {
                    self_Value.currentScreen--;
                    // Page 1 is the newest page. Only on reaching it is drawLastPic cleared, so
                    // live ticks flow into the window again; pages above 1 keep the window frozen.
                    if (self_Value.currentScreen <= 1)
                    {
                        self_Value.currentScreen = 1;
                        this.self_Value.drawLastPic = false;
                    }
                    InitOverData();
                }
                else if (startCloseWind == 7)   //十档
                {
                    // Code 7 toggles the side panel, and only when the control is wide enough.
                    if (!CreateFivePic)
                        return;
                    bool drawFive = !selfFivePic.DrawFivePic;
                    selfFivePic.DrawFivePic = drawFive;
                    if (drawFive)
                    {
                        self_Value.picFiveWidth = 250;
                        self_Value.tickPicWidth = this.ActualWidth - self_Value.picFiveWidth;
                    }
                    else
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.tickPicWidth = this.ActualWidth - self_Value.picFiveWidth;
                    }
                    // lineObject's X span is updated to the new chart width before the window is
                    // rebuilt.
                    self_Value.lineObject.SetXValue(0, self_Value.tickPicWidth);
                    InitOverData();
                }
                else
                {
                    // Any other code, including a press with no button hit, is reported to the
                    // host as 15.
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent(this, new UserControlInfoEvent("15"));
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|gridContainer_MouseLeftButtonDown|" + ex.ToString()));
            }
        }
        /// <summary>
        /// Over the chart, a double-click toggles the crosshair; over the side panel, it can raise
        /// an order request. In both cases mouseCanvas.DoubleClickDraw runs afterwards.
        /// </summary>
        protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The boundary is the chart width plus 4. For example, with a width of 1000 and
                // panel 250, any X below 754 counts as chart.
                if (e.GetPosition(this).X < this.ActualWidth - self_Value.picFiveWidth + 4)
                {
                    self_Value.drawTenCursor = !self_Value.drawTenCursor;
                }
                else
                {
                    String strVal = selfFivePic.MouseSelectXY(e.GetPosition(this).X, e.GetPosition(this).Y);
                    if (strVal != "")    //“选中盘口打单”绑定双击事件
                    {
                        if (this.uInfoEvent != null)
                        {
                            // Sent as FillOrder@, then the panel's selection, then @ and HeYuCode.
                            strVal = "FillOrder@" + strVal + "@" + HeYuCode;
                            this.uInfoEvent(this, new UserControlInfoEvent(strVal));
                        }
                    }
                }
                mouseCanvas.DoubleClickDraw(e);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|OnMouseDoubleClick|" + ex.ToString()));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                self_Value.MousePoint = e.GetPosition(this);

                // The screen position is stored globally so that Tick_OnKeyDown can later tell
                // whether the pointer is still over the chart.
                Point temp = this.PointToScreen(self_Value.MousePoint);
                PicErrLogFile.XPoint = temp.X;
                PicErrLogFile.YPoint = temp.Y;
                // While the crosshair flag is on and the left button is up, pictureCanvas is
                // repainted on every move.
                if (e.LeftButton != MouseButtonState.Pressed && self_Value.drawTenCursor == true)
                {
                    pictureCanvas.InvalidateVisual();
                }
                // The resize cursor is shown only when the background layer reports a gap line
                // under the pointer and the pointer is in the chart part.
                if (backImage.SelectPicGapLine(e) && self_Value.MousePoint.X < self_Value.tickPicWidth)
                {
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else
                {
                    this.Cursor = System.Windows.Input.Cursors.Arrow;
                }
                if (e.LeftButton == MouseButtonState.Pressed)   //按住左键上下拖拽
                {
                    // Uses the same 30-pixel threshold as the release handler, so the cursor turns
                    // into a resize arrow exactly when the release would be reported as a swipe.
                    if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) >= 30 && startPoint.Y > self_Value.MousePoint.Y)
                    {
                        System.Windows.Input.Mouse.SetCursor(Cursors.SizeNS);
                        return;
                    }
                    else if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) >= 30 && startPoint.Y < self_Value.MousePoint.Y)
                    {
                        System.Windows.Input.Mouse.SetCursor(Cursors.SizeNS);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, ("TickCanvas|OnMouseMove|" + ex.ToString()));
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Lets the crosshair layer draw its state for a pointer that has left the control.
            mouseCanvas.DrawMouseLeavePicture();
        }

        #endregion

        #region private function

        /// <summary>
        /// 得到图片的放大缩小比例
        /// </summary>
        /// <param name="zoom"></param>
        public void PicZoom(int zoom)
        {
            // 缩小
            try
            {
                // Code 1 zooms out, 2 zooms in and 3 resets to scale 1. Any other value does
                // nothing. Each step recomputes picWidth from oldPicWidth and rebuilds the window.
                if (zoom == 1)
                {
                    // At picScal 0.3, 0.3 - 0.1 is at most 0.2, so picScal is set to 0.2 and then
                    // lowered to about 0.1, giving picWidth 0.4. The 0.1f and 0.2f literals are
                    // floats widened to double, so the values are approximate.
                    if ((this.picScal - 0.1) <= 0.2f)
                    {
                        this.picScal = 0.2f;
                    }
                    this.picScal = this.picScal - 0.1f;
                    self_Value.picWidth = this.oldPicWidth * this.picScal;
                    this.InitOverData();
                }
                    // 放大
                else if (zoom == 2)
                {
                    // At picScal 2.95, picScal is set to 3.0 and then raised to about 3.1, giving
                    // picWidth of roughly 12.4.
                    if ((this.picScal + 0.1) >= 3)
                    {
                        this.picScal = 3.0;
                    }
                    this.picScal = this.picScal + 0.1f;
                    self_Value.picWidth = this.oldPicWidth * this.picScal;
                    this.InitOverData();
                }
                else if (zoom == 3)
                {
                    this.picScal = 1;
                    self_Value.picWidth = this.oldPicWidth * this.picScal;
                    this.InitOverData();
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|PicZoom|" + ex.ToString());
            }
        }

        /// <summary>
        /// 初始化成员变量
        /// </summary>
        private void InitPar()
        {
            // Fresh empty lists. allTickData holds every tick, and drawTickData holds the visible
            // window.
            self_Value.allTickData = new System.Collections.Generic.List<TickData>();
            self_Value.drawTickData = new System.Collections.Generic.List<TickData>();
            // Starting column width of 4, also copied into oldPicWidth below as the zoom baseline.
            self_Value.picWidth = 4;
            self_Value.drawDataIndex = 0;
            this.totalPrice = 0;
            this.totalVol = 0;

            this.picScal = 1;
            this.oldPicWidth = self_Value.picWidth;
            // Stays false until InitOverData runs for the first time.
            self_Value.beginDraw = false;
            self_Value.picTopTxtFontName = "Tahoma";
            self_Value.picTopTxtSize = 14;
            self_Value.picTopTxtColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(255)), ((byte)(140)));
            self_Value.leftRightFontSize = 14;
            self_Value.tenFontSize = 14;
            // Left and right margins of 75 each are subtracted from the chart width in
            // CalScreenDrawCount and used as the column origin in getXValueIndex.
            self_Value.picLeftWidth = 75;
            self_Value.picRightWidth = 75;
            // Page 1 is the newest screen of ticks.
            self_Value.currentScreen = 1;
            self_Value.timeFontSize = 14;
            self_Value.mouseSelectDataFontSize = 14;
            // These two heights form the vertical offset that getPriceY adds above the price area.
            self_Value.picTopHeight = 18;
            self_Value.perPicTxtHeight = 18;
            self_Value.gapLineColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0)));
            self_Value.gridColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0)));
            self_Value.tickLineColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(120)), ((byte)(255)), ((byte)(140)));
            self_Value.perLineColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(0)));
            self_Value.timeHeight = 20;
            self_Value.tickVolColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(120)), ((byte)(255)), ((byte)(140)));
            self_Value.tenCursorTextColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(120)), ((byte)(255)), ((byte)(140)));
            self_Value.tenCursorRectColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(0)));
            self_Value.tenCursor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(255)), ((byte)(0)));
            self_Value.timeFontName = "Tahoma";
            self_Value.timeColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(120)), ((byte)(255)), ((byte)(140)));
            self_Value.perPicTxtFontName = "Tahoma";
            self_Value.perPicTxtSize = 14;
            // A .NET fixed-point format string with 0 decimals; DotLen replaces it.
            self_Value.marketDotLen = "f0";
            self_Value.perPicTxtColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)), ((byte)(0)));
            self_Value.hYesterDayColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(0)), ((byte)(0)));
            self_Value.lYesterDayColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(255)), ((byte)(0)));
            self_Value.mouseSelectDataRectColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(0)), ((byte)(0)), ((byte)(0)));
            self_Value.mouseSelectDataTxtColor = System.Windows.Media.Color.FromArgb(((byte)(255)), ((byte)(120)), ((byte)(255)), ((byte)(140)));
            self_Value.gridTxtFontName = "Tahoma";

            // The log is a shared static used by every TickCanvas, so it is created only when no
            // instance has made one yet.
            if (PicErrLogFile.picTicketErrorLog == null)
            {
                if (errorLogFile != "")
                {
                    PicErrLogFile.picTicketErrorLog = new WritePicLog(errorLogFile, 11, false);
                }
                else
                {
                    // Without a configured path, the log goes to Log\tickPicError.log under the
                    // current working directory.
                    PicErrLogFile.picTicketErrorLog = new WritePicLog(Directory.GetCurrentDirectory() + "\\Log\\tickPicError.log", 11, true);
                }
            }
            self_Value.picFiveWidth = 250;
            // Before the first layout pass ActualWidth is 0, so tickPicWidth starts at -250 until
            // UserControl_SizeChanged computes it.
            self_Value.tickPicWidth = this.ActualWidth - self_Value.picFiveWidth;
            self_Value.formButton = "11111";
        }

        /// <summary>
        /// 初始化数据,计算屏幕上可画图的数量
        /// </summary>
        private void CalScreenDrawCount()
        {
            try
            {
                //计算可画图的数量，
                self_Value.drawDataCount = (int)Math.Ceiling((self_Value.tickPicWidth - self_Value.picLeftWidth - self_Value.picRightWidth) / self_Value.picWidth);

                //计划画图的屏幕数量，至少是一屏
                if (self_Value.drawDataCount > 0)
                {
                    // When every tick fits on one screen, the window is all ticks from index 0.
                    // With zero ticks the old drawTickData is left as it was.
                    if (self_Value.allTickData.Count() <= self_Value.drawDataCount)
                    {
                        self_Value.drawDataIndex = 0;
                        int nCount = self_Value.allTickData.Count();
                        if (nCount > 0)
                        {
                            // GetRange returns a new list, so later inserts and removals on
                            // drawTickData do not alter allTickData.
                            self_Value.drawTickData = self_Value.allTickData.GetRange(self_Value.drawDataIndex, nCount);
                        }
                    }
                    else
                    {
                        // The window ends currentScreen - 1 screens before the newest tick. For
                        // example, with 1000 ticks and 150 per screen, screen 1 starts at 850 and
                        // screen 7 gives -50, which is clamped to 0.
                        self_Value.drawDataIndex = self_Value.allTickData.Count() - self_Value.currentScreen * self_Value.drawDataCount;
                        if (self_Value.drawDataIndex <= 0)
                        {
                            // A page that overshoots the start by more than a whole screen pulls
                            // currentScreen back by one. For example, screen 8 gives -200, and
                            // since 200 is more than 150, currentScreen becomes 7 and the window
                            // starts at 0.
                            if (Math.Abs(self_Value.drawDataIndex) > self_Value.drawDataCount)
                            {
                                self_Value.currentScreen--;
                            }
                            self_Value.drawDataIndex = 0;
                        }
                        self_Value.drawTickData = self_Value.allTickData.GetRange(self_Value.drawDataIndex, self_Value.drawDataCount);
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|CalScreenDrawCount|" + ex.ToString());
            }
        }

        /// <summary>
        /// 初始化最大值和最小值等，在数据库获取所有数据并刷图之前调用，只调用一次
        /// </summary>
        /// <param name="data"></param>
        public void InitTickData(TickData data)
        {
            // Bulk loading path: appends the tick and fills in its average, but does not touch the
            // visible window. InitOverData must be called once after the last tick.
            try
            {
                //计算均价 total
                this.totalPrice += data.newPrice * data.tradeVol;
                this.totalVol += data.tradeVol;

                // The volume-weighted average up to this tick. For example, 10 @ 100 followed by
                // 30 @ 104 gives 4120 / 40 = 103. If the accumulated volume is still 0, the double
                // division yields NaN.
                data.perPrice = this.totalPrice / this.totalVol;
                // Follows each tick's yesDayPrice, so after loading, yPrice holds the last tick's
                // value.
                if (self_Value.yPrice != data.yesDayPrice)
                {
                    self_Value.yPrice = data.yesDayPrice;
                }
                self_Value.allTickData.Add(data);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|InitTickData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 数据增加完成后统一计算最大值和最小值等
        /// </summary>
        public void InitOverData(bool initFlag = true)
        {
            try
            {
                // Marks the data ready for drawing before the window is computed.
                self_Value.beginDraw = true;
                CalScreenDrawCount();

                // Once the dispatcher is shutting down, no redraw is queued; the window is still
                // recomputed above.
                if (this.Dispatcher == null ||
                    this.Dispatcher.HasShutdownStarted ||
                    this.Dispatcher.HasShutdownFinished)
                {
                    
                }
                else
                {
                    // The repaint is queued at Render priority and returns at once. It is skipped
                    // if the control has been unloaded by the time it runs.
                    this.Dispatcher.BeginInvoke(
                        new System.Action(() =>
                        {
                            if (!this.IsLoaded) return;
                            selfFivePic.InvalidateVisual();     //must have
                            mouseCanvas.InvalidateVisual();
                            pictureCanvas.InvalidateVisual();
                            backImage.InvalidateVisual();
                        }),
                        DispatcherPriority.Render);
                }

            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|InitOverData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 增加数据后计算最大值和最小值等
        /// </summary>
        /// <param name="data"></param>
        public void AddTickData(TickData data)
        {
            // Live path: appends the tick, slides the window unless it is frozen, widens the price
            // range if the window's extremes changed, and repaints synchronously through the
            // dispatcher.
            try
            {
                //计算均价 total
                this.totalPrice += data.newPrice * data.tradeVol;
                this.totalVol += data.tradeVol;

                data.perPrice = this.totalPrice / this.totalVol;
                // Unlike InitTickData, yPrice is taken from a live tick only while it is still 0.
                if (self_Value.yPrice == 0)
                {
                    self_Value.yPrice = data.yesDayPrice;
                }
                self_Value.allTickData.Add(data);

                // On a history page, or after scrolling reached the end, the tick is stored only.
                // The window and the range stay as they are until the view is rebuilt.
                if (self_Value.drawLastPic)
                {
                    return;
                }
                // A full window drops its oldest tick so that its length stays drawDataCount.
                // Before the window is full, it simply grows.
                if (self_Value.drawTickData.Count() > 0 && (self_Value.drawTickData.Count() >= self_Value.drawDataCount))
                {
                    self_Value.drawTickData.RemoveAt(0);
                }

                self_Value.drawTickData.Add(data);
                double max;
                double min;
                // Window extremes include each tick's average, so the average line also fits
                // inside the range.
                this.CalPriceMaxMinValue(self_Value.drawTickData, out max, out min);
                double vmax;
                this.CalVolMaxMinValue(self_Value.drawTickData, out vmax);

                // The range is only reconsidered when a window extreme differs from the stored
                // value. volMaxValue is compared here but is not assigned in this method.
                if (max != self_Value.tickMaxValue || min != self_Value.tickMinValue || vmax != self_Value.volMaxValue)
                {
                    // double.Parse throws on text that is not a number. The catch below then logs
                    // it and the repaint for this tick is skipped.
                    if (!string.IsNullOrEmpty(selfFivePic.MyMarketData.lastHigh) && self_Value.tickMaxValue < double.Parse(selfFivePic.MyMarketData.lastHigh))
                    {
                        self_Value.tickMaxValue = double.Parse(selfFivePic.MyMarketData.lastHigh);
                    }
                    // A minimum of 0 is treated as unset and replaced by lastLow. Otherwise the
                    // minimum only moves down to lastLow.
                    if ((self_Value.tickMinValue == 0 && !string.IsNullOrEmpty(selfFivePic.MyMarketData.lastLow))
                        || (!string.IsNullOrEmpty(selfFivePic.MyMarketData.lastLow) && self_Value.tickMinValue > double.Parse(selfFivePic.MyMarketData.lastLow)))
                    {
                        self_Value.tickMinValue = double.Parse(selfFivePic.MyMarketData.lastLow);
                    }

                    // Within this method the range only grows: the maximum can rise and the
                    // minimum can fall. A window minimum of 0 or less is ignored, and only
                    // ClearPic resets both to 0.
                    if (max > self_Value.tickMaxValue)
                    {
                        self_Value.tickMaxValue = max;
                    }

                    if (self_Value.tickMinValue > min && min > 0)
                    {
                        self_Value.tickMinValue = min;
                    }

                    // Invoke runs the repaint on the UI thread and blocks the caller until it is
                    // done, so AddTickData can be called from a worker thread.
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        selfFivePic.InvalidateVisual();     //must have
                        mouseCanvas.InvalidateVisual();
                        pictureCanvas.InvalidateVisual();
                        backImage.InvalidateVisual();
                    }));
                }
                else
                {
                    // With the range unchanged, only the price layer and the side panel are
                    // repainted.
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        pictureCanvas.InvalidateVisual();
                        selfFivePic.InvalidateVisual();     //must have
                    }));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|AddTickData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 计算第一屏的最大值最小值
        /// </summary>
        /// <param name="l"></param>
        /// <param name="max"></param>
        /// <param name="min"></param>
        private void CalPriceMaxMinValue(List<TickData> l, out double max, out double min)
        {
            // An empty list leaves both at 0. Otherwise the first tick seeds them, and both
            // newPrice and perPrice of every tick can extend them.
            max = 0;
            min = 0;
            try
            {
                for (int i = 0; i < l.Count; i++)
                {
                    if (i == 0)
                    {
                        max = l[i].newPrice;
                        min = l[i].newPrice;
                    }
                    if (max < l[i].newPrice)
                    {
                        max = l[i].newPrice;
                    }
                    if (max < l[i].perPrice)
                    {
                        max = l[i].perPrice;
                    }
                    if (min > l[i].newPrice)
                    {
                        min = l[i].newPrice;
                    }
                    if (min > l[i].perPrice)
                    {
                        min = l[i].perPrice;
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|CalPriceMaxMinValue|" + ex.ToString());
            }
        }

        /// <summary>
        /// 计算成交量的最大值
        /// </summary>
        /// <param name="l"></param>
        /// <param name="max"></param>
        private void CalVolMaxMinValue(List<TickData> l, out double max)
        {
            // Largest tradeVol in the list, or 0 for an empty list.
            max = 0;
            try
            {
                for (int i = 0; i < l.Count; i++)
                {
                    if (i == 0)
                    {
                        max = l[i].tradeVol;
                    }
                    if (max < l[i].tradeVol)
                    {
                        max = l[i].tradeVol;
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|CalVolMaxMinValue|" + ex.ToString());
            }
        }

        /// <summary>
        /// Repaints all four layers on the calling thread. Unlike AddTickData, it does not go
        /// through the dispatcher, so it is called from UI event handlers.
        /// </summary>
        private void DrawAllPic()
        {
            try
            {
                mouseCanvas.InvalidateVisual();
                pictureCanvas.InvalidateVisual();
                selfFivePic.InvalidateVisual();
                backImage.InvalidateVisual();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|DrawAllPic|" + ex.ToString());
            }
        }

        /// <summary>
        /// Empties both lists and resets the averages, the range, the reference price and the page.
        /// Zoom, drawDataIndex and drawLastPic are left as they are.
        /// </summary>
        public void ClearPic()
        {
            try
            {
                self_Value.allTickData.Clear();
                this.totalPrice = 0;
                this.totalVol = 0;
                self_Value.tickMaxValue = 0;
                self_Value.tickMinValue = 0;
                self_Value.volMaxValue = 0;
                self_Value.drawTickData.Clear();
                self_Value.yPrice = 0;
                self_Value.currentScreen = 1;
                if (selfFivePic != null) selfFivePic.ClearFiveData();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickCanvas|ClearPic|" + ex.ToString());
            }
        }

        #endregion
        /// <summary>
        /// Hands the panel its market data on the UI thread and waits for it. AddTickData later
        /// reads lastHigh and lastLow from it.
        /// </summary>
        public void ModifyFiveInfo(global::CommonFunction.FiveMarketData data)
        {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                if (selfFivePic != null)
                {
                    selfFivePic.MyMarketData = data;    //now bind the get FiveData to Fivepic
                }
            }));
        }

        public void AddTradeData(string strTime, string strPrice, string strNum)
        {
            // Passed straight to the panel on the caller's thread, with no dispatcher hop.
            selfFivePic.AddTradeData(strTime, strPrice, strNum);
        }

        #region 键盘事件
        /// <summary>
        /// String-driven version of the arrow and zoom keys: left, right, up and down. It does not
        /// move the system cursor, and it has no try/catch, so an exception such as Last() on an
        /// empty window reaches the caller.
        /// </summary>
        public void KeyPress(string strKey)
        {
            // delete is accepted but does nothing. Unknown strings are ignored.
            if (strKey == "delete")
            {

            }
            else if (strKey == "left")
            {
                this.self_Value.drawTenCursor = true;
                if (self_Value.MousePoint.X <= self_Value.picLeftWidth + self_Value.picWidth)
                {
                    if (self_Value.drawDataIndex > 0)
                    {
                        this.self_Value.drawLastPic = false;
                        self_Value.drawDataIndex--;
                        int len = self_Value.drawTickData.Count() - 1;
                        self_Value.drawTickData.RemoveAt(len);
                        self_Value.drawTickData.Insert(0, self_Value.allTickData[self_Value.drawDataIndex]);
                        mouseCanvas.MY = getPriceY(self_Value.drawTickData[0].newPrice);
                        this.DrawAllPic();
                    }
                }
                else
                {
                    double XV1;
                    double YV1;
                    double mX = mouseCanvas.MX - self_Value.picWidth;
                    if (this.getXValueIndex(mX, out XV1, out YV1))
                    {
                        mouseCanvas.MX = XV1;
                        mouseCanvas.MY = YV1;
                        this.self_Value.MousePoint.X = XV1;
                    }
                    mouseCanvas.Cursor = System.Windows.Input.Cursors.None;
                    mouseCanvas.InvalidateVisual();
                }
            }
            else if (strKey == "right")
            {
                this.self_Value.drawTenCursor = true;
                if (self_Value.MousePoint.X >= (self_Value.tickPicWidth - self_Value.picRightWidth - self_Value.picWidth))
                {
                    if (self_Value.drawDataCount > self_Value.allTickData.Count())
                    {
                        return;
                    }
                    if (self_Value.drawTickData.Last() == self_Value.allTickData.Last())
                    {
                        return;
                    }
                    if (self_Value.allTickData.Count() > self_Value.drawDataIndex + 1)
                    {
                        this.self_Value.drawLastPic = false;
                        self_Value.drawDataIndex++;
                        self_Value.drawTickData.RemoveAt(0);
                        self_Value.drawTickData.Add(self_Value.allTickData[self_Value.drawDataIndex + self_Value.drawTickData.Count]);
                        mouseCanvas.MY = self_Value.drawTickData.Last().newPriceY;

                        this.DrawAllPic();
                    }
                    else
                    {
                        this.self_Value.drawLastPic = true;
                        return;
                    }
                }
                else
                {
                    double XV2;
                    double YV2;
                    double mX = mouseCanvas.MX + self_Value.picWidth;
                    if (this.getXValueIndex(mX, out XV2, out YV2))
                    {
                        mouseCanvas.MX = XV2;
                        mouseCanvas.MY = YV2;
                        this.self_Value.MousePoint.X = XV2;
                    }
                    mouseCanvas.Cursor = System.Windows.Input.Cursors.None;
                    mouseCanvas.InvalidateVisual();
                }
            }
            else if (strKey == "up")
            {
                PicZoom(2);
            }
            else if (strKey == "down")
            {
                PicZoom(1);
            }
        }

        #endregion

        /// <summary>
        /// Only stores the flag. No repaint is requested here.
        /// </summary>
        public bool PDrawTenCursor
        {
            set
            {
                if (self_Value.drawTenCursor != value)
                {
                    self_Value.drawTenCursor = value;
                }
            }
        }

        #region 设置图片上数据显示颜色 功能参数
        /// <summary>
        /// An empty name is ignored. Otherwise the shared log is closed and reopened at the new
        /// path, which affects every TickCanvas because the log is static.
        /// </summary>
        public string TickErrorLogName
        {
            set
            {
                if (value != "")
                {
                    if (PicErrLogFile.picTicketErrorLog == null)
                    {
                        PicErrLogFile.picTicketErrorLog = new WritePicLog(value, 11, true);
                    }
                    else
                    {
                        PicErrLogFile.picTicketErrorLog.close();
                        PicErrLogFile.picTicketErrorLog = new WritePicLog(value, 11, true);
                    }
                }
            }
        }

        /// <summary>
        /// The Five* setters below pass straight through to the side panel without storing anything
        /// in self_Value.
        /// </summary>
        public int FiveTitleFontSize
        {
            set { selfFivePic.TitleFontSize = value; }
        }

        public int FiveNewValueFontSize
        {
            set { selfFivePic.NewValueFontSize = value; }
        }

        public int FiveBuySaleFontSize
        {
            set { selfFivePic.BuySaleFontSize = value; }
        }

        public int FivePriceFontSize
        {
            set { selfFivePic.FivePriceFontSize = value; }
        }

        public string FiveFontName
        {
            set { selfFivePic.FontName = value; }
        }

        public Color FiveHeYueNameColor
        {
            set { selfFivePic.HeYueNameColor = value; }
        }

        public Color FiveSellOutColor
        {
            set { selfFivePic.SellOutColor = value; }
        }

        public Color FiveBuyInColor
        {
            set { selfFivePic.BuyInColor = value; }
        }

        public int FiveDotLen
        {
            set { selfFivePic.DotLen = value; }
        }

        public Color FiveUpColor
        {
            set { selfFivePic.UpColor = value; }
        }

        public Color FiveDownColor
        {
            set { selfFivePic.DownColor = value; }
        }

        public Color FiveLineColor
        {
            set { selfFivePic.LineColor = value; }
        }

        public double FiveRowGap
        {
            set { selfFivePic.RowGap = value; }
        }

        /// <summary>
        /// Acts only on a change. A nonzero value hands the panel's 250 width to the chart and
        /// rebuilds the view. Setting 0 does not restore the width here; the next
        /// UserControl_SizeChanged does.
        /// </summary>
        public int FivePicSee
        {
            set
            {
                if (selfFivePic.picDraw != value)
                {
                    selfFivePic.picDraw = value;
                    if (value != 0)
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.tickPicWidth = this.ActualWidth - self_Value.picFiveWidth;
                        InitOverData(true);
                    }
                }
            }
        }

        public string FormButton
        {
            set
            {
                // Stored as given. InitPar defaults it to 11111.
                self_Value.formButton = value;
            }
        }

        public int FiveUpDown
        {
            set
            {
                if (this.fiveUpDown != value)
                {
                    this.fiveUpDown = value;
                    this.selfFivePic.FiveUpDown = this.fiveUpDown;
                }
            }
        }

        /// <summary>
        /// Besides storing the colour, the setter replaces the Control_BackColor resource with a
        /// new solid brush and invalidates the control.
        /// </summary>
        public Color DrawBackColor
        {
            get
            {
                return this.drawBackColor;
            }
            set
            {
                if (this.drawBackColor != value)
                {
                    this.drawBackColor = value;
                    System.Windows.Media.BrushConverter conv = new System.Windows.Media.BrushConverter();
                    System.Windows.Media.Brush ss = new SolidColorBrush(value);
                    this.Resources["Control_BackColor"] = ss;
                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// This setter and the font and colour setters below only write self_Value on a change and
        /// request no repaint.
        /// </summary>
        public Color CanvasFontColor
        {
            set
            {
                if (self_Value.picTopTxtColor != value)
                {
                    self_Value.picTopTxtColor = value;
                }
            }
        }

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

        public string PerPicTxtFontName
        {
            set
            {
                if (self_Value.perPicTxtFontName != value)
                {
                    self_Value.perPicTxtFontName = value;
                }
            }
        }

        public string GridTxtFontName
        {
            set
            {
                if (self_Value.gridTxtFontName != value)
                {
                    self_Value.gridTxtFontName = value;
                }
            }
        }

        public string TimeFontName
        {
            set
            {
                if (self_Value.timeFontName != value)
                {
                    self_Value.timeFontName = value;
                }
            }
        }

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
        /// Despite its name, it sets leftRightFontSize, the size InitPar also starts at 14.
        /// </summary>
        public double GridTxtFontSize
        {
            set
            {
                if (self_Value.leftRightFontSize != value)
                {
                    self_Value.leftRightFontSize = value;
                }
            }
        }

        public double TimeFontSize
        {
            set
            {
                if (self_Value.timeFontSize != value)
                {
                    self_Value.timeFontSize = value;
                }
            }
        }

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

        public Color TickLineColor
        {
            set
            {
                if (self_Value.tickLineColor != value)
                {
                    self_Value.tickLineColor = value;
                }
            }
        }

        public Color PerLineColor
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
        /// Sets hYesterDayColor; DownColor below sets lYesterDayColor.
        /// </summary>
        public Color UpdateColor
        {
            set
            {
                if (self_Value.hYesterDayColor != value)
                {
                    self_Value.hYesterDayColor = value;
                }
            }
        }

        public Color DownColor
        {
            set
            {
                if (self_Value.lYesterDayColor != value)
                {
                    self_Value.lYesterDayColor = value;
                }
            }
        }

        /// <summary>
        /// Takes a colour, not a price, and stores it in pYesterdayColor.
        /// </summary>
        public Color YesterDayPrice
        {
            set
            {
                if (self_Value.pYesterdayColor != value)
                {
                    self_Value.pYesterdayColor = value;
                }
            }
        }

        public Color GridLineColor
        {
            set
            {
                if (self_Value.gridColor != value)
                {
                    self_Value.gridColor = value;
                }
            }
        }

        public Color TenCursorColor
        {
            set
            {
                if (self_Value.tenCursor != value)
                {
                    self_Value.tenCursor = value;
                }
            }
        }

        public Color SelectedDataColor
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
        /// Sets tenCursorTextColor, while TenCursorColor above sets tenCursor.
        /// </summary>
        public Color CursorColor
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
        /// Sets tickVolColor.
        /// </summary>
        public Color TradeColor
        {
            set
            {
                if (self_Value.tickVolColor != value)
                {
                    self_Value.tickVolColor = value;
                }
            }
        }

        public Color CursorRectRectColor
        {
            set
            {
                if (self_Value.tenCursorRectColor != value)
                {
                    self_Value.tenCursorRectColor = value;
                }
            }
        }

        public Color SelectDataRectColor
        {
            set
            {
                if (self_Value.mouseSelectDataRectColor != value)
                {
                    self_Value.mouseSelectDataRectColor = value;
                }
            }
        }

        public Color TimeFontColor
        {
            set
            {
                if (self_Value.timeColor != value)
                {
                    self_Value.timeColor = value;
                }
            }
        }

        public Color GapLineColor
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
        /// The name is stored in self_Value and also given to the side panel.
        /// </summary>
        public string YueName
        {
            set
            {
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
        /// Builds the format string, and values below 3 get one extra decimal. For example, 0 gives
        /// f1, 2 gives f3, 3 gives f3 and 4 gives f4. The raw value is always stored in dotLen.
        /// </summary>
        public int DotLen
        {
            set
            {
                if (value < 3)
                {
                    string tmpDotLen = "f" + (value + 1).ToString();
                    if (self_Value.marketDotLen != tmpDotLen)
                    {
                        self_Value.marketDotLen = tmpDotLen;
                    }
                }
                else
                {
                    string tmpDotLen = "f" + value.ToString();
                    if (self_Value.marketDotLen != tmpDotLen)
                    {
                        self_Value.marketDotLen = tmpDotLen;
                    }
                }
                self_Value.dotLen = value;
            }
        }

        public int ComUnit
        {
            get
            {
                return self_Value.comUnit;
            }
            set
            {
                if (self_Value.comUnit != value)
                {
                    self_Value.comUnit = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes lineObject's Y value. NaN and unchanged values are ignored.
        /// </summary>
        public double MiddleLineY
        {
            get
            {
                return this.self_Value.lineObject.GetYValue();
            }
            set
            {
                if (this.self_Value.lineObject.GetYValue() != value)
                {
                    if (!Double.IsNaN(value))
                    {
                        this.self_Value.lineObject.SetYValue(value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Wired to Drop in the constructor, so it runs when something is dropped on mouseCanvas,
        /// not while dragging over it. It reports only the text DragOver.
        /// </summary>
        private void mouseCanvas_DragOver(object sender, DragEventArgs e)
        {
            if (uInfoEvent != null)
            {
                uInfoEvent(this, new UserControlInfoEvent("DragOver"));
            }
        }

        /// <summary>
        /// Strings sent to the host include key@ plus a key name, 1, 2, 3, 15, 3018, 3019,
        /// FillOrder@ plus the selection and code, and DragOver.
        /// </summary>
        public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent;    //UserControlInfoEvent

        #region Windows API functions

        /// <summary>
        /// Field order and sizes follow the Win32 MOUSEINPUT structure. dwExtraInfo is
        /// pointer-sized, so the layout differs between 32-bit and 64-bit processes.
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
        /// Mirrors Win32 KEYBDINPUT, where wVk and wScan are 16-bit values.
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
        /// Both members start at offset 0, reproducing the C union inside INPUT. Only the member
        /// matching INPUT.type is meaningful.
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
        /// C# structs default to sequential layout, so type is followed by the union as Win32
        /// expects. Type 0 is mouse and type 1 is keyboard.
        /// </summary>
        internal struct INPUT
        {
            internal int type;
            internal INPUTUNION union;
        }

        /// <summary>
        /// Values of the Win32 KEYEVENTF flags used by SendKeyboardInput.
        /// </summary>
        [Flags]
        internal enum KEYEVENTF
        {
            EXTENDEDKEY = 0x0001,
            KEYUP = 0x0002,
            SCANCODE = 0x0008
        }

        /// <summary>
        /// Values of the Win32 MOUSEEVENTF flags. Without Absolute, dx and dy are relative motion.
        /// </summary>
        [Flags]
        internal enum SendMouseInputFlags
        {
            Move = 0x00001,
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
        /// Returns the number of events inserted, so 0 means nothing was sent. SetLastError lets
        /// the callers read the Win32 error code afterwards.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int SendInput(int nInputs, ref INPUT mi, int cbSize);

        /// <summary>
        /// With map type 0, as used below, this translates a virtual-key code into a scan code, or
        /// returns 0 if there is none.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern int MapVirtualKey(int nVirtKey, int nMapType);

        /// <summary>
        /// Sends one relative mouse move of (x, y) using flag 1, Move. The values are truncated to
        /// int, and a rejected input throws a Win32Exception.
        /// </summary>
        void SendMouseMove(double x, double y)
        {
            var input = new INPUT {type = 0}; //0 = INPUT_MOUSE
            input.union.mouseInput.dx = (int) x;
            input.union.mouseInput.dy = (int) y;
            input.union.mouseInput.mouseData = 0;
            input.union.mouseInput.dwFlags = 1;
            input.union.mouseInput.time = 0; // time stamp for the event, 0 to let the system provide it
            input.union.mouseInput.dwExtraInfo = new IntPtr(0);

            if (SendInput(1, ref input, Marshal.SizeOf(input)) == 0)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        static void SendKeyboardInput(Key key, bool press)
        {
            // Demands an unrestricted PermissionSet before any input is built, so the demand is
            // checked first.
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Demand();

            var input = new INPUT {type = 1}; //1 = INPUT_KEYBOARD
            input.union.keyboardInput.wVk = (short) KeyInterop.VirtualKeyFromKey(key);
            input.union.keyboardInput.wScan = (short) MapVirtualKey(input.union.keyboardInput.wVk, 0);
            int flags = 0;
            // When a scan code exists, the event is sent by scan code; otherwise only the virtual
            // key is used. press false adds KEYUP to make a key release.
            if (input.union.keyboardInput.wScan > 0) flags |= (int) KEYEVENTF.SCANCODE;
            if (!press) flags |= (int) KEYEVENTF.KEYUP;
            input.union.keyboardInput.dwFlags = flags;
            // Keys listed in ExtendedKeys also get EXTENDEDKEY, so that, for example, the arrow
            // keys are not read as the numeric keypad arrows.
            if (ExtendedKeys.Contains(key))
                input.union.keyboardInput.dwFlags |= (int) KEYEVENTF.EXTENDEDKEY;
            input.union.keyboardInput.time = 0; // time stamp for the event, 0 to let the system provide it
            input.union.keyboardInput.dwExtraInfo = new IntPtr(0);

            if (SendInput(1, ref input, Marshal.SizeOf(input)) == 0)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Takes screen coordinates in pixels, which matches the PointToScreen result used in
        /// Tick_OnKeyDown.
        /// </summary>
        [DllImport("User32.dll")]
        static extern bool SetCursorPos(int x, int y);
        #endregion
    }
}
