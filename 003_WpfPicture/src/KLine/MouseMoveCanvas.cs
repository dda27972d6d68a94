/*
 * Draws a transparent layer over the K-line chart that follows the mouse. On it go the crosshair,
 * the axis and time readouts, the OHLC info box, the dashed OrderDrawLine lines, user-drawn
 * shapes, the zoom rectangle and the pane highlight. Mouse handlers store the pointer position in
 * x and y, update fields of the shared kLineValue (self_Value) and the owning KLineCanvas, then
 * call InvalidateVisual; OnRender later repaints everything from that state. Order actions are
 * driven by the Action value of the shared FormDrawOrder instance and reported to subscribers
 * through events. Changing an order's price takes two clicks, tracked by m_leftButtonClickCout,
 * m_MoveModifyDrawOrder and m_isSelMoving.
 */
using BaseLib.TelnoRio.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using WpfPicture.CommonFunction;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;

namespace WpfPicture.KLine
{
    using KEYEVENTF = WpfPicture.Tick.TickCanvas.KEYEVENTF;
    /// <summary>
    /// 鼠标形成的画面层，绘制十字光标和鼠标划线的波浪线
    /// </summary>
    public class MouseMoveCanvas : UserControl
    {
        /// <summary>
        /// Shared chart state, used by reference with the chart that created this control. Almost
        /// every method reads it without a null check, so the two-argument constructor must have
        /// set it before the first render or mouse event.
        /// </summary>
        private kLineValue self_Value = null;
        /// <summary>
        /// Pen width handed to each shape that SetDrawSelfPic creates. Both constructors start it
        /// at 1.
        /// </summary>
        private double selfDWidth;

        /// <summary>
        /// 下单动作：修改挂单
        /// </summary>
        private const int ORDER_ACTION_CLOSINGOUT = 0;

        /// <summary>
        /// 下单动作：无动作（撤单）
        /// </summary>
        private const int ORDER_ACTION_NULL = -1;

        /// <summary>
        /// Direction codes. Compared with FormDrawOrder.Action and OrderDrawLine.Direction in
        /// MOVEDataString. When the form's Action holds one of these values, a left click places an
        /// order with that direction; the values 0 and -1 above select modify mode and cancel mode
        /// instead.
        /// </summary>
        private const int DIRECTION_BUY = 1;
        private const int DIRECTION_SELL = 2;
        private const int DIRECTION_FLAT = 3;
        private const int DIRECTION_FANSHOU = 4;

        /// <summary>
        /// Language codes compared with KLineCanvas.LANGUAGE. Any other value makes MOVEDataString
        /// return an empty label.
        /// </summary>
        private const int LANGUAGE_CHN = 1;
        private const int LANGUAGE_EN = -1;

        /// <summary>
        /// 发送结构，使用win32 API
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
		internal struct INPUTUNION
		{
			/// <summary>
			/// Both members sit at offset 0, so the mouse and keyboard records share the same
			/// bytes, as in the Win32 INPUT union. The struct takes the size of the larger member,
			/// and Marshal.SizeOf(INPUT) depends on that.
			/// </summary>
			[FieldOffset(0)]
			internal MOUSEINPUT mouseInput;

			/// <summary>
			/// Overlaps mouseInput. Writing either member overwrites the other, so only the member
			/// that matches INPUT.type may be filled in.
			/// </summary>
			[FieldOffset(0)]
			internal KEYBDINPUT keyboardInput;
		}

		/// <summary>
		/// Field order and field sizes must match the Win32 MOUSEINPUT record that SendInput reads.
		/// Reordering or retyping a field would corrupt the data passed to the native call.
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
        /// 发送结构，使用win32 API
        /// </summary>
		internal struct INPUT
		{
			/// <summary>
			/// Selects which union member Windows reads: SendMouseMove sets 0 and fills mouseInput,
			/// SendKeyboardInput sets 1 and fills keyboardInput.
			/// </summary>
			internal int type;
			internal INPUTUNION union;
		}

        /// <summary>
        /// 发送结构，使用win32 API
        /// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int SendInput(int nInputs, ref INPUT mi, int cbSize);

        /// <summary>
        /// 发送的鼠标动作
        /// </summary>
		[Flags]
		internal enum SendMouseInputFlags
		{
			/// <summary>
			/// Bit flags that are combined with OR into MOUSEINPUT.dwFlags. SendMouseMove uses only
			/// Move, which without Absolute makes dx and dy relative to the current pointer
			/// position.
			/// </summary>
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
		/// Called with map type 0, which translates a virtual-key code into a hardware scan code,
		/// or returns 0 when no translation exists.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern int MapVirtualKey(int nVirtKey, int nMapType);

		[DllImport("User32.dll")]
		private static extern bool SetCursorPos(int x, int y);

		public bool ComServer = false;
		/// <summary>
		/// 发送鼠标移动.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		private void SendMouseMove(double x, double y)
		{
			// Sends one relative mouse movement through SendInput.
			INPUT mouseInput = new INPUT();
			mouseInput.type = 0;

			// The double offsets are truncated toward zero by the int casts, so a move of 0.9
			// pixels becomes 0 and -1.7 becomes -1.
			mouseInput.union.mouseInput.dx = (int)x;
			mouseInput.union.mouseInput.dy = (int)y;
			mouseInput.union.mouseInput.mouseData = 0;
			mouseInput.union.mouseInput.dwFlags = (int)SendMouseInputFlags.Move;
			mouseInput.union.mouseInput.time = 0;
			mouseInput.union.mouseInput.dwExtraInfo = (IntPtr)0;
			// SendInput returns the number of events it inserted, so 0 means the one event was not
			// delivered. SetLastError = true on the import makes GetLastWin32Error report the
			// native cause, which is wrapped in a Win32Exception.
			if (SendInput(1, ref mouseInput, Marshal.SizeOf(mouseInput)) == 0)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		[PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
		private static void SendKeyboardInput(Key key, bool press)
		{
			// Demands an unrestricted permission set before building the native call; under code
			// access security the demand throws SecurityException when the required trust is not
			// granted, and nothing is sent.
			PermissionSet p = new PermissionSet(PermissionState.Unrestricted);
			p.Demand();
			INPUT keyboardInput = new INPUT();
			keyboardInput.type = 1;
			keyboardInput.union.keyboardInput.wVk = (short)KeyInterop.VirtualKeyFromKey(key);
			// The virtual key from WPF is converted to a scan code. When a scan code exists, the
			// SCANCODE flag below makes Windows use wScan and ignore wVk.
			keyboardInput.union.keyboardInput.wScan = (short)MapVirtualKey(keyboardInput.union.keyboardInput.wVk, 0);
			int flags = 0;
			// A scan code of 0 means MapVirtualKey found no mapping, so the event is sent by
			// virtual key alone.
			if (keyboardInput.union.keyboardInput.wScan > 0)
			{
				flags |= (int) KEYEVENTF.SCANCODE;
			}
			// A full keystroke takes two calls, press true and then press false; only the second
			// sets KEYUP.
			if (!press)
			{
				flags |= (int) KEYEVENTF.KEYUP;
			}
			keyboardInput.union.keyboardInput.dwFlags = flags;
			//extended?
			if (ExtendedKeys.Contains(key))
			{
				keyboardInput.union.keyboardInput.dwFlags |= (int) KEYEVENTF.EXTENDEDKEY;
			}
			keyboardInput.union.keyboardInput.time = 0;
			keyboardInput.union.keyboardInput.dwExtraInfo = (IntPtr)0;
			if (SendInput(1, ref keyboardInput, Marshal.SizeOf(keyboardInput)) == 0)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// 获取或设置鼠标光标的X坐标值
		/// </summary>
		public double MX
		{
			// Write-only and without a repaint. The new x is seen only when OnRender runs next, so
			// a caller must call InvalidateVisual itself for the crosshair to move.
			set
			{
				x = value;
			}
		}

		/// <summary>
		/// 获取或设置鼠标光标的Y坐标值
		/// </summary>
		public double MY
		{
			// Counterpart of MX for the vertical position, with the same rule that nothing is
			// repainted until InvalidateVisual runs.
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// 获取或设置波浪线的像素宽度
		/// </summary>
		public double SelfDWidth
		{
			get
			{
				return selfDWidth;
			}
			set
			{
				// The width is copied into each shape when the shape is built, so a change affects
				// only shapes created afterwards; shapes already in selfDrawPicList keep their
				// width.
				if (selfDWidth != value)
				{
					selfDWidth = value;
				}
			}
		}

        /// <summary>
        /// 鼠标光标的坐标初始值
        /// </summary>
        private double x = 0;

        /// <summary>
        /// 鼠标光标的坐标初始值
        /// </summary>
        private double y = 0;

        /// <summary>
        /// Keys that carry the extended-key flag in SendKeyboardInput. Key.Prior and Key.Next are
        /// WPF's names for Page Up and Page Down.
        /// </summary>
        internal static readonly Key[] ExtendedKeys= { Key.RightAlt, Key.RightCtrl, Key.NumLock, Key.Insert, Key.Delete, Key.Home, Key.End, Key.Prior, Key.Next, Key.Up, Key.Down, Key.Left, Key.Right, Key.Apps, Key.RWin, Key.LWin };

        /// <summary>
        /// Owning chart. Supplies DrawLineColor, LANGUAGE, m_minMove, MOVE_Y_Value and LASTCAVAS,
        /// and receives Focus and InitOverMarketData calls after order actions; the order code
        /// dereferences it without a null check.
        /// </summary>
        public KLineCanvas m_klinecans = null;

        #region 挂单画线处理

        #region 挂单移动后的动态处理

        /// <summary>
        /// Price the order had when it was picked for dragging. A right-click during the drag
        /// writes it back; 0 means nothing is saved, and the restore branch then does nothing.
        /// </summary>
        private decimal m_modifyOriglePrice= decimal.Zero;

        /// <summary>
        /// Raised from 0 by the first click on an order line in modify mode. While it is nonzero
        /// and m_MoveModifyDrawOrder is set, every repaint copies the mouse price into that order.
        /// </summary>
        private int m_leftButtonClickCout = 0; //用于鼠标点击修改挂单的计数,计数=1则停止移动数据

        /// <summary>
        /// Holds the same object as the guadanDrawList entry that was clicked, not a copy. Writing
        /// its Price in drawTradeLine therefore moves the line in the list straight away.
        /// </summary>
        private OrderDrawLine m_MoveModifyDrawOrder = null; //用于移动修改挂单的订单

        /// <summary>
        /// Becomes true on the first repaint after an order is picked. It switches drawTradeLine to
        /// the dragging label, lets the next left click commit the new price, and lets a
        /// right-click undo the drag.
        /// </summary>
        private bool m_isSelMoving = false; //调单是否移动

        #endregion

        #endregion

        /// <summary>
        /// 初始化一个KLineMoveCanvas类的新实例
        /// </summary>
        public MouseMoveCanvas()
        {
            // Same default as the other constructor. This instance has no kLineValue, so rendering
            // or mouse handling on it fails before self_Value is set.
            selfDWidth = 1;
            // A transparent brush, unlike a null background, makes WPF hit-test the whole surface.
            // The overlay therefore receives every mouse event while the chart underneath stays
            // visible.
            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// kLineValue对象
        /// </summary>
        public kLineValue SELFVALUE
        {
            // Read-only access to the shared state. Callers change its fields directly instead of
            // replacing the object.
            get { return self_Value; }
        }

        /// <summary>
        /// 根据鼠标位置显示Y轴数据
        /// </summary>
        /// <returns>Y轴数据</returns>
        public double GetMouseYValue()
        {
            // Maps the stored mouse y to a price in the main pane only. For example, picTopHeight
            // 20 and picPartTxtHeight 10 give a pane top of 30; with oneHeight 300, oneMaxValue
            // 110 and oneMinValue 80 each pixel is worth 0.1, so y = 130 gives 110 - 0.1 * 100 =
            // 100.
            if (self_Value.drawPicPart >= 1)
            {
                double topHeight = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                // The band is half-open: the pane's top pixel belongs to it, the pixel at top +
                // oneHeight does not. Any y outside the band, or a chart with no panes, falls
                // through to 0.
                if (y >= topHeight && y < topHeight + self_Value.oneHeight)
                {
                    double outValue = (self_Value.oneMaxValue - self_Value.oneMinValue) / self_Value.oneHeight;
                    outValue = self_Value.oneMaxValue - outValue * (y - topHeight);
                    // The raw value passes through ZdFunction.getPictureLineValue with comUnit and
                    // dotLen. It is then formatted with marketDotLen and parsed back, so the
                    // double returned carries only the displayed precision.
                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                    return Convert.ToDouble(outValue.ToString(self_Value.marketDotLen));
                }
            }
            // The 0 returned outside the main pane cannot be told apart from a real price of 0.
            // The commit branch of OnMouseLeftButtonDown relies on such values being at or below
            // oneMinValue and so being ignored.
            return 0;
        }

        /// <summary>
        /// 初始化一个KLineMoveCanvas类的新实例
        /// </summary>
        /// <param name="in_Value">kLineValue对象</param>
        /// <param name="kline">KLineCanvas对象</param>
        public MouseMoveCanvas(kLineValue in_Value, KLineCanvas kline)
        {
            // Shares the caller's kLineValue rather than copying it. Later changes made by the
            // chart show up here, and the mouse handlers write their results back into it.
            self_Value = in_Value;
            selfDWidth = 1;
            this.Background = Brushes.Transparent;
            // A UserControl is not focusable by default; the overlay takes focus on hover and click
            // so the chart's key handlers receive the keys.
            this.Focusable = true;
            this.m_klinecans = kline;
        }

        #region UIWPF中绘制

        /// <summary>
        /// 重写UIWPF的OnRender函数
        /// </summary>
        /// <param name="dc">DrawingContext对象</param>
        protected override void OnRender(DrawingContext dc)
        {
            // All drawing runs inside one try block. An exception anywhere stops the rest of this
            // frame and is logged at level 5; shapes drawn before the failure stay on screen for
            // this frame.
            try
            {
                // A 1-pixel black pen, created here only for its thickness, which sets the
                // guideline offset.
                Pen pen = new Pen(Brushes.Black, 1);
                double pixelOffset = pen.Thickness / 2;

                //边框线
                GuidelineSet guidelineSet = new GuidelineSet(new double[] { pixelOffset }, new double[] { pixelOffset });
                // A guideline at half the pen thickness snaps 1-pixel lines to whole device pixels
                // so they are not blurred across two rows. It is never popped, so it applies to
                // everything drawn after it in this pass.
                dc.PushGuidelineSet(guidelineSet);
                base.OnRender(dc);
                
                // Until the chart sets beginDraw, the overlay draws nothing but its base content.
                if (!self_Value.beginDraw)
                {
                    return;
                }
                // Becomes false when any pane divider is selected. That divider is then drawn in
                // red at the current mouse point, and the pane highlight is left out so the two do
                // not overlap during the drag.
                bool isPureMove = true;
                for (int i = 0; i < self_Value.picGapLine.Count(); i++)
                {
                    if (self_Value.picGapLine[i].Selected == true)
                    {
                        Pen drawGapLinePen = new Pen();
                        SolidColorBrush drawGapLineBrush = new SolidColorBrush(Colors.Red);
                        drawGapLinePen.Brush = drawGapLineBrush;
                        self_Value.picGapLine[i].MoveDrawPaint(dc, drawGapLinePen, new Point(x, y));
                        isPureMove = false;
                    }
                }

                //模糊匹配间隔线选取区域
                if (isPureMove)
                {
                    // The highlight goes into the left axis strip of the pane in mouseSelectPart;
                    // see drawSelectLog.
                    drawSelectLog(dc);
                }


                // Readouts, crosshair and the trade line are drawn only while the pointer is
                // inside the plot. That area excludes the top band, the bottom time strip, the
                // left axis and the right axis margin.
                if (mouseInDraw(x, y))
                {
                    // Vertical position used for the right-axis label and the trade line. It stays
                    // the raw mouse y unless drawCrossLine snaps it to a bar and returns the new
                    // value.
                    double writeMouseData = y;

                    //底框选取时间
                    drawBottomData(dc, x, y);

                    // The info box goes on the side away from the pointer: if x is less than half
                    // of picWidth it is drawn at the right, otherwise at the left. With picWidth
                    // 800, x = 300 puts it at the right and x = 500 at the left.
                    if (self_Value.drawTenCursor)
                    {
                        // While the left button is held, during a zoom drag or a shape drag, the
                        // crosshair is not drawn and the labels use the raw mouse y.
                        if (Mouse.LeftButton != MouseButtonState.Pressed)
                        {
                            //绘制十字光标时波浪线和十字光标位置
                            writeMouseData = drawCrossLine(dc, x, y);
                        }

                        //绘制顶框数据
                        if (x * 2 < self_Value.picWidth)
                        {
                            //右上顶框数据
                            drawRightTopData(dc, x, y);
                        }
                        else
                        {
                            //左上顶框数据
                            drawLeftTopData(dc, x, y);
                        }
                    }

                    //绘制鼠标形成的波浪线和文字信息, 和在y轴上的数据
                    drawRightData(dc, x, writeMouseData);

                    //绘制交易划线
                    drawTradeLine(dc, x, writeMouseData);
                }

                // In the mode where drawPicing is 1, every shape is drawn where it lies. Otherwise
                // a selected shape is drawn shifted by the drag offset MousePoint - MouseDownPoint
                // and the rest are drawn where they lie.
                if (self_Value.selfDrawPicList.Count() != 0)
                {
                    if (self_Value.drawPicing == 1)
                    {

                        for (int drawPicCount = self_Value.selfDrawPicList.Count(), i = 0; i < drawPicCount; i++)
                        {
                            self_Value.selfDrawPicList[i].DrawPaint(dc);
                        }
                    }
                    else
                    {
                        for (int drawPicCount = self_Value.selfDrawPicList.Count(), i = 0; i < drawPicCount; i++)
                        {
                            if (self_Value.selfDrawPicList[i].getSelected())
                            {
                                // The offset is recomputed each frame from the point where the
                                // drag began, not added up step by step. OnMouseMove sets both
                                // points to the pointer while the button is up, so the offset
                                // starts at zero.
                                double moveX = self_Value.MousePoint.X - self_Value.MouseDownPoint.X;
                                double moveY = self_Value.MousePoint.Y - self_Value.MouseDownPoint.Y;

                                // After a vertical move, shapes whose GetPicType() is 4 are cast
                                // to DrawLinePic and their price is recomputed from the new
                                // position with CalYPrice.
                                self_Value.selfDrawPicList[i].MovePaint(dc, moveX, moveY);

                                //将横线的位置与价格匹配，
                                if ((self_Value.selfDrawPicList[i].GetPicType() == 4) && (moveY != 0))
                                {
                                    ((DrawLinePic)self_Value.selfDrawPicList[i]).CalYPrice(self_Value);
                                }
                            }
                            else
                            {
                                self_Value.selfDrawPicList[i].DrawPaint(dc);
                            }
                        }
                    }
                }

                //放大缩小用的矩形框显示
                if (self_Value.rectOneX != 0 && self_Value.drawPicing == 0)
                {
                    // Rect built from two points takes the smaller coordinates as its origin, so
                    // the frame is right whichever direction the user drags.
                    Rect rect = new Rect(new Point(self_Value.rectOneX, self_Value.rectOneY),
                                                                new Point(self_Value.rectTwoX, self_Value.rectTwoY));
                    Pen rectPen = new Pen();
                    rectPen.Thickness = 0.5;
                    Brush rectBrush = new SolidColorBrush(self_Value.tenCursor);
                    rectPen.Brush = rectBrush;
                    dc.DrawRectangle(null, rectPen, rect);
                }
            }
            catch (Exception e)
            {
                // Level 5 and the prefix with the method name are the convention every catch block
                // in this class uses.
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|OnRender|" + e.ToString());
            }
        }

        #endregion

        /// <summary>
        /// 画挂单划线
        /// </summary>
        /// <param name="dc">dc</param>
        /// <param name="guadan">FunctionClass.OrderDrawLine 的对象</param>
        /// <param name="yValue">K线图象素高度</param>
        public void DrawGuaLine(DrawingContext dc, OrderDrawLine guadan, double yValue)
        {
            Pen modileImageLinePen = new Pen();
            modileImageLinePen.Thickness = 1.2;
            modileImageLinePen.DashStyle = DashStyles.Dash;
            SolidColorBrush pBrush = new SolidColorBrush(this.m_klinecans.DrawLineColor);
            modileImageLinePen.Brush = pBrush;

            //绘制线段标识
            dc.DrawLine(modileImageLinePen,
                              new Point((double)self_Value.picLeftWidth, yValue),
                              new Point(self_Value.picWidth, yValue));
        }

        /// <summary>
        /// 画挂单标示
        /// </summary>
        /// <param name="dc">dc</param>
        /// <param name="guadan">FunctionClass.OrderDrawLine 的对象</param>
        /// <param name="yValue">K线图象素高度</param>
        public void DrawGuaText(DrawingContext dc, OrderDrawLine guadan, double yValue)
        {
            //绘制值
            FontFamily fontFamily = new FontFamily(self_Value.gridTxtFontName);
            Brush textColorValue = new SolidColorBrush(this.m_klinecans.DrawLineColor);

            // The label text comes from the order's own DataString for the chart language, unlike
            // the trade line, which builds its label with MOVEDataString.
            string dataString = guadan.DataString(this.m_klinecans.LANGUAGE);
            FormattedText ft = new FormattedText(
                                                                    dataString,
                                                                    System.Globalization.CultureInfo.InvariantCulture,
                                                                    FlowDirection.LeftToRight,
                                                                    new Typeface(fontFamily.ToString()),
                                                                    self_Value.gridTxtFontSize, textColorValue);
            double barHeight = ft.Height + 2; //计算滚动条的高度
            double barWidth = Math.Ceiling(ft.Width / self_Value.kPicWidth);
            double startPoint = 0; //标题y坐标
            double textX = self_Value.picLeftWidth + 15;

            // The text starts 15 units right of the left axis edge and 16 units above the line, so
            // it sits just over the dashed line.
            dc.DrawText(ft, new Point(textX, yValue - 16));
        }

        /// <summary>
        /// 在指定位置绘制挂单标识文字
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="drawLine"></param>
        /// <param name="yValue"></param>
        /// <param name="xValue"></param>
        private void DrawGuaDanText2(DrawingContext dc, OrderDrawLine drawLine, double yValue,
                                                                    double xValue)
        {
            // Same label as DrawGuaText, but the caller chooses the horizontal start.
            Color txt_color = Colors.Black;

            FontFamily fontFamily = new FontFamily(self_Value.gridTxtFontName);
            Brush textColorValue = new SolidColorBrush(this.m_klinecans.DrawLineColor);
            string dataString = drawLine.DataString(this.m_klinecans.LANGUAGE);
            FormattedText ft = new FormattedText(dataString, System.Globalization.CultureInfo.InvariantCulture,
                                                                     FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                                     self_Value.gridTxtFontSize, textColorValue);

            dc.DrawText(ft, new Point(xValue, yValue - 16));
        }

        /// <summary>
        /// 绘制已分组的报单位图数据
        /// </summary>
        public void DrawGuaData(DrawingContext dc, List<OrderDrawLine> guadanList)
        {
            // Draws every OrderDrawLine in the list as a dashed line with a label in the main
            // pane.
            try
            {
                //画挂单委托
                if (guadanList.Count > 0)
                {
                    foreach (OrderDrawLine po in guadanList)
                    {
                        // Each order price becomes a pixel height in the main pane: y =
                        // (oneMaxValue - price) * oneHeight / (oneMaxValue - oneMinValue) + pane
                        // top. With max 110, min 80, oneHeight 300 and a pane top of 30, a price
                        // of 95 lands at 15 * 10 + 30 = 180.
                        double getYValue = Convert.ToDouble(po.Price);
                        //计算y轴计算数据的象素位置
                        double yStartPoint = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                        double slg = (double)self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
                        double yValue = (self_Value.oneMaxValue - getYValue) * slg + yStartPoint;
                        // When max equals min the scale is infinite, and an order priced exactly
                        // at that value gives 0 * infinity = NaN. The method then returns and
                        // skips that order and every order after it in the list.
                        if (double.IsNaN(yValue))
                            return;
                        //定价大于k线范围最大值则绘制最大值位置上。
                        if (self_Value.oneMaxValue <= getYValue)
                        {
                            // Prices at or above the top of the range are pinned to the top edge
                            // of the pane, so the order stays visible.
                            yValue = yStartPoint;

                            double xValue = self_Value.picLeftWidth + self_Value.picWidth - 220;
                            if (po.PriceFloat >= Convert.ToDecimal(self_Value.oneMaxValue))
                                xValue -= 200;
                        }
                        //定价小于k线范围最小值则绘制最最小值位置上。
                        if (getYValue <= self_Value.oneMinValue)
                        {
                            // Prices at or below the bottom of the range are pinned to the bottom
                            // edge of the pane.
                            yValue = yStartPoint + self_Value.oneHeight;

                            double xValue = self_Value.picLeftWidth + self_Value.picWidth - 220;
                            if (po.PriceFloat <= Convert.ToDecimal(self_Value.oneMinValue))
                                xValue -= 200;
                        }

                        //绘制挂单线段
                        DrawGuaLine(dc, po, yValue);

                        //绘制挂单段线标识
                        DrawGuaText(dc, po, yValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the message. Callers receive
                // neither the original exception type nor its stack trace, and must catch the
                // exception themselves.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 绘制已分组的报单位图数据
        /// </summary>
        public void DrawGuaData(DrawingContext dc)
        {
            // Convenience overload that draws the orders kept in the shared
            // self_Value.guadanDrawList.
            DrawGuaData(dc, self_Value.guadanDrawList);
        }
        /// <summary>
        /// 判断描写的内容
        /// </summary>
        /// <param name="language"></param>
        /// <param name="price"></param>
        /// <param name="vol"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public string MOVEDataString(int language, string price, uint vol, int direction)
        {
            // Builds the trade-line label from a direction and a language. For example, direction
            // 1, language 1, vol 2 and price "3500" give "买:2手3500". The FANSHOU direction leaves
            // the volume out.
            if (direction == DIRECTION_BUY && language == LANGUAGE_CHN)
                return "买:" + vol.ToString() + "手" + price;
            else if (direction == DIRECTION_BUY && language == LANGUAGE_EN)
                return "Buy:" + vol.ToString() + "Shares" + price;
            else if (direction == DIRECTION_SELL && language == LANGUAGE_CHN)
                return "卖:" + vol.ToString() + "手" + price;
            else if (direction == DIRECTION_SELL && language == LANGUAGE_EN)
                return "SellShort:" + vol.ToString() + "Shares" + price;
            else if (direction == DIRECTION_FLAT && language == LANGUAGE_CHN)
                return "平仓:" + vol.ToString() + "手" + price;
            else if (direction == DIRECTION_FLAT && language == LANGUAGE_EN)
                return "Close:" + vol.ToString() + "Shares" + price;
            else if (direction == DIRECTION_FANSHOU && language == LANGUAGE_CHN)
                return "反手:" + price;
            else if (direction == DIRECTION_FANSHOU && language == LANGUAGE_EN)
                return "Reserve:" + price;
            // Any direction or language that matches no branch, including the modify and cancel
            // codes 0 and -1, gives an empty label.
            return "";
        }

        /// <summary>
        /// 描述交易界面的请求交易线
        /// </summary>
        /// <param name="dc">dc</param>
        /// <param name="x">鼠标当前x位置</param>
        /// <param name="y">鼠标当前y位置</param>
        private void drawTradeLine(DrawingContext dc, double x, double y)
        {
            // Draws the dashed line and label that follow the mouse while an order is being placed
            // or dragged. It also advances the drag state of an order being modified.
            try
            {
                double writeX = x;
                double writeY = y;
                Pen drawLinePen = new Pen();
                drawLinePen.Thickness = 1.2;
                drawLinePen.DashStyle = DashStyles.Dash;
                SolidColorBrush pBrush = new SolidColorBrush(this.m_klinecans.DrawLineColor);
                drawLinePen.Brush = pBrush;

                // Both outputs start at 0, and FindKlineCloseY also reports "no bar found" as 0. A
                // real bar coordinate of exactly 0 would therefore be ignored and the raw mouse
                // position kept.
                double outX = 0;
                double outY = 0;
                //划线对齐光标时
                if (self_Value.drawTenLineType == 2)
                {
                    // The snap request is used once: the flag is set back to 1 before the search.
                    // OnRender calls drawCrossLine before this method, so drawCrossLine usually
                    // uses the request, and the writeMouseData passed in here is already snapped.
                    self_Value.drawTenLineType = 1;
                    outY = FindKlineCloseY(writeX, out outX);
                }
                if (outX != 0)
                {
                    writeX = outX;
                }
                if (outY != 0)
                {
                    writeY = outY;
                }

                #region 交易划线划在鼠标移动的y轴位置

                //绘制横线

                FormDrawOrder from = FormDrawOrder.Instance;

                //分时图的修改检单处理
                if ((from.Action != ORDER_ACTION_CLOSINGOUT &&
                        from.Action != ORDER_ACTION_NULL &&
                        from.ISFENSHIMODIFYORDER)
                    || m_isSelMoving)
                {
                    // Drawn in two cases: the form's Action holds a direction and
                    // ISFENSHIMODIFYORDER is set, or an existing order is being dragged. The line
                    // runs from the left axis edge to the start of the right axis margin.
                    dc.DrawLine(drawLinePen,
                                new Point((double)self_Value.picLeftWidth, writeY),
                                new Point(self_Value.picWidth - self_Value.picRigthWidth, writeY));

                    //选择BS后并记录


                    FontFamily fontFamily = new FontFamily(self_Value.gridTxtFontName);
                    Brush textColorValue = new SolidColorBrush(this.m_klinecans.DrawLineColor);

                    // The price text is taken from GetMouseYValue, which reads the field y rather
                    // than writeY. The text therefore shows the mouse price even when the line
                    // itself is snapped to a bar.
                    string strPlusMinusValue = GetMouseYValue().ToString(self_Value.marketDotLen);
                    string dataString = "";
                    // When placing an order, the label uses the form's volume and Action as the
                    // direction. When dragging, it uses the volume and direction of the order
                    // being moved; with no order recorded the label stays empty.
                    if (!m_isSelMoving)
                    {
                        dataString = MOVEDataString(m_klinecans.LANGUAGE, strPlusMinusValue, from.Vol, from.Action);
                    }
                    else
                    {
                        if (m_MoveModifyDrawOrder != null)
                        {
                            dataString = MOVEDataString(m_klinecans.LANGUAGE, strPlusMinusValue, m_MoveModifyDrawOrder.Vol, m_MoveModifyDrawOrder.Direction);
                        }
                    }

                    FormattedText ft = new FormattedText(
                        dataString,
                        System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                        self_Value.gridTxtFontSize, textColorValue);

                    // Same spot as the labels of placed orders, 15 units past the left axis edge
                    // and 16 units above the line.
                    dc.DrawText(ft, new Point(self_Value.picLeftWidth + 15, writeY - 16));
                    this.Cursor = Cursors.Hand;

                    double moveY = writeY;

                    // Copies the pending direction, volume and price into the chart's LASTCAVAS on
                    // each repaint. The price goes through SetMovePrice after the formatted text
                    // is parsed back to double.
                    m_klinecans.LASTCAVAS.DIRECTION = from.Action;
                    m_klinecans.LASTCAVAS.VOL = from.Vol;
                    m_klinecans.LASTCAVAS.SetMovePrice(Convert.ToDouble(strPlusMinusValue));
                }

                //处理修改挂单的问题
                if (m_leftButtonClickCout != 0 && m_MoveModifyDrawOrder != null)
                {
                    // Runs after the first click on an order line: the order, which is the list's
                    // own entry, takes the mouse price. Setting m_isSelMoving switches later
                    // frames to the dragging label and lets the next left click commit the price.
                    m_MoveModifyDrawOrder.Price = Convert.ToDecimal(GetMouseYValue());
                    m_isSelMoving = true;
                    this.Cursor = Cursors.Hand;

                }

                #endregion
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawCrossLine|" + ex.ToString());
            }
        }

        #region 挂单画线处理

        #region 声明鼠标事件

        /// <summary>
        /// Receives the order under the pointer, its price, and a lower and upper bound. For
        /// deletion the bounds are the price minus and plus two m_minMove steps.
        /// </summary>
        public delegate void FindOrderDrawDeleteHandle(OrderDrawLine orderSelect, decimal orderPrice, decimal lowlimit, decimal highPrice); //用于删除挂单的自定义代理

        /// <summary>
        /// Same signature as the delete handler. The hover check in OnMouseMove passes bounds equal
        /// to the price, because its step is m_minMove * 0.
        /// </summary>
        public delegate void FindOrderDrawHandle(OrderDrawLine orderSelect, decimal orderPrice, decimal lowlimit, decimal highPrice);//用于监听挂单设置的自定义代理

        /// <summary>
        /// Raised when the pointer moves without resting on any order line.
        /// </summary>
        public delegate void FindOrderDrawHandleOut();//用于监听挂单移开代理

        /// <summary>
        /// Receives true when the pointer is over a user-drawn shape that can be selected, false
        /// otherwise.
        /// </summary>
        public delegate void MouseIsChosingThePaintHandle(bool IsCheck);

         /// <summary>
        /// 用于监听挂单设置的代理事件
        /// </summary>
        public event FindOrderDrawHandle FindOrderDrawEvent;

         /// <summary>
        /// 用于删除挂单的代理事件
        /// </summary>
        public event FindOrderDrawDeleteHandle FindOrderDrawDeleteEvent;

        /// <summary>
        /// 用于监听挂单移开代理事件
        /// </summary>
        public event FindOrderDrawHandleOut FindOrderDrawOutEvent;

        /// <summary>
        /// OnMouseMove raises it for every shape it hit-tests, so one mouse move can raise it
        /// several times with different values.
        /// </summary>
        public event MouseIsChosingThePaintHandle MouseIsChosingThePaintEvent;

        /// <summary>
        /// Lets outside code run the left-click logic without a real mouse event. The override
        /// never reads its argument, so passing null is accepted.
        /// </summary>
        public void MouseLeftButtonDownE()
        {
            OnMouseLeftButtonDown(null);

        }

        #endregion

        #endregion

        /// <summary>
        /// 鼠标左键按键事件
        /// </summary>
        /// <param name="e">MouseButtonEventArgs对象</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Focuses both the overlay and the chart so that later key handling reaches the chart.
            this.Focus();
            this.m_klinecans.Focus();
            // The form's Action picks the mode: 0 selects and commits order modifications, -1
            // cancels orders, and any other value places a new order with that value as the
            // direction.
            FormDrawOrder from = FormDrawOrder.Instance;

            // Placement branch for any Action other than 0 and -1.
            if (from.Action != ORDER_ACTION_CLOSINGOUT &&
                from.Action != ORDER_ACTION_NULL)  //保证G-22-1 or G-22-2 or G-19-1 or G-19-2 or F-1-15 or 分时界面能交易
            {
                int direction = from.Action;
                uint vol = from.Vol;
                int priceType = from.PriceType;
                int goonOption = from.GoOnOption;
                int priceFloat = from.PriceFloat;

                // The price of the new order is the main-pane price under the stored mouse y. It
                // is 0 when the pointer is outside the main pane.
                decimal outY = Convert.ToDecimal(GetMouseYValue());

                #region 应该用代理事件通知划线界面添加挂单划线


                // A new OrderDrawLine is filled from the form's pending settings and the mouse
                // price, with an empty Ins.
                OrderDrawLine orderDraw = new OrderDrawLine();
                orderDraw.GoOnOption = goonOption;
                orderDraw.Vol = vol;
                orderDraw.PriceType = priceType;
                orderDraw.Price = outY;
                orderDraw.Direction = direction;
                orderDraw.PriceFloat = priceFloat;
                orderDraw.Ins = "";

                // Placement needs a subscriber. Without one, no order is created and the method
                // goes on to the cancel and modify checks below.
                if (OnMouseLeftButtonDownEvent != null)
                {
                     // Only clicks in the main pane (mouseSelectPart 1) place an order; a click in
                     // another pane returns before the event is raised.
                     if (self_Value.mouseSelectPart != 1)  //如果是在走势图交易界面挂单，不响应
                                return;
                    OnMouseLeftButtonDownEvent(orderDraw);
                    // After the order is handed on, the crosshair is switched off, the form's
                    // action is cleared, the chart's move price is reset and the chart's market
                    // overlay is refreshed. Placement mode therefore ends after one order.
                    self_Value.drawTenCursor = false;
                    from.CleanAction();
                    m_klinecans.LASTCAVAS.m_movePrice = 0;

                    this.Cursor = Cursors.Arrow;
                    m_klinecans.InitOverMarketData();
                    return;
                }
                #endregion
            }

            #region 挂单撤单
            // In cancel mode the click is matched against each order by pixel height rather than
            // by price.
            if (from.Action == ORDER_ACTION_NULL)
            {
                foreach (OrderDrawLine pp in self_Value.guadanDrawList)
                {
                    decimal pp_price = pp.Price;
                    decimal pp_pricejg = Convert.ToDecimal(GetMouseYValue());
                    decimal pr = Convert.ToDecimal(m_klinecans.m_minMove * 2);
                    decimal low_pr = pp_price - Convert.ToDecimal(m_klinecans.m_minMove * 2);
                    decimal top_pr = pp_price + Convert.ToDecimal(m_klinecans.m_minMove * 2);

                    //定位挂单线YValue的位置上下1个象素
                    if (m_klinecans.MOVE_Y_Value >= pp.YValue - 1 && m_klinecans.MOVE_Y_Value <= pp.YValue + 1)
                    {
                        // A match counts only when a delete handler is attached; without one the
                        // loop goes on to the next order.
                        if (FindOrderDrawDeleteEvent != null)
                        {
                            // The delete handler receives the order, its price, and bounds two
                            // m_minMove steps either side: with m_minMove 0.2 and price 100 they
                            // are 99.6 and 100.4. Only the first matching order is cancelled per
                            // click.
                            FindOrderDrawDeleteEvent(pp, pp_price, pp_price - Convert.ToDecimal(m_klinecans.m_minMove * 2), pp_price + Convert.ToDecimal(m_klinecans.m_minMove * 2));//撤单代理
                            from.CleanAction();
                            m_klinecans.InitOverMarketData();
                            return;
                        }
                    }
                }


            }
            #endregion

            #region 修改挂单分析
            //判断鼠标的位置是否在挂单线上，是的话，记录此单据同时记录单击的事件
            if (from.Action == ORDER_ACTION_CLOSINGOUT && !m_isSelMoving)
            {
                // Modify mode, first click: picks the first order whose line lies within one pixel
                // of the chart's MOVE_Y_Value.
                foreach (OrderDrawLine pp in self_Value.guadanDrawList)
                {
                    decimal pp_price = pp.Price;
                    decimal pr = Convert.ToDecimal(m_klinecans.m_minMove * 1);
                    decimal low_pr = pp_price - pr;
                    decimal top_pr = pp_price + pr;

                    // Convert.ToInt32 rounds the stored YValue to the nearest integer, with halves
                    // going to the even neighbour. A YValue of 180.5 becomes 180, so pixels 179 to
                    // 181 hit it.
                    if ((m_klinecans.MOVE_Y_Value >= Convert.ToInt32(pp.YValue) - 1) && (m_klinecans.MOVE_Y_Value <= Convert.ToInt32(pp.YValue) + 1))
                    {
                        // Records the order and the price it had before any drag, then returns so
                        // that this click does not also commit. The drag starts on the next
                        // repaint, in drawTradeLine.
                        m_leftButtonClickCout++;
                        m_MoveModifyDrawOrder = pp;
                        m_modifyOriglePrice = pp.Price;
                        return;
                    }
                }
            }

            // Modify mode, second click: commits the price the dragged order has reached.
            if (m_isSelMoving && m_leftButtonClickCout >= 1)
            {
                // Clicks outside the main pane are ignored and the drag stays active.
                if (self_Value.mouseSelectPart != 1)  //如果是在走势图交易界面挂单，不响应
                    return;

                decimal price = Convert.ToDecimal(GetMouseYValue());
                // A click at or below the bottom of the price range is ignored, and so is a click
                // outside the main pane, where GetMouseYValue gives 0, whenever oneMinValue is not
                // negative. The drag goes on.
                if(price <= Convert.ToDecimal(self_Value.oneMinValue))
                {
                    return;
                }
                foreach (OrderDrawLine mouseM in self_Value.guadanDrawList)
                {

                    // The list entry is found by OrderRef and given the mouse price read at this
                    // click.
                    if (mouseM.OrderRef == m_MoveModifyDrawOrder.OrderRef)
                    {

                        mouseM.Price = price;


                        // The modify state is reset only when a handler is attached. Without one,
                        // the price is written but the drag stays active.
                        if ((OnModifyOrderDrawLineDownEvent) != null)
                        {
                            OnModifyOrderDrawLineDownEvent(mouseM);
                            m_leftButtonClickCout = 0;
                            m_MoveModifyDrawOrder = null;
                            m_isSelMoving = false;
                            this.Cursor = Cursors.Arrow;
                            self_Value.drawTenCursor = false;
                            m_klinecans.InitOverMarketData();
                        }

                        break;
                    }
                }
            }
            #endregion

        }

         /// <summary>
        /// 获取或设置离开当前页时,最后一次原始价格
        /// </summary>
        public decimal MODIFYORGINEPRICE
        {
            // Lets outside code read or reset the saved pre-drag price. Setting it to 0 prevents
            // the right-click restore.
            get { return m_modifyOriglePrice; }
            set { m_modifyOriglePrice = value; }
        }
        
        /// <summary>
        /// Receives the order built from the form's settings when a left click places a new order.
        /// </summary>
        public delegate void OnMouseLeftButtonDownHandle(OrderDrawLine o);
        public delegate void OnMouseRightButtonDownHandle();
        /// <summary>
        /// Receives the dragged order after its price has been set, either to the new price on
        /// commit or back to the saved price on a right-click.
        /// </summary>
        public delegate void OnModifyOrderDrawLineDownHandle(OrderDrawLine o);

        /// <summary>
        /// 用于分时界面 当点击k线分时界面事件，将此事件通知各个分时界面开始划线处理
        /// </summary>
        public event OnMouseLeftButtonDownHandle OnMouseLeftButtonDownEvent;

        //(当点击右键)
        public event OnMouseRightButtonDownHandle OnMouseRightButtonDownEvent;

        /// <summary>
        /// Both the commit branch of OnMouseLeftButtonDown and the restore branch of
        /// OnMouseRightButtonDown raise it and reset the drag state only when it has a handler.
        /// </summary>
        public event OnModifyOrderDrawLineDownHandle OnModifyOrderDrawLineDownEvent;

        /// <summary>
        /// 用于鼠标拖动修改挂单的临时对象
        /// </summary>
        public OrderDrawLine MoveModifyDrawOrder
        {
            // Changing this from outside does not touch the click count or m_isSelMoving, so all
            // three must be kept consistent by the caller.
            get { return m_MoveModifyDrawOrder; }
            set { m_MoveModifyDrawOrder = value; }
        }

        /// <summary>
        /// 左键按键次数
        /// </summary>
        public int LeftButtonClickCout
        {
            // The drag repaints and the commit check test it for being nonzero or at least 1, not
            // for an exact count.
            get { return m_leftButtonClickCout; }
            set { m_leftButtonClickCout = value; }
        }

        /// <summary>
        /// 调单移动
        /// </summary>
        public bool ISSelMoving
        {
            // Setting it to false from outside stops the dragging label and makes the next left
            // click a selection click again.
            get { return m_isSelMoving; }
            set { m_isSelMoving = value; }
        }

        /// <summary>
        /// 鼠标右键按键事件
        /// </summary>
        /// <param name="e">MouseButtonEventArgs对象</param>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {

            // The right button either leaves placement mode or, during a drag in modify mode, puts
            // the order back where it was.
            FormDrawOrder from = FormDrawOrder.Instance;
        
                // Placement mode is left only while no order drag is under way.
                if (from.Action != ORDER_ACTION_CLOSINGOUT && from.Action != ORDER_ACTION_NULL && !m_isSelMoving)
                {

                // Clears the crosshair and the form's action, notifies right-click subscribers,
                // resets the chart's move price and refreshes the chart's market overlay.
                this.self_Value.drawTenCursor = false;
                from.CleanAction();
                if (OnMouseRightButtonDownEvent != null)
                    OnMouseRightButtonDownEvent();
                m_klinecans.LASTCAVAS.m_movePrice = 0;
                
                 m_klinecans.InitOverMarketData();
                
               
               }
            // During a drag in modify mode, the right button puts the saved price back into the
            // dragged order.
            if(from.Action == ORDER_ACTION_CLOSINGOUT && m_MoveModifyDrawOrder != null && m_isSelMoving)
            {
                //处理移动修改挂单的数据并且还原原始价格，
                //通过m_MoveModifyDrawOrder临时变量查找要修改对象

                    if (m_isSelMoving && m_leftButtonClickCout >= 1 && m_modifyOriglePrice != Convert.ToDecimal(0))
                    {
                        // The restore also needs a click count of at least 1 and a saved price
                        // other than 0. Otherwise only the cursor, crosshair and action are reset
                        // below.
                        decimal price = Convert.ToDecimal(m_modifyOriglePrice);
                        // The dragged order is found again by OrderRef in the shared list, given
                        // back its saved price and reported through the modify event.
                        foreach (OrderDrawLine mouseM in self_Value.guadanDrawList)
                        {

                            if (mouseM.OrderRef != m_MoveModifyDrawOrder.OrderRef)
                            {
                                continue;
                            }

                            mouseM.Price = price;

                            // As in the commit branch, the drag state is cleared only when a
                            // modify handler is attached.
                            if ((OnModifyOrderDrawLineDownEvent) != null)
                            {
                                OnModifyOrderDrawLineDownEvent(mouseM);
                                m_leftButtonClickCout = 0;
                                m_MoveModifyDrawOrder = null;
                                m_modifyOriglePrice= decimal.Zero;
                                m_isSelMoving = false;
                            }

                            break;
                        }
                    }
                // These resets run whether or not the restore happened, so modify mode always ends
                // with the cursor back to an arrow and the form's action cleared.
                this.Cursor = Cursors.Arrow;

                self_Value.drawTenCursor = false;
                m_klinecans.InitOverMarketData();
                    from.CleanAction();
            }
        }

        #region 鼠标光标波浪线的平滑处理

        /// <summary>
        /// 重写UIWPF的OnMouseMove函数
        /// </summary>
        /// <param name="e">MouseEventArgs对象</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            // Each move checks for an order line under the pointer, then stores the pointer
            // position, updates shape selection or shape drawing, tracks the zoom rectangle and
            // asks for a repaint.
            try
            {
                
                 // Takes focus on every move, so key handling follows the mouse without a click.
                 this.Focus();

                  FormDrawOrder from = FormDrawOrder.Instance;
                    // In modify mode, the chart's move price is cleared on every move.
                    if (from.Action == ORDER_ACTION_CLOSINGOUT)
                     {
                         decimal price = Convert.ToDecimal(GetMouseYValue());
                         m_klinecans.LASTCAVAS.m_movePrice = 0;
                     }


                // Shows whether the pointer rests on an OrderDrawLine line; see the hover-out
                // branch below.
                bool isfind = false;  //用于检测鼠标区域是否是挂单的区域，并且挂单的区域实现代理事件纵横
                // Checks each order in list order; the first one that matches wins.
                foreach (OrderDrawLine pp in self_Value.guadanDrawList)
                {
                    decimal pp_price = pp.Price;
                    double pp_pricejg = GetMouseYValue();
                    decimal pr = Convert.ToDecimal(m_klinecans.m_minMove * 0);
                    decimal low_pr = pp_price - pr;
                    decimal top_pr = pp_price + pr;

                    //定位挂单线YValue的位置
                    if (m_klinecans.MOVE_Y_Value == Convert.ToInt32(pp.YValue))
                    {
                        // A hover match needs the chart's MOVE_Y_Value to equal the rounded YValue
                        // exactly, a one-pixel target, unlike the three-pixel band used by clicks.
                        if (FindOrderDrawEvent != null)
                        {
                            FindOrderDrawEvent(pp, pp_price, pp_price - pr, pp_price + pr);
                            isfind = true;
                            this.Cursor = Cursors.Hand;
                            // Returns before x and y are updated and without InvalidateVisual.
                            // While the pointer rests on an order line this handler does not
                            // repaint the overlay, so the crosshair stays where it was.
                            return;
                        }
                    }
                }

                // No order line under the pointer: the out event fires and the cursor goes back to
                // an arrow, but only when a handler is attached.
                if (!isfind)
                {
                    //触发挂单移出事件
                    if (FindOrderDrawOutEvent != null)
                    {
                        FindOrderDrawOutEvent();
                        this.Cursor = Cursors.Arrow;
                    }
                }


                //获取鼠标所在的坐标数据
                Point point = e.GetPosition(this);
                // The position is relative to this control and is read later by OnRender and by
                // the price and readout methods.
                x = point.X;
                y = point.Y;

                // With no user shapes there is nothing to select, so the cursor is reset and
                // subscribers are told no shape is under the pointer.
                if (self_Value.selfDrawPicList.Count() == 0)
                {
                    if (this.Cursor != Cursors.Arrow)
                    {
                        this.Cursor = Cursors.Arrow;
                    }

                    if (MouseIsChosingThePaintEvent != null)
                    {
                        MouseIsChosingThePaintEvent(false);
                    }
                }

                //生成自编画面时，判断鼠标选择自编上或不上
                if (self_Value.MouseDownCount == 0 && self_Value.drawTenCursor == false)
                {
                    // This block runs only when no shape is being placed (MouseDownCount 0) and
                    // the crosshair is off. Otherwise the move goes to selfDrawMouseMove in the
                    // else branch.
                    for (int i = 0; i < self_Value.selfDrawPicList.Count(); i++)
                    {
                        // With the button up, both drag anchors are set to the current point, so
                        // the offset OnRender applies starts at zero when the next drag begins.
                        if (e.LeftButton != MouseButtonState.Pressed)
                        {
                            self_Value.MousePoint = point;
                            self_Value.MouseDownPoint = point;
                            // The first shape hit is selected and the loop stops. Shapes after it
                            // keep whatever selection they had; shapes before it were deselected
                            // by the else branch.
                            if (self_Value.selfDrawPicList[i].SelectPic(point))
                            {
                                self_Value.selfDrawPicList[i].SetSelected(true);
                                this.Cursor = Cursors.Hand;

                                if (MouseIsChosingThePaintEvent != null)
                                {
                                    MouseIsChosingThePaintEvent(true);
                                }

                                break;
                            }
                            else
                            {
                                self_Value.selfDrawPicList[i].SetSelected(false);
                                this.Cursor = Cursors.Arrow;

                                if (MouseIsChosingThePaintEvent != null)
                                {
                                    MouseIsChosingThePaintEvent(false);
                                }
                            }
                        }
                        else
                        {
                            // With the button down, a shape that is already selected stays
                            // selected and the loop stops, so a drag that began on it goes on even
                            // when the pointer leaves its outline.
                            if (self_Value.selfDrawPicList[i].getSelected())
                            {
                                self_Value.selfDrawPicList[i].SetSelected(true);
                                this.Cursor = Cursors.Hand;

                                if (MouseIsChosingThePaintEvent != null)
                                {
                                    MouseIsChosingThePaintEvent(true);
                                }

                                break;
                            }
                        }
                    }

                    //判断是不是鼠标位于间隔线上，如果是进行线选取
                    if (this.Cursor == Cursors.Arrow && x < self_Value.picWidth && self_Value.picDrawType <= 0)
                    {
                        // Divider hit-testing runs only when no shape claimed the pointer, the
                        // pointer is left of picWidth, and picDrawType is not positive, that is,
                        // no zoom or shape drag is running.
                        Point pt = new Point(x, y);
                        // A hit shows the vertical resize cursor, which also keeps the zoom branch
                        // below from starting a frame.
                        if (SelectPicGapLine(pt, self_Value.selectedGapLineIndex))
                        {
                            this.Cursor = Cursors.SizeNS;
                        }
                        else
                        {
                            this.Cursor = Cursors.Arrow;
                        }
                    }
                }
                else
                {
                    //自绘画面制作
                    selfDrawMouseMove(point, self_Value.DrawPicType, ref self_Value.MouseDownCount);
                }

                ////画框的选框
                if (self_Value.selectedGapLineIndex == -1 && self_Value.drawPicing == 0 && this.Cursor != Cursors.Hand)
                {
                // A zoom frame is tracked only when no divider is selected, drawPicing is 0 and
                // the cursor is not the hand. A held button inside the area given by
                // mouseInDrawScal draws the frame.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                        if (mouseInDrawScal(point.X, point.Y))
                        {
                            // The first sample puts both corners on the pointer and sets
                            // picDrawType to 2 to mark the drag. mouseInDrawScal needs x to be
                            // greater than picLeftWidth, so the corner x is only 0, the value that
                            // means no frame, when picLeftWidth is negative.
                            if (self_Value.rectOneX == 0)
                            {
                                self_Value.rectOneX = point.X;
                                self_Value.rectOneY = point.Y;
                                self_Value.rectTwoX = point.X;
                                self_Value.rectTwoY = point.Y;
                                self_Value.picDrawType = 2;
                            }
                            else
                            {
                                // Later samples move only the second corner, and only while the
                                // pointer is left of picWidth, so the frame cannot stretch past
                                // the plot's right edge.
                                if (point.X < self_Value.picWidth)
                                {
                                    self_Value.rectTwoX = point.X;
                                    self_Value.rectTwoY = point.Y;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Releasing the button clears the frame and sets picDrawType to -1, so
                        // OnRender stops drawing it.
                        self_Value.rectOneX = 0;
                        self_Value.rectOneY = 0;
                        self_Value.rectTwoX = 0;
                        self_Value.rectTwoY = 0;
                        self_Value.picDrawType = -1;
                    }
                }

                // Each move that gets this far repaints the overlay; only the early return on an
                // order line skips it.
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|OnMouseMove|" + ex.ToString());
            }
       }

        /// <summary>
        /// 用于外部调用鼠标移动事件
        /// </summary>
        /// <param name="e"></param>
        public void OnMouseWaiBuMove(MouseEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 区域范围左右看数据时，能运行二次选框
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool mouseInDrawScal(double x, double y)
        {
            // Area in which a zoom frame may be drawn: strictly below picTopHeight and above the
            // bottom strip, and strictly between picLeftWidth and picWidth. This includes the
            // right axis margin that mouseInDraw leaves out.
            try
            {
                bool inDraw = false;
                // All bounds are exclusive, so a pointer exactly on picTopHeight or picLeftWidth
                // is outside.
                if (self_Value.picTopHeight < y && y < this.ActualHeight - self_Value.picBottomHeight)
                {
                    inDraw = true;
                }
                else
                {
                    return false;
                }
                if (self_Value.picLeftWidth < x && x < self_Value.picWidth)
                {
                    inDraw = true;
                }
                else
                {
                    return false;
                }
                return inDraw;
            }
            catch (Exception e)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|mouseInDraw|" + e.ToString());
                return false;
            }
        }
        /// <summary>
        /// 如果是间隔线就处理
        /// </summary>
        /// <param name="p"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool SelectPicGapLine(Point p, int index)
        {
            // With index -1 every divider is hit-tested and the first hit returns true. Any other
            // index returns that divider's Selected flag without hit-testing, and must lie inside
            // picGapLine.
            if (index == -1)
            {
                for (int i = 0; i < self_Value.picGapLine.Count; i++)
                {
                    if (self_Value.picGapLine[i].SelectPoint(p) == true)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return self_Value.picGapLine[index].Selected;
            }
            return false;
        }

        /// <summary>
        /// 根据鼠标位置绘制十字光标及相关的线段
        /// </summary>
        /// <param name="dc">DrawingContext对象</param>
        /// <param name="x">鼠标当前x位置</param>
        /// <param name="y">鼠标当前y位置</param>
        private double drawCrossLine(DrawingContext dc, double x, double y)
        {
            // Draws both crosshair lines in the tenCursor colour and returns the y used, so the
            // right-axis label and the trade line stay on the same row.
            try
            {
                double writeX = x;
                double writeY = y;

                Pen crossPen = new Pen();
                crossPen.Thickness = 1;

                Brush crosssBrush = new SolidColorBrush(self_Value.tenCursor);
                crossPen.Brush = crosssBrush;

                double outX = 0;
                double outY = 0;
                //划线对齐光标时
                if (self_Value.drawTenLineType == 2)
                {
                    // Uses a pending snap request; see drawTradeLine for the same one-shot flag.
                    self_Value.drawTenLineType = 1;
                    outY = FindKlineCloseY(writeX, out outX);
                }
                if (outX != 0)
                {
                    writeX = outX;
                }
                if (outY != 0)
                {
                    writeY = outY;
                }

                // The vertical line spans from picTopHeight down to the top of the bottom time
                // strip.
                dc.DrawLine(crossPen,
                    new Point(writeX, self_Value.picTopHeight),
                    new Point(writeX, this.ActualHeight - self_Value.picBottomHeight));

                // The horizontal line spans from the left axis edge to the start of the right axis
                // margin.
                dc.DrawLine(crossPen,
                    new Point((double)self_Value.picLeftWidth, writeY),
                    new Point(self_Value.picWidth - self_Value.picRigthWidth, writeY));

                return writeY;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawCrossLine|" + ex.ToString());
                // On failure the raw y is returned, so the callers still get a usable row.
                return y;
            }
        }

        /// <summary>
        /// Returns the Y value of the first bar in drawKLinePicList whose picX lies within two bar
        /// widths of x, as given by getPriceYValue(3), and writes that bar's picX to outX. For
        /// example, with kPicWidth 4 and bars at 100 and 110, x = 105 picks the bar at 100, since 5
        /// &lt; 8, even though the bar at 110 is as close. No match yields 0 and an outX of 0.
        /// </summary>
        private double FindKlineCloseY(double x, out double outX)
        {
            for (int i = 0; i < self_Value.drawKLinePicList.Count(); i++)
            {
                if (Math.Abs(self_Value.drawKLinePicList[i].picX - x) < 2 * self_Value.kPicWidth)
                {
                    outX = self_Value.drawKLinePicList[i].picX;
                    return self_Value.drawKLinePicList[i].getPriceYValue(3);
                }
            }
            outX = 0;
            return 0;
        }

        /// <summary>
        /// 将右侧的坐标数据绘制出来
        /// </summary>
        private void DrawText(DrawingContext dc, string value, double y)
        {
            // Draws one right-axis label: a box ending one unit inside picWidth, just wide enough
            // for the text, with the text inside it.
            try
            {
                Pen txtPen = new Pen();
                Brush txtBrush = new SolidColorBrush(self_Value.tenCursorTextColor);
                txtPen.Brush = txtBrush;

                Brush rectBrush = new SolidColorBrush(self_Value.tenCursorRectColor);

                FontFamily fontFamily = new FontFamily(self_Value.tenFontName);
                FormattedText ft = new FormattedText(value, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.tenFontSize, txtBrush);
                // The box starts ft.Width + 3 units left of picWidth and the text 2 units left of
                // it. With text width 40 and picWidth 800 the box spans 757 to 799 and the text
                // starts at 758, running from one unit above y to two units below the text height.
                Rect rect = new Rect(new Point(self_Value.picWidth - ft.Width - 3, y - 1),
                                                        new Point(self_Value.picWidth - 1, y + ft.Height + 2));

                dc.DrawRectangle(rectBrush, txtPen, rect);
                dc.DrawText(ft, new Point(self_Value.picWidth - ft.Width - 2, y));

            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|DrawText|" + ex.ToString());
            }
        }

        /// <summary>
        /// Same mapping and rounding as GetMouseYValue, but the formatted string is returned and no
        /// double is parsed back; outside the main pane the result is "0".
        /// </summary>
        public string CalMouseLine()
        {
            double outValue = 0;
            if (self_Value.drawPicPart >= 1)
            {
                double topHeight = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                if (y >= topHeight && y < topHeight + self_Value.oneHeight)
                {
                    outValue = (self_Value.oneMaxValue - self_Value.oneMinValue) / self_Value.oneHeight;
                    outValue = self_Value.oneMaxValue - outValue * (y - topHeight);
                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                    return outValue.ToString(self_Value.marketDotLen);
                }
            }
            return "0";
        }


        /// <summary>
        /// 将每个区域的右侧坐标数据绘制出来
        /// </summary>
        /// <param name="dc">DrawingContext对象</param>
        /// <param name="x">鼠标当前x位置</param>
        /// <param name="y">鼠标当前y位置</param>
        private void drawRightData(DrawingContext dc, double x, double y)
        {
            // Shows the value under the pointer on the right axis. Panes are tested in order; the
            // first pane containing y draws its label and returns.
            try
            {
                // The main pane uses the linear price mapping of GetMouseYValue applied to the y
                // passed in, which may be the snapped row.
                if (self_Value.drawPicPart >= 1)
                {
                    double topHeight = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < topHeight + self_Value.oneHeight)
                    {
                        double outValue = (self_Value.oneMaxValue - self_Value.oneMinValue) / self_Value.oneHeight;
                        outValue = self_Value.oneMaxValue - outValue * (y - topHeight);
                        outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                        DrawText(dc, outValue.ToString(self_Value.marketDotLen), y);
                        return;
                    }
                }
                // Pane k, for k from 2 up, starts at divider k-2 plus picPartTxtHeight and spans
                // that pane's height. A y in a pane's title band matches no pane, so no label is
                // drawn.
                if (self_Value.drawPicPart >= 2)
                {
                    double topHeight = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < self_Value.twoHeight + topHeight)
                    {
                        // Only the first indicator registered for pane 2 is used, since both
                        // branches return after drawing.
                        List<PicPart> picPartList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 2);
                        for (int i = 0; i < picPartList.Count; i++)
                        {
                            PicPart picPart = picPartList[i];
                            // An indicator named MACD is scaled around the pane's midline, with
                            // twoMaxValue at half the height above it.
                            if (picPart.pic_Name == "MACD")
                            {
                                // With twoHeight 100 and a pane top of 400 the midline is 450.
                                // With twoMaxValue 2 each pixel is worth 0.04, so y = 425 reads 25
                                // * 0.04 = 1.0 and y = 475 reads -1.0.
                                double midValue = topHeight + self_Value.twoHeight / 2;
                                string strValue = "";
                                // A y exactly on the midline is shown as "0" with no arithmetic.
                                if (y == midValue)
                                {
                                    strValue = "0";
                                }
                                else
                                {
                                    double outValue = self_Value.twoMaxValue / (self_Value.twoHeight / 2);
                                    outValue = (midValue - y) * outValue;
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                            else
                            {
                                // Other indicators use a linear scale from twoMaxValue at the pane
                                // top down to twoMinValue at the bottom, as in the main pane.
                                double outValue = (self_Value.twoMaxValue - self_Value.twoMinValue) / self_Value.twoHeight;
                                outValue = self_Value.twoMaxValue - outValue * (y - topHeight);
                                string strValue = "";
                                // An indicator named TradeVol is shown as a whole number and not
                                // rounded by getPictureLineValue; all others are rounded and
                                // formatted with marketDotLen.
                                if (picPart.pic_Name == "TradeVol")
                                {
                                    strValue = outValue.ToString("f0");
                                }
                                else
                                {
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                        }
                    }
                }
                // Pane 3 follows the pane-2 rules with divider 1, threeHeight and the three*
                // limits.
                if (self_Value.drawPicPart >= 3)
                {
                    // A picGapLine list with fewer than two entries throws here; the catch logs it
                    // and no label is drawn.
                    double topHeight = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < self_Value.threeHeight + topHeight)
                    {
                        List<PicPart> picPartList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 3);
                        for (int i = 0; i < picPartList.Count; i++)
                        {
                            PicPart picPart = picPartList[i];
                            if (picPart.pic_Name == "MACD")
                            {
                                double midValue = topHeight + self_Value.threeHeight / 2;
                                string strValue = "";
                                if (y == midValue)
                                {
                                    strValue = "0";
                                }
                                else
                                {
                                    double outValue = self_Value.threeMaxValue / (self_Value.threeHeight / 2);
                                    outValue = (midValue - y) * outValue;
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                            else
                            {
                                double outValue = (self_Value.threeMaxValue - self_Value.threeMinValue) / self_Value.threeHeight;
                                outValue = self_Value.threeMaxValue - outValue * (y - topHeight);
                                string strValue = "";
                                if (picPart.pic_Name == "TradeVol")
                                {
                                    strValue = outValue.ToString("f0");
                                }
                                else
                                {
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                        }
                    }
                }
                // Pane 4 follows the same rules with divider 2, fourHeight and the four* limits.
                if (self_Value.drawPicPart >= 4)
                {
                    double topHeight = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < self_Value.fourHeight + topHeight)
                    {
                        List<PicPart> picPartList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 4);
                        for (int i = 0; i < picPartList.Count; i++)
                        {
                            PicPart picPart = picPartList[i];
                            if (picPart.pic_Name == "MACD")
                            {
                                double midValue = topHeight + self_Value.fourHeight / 2;
                                string strValue = "";
                                if (y == midValue)
                                {
                                    strValue = "0";
                                }
                                else
                                {
                                    double outValue = self_Value.fourMaxValue / (self_Value.fourHeight / 2);
                                    outValue = (midValue - y) * outValue;
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                            else
                            {
                                double outValue = (self_Value.fourMaxValue - self_Value.fourMinValue) / self_Value.fourHeight;
                                outValue = self_Value.fourMaxValue - outValue * (y - topHeight);
                                string strValue = "";
                                if (picPart.pic_Name == "TradeVol")
                                {
                                    strValue = outValue.ToString("f0");
                                }
                                else
                                {
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }

                        }
                    }
                }
                // Pane 5 follows the same rules with divider 3, fiveHeight and the five* limits.
                if (self_Value.drawPicPart >= 5)
                {
                    double topHeight = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < self_Value.fiveHeight + topHeight)
                    {
                        List<PicPart> picPartList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 5);
                        for (int i = 0; i < picPartList.Count; i++)
                        {
                            PicPart picPart = picPartList[i];
                            if (picPart.pic_Name == "MACD")
                            {
                                double midValue = topHeight + self_Value.fiveHeight / 2;
                                string strValue = "";
                                if (y == midValue)
                                {
                                    strValue = "0";
                                }
                                else
                                {
                                    double outValue = self_Value.fiveMaxValue / (self_Value.fiveHeight / 2);
                                    outValue = (midValue - y) * outValue;
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                            else
                            {
                                double outValue = (self_Value.fiveMaxValue - self_Value.fiveMinValue) / self_Value.fiveHeight;
                                outValue = self_Value.fiveMaxValue - outValue * (y - topHeight);
                                string strValue = "";
                                if (picPart.pic_Name == "TradeVol")
                                {
                                    strValue = outValue.ToString("f0");
                                }
                                else
                                {
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                        }
                    }
                }
                // Pane 6 follows the same rules with divider 4, sixHeight and the six* limits;
                // drawPicPart above 6 adds no further pane.
                if (self_Value.drawPicPart >= 6)
                {
                    double topHeight = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;
                    if (y >= topHeight && y < self_Value.sixHeight + topHeight)
                    {
                        List<PicPart> picPartList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 6);
                        for (int i = 0; i < picPartList.Count; i++)
                        {
                            PicPart picPart = picPartList[i];
                            if (picPart.pic_Name == "MACD")
                            {
                                double midValue = topHeight + self_Value.sixHeight / 2;
                                string strValue = "";
                                if (y == midValue)
                                {
                                    strValue = "0";
                                }
                                else
                                {
                                    double outValue = self_Value.sixMaxValue / (self_Value.sixHeight / 2);
                                    outValue = (midValue - y) * outValue;
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }
                            else
                            {
                                double outValue = (self_Value.sixMaxValue - self_Value.sixMinValue) / self_Value.sixHeight;
                                outValue = self_Value.sixMaxValue - outValue * (y - topHeight);
                                string strValue = "";
                                if (picPart.pic_Name == "TradeVol")
                                {
                                    strValue = outValue.ToString("f0");
                                }
                                else
                                {
                                    outValue = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue, self_Value.dotLen);
                                    strValue = outValue.ToString(self_Value.marketDotLen);
                                }
                                DrawText(dc, strValue, y);
                                return;
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawRightData|" + e.ToString());
            }
        }

        /// <summary>
        /// 将每个区域的底部坐标数据绘制出来
        /// </summary>
        /// <param name="dc">DrawingContext对象</param>
        /// <param name="x">鼠标当前x位置</param>
        /// <param name="y">鼠标当前y位置</param>
        private void drawBottomData(DrawingContext dc, double x, double y)
        {
            // Works out which bar lies under the pointer, stores its index in mouseSelectDataIndex
            // and draws that bar's time in the bottom strip.
            try
            {
                // The index is reset before the search, and OnRender calls the info-box methods
                // after this one in the same frame. Those methods therefore always see the index
                // from the current pointer position.
                self_Value.mouseSelectDataIndex = -1;
                // Only pointers right of the left axis and inside the control width are handled;
                // elsewhere the index stays -1.
                if (x > self_Value.picLeftWidth && x < this.ActualWidth)
                {
                    Pen txtPen = new Pen();
                    Brush txtBrush = new SolidColorBrush(self_Value.tenCursorTextColor);
                    txtPen.Brush = txtBrush;

                    Brush rectBrush = new SolidColorBrush(self_Value.tenCursorRectColor);

                    FontFamily fontFamily = new FontFamily(self_Value.tenFontName);
                    string strWrite = "";

                    //标记为判断数据在哪根k线柱上，记录用户选择的索引
                    int flag = 0;
                    // With no bars the index stays -1 and the time text stays empty, so nothing is
                    // drawn.
                    if (self_Value.drawKLinePicList != null && self_Value.drawKLinePicList.Count() > 0)
                    {
                         int countK = self_Value.drawKLinePicList.Count();
                         self_Value.mouseSelectDataIndex = -1;
                        //记录画鼠标数据的当前所在的k存储此索引，
                         for (int i = 0; i < countK; i++)
                         {
                             double picx = self_Value.drawKLinePicList[i].picX;
                             // A bar at picx owns the half-open span (picx - kPicWidth -
                             // kPicGap/2, picx + kPicWidth + kPicGap/2]. With picx 100, kPicWidth
                             // 4 and kPicGap 2 that is (95, 105]; the first bar whose span
                             // contains x wins.
                             if (picx - self_Value.kPicWidth - self_Value.kPicGap / 2 < x &&
                                picx + self_Value.kPicWidth + self_Value.kPicGap / 2 >= x)
                             {
                                 self_Value.mouseSelectDataIndex = i;
                                 break;
                             }
                             flag++;
                         }
                        //发现光标当前不处于柱子中央(光标在两个柱子之间)
                        if (self_Value.mouseSelectDataIndex == -1)
                        {
                            //将鼠标的位置超出显示的最后个位置，则显示最后的数据
                            if (x > self_Value.drawKLinePicList.Last().picX)
                            {
                                // A pointer right of the last bar's picX takes the index Count,
                                // one past the last drawn bar. Added to picBeforeData, that index
                                // can reach the data beyond the visible bars.
                                self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count();
                            }
                        }
                       


                        //-----------------累计柱线-------------------
                        int paycout = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                        global::CommonFunction.MarketData ma;
                        // The data index is picBeforeData plus the screen index. When it lies
                        // outside calDrawDataList, or no bar was found, the last entry of
                        // calLastDataList is used instead.
                        if (self_Value.mouseSelectDataIndex != -1 && paycout < self_Value.calDrawDataList.Count())
                         {
                             ma = self_Value.calDrawDataList[paycout];
                         }
                         else
                         {
                             ma = self_Value.calLastDataList.Last();
                         }
                        
                         // The time string is trimmed and then reformatted by dealTimeString,
                         // which returns "" on failure.
                         strWrite = ma.dateTime.Trim();
                         strWrite = dealTimeString(strWrite);
                        
                    }




                    // No label when the time could not be formatted or the pointer lies between
                    // bars.
                    if (strWrite == "" || self_Value.mouseSelectDataIndex == -1)
                    {
                        return;
                    }
                    // The box spans from x to x + 1.5 + text width. If that would pass ActualWidth
                    // - 2, x moves left to ActualWidth - 2 - text width: with ActualWidth 800,
                    // text width 120 and x = 700, 821.5 > 798, so x becomes 678.
                    FormattedText ft = new FormattedText(strWrite, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.tenFontSize, txtBrush);
                    Rect rect;
                    //底框文字超出右边界时，将底框左移以完整显示
                    if (x + 1.5 + ft.Width <=this.ActualWidth-2)
                    {
                        // The box sits one unit below the top of the bottom strip and ends two
                        // units above the control's bottom edge.
                        rect = new Rect(new Point(x, this.ActualHeight - self_Value.picBottomHeight + 1),
                                                            new Point(x + 1.5 + ft.Width, this.ActualHeight - 2));
                    }
                    else
                    {
                        //超出底框，则底框对应的坐标位减去字符的长度
                        x = this.ActualWidth - 2 - ft.Width;
                        rect = new Rect(new Point(x, this.ActualHeight-self_Value.picBottomHeight + 1),
                                                            new Point(x + 1.5 + ft.Width, this.ActualHeight - 2 ));
                    }
                    dc.DrawRectangle(rectBrush, txtPen, rect);
                    dc.DrawText(ft, new Point(x + 0.5, this.ActualHeight - self_Value.picBottomHeight + 2 ));

                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawBottomData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 解析并处理时间串
        /// </summary>
        /// <param name="strV"></param>
        /// <returns></returns>
        private string dealTimeString(string strV)
        {
            // Reformats a bar's time for the bottom strip according to picTimeType.
            try
            {
                // For picTimeType 1 to 5 the text "00:00:00" is removed. When no dash remains, the
                // first eight characters are split into groups of four, two and two joined by
                // dashes; a shorter string throws and the catch returns "".
                if (self_Value.picTimeType == 1)
                {
                    strV = strV.Replace("00:00:00", "").Trim();
                    if (strV.IndexOf("-") == -1)
                    {
                        strV = strV.Substring(0, 4) + "-" + strV.Substring(4, 2) + "-" + strV.Substring(6, 2);
                    }
                    return strV;
                }
                else if (self_Value.picTimeType == 2 || self_Value.picTimeType == 3 ||
                                                self_Value.picTimeType == 4 || self_Value.picTimeType == 5)
                {
                    strV = strV.Replace("00:00:00", "").Trim();
                    if (strV.IndexOf("-") == -1)
                    {
                        strV = strV.Substring(0, 4) + "-" + strV.Substring(4, 2) + "-" + strV.Substring(6, 2);
                    }
                    return strV;
                }
                else
                {
                    // Any other picTimeType drops the first four characters, keeps the next two,
                    // adds a dash and then takes eleven characters from index 6. A string shorter
                    // than 17 characters throws, the catch returns "", and drawBottomData then
                    // draws no time label.
                    return strV.Substring(4, 2) + "-" + strV.Substring(6, 11);
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|dealTimeString|" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 绘制左上顶框数据
        /// </summary>
        private void drawLeftTopData(DrawingContext dc, double x, double y)
        {
            // Draws the info box for the bar under the pointer: a fixed-size box at the left with
            // date, OHLC prices, volume, optional open interest and the change from the previous
            // bar.
            try
            {
                //空数据时不绘制
                if (self_Value.calDrawDataList == null || self_Value.calDrawDataList.Count() <= 0)
                {
                    return;
                }
                //记录位于k线图分时图的当前的k线对应的相关数据
                int bef = 0;
                //记录当前分时图k线对于的数据的偏移
                int payCont = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                // The bar the values are compared with.
                global::CommonFunction.MarketData datalastOne;
                // With a screen index of 1 or more, the comparison bar is the entry just before
                // the selected data index.
                if (self_Value.mouseSelectDataIndex - 1 >= 0)
                {

                    bef = payCont - 1;
                    datalastOne = self_Value.calDrawDataList[bef];
                }
                else if (self_Value.mouseSelectDataIndex == -1)
                {
                    // An index of -1 compares with the last entry and sets the shared index to 0,
                    // so it is 0 rather than -1 for the rest of this method and for later readers.
                    datalastOne = self_Value.calDrawDataList.Last();
                    self_Value.mouseSelectDataIndex = 0;
                    payCont = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                }
                else
                {
                    // With screen index 0 the comparison bar is the first entry of
                    // calDrawDataList.
                    datalastOne = self_Value.calDrawDataList[0];
                }

                // The selected bar is taken at picBeforeData + index when that lies inside
                // calDrawDataList. Otherwise it is the last entry of calDrawDataList, and the
                // shared index is set to 0.
                global::CommonFunction.MarketData calculateData;
                //记录当前鼠标事件焦点所在的K线数据
                if (self_Value.mouseSelectDataIndex != -1 && payCont < self_Value.calDrawDataList.Count())
                {
                    calculateData = self_Value.calDrawDataList[payCont];
                    if (payCont == self_Value.calDrawDataList.Count())
                    {
                        calculateData = self_Value.calLastDataList.Last();
                    }
                }
               
                else
                {
                    calculateData = self_Value.calDrawDataList.Last();
                    self_Value.mouseSelectDataIndex = 0;
                }

                Brush txtBrush = new SolidColorBrush(self_Value.mouseSelectDataRectColor);
                Pen txtPen = new Pen();
                txtPen.Thickness = 0.8;

                Brush txtBrush1 = new SolidColorBrush(self_Value.mouseSelectDataTxtColor);
                txtPen.Brush = txtBrush1;

                FontFamily fontFamily = new FontFamily(self_Value.mouseSelectDataFontName);
                // Box height is 250, plus one 15-unit row when open interest is shown.
                int height = 250;
                //如果是有持仓量，则加一行 
                if (self_Value.StockInfo != null && self_Value.klineType == "10")
                {
                    // Open interest is shown when StockInfo is set and klineType is "10"; the same
                    // test later adds the row itself.
                    height += 15;
                }
                //画出顶框
                Rect rect = new Rect(new Point((double)self_Value.picLeftWidth, 50),
                                                               new Size((double)self_Value.picLeftWidth, height));
                // The box starts 50 units down at the left axis edge and is as wide as the left
                // axis, picLeftWidth.
                dc.DrawRectangle(txtBrush, txtPen, rect);


                // Rows start 4 units inside the box and 54 units down, and each row moves 15 units
                // lower.
                Point point = new Point();
                point.X = self_Value.picLeftWidth + 4;
                point.Y = 54;

                string cell = "";
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    // Dashes are removed from the time and the first eight characters are shown. A
                    // shorter string throws, and the catch leaves the box partly drawn.
                    cell = calculateData.dateTime.Replace("-", "").Trim().Substring(0, 8);
                }
                else
                {
                    cell = "--";
                }
                FormattedText ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                //分钟周期时再显示时间
                if (cell != "--" && self_Value.picTimeType > 5)
                {
                    // When picTimeType is above 5, a second row shows the rest of the time string
                    // after its first eight characters.
                    point.Y += 15;
                    cell = calculateData.dateTime.Replace("-", "").Trim().Substring(8);
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);
                }

                //得到red,和green颜色
                Brush upColor = new SolidColorBrush(self_Value.upColor);
                // Value colours: each price is drawn in upColor when it is above the comparison
                // bar's close, and in downColor otherwise, so an equal price also uses downColor.
                Brush downColor = new SolidColorBrush(self_Value.downColor);

                //开盘价

                point.Y += 15;

                // Each caption has a built-in default that the klineText captions replace when
                // klineText is set.
                string tzStr = "开 盘";
                if (self_Value.klineText!=null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Open;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                         FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                         self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                //获取开盘值
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                                    calculateData.openPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                //判断是否升跌来设置开盘数据显示颜色红绿色
                if (datalastOne.closePrice < calculateData.openPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                //*************************************************************最高价

                point.Y += 15;

                tzStr = "最 高";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_High;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);
                point.Y += 15;
                //获取最高值覆盖cell中的值
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.highPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.highPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;
                tzStr = "最 低";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Low;
                }
                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                //获取最低值覆盖cell中的值
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.lowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.lowPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "收盘价";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Close;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.closePrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.closePrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "成交量";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_TradedVol;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                // Volume is shown as a whole number, but for a stock index (IsStockIndex) "--" is
                // shown instead.
                if (self_Value.mouseSelectDataIndex != -1 && !self_Value.IsStockIndex)
                {
                    cell = calculateData.tradeVol.ToString("f0");
                }
                else
                {
                    cell = "--";
                }
                ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);
                //如果是持仓量k线显示，显示持仓量
                if (self_Value.StockInfo != null && self_Value.klineType == "10")
                {
                    point.Y += 15;

                    tzStr = "持仓量";
                    if (self_Value.klineText != null)
                    {
                        tzStr = self_Value.klineText.Text_CrossBox_Hold;
                    }

                    ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                        FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);

                    point.Y += 15;
                    if (self_Value.mouseSelectDataIndex != -1)
                    {
                        cell = calculateData.holdVol.ToString("f0");
                    }
                    else
                    {
                        cell = "--";
                    }
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);
                }

                point.Y += 15;

                tzStr = "幅 度";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_UpdownRatio;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                double outValue = 0;

                // Percent change = (close - previous close) / previous close * 100, with four
                // decimals: a previous close of 100 and a close of 102.5 give 2.5000. A previous
                // close of 0 gives 0, which avoids the division and is drawn in the neutral text
                // colour.
                if (datalastOne.closePrice != 0)
                {
                    outValue = (calculateData.closePrice - datalastOne.closePrice) / datalastOne.closePrice * 100;
                }
                else
                {
                    outValue = 0;
                }

                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = outValue.ToString("f4");
                }
                else
                {
                    cell = "--";
                }

                if (outValue > 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else if (outValue < 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "涨 跌";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_RiseFall;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture,
                                                    FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                     self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                double outValue2 = 0;
                // The absolute change is rounded by getPictureLineValue. Its sign picks upColor or
                // downColor, and zero keeps the neutral text colour.
                outValue2 = calculateData.closePrice - datalastOne.closePrice;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue2, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }

                if (outValue2 > 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else if (outValue2 < 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                }
                dc.DrawText(ft, point);

            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawLeftTopData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 绘制右上顶框数据
        /// </summary>
        private void drawRightTopData(DrawingContext dc, double x, double y)
        {
            // Same content and rules as drawLeftTopData, with the box placed at the right end of
            // the plot instead of the left.
            try
            {
                //空数据时不绘制
                if (self_Value.calDrawDataList == null || self_Value.calDrawDataList.Count() <= 0)
                {
                    return;
                }

                int bef = 0;
                // Picks the comparison bar and the selected bar exactly as drawLeftTopData does,
                // including setting the shared index to 0 in the fallback branches.
                int payCont = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                global::CommonFunction.MarketData datalastOne;
                if (self_Value.mouseSelectDataIndex - 1 >= 0)
                {

                    bef = payCont - 1;
                    datalastOne = self_Value.calDrawDataList[bef];
                }
                else if (self_Value.mouseSelectDataIndex == -1)
                {
                    datalastOne = self_Value.calDrawDataList.Last();
                    self_Value.mouseSelectDataIndex = 0;
                    payCont = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                }
                else
                {
                    datalastOne = self_Value.calDrawDataList[0];
                }

                global::CommonFunction.MarketData calculateData;
                if (self_Value.mouseSelectDataIndex != -1 && payCont < self_Value.calDrawDataList.Count())
                 {
                     calculateData = self_Value.calDrawDataList[payCont];
                     if (payCont == self_Value.calDrawDataList.Count())
                     {
                         calculateData = self_Value.calLastDataList.Last();
                     }
                 }
                 else
                 {
                     calculateData = self_Value.calDrawDataList.Last();
                     self_Value.mouseSelectDataIndex = 0;
                 }


                Brush txtBrush = new SolidColorBrush(self_Value.mouseSelectDataRectColor);
                Pen txtPen = new Pen();
                txtPen.Thickness = 0.8;
                Brush txtBrush1 = new SolidColorBrush(self_Value.mouseSelectDataTxtColor);
                txtPen.Brush = txtBrush1;
                FontFamily fontFamily = new FontFamily(self_Value.mouseSelectDataFontName);

                int height = 250;
                //如果是有持仓量，则加一行 
                if (self_Value.StockInfo != null && self_Value.klineType == "10")
                {
                    height += 15;
                }
                // The box's left edge is picWidth - picLeftWidth and its width is picLeftWidth, so
                // it ends at picWidth; with picWidth 800 and picLeftWidth 70 it spans 730 to 800.
                Rect rect = new Rect(new Point(self_Value.picWidth - self_Value.picLeftWidth, 50),
                                                                 new Size((double)self_Value.picLeftWidth, height));
                dc.DrawRectangle(txtBrush, txtPen, rect);

                Point point = new Point();
                // Text starts 4 units inside that box, on the same 54-unit top row and 15-unit
                // spacing as the left box.
                point.X = self_Value.picWidth - self_Value.picLeftWidth + 4;
                point.Y = 54;

                string cell = "";
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = calculateData.dateTime.Replace("-", "").Trim().Substring(0, 8);
                }
                else
                {
                    cell = "--";
                }
                FormattedText ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                                                   new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                //分钟周期时再显示时间
                if(cell != "--" && self_Value.picTimeType > 5)
                {
                    point.Y += 15;
                    cell = calculateData.dateTime.Replace("-", "").Trim().Substring(8);
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);
                }

                Brush upColor = new SolidColorBrush(self_Value.upColor);
                Brush downColor = new SolidColorBrush(self_Value.downColor);

                //开盘价

                point.Y += 15;

                string tzStr = "开 盘";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Open;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit, calculateData.openPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                // Same colour rule as the left box: upColor only when the value is above the
                // comparison close.
                if (datalastOne.closePrice < calculateData.openPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);
                point.Y += 15;
                //*******************************************************最高价

                tzStr = "最 高";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_High;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.highPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.highPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "最 低";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Low;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.lowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.lowPrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "收盘价";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_Close;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit,
                        calculateData.closePrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }
                if (datalastOne.closePrice < calculateData.closePrice)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "成交量";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_TradedVol;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                if (self_Value.mouseSelectDataIndex != -1 && !self_Value.IsStockIndex)
                {
                    cell = calculateData.tradeVol.ToString("f0");
                }
                else
                {
                    cell = "--";
                }
                ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()),
                                                          self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                //如果是持仓量k线显示，显示持仓量
                if (self_Value.StockInfo != null && self_Value.klineType == "10")
                {
                    point.Y += 15;

                    tzStr = "持仓量";
                    if (self_Value.klineText != null)
                    {
                        tzStr = self_Value.klineText.Text_CrossBox_Hold;
                    }

                    ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);

                    point.Y += 15;
                    if (self_Value.mouseSelectDataIndex != -1)
                    {
                        cell = calculateData.holdVol.ToString("f0");
                    }
                    else
                    {
                        cell = "--";
                    }
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                    dc.DrawText(ft, point);
                }

                point.Y += 15;

                tzStr = "幅 度";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_UpdownRatio;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                double outValue = 0;

                if (datalastOne.closePrice != 0)
                {
                    // Same percent formula and zero guard as the left box.
                    outValue = (calculateData.closePrice - datalastOne.closePrice) / datalastOne.closePrice * 100;
                }
                else
                {
                    outValue = 0;
                }

                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = outValue.ToString("f4");
                }
                else
                    cell = "--";

                if (outValue > 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else if (outValue < 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                }

                dc.DrawText(ft, point);

                point.Y += 15;

                tzStr = "涨 跌";
                if (self_Value.klineText != null)
                {
                    tzStr = self_Value.klineText.Text_CrossBox_RiseFall;
                }

                ft = new FormattedText(tzStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                dc.DrawText(ft, point);

                point.Y += 15;
                double outValue2 = 0;
                outValue2 = calculateData.closePrice - datalastOne.closePrice;
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    cell = ZdFunction.getPictureLineValue(self_Value.comUnit, outValue2, self_Value.dotLen).ToString(self_Value.marketDotLen);
                }
                else
                {
                    cell = "--";
                }

                if (outValue2 > 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, upColor);
                }
                else if (outValue2 < 0)
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, downColor);
                }
                else
                {
                    ft = new FormattedText(cell, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, txtBrush1);
                }

                dc.DrawText(ft, point);

            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawLeftTopData|" + ex.ToString());
            }


        }
        /// <summary>
        /// 用于验证鼠标的位置处于数据区的范围
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private bool mouseInDraw(double x, double y)
        {
            // Tests whether the pointer is inside the data area: strictly between picTopHeight and
            // the top of the bottom strip, and strictly between picLeftWidth and the start of the
            // right axis margin.
            try
            {
                bool inDraw = false;
                // The first test already covers both axes, so the horizontal test after it never
                // turns a true result into false.
                if (self_Value.picTopHeight < y && y < this.ActualHeight - self_Value.picBottomHeight &&
                    self_Value.picLeftWidth < x && x < self_Value.picWidth - self_Value.picRigthWidth)
                {
                    inDraw = true;
                }
                else
                {
                    return false;
                }
                if (self_Value.picLeftWidth < x&&x<self_Value.picWidth - self_Value.picRigthWidth)
                {
                    inDraw = true;
                }
                else
                {
                    return false;
                }
                return inDraw;
            }
            catch (Exception e)
            {
                PicErrLogFile.picErrorLog.log(5,"MouseMoveCanvas|mouseInDraw|"+e.ToString());
                return false;
            }

        }

        #region 以下为图形画线类派送的 代码

        #region 自绘画线图形


        /// <summary>
        /// 设置自定义画图类型
        /// </summary>
        /// <param name="drawType">自定义画图类型,0:不绘制</param>
        public void SetDrawSelfPic(int drawType)
        {
            // Starts placing a new shape of the given type by appending an empty shape object to
            // selfDrawPicList. The mouse-down and mouse-move handlers then fill in its points.
            try
            {
                self_Value.MouseDownCount = 0;
                self_Value.DrawPicType = drawType;
                // The shape's drawing width is the control width less picFiveWidth and the left
                // axis width; the rectangle type subtracts only the left axis width.
                float roundx = self_Value.picLeftWidth;

                // The new shape is always appended at the end. selfDrawMouseDown and
                // selfDrawMouseMove cast Last() to the class that matches DrawPicType, so the
                // class chosen here must match theirs for the same type.
                switch (self_Value.DrawPicType)
                {
                    case 0:
                        // Types 0 to 6 all use DrawLinePic with the same geometry, ending in a
                        // fixed 50. The type number passed in decides how each line is drawn, and
                        // the mouse handlers apply the per-type rules.
                        DrawLinePic pathOneSel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                              this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                               self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        // The new shape starts unselected, so OnRender draws it in place until the
                        // user picks it.
                        self_Value.selfDrawPicList.Add(pathOneSel);
                        pathOneSel.SetSelected(false);
                        break;
                    case 1:
                        DrawLinePic pathTwoSel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                           this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                            self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathTwoSel);
                        pathTwoSel.SetSelected(false);
                        break;
                    case 2:
                        DrawLinePic pathThreeSel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathThreeSel);
                        pathThreeSel.SetSelected(false);
                        break;
                    case 3:
                        DrawLinePic pathFourSel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathFourSel);
                        pathFourSel.SetSelected(false);
                        break;
                    case 4:
                        DrawLinePic pathFreeSel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathFreeSel);
                        pathFreeSel.SetSelected(false);
                        break;
                    case 5:
                        DrawLinePic pathFour1Sel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathFour1Sel);
                        pathFour1Sel.SetSelected(false);
                        break;
                    case 6:
                        DrawLinePic pathFour2Sel = new DrawLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth,50);

                        self_Value.selfDrawPicList.Add(pathFour2Sel);
                        pathFour2Sel.SetSelected(false);
                        break;
                    case 7:
                        //矩形框
                        DrawRectPic pathFivSel = new DrawRectPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - roundx, self_Value.oneHeight, self_Value.picTopHeight, self_Value.picLeftWidth);
                        // Types 7 and up are left with whatever selection state their constructor
                        // gives them.
                        self_Value.selfDrawPicList.Add(pathFivSel);
                        break;
                    case 8:
                        // Types 8 to 15 each use their own shape class with the shared geometry
                        // arguments.
                        DrawSinPic pathSixSel = new DrawSinPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,          //正弦线
                             self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathSixSel);
                        break;
                    case 9:
                        DrawArcPic pathSevenSel = new DrawArcPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,    //带有起始点的不封闭曲线
                           this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                            self_Value.picTopHeight, self_Value.picLeftWidth);

                        self_Value.selfDrawPicList.Add(pathSevenSel);
                        break;
                    case 10:
                        DrawSpeedPic pathEightSel = new DrawSpeedPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,    //速度线
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathEightSel);
                        break;
                    case 11:
                        DrawGannPic pathNinSel = new DrawGannPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,   //江恩（固定）
                           this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                            self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathNinSel);
                        break;
                    case 12:
                        DrawGoldPic pathTenSel = new DrawGoldPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathTenSel);
                        break;
                    case 13:
                        DrawPerPic pathElevenSel = new DrawPerPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                           this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                          self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathElevenSel);
                        break;
                    case 14:
                        DrawPercentPic pathTwelveSel = new DrawPercentPic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                            this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                              self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathTwelveSel);
                        break;
                    case 15:
                        DrawCycleLinePic pathTheTenSel = new DrawCycleLinePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                              this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                             self_Value.picTopHeight, self_Value.picLeftWidth);
                        self_Value.selfDrawPicList.Add(pathTheTenSel);
                        break;
                    case 16:
                        // Type 16 also receives the bar pitch, kPicWidth + kPicGap.
                        DrawFeiBonaCyclePic pathTheElevenSel = new DrawFeiBonaCyclePic(self_Value.selfDColor, selfDWidth, self_Value.DrawPicType,
                             this.ActualWidth - self_Value.picFiveWidth - roundx, self_Value.oneHeight,
                            self_Value.picTopHeight, self_Value.picLeftWidth,self_Value.kPicWidth + self_Value.kPicGap);
                        self_Value.selfDrawPicList.Add(pathTheElevenSel);
                        break;
                  
                    case 255:
                        // Type 255 removes every user shape, resets the type to 0 and repaints; no
                        // shape is added.
                        self_Value.selfDrawPicList.Clear();
                        
                        self_Value.DrawPicType = 0;
                        this.InvalidateVisual();
                        break;
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|SetDrawSelfPic|" + ex.ToString());
            }
        }

        /// <summary>
        /// 自绘图形鼠标单击事件
        /// </summary>
        /// <param name="e">单击坐标点</param>
        /// <param name="DrawPicType">自绘图形类型</param>
        /// <param name="MouseDownCount">鼠标单击画图次数</param>
        public bool selfDrawMouseDown(Point e, ref int DrawPicType, ref int MouseDownCount)
        {
            // Moves shape placement forward on each click. The count and type are passed by ref,
            // so the caller's values are updated, and true is returned when the click finished the
            // shape.
            try
            {
                bool drawEnd = false;
                switch (DrawPicType)
                {
                    case 1:
                    case 2:
                    case 3:
                        // Types 1 to 3: the first click sets drawPointF, and the second sets
                        // drawPointS, resets type and count to 0 and finishes the shape.
                        if (MouseDownCount == 0)
                        {
                            DrawLinePic pathOne = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathOne.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawLinePic pathTwo = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathTwo.drawPointS = new Point(e.X, e.Y);
                            // After the last click the type becomes 0, so later moves and clicks
                            // leave the finished shape alone.
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 4:
                        if (MouseDownCount == 0)
                        {
                            DrawLinePic pathThree = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathThree.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawLinePic pathFour = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            // Type 4 keeps the first point's Y for the second point, so the line
                            // is always horizontal.
                            pathFour.drawPointS = new Point(e.X, pathFour.drawPointF.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 5:
                        if (MouseDownCount == 0)
                        {
                            DrawLinePic pathFive = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathFive.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawLinePic pathSix = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            // Type 5 keeps the first point's X, so the line is always vertical.
                            pathSix.drawPointS = new Point(pathSix.drawPointF.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 6:
                        if (MouseDownCount == 0)
                        {
                            DrawLinePic pathSeven = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathSeven.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawLinePic pathEight = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            Point oppPoint = pathEight.drawPointF;
                            Point tPoint = new Point();
                            // Type 6 places the second point at the clicked X, moved vertically by
                            // the same distance as the horizontal distance and in the direction of
                            // the click. A first point (100,200) and a click at (130,150) give
                            // (130,170).
                            if (e.Y > oppPoint.Y)
                            {
                                tPoint.X = e.X;
                                tPoint.Y = oppPoint.Y + Math.Abs(oppPoint.X - e.X);
                            }
                            else
                            {
                                tPoint.X = e.X;
                                tPoint.Y = oppPoint.Y - Math.Abs(oppPoint.X - e.X);
                            }
                            pathEight.drawPointS = tPoint;
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 7:
                        if (MouseDownCount == 0)
                        {
                            DrawRectPic pathNine = (DrawRectPic)self_Value.selfDrawPicList.Last();
                            pathNine.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawRectPic pathTen = (DrawRectPic)self_Value.selfDrawPicList.Last();
                            pathTen.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 8:
                        if (MouseDownCount == 0)
                        {
                            DrawSinPic pathEleven = (DrawSinPic)self_Value.selfDrawPicList.Last();
                            pathEleven.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawSinPic pathTwelve = (DrawSinPic)self_Value.selfDrawPicList.Last();
                            pathTwelve.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 9:
                        if (MouseDownCount == 0)
                        {
                            // Type 9 takes three clicks. The first sets drawPointF and marks
                            // drawPointS as unset with (-1,-1).
                            DrawArcPic pathThirteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathThirteen.drawPointF = new Point(e.X, e.Y);
                            pathThirteen.drawPointS = new Point(-1, -1);
                            MouseDownCount++;
                        }
                        else if (MouseDownCount == 1)
                        {
                            // The second click sets drawPointS and startPoint to the same point
                            // and raises the count from 1 to 3, so no click ever takes the count-2
                            // branch.
                            DrawArcPic pathFourteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathFourteen.drawPointS = new Point(e.X, e.Y);
                            MouseDownCount++;
                            pathFourteen.startPoint = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else if (MouseDownCount == 3)
                        {
                            // The third click sets sweepPoint and finishes the arc.
                            DrawArcPic pathFifteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathFifteen.sweepPoint = new Point(e.X, e.Y);
                            MouseDownCount = 0;
                            DrawPicType = 0;
                            drawEnd = true;
                        }
                        break;
                    case 10:
                        if (MouseDownCount == 0)
                        {
                            DrawSpeedPic pathSixteen = (DrawSpeedPic)self_Value.selfDrawPicList.Last();
                            pathSixteen.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawSpeedPic pathSixteen = (DrawSpeedPic)self_Value.selfDrawPicList.Last();
                            pathSixteen.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 11:
                        if (MouseDownCount == 0)
                        {
                            DrawGannPic pathSeventeen = (DrawGannPic)self_Value.selfDrawPicList.Last();
                            pathSeventeen.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawGannPic pathEighteen = (DrawGannPic)self_Value.selfDrawPicList.Last();
                            pathEighteen.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 12:
                        if (MouseDownCount == 0)
                        {
                            DrawGoldPic pathNineteen = (DrawGoldPic)self_Value.selfDrawPicList.Last();
                            pathNineteen.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawGoldPic pathTwenty = (DrawGoldPic)self_Value.selfDrawPicList.Last();
                            pathTwenty.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 13:
                        if (MouseDownCount == 0)
                        {
                            DrawPerPic pathTwentyOne = (DrawPerPic)self_Value.selfDrawPicList.Last();
                            pathTwentyOne.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawPerPic pathTwentyTwo = (DrawPerPic)self_Value.selfDrawPicList.Last();
                            pathTwentyTwo.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 14:
                        if (MouseDownCount == 0)
                        {
                            DrawPercentPic pathTwentyThree = (DrawPercentPic)self_Value.selfDrawPicList.Last();
                            pathTwentyThree.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawPercentPic pathTwentyFour = (DrawPercentPic)self_Value.selfDrawPicList.Last();
                            pathTwentyFour.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 15:
                        if (MouseDownCount == 0)
                        {
                            DrawCycleLinePic pathTwentyFive = (DrawCycleLinePic)self_Value.selfDrawPicList.Last();
                            pathTwentyFive.drawPointF = new Point(e.X, e.Y);
                            MouseDownCount++;
                        }
                        else
                        {
                            DrawCycleLinePic pathTwentySix = (DrawCycleLinePic)self_Value.selfDrawPicList.Last();
                            pathTwentySix.drawPointS = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            MouseDownCount = 0;
                            drawEnd = true;
                        }
                        break;
                    case 16:
                        if (MouseDownCount == 0)
                        {
                            // Type 16 finishes on a single click, with only drawPointF set and the
                            // count left unchanged.
                            DrawFeiBonaCyclePic pathTwentySeven = (DrawFeiBonaCyclePic)self_Value.selfDrawPicList.Last();
                            pathTwentySeven.drawPointF = new Point(e.X, e.Y);
                            DrawPicType = 0;
                            drawEnd = true;
                        }
                        break;
                   
                }
                // picDrawType copies the type after each click, so it becomes 0 once a shape is
                // finished. OnMouseMove tests it before checking dividers.
                self_Value.picDrawType = DrawPicType;
                return drawEnd;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|selfDrawMouseDown|" + ex.ToString());
                // A failure, such as a Last() cast that does not match the shape class, is logged
                // and reported as not finished.
                return false;
            }
        }

        /// <summary>
        /// 自绘图形鼠标移动事件
        /// </summary>
        /// <param name="e">移动坐标点</param>
        /// <param name="DrawPicType">自绘图形类型</param>
        /// <param name="MouseDownCount">鼠标单击画图次数</param>
        public void selfDrawMouseMove(Point e, int DrawPicType, ref int MouseDownCount)
        {
            // Rubber-banding: while the first click has been made, the second point follows the
            // pointer under the same per-type rules as selfDrawMouseDown, so the shape can be seen
            // before the last click.
            try
            {
                switch (DrawPicType)
                {
                    case 1:
                    case 2:
                    case 3:
                        // Points change only when the count is 1, between the first and second
                        // click; moves before the first click change nothing.
                        if (MouseDownCount == 1)
                        {
                            DrawLinePic pathTwo = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathTwo.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 4:
                        if (MouseDownCount == 1)
                        {
                            DrawLinePic pathFour = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathFour.drawPointS = new Point(e.X, pathFour.drawPointF.Y);
                            // A horizontal line also recomputes its price as it follows the
                            // pointer.
                            pathFour.CalYPrice(self_Value);
                        }
                        break;
                    case 5:
                        if (MouseDownCount == 1)
                        {
                            DrawLinePic pathSix = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            pathSix.drawPointS = new Point(pathSix.drawPointF.X, e.Y);
                        }
                        break;
                    case 6:
                        if (MouseDownCount == 1)
                        {
                            DrawLinePic pathEight = (DrawLinePic)self_Value.selfDrawPicList.Last();
                            Point oppPoint = pathEight.drawPointF;
                            Point tPoint = new Point();
                            if (e.Y > oppPoint.Y)
                            {
                                tPoint.X = e.X;
                                tPoint.Y = oppPoint.Y + Math.Abs(oppPoint.X - e.X);
                            }
                            else
                            {
                                tPoint.X = e.X;
                                tPoint.Y = oppPoint.Y - Math.Abs(oppPoint.X - e.X);
                            }
                            pathEight.drawPointS = tPoint;
                        }
                        break;
                    case 7:
                        self_Value.picDrawType = 2;
                        if (MouseDownCount == 1)
                        {
                            DrawRectPic pathTen = (DrawRectPic)self_Value.selfDrawPicList.Last();
                            pathTen.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 8:
                        if (MouseDownCount == 1)
                        {
                            DrawSinPic pathTwelve = (DrawSinPic)self_Value.selfDrawPicList.Last();
                            pathTwelve.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 9:
                        // For the arc, the count picks the point that follows the pointer. Points
                        // not yet placed are marked (-1,-1).
                        if (MouseDownCount == 1)
                        {
                            DrawArcPic pathFourteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathFourteen.drawPointS = new Point(e.X, e.Y);
                            // Moving the second point clears startPoint and sweepPoint, so the arc
                            // is drawn from its first two points only.
                            pathFourteen.startPoint = new Point(-1, -1);
                            pathFourteen.sweepPoint = new Point(-1, -1);
                        }
                        else if (MouseDownCount == 2)
                        {
                            DrawArcPic pathFifteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathFifteen.startPoint = new Point(e.X, e.Y);
                            pathFifteen.sweepPoint = new Point(-1, -1);
                        }
                        else if (MouseDownCount == 3)
                        {
                            DrawArcPic pathSharteen = (DrawArcPic)self_Value.selfDrawPicList.Last();
                            pathSharteen.sweepPoint = new Point(e.X, e.Y);
                        }
                        break;
                    case 10:
                        if (MouseDownCount == 1)
                        {
                            DrawSpeedPic pathSixteen = (DrawSpeedPic)self_Value.selfDrawPicList.Last();
                            pathSixteen.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 11:
                        if (MouseDownCount == 1)
                        {
                            DrawGannPic pathEighteen = (DrawGannPic)self_Value.selfDrawPicList.Last();
                            pathEighteen.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 12:
                        if (MouseDownCount == 1)
                        {
                            DrawGoldPic pathTwenty = (DrawGoldPic)self_Value.selfDrawPicList.Last();
                            pathTwenty.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 13:
                        if (MouseDownCount == 1)
                        {
                            DrawPerPic pathTwentyTwo = (DrawPerPic)self_Value.selfDrawPicList.Last();
                            pathTwentyTwo.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 14:
                        if (MouseDownCount == 1)
                        {
                            DrawPercentPic pathTwentyFour = (DrawPercentPic)self_Value.selfDrawPicList.Last();
                            pathTwentyFour.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                    case 15:
                        if (MouseDownCount == 1)
                        {
                            DrawCycleLinePic pathTwentySix = (DrawCycleLinePic)self_Value.selfDrawPicList.Last();
                            pathTwentySix.drawPointS = new Point(e.X, e.Y);
                        }
                        break;
                }
                // picDrawType copies the current type after every move, overwriting any value set
                // inside the switch.
                self_Value.picDrawType = DrawPicType;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|selfDrawMouseMove|" + ex.ToString());
            }
        }

        #endregion

        #region 区间选择框
        /// <summary>
        /// 区间选择框
        /// </summary>
        /// <param name="dc">DrawingContext对象</param>
        private void drawSelectLog(DrawingContext dc)
        {
            // Highlights the left axis strip of the pane in mouseSelectPart, using the rectangle
            // from GetSelectRect.
            try
            {
                //区域选取时的遮罩效果
                double oneHeight = 0;
                bool move = false;
                // Taken before the range check; with an out-of-range pane the method returns
                // without drawing.
                Rect getRect = GetSelectRect();
                // Pane numbers outside 1 to drawPicPart draw nothing.
                if (self_Value.mouseSelectPart > self_Value.drawPicPart || self_Value.mouseSelectPart < 1)
                {
                    return;
                }
                else if (self_Value.mouseSelectPart == 1)
                {
                    oneHeight = 0;
                    move = true;
                }
                else if (self_Value.mouseSelectPart == 2)
                {
                    oneHeight = self_Value.twoHeight;
                }
                else if (self_Value.mouseSelectPart == 3)
                {
                    oneHeight = self_Value.threeHeight;
                }
                else if (self_Value.mouseSelectPart == 4)
                {
                    oneHeight = self_Value.fourHeight;
                }
                else if (self_Value.mouseSelectPart == 5)
                {
                    oneHeight = self_Value.fiveHeight;
                }
                else
                {
                    oneHeight = self_Value.sixHeight;
                }

                // The main pane gets two dotted lines across the left axis strip, at its top and
                // at the bottom of the rectangle. Other panes get a filled box over the strip.
                if (move)
                {
                    Pen rectPen;
                    DashStyle style = new DashStyle();
                    // Dash pattern of 1 unit on and 7 units off, in multiples of the pen width.
                    style.Dashes.Add(1);
                    style.Dashes.Add(7);
                    rectPen = new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#c8c8d2")), 1) { DashStyle = style };
                    dc.DrawLine(rectPen, new Point(1, self_Value.picTopHeight), new Point(self_Value.picLeftWidth - 1, self_Value.picTopHeight));
                    dc.DrawLine(rectPen, new Point(1, getRect.Bottom), new Point(self_Value.picLeftWidth - 1, getRect.Bottom));
                }
                else
                {
                    // Fills the strip of the sub-pane with a fixed colour parsed from a string; no
                    // outline is drawn.
                    Color color = (Color)ColorConverter.ConvertFromString("#32B8B8BD");
                    dc.DrawRectangle(
                        new SolidColorBrush(color),
                        null,
                        getRect);
                }
  
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawSelectLog|" + ex.ToString());
            }
        }

        /// <summary>
        /// 获取当前周期的Rect坐标
        /// </summary>
        /// <returns></returns>
        public Rect GetSelectRect()
        {
            // Returns the left-axis strip of the selected pane: x = 1, width picLeftWidth - 1,
            // height of the pane plus its title band. An out-of-range pane gives an empty Rect.
            try
            {
                // The same range rule as drawSelectLog, so both agree on which panes can be
                // highlighted.
                if (self_Value.mouseSelectPart > self_Value.drawPicPart || self_Value.mouseSelectPart < 1)
                {
                    return new Rect();
                }
                else if (self_Value.mouseSelectPart == 1)
                {
                    // The main pane starts at picTopHeight.
                    if (self_Value.oneHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        return new Rect(1, self_Value.picTopHeight, (double)self_Value.picLeftWidth - 1, self_Value.oneHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        // A zero or negative size falls back to a 1-by-1 rectangle, since the Rect
                        // constructor throws ArgumentException on a negative width or height.
                        return new Rect(1, self_Value.picTopHeight, 1, 1);
                    }
                }
                else if (self_Value.mouseSelectPart == 2)
                {
                    if (self_Value.twoHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        // Sub-pane k starts at divider k-2. With picLeftWidth 60, twoHeight 100,
                        // picPartTxtHeight 15 and divider 0 at 330 the result is Rect(1, 330, 59,
                        // 115).
                        return new Rect(1, self_Value.picGapLine[0].GetYValue(), (double)self_Value.picLeftWidth - 1, self_Value.twoHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        return new Rect(1, self_Value.picGapLine[0].GetYValue(), 1, 1);
                    }
                }
                else if (self_Value.mouseSelectPart == 3)
                {
                    if (self_Value.threeHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        return new Rect(1, self_Value.picGapLine[1].GetYValue(), (double)self_Value.picLeftWidth - 1, self_Value.threeHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        return new Rect(1, self_Value.picGapLine[1].GetYValue(), 1, 1);
                    }
                }
                else if (self_Value.mouseSelectPart == 4)
                {
                    if (self_Value.fourHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        return new Rect(1, self_Value.picGapLine[2].GetYValue(), (double)self_Value.picLeftWidth - 1, self_Value.fourHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        return new Rect(1, self_Value.picGapLine[2].GetYValue(), 1, 1);
                    }
                }
                else if (self_Value.mouseSelectPart == 5)
                {
                    if (self_Value.fiveHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        return new Rect(1, self_Value.picGapLine[3].GetYValue(), (double)self_Value.picLeftWidth - 1, self_Value.fiveHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        return new Rect(1, self_Value.picGapLine[3].GetYValue(), 1, 1);
                    }
                }
                else
                {
                    if (self_Value.sixHeight + self_Value.picPartTxtHeight > 0 && self_Value.picLeftWidth - 1 > 0)
                    {
                        return new Rect(1, self_Value.picGapLine[4].GetYValue(), (double)self_Value.picLeftWidth - 1, self_Value.sixHeight + self_Value.picPartTxtHeight);
                    }
                    else
                    {
                        return new Rect(1, self_Value.picGapLine[4].GetYValue(), 1, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "MouseMoveCanvas|drawSelectLog|" + ex.ToString());
            }
            return new Rect();
        }

        #endregion

        /// <summary>
        /// 鼠标离开画面时，波浪线和十字光标的刷新
        /// </summary>
        public void DrawMouseLeavePicture()
        {
            // Runs only while the crosshair is on; otherwise x and y keep their last values.
            if (self_Value.drawTenCursor)
            {
                // Setting x and y to -1 puts the pointer outside the area that mouseInDraw accepts
                // whenever picTopHeight and picLeftWidth are at least -1. The repaint below then
                // drops the crosshair and the readouts, while shapes and the pane highlight are
                // still drawn.
                this.x = -1.0f;
                this.y = -1.0f;
                this.InvalidateVisual();
            }
        }

        #endregion
    }
}
