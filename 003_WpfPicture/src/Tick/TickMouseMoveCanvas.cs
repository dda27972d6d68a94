/*
 * Draws the mouse-driven overlay of the lightning chart: a crosshair, a time label along the
 * bottom, the scale value at the right edge, and a box of figures for the tick under the pointer.
 * OnMouseMove stores the pointer position and invalidates the control. OnRender then redraws
 * everything from that position and the shared TickLineValue, which supplies layout sizes,
 * colours, font sizes, the tick list and the selected index. In each render drawBottomData has to
 * run before drawLeftTopData, because it resets and sets the mouseSelectDataIndex that the box
 * reads. OnRender, OnMouseMove and every draw helper catch and log their own exceptions, so one
 * failing piece does not stop the rest.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Tick
{
    /// <summary>
    /// 闪电图
    /// </summary>
    public class TickMouseMoveCanvas : UserControl
    {
        /// <summary>
        /// Shared chart state that this overlay reads and partly writes (mouseSelectDataIndex). The
        /// parameterless constructor leaves it null; such a control throws inside OnRender, logs
        /// the error and draws no overlay.
        /// </summary>
        TickLineValue self_Value;
        /// <summary>
        /// Last pointer position in control coordinates. DrawMouseLeavePicture sets it to -1,-1,
        /// which lies above and left of the plot area as long as picTopHeight and picLeftWidth are
        /// not negative.
        /// </summary>
        private double x = 0;
        /// <summary>
        /// X can be read and written from outside, while Y can only be written.
        /// </summary>
        public double MX { get { return x; } set { x = value; } }
        private double y = 0;
        public double MY { set { y = value; } }
        private FontFamily fontFamily = new FontFamily("宋体");
        public TickMouseMoveCanvas()
        {
            // A brush with alpha 1 is practically invisible but still makes WPF hit-test the whole
            // surface, so the control gets mouse events over the chart beneath it; a null
            // background would let them pass through.
            Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
        }

        public TickMouseMoveCanvas(TickLineValue in_Value)
        {
            Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            self_Value = in_Value;
            SnapsToDevicePixels = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                Pen pen = new Pen(Brushes.Black, 1);

                double halfPenWidth = pen.Thickness / 2;
                // A guideline at half the pen width snaps 1 px lines onto pixel boundaries, so
                // they are not smeared across two pixel rows.
                GuidelineSet guidelines = new GuidelineSet(new double[] { halfPenWidth }, new double[] { halfPenWidth });

                dc.PushGuidelineSet(guidelines);
                base.OnRender(dc);


                // Labels, crosshair and data box appear only while the pointer is strictly inside
                // the plot area.
                if (mouseInDraw(x, y))
                {
                    // This call has to come first, because it recomputes mouseSelectDataIndex,
                    // which drawLeftTopData reads below.
                    this.drawBottomData(dc, x, y);

                    if (self_Value.drawTenCursor)
                    {
                        // While the left button is held, only the crosshair lines are skipped; the
                        // data box is still drawn.
                        if (Mouse.LeftButton != MouseButtonState.Pressed)
                        {
                            this.drawCrossLine(dc, x, y);
                        }

                        this.drawLeftTopData(dc, x, y);
                    }
                    this.drawRightData(dc, x, y);
                }

                // A selected line object is redrawn toward the pointer with a 1 px red pen, even
                // when the pointer is outside the plot area.
                if (self_Value.lineObject.Selected)
                {
                    Pen tempPen = new Pen();
                    SolidColorBrush brush = new SolidColorBrush(Colors.Red);
                    tempPen.Brush = brush;

                    self_Value.lineObject.MoveDrawPaint(dc, tempPen, new Point(x, y));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|OnRender|" + ex.ToString());
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                Point pt = e.GetPosition(this);
                x = pt.X;
                y = pt.Y;
                // A cursor hidden elsewhere is shown again as an arrow as soon as the pointer
                // moves.
                if (this.Cursor == Cursors.None)
                {
                    this.Cursor = Cursors.Arrow;
                }
                // Invalidating schedules OnRender, which does all the drawing from the x and y
                // just stored.
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|OnMouseMove|" + ex.ToString());
            }
        }

        /// <summary>
        /// 绘制右边标记Y轴
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        private void drawRightData(DrawingContext dc, double x1, double y1)
        {
            try
            {
                // The price pane starts one caption row (perPicTxtHeight) below picTopHeight and
                // is tickHeight tall; its lower edge is excluded.
                double curPicTopHeight = self_Value.picTopHeight + self_Value.perPicTxtHeight;
                if (curPicTopHeight <= y1 && y1 < curPicTopHeight + self_Value.tickHeight)
                {
                    // Inverts the price scale: max 110, min 90 and height 200 give 0.1 per pixel,
                    // so a pointer 50 px below the pane top reads 110 - 5 = 105.
                    double perH = (self_Value.tickMaxValue - self_Value.tickMinValue) / self_Value.tickHeight;
                    double numb = (self_Value.tickMaxValue - perH * (y1 - curPicTopHeight));  //获取点击位置的刻度值
                    // The raw value goes through getPictureLineValue with comUnit and dotLen, then
                    // is formatted with marketDotLen, the same path as the price row in the data
                    // box.
                    string dotValue = ZdFunction.getPictureLineValue(self_Value.comUnit, numb, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    this.DrawText(dc, dotValue, y1);
                }
                else
                {
                    // The volume pane follows the price pane after another caption row; a pointer
                    // between the panes gets no label.
                    curPicTopHeight = curPicTopHeight + self_Value.tickHeight + self_Value.perPicTxtHeight;
                    if (curPicTopHeight <= y1 && y1 < curPicTopHeight + self_Value.volHeight)
                    {
                        double pv = self_Value.volMaxValue / self_Value.volHeight;
                        // With volMaxValue 1000 and volHeight 100, each pixel is 10 units, so 25
                        // px below the pane top gives 1000 - ceil(250) = 750; the ceiling rounds
                        // the subtracted part up at fractional pixels.
                        double numb = (self_Value.volMaxValue - Math.Ceiling(pv * (y1 - curPicTopHeight)));
                        string numb2 = numb.ToString("f0");      //获取点击位置的价格对应交易量
                        // The field y is passed here instead of y1; OnRender hands this method y,
                        // so both are equal.
                        this.DrawText(dc, numb2, y);
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|drawRightData|" + ex.ToString());
            }
        }

        private void DrawText(DrawingContext dc, string value, double y)
        {
            try
            {
                Pen tempPen = new Pen();
                Brush foreground = new SolidColorBrush(self_Value.tenCursorTextColor);
                tempPen.Brush = foreground;

                Brush background_Rect = new SolidColorBrush(self_Value.tenCursorRectColor);
                FormattedText textPrice = new FormattedText(
                    value,
                    System.Globalization.CultureInfo.InvariantCulture,
                         FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.tenFontSize,
                    foreground);

                // The label is right-aligned: its box runs from text width + 3 px left of
                // tickPicWidth to 1 px inside it, and from 1 px above the pointer's Y to 2 px
                // below the text.
                Rect rect = new Rect(
                        new Point(self_Value.tickPicWidth - textPrice.Width - 3, y - 1),
                        new Point(self_Value.tickPicWidth - 1, y + textPrice.Height + 2)
                        );
                dc.DrawRectangle(background_Rect, tempPen, rect);
                dc.DrawText(textPrice, new Point(self_Value.tickPicWidth - textPrice.Width - 2, y));

            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|DrawText|" + ex.ToString());
            }
        }

        /// <summary>
        /// 绘制柱体左上方数据(用于提示当前所处点的信息)
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        private void drawLeftTopData(DrawingContext dc, double x1, double y1)
        {
            try
            {
                // Without beginDraw or with an empty tick list the box is not drawn at all.
                if (!(self_Value.beginDraw && self_Value.drawTickData != null && self_Value.drawTickData.Count() > 0))
                {
                    return;
                }
                TickData tickData = null;
                // The first tick's yesDayPrice is the reference for every row. Values above it use
                // hYesterDayColor, and the other rows use lYesterDayColor, with the ratio row as
                // an exception.
                double yestPrice = self_Value.drawTickData[0].yesDayPrice;
                // With no selected tick, tickData stays null and every value row below shows "--"
                // instead.
                if (self_Value.mouseSelectDataIndex != -1)
                {
                    tickData = self_Value.drawTickData[self_Value.mouseSelectDataIndex];
                }

                Brush background_Rect = new SolidColorBrush(self_Value.mouseSelectDataRectColor);
                Pen pen = new Pen();
                Brush foreground = new SolidColorBrush(self_Value.mouseSelectDataTxtColor);
                pen.Brush = foreground;

                int left = 0;
                // The box is fixed at x 4, y 50, picLeftWidth wide and 220 tall; rows start at y
                // 54 and step 14 px, so with a selected tick the last row sits at 250.
                Rect rect = new Rect(new Point(left + 4, 50),
                        new Size(self_Value.picLeftWidth, 220));
                dc.DrawRectangle(background_Rect, pen, rect);

                Brush hLineColorBr = new SolidColorBrush(self_Value.hYesterDayColor);
                Brush lLineColorBr = new SolidColorBrush(self_Value.lYesterDayColor);
                Point txtPt = new Point();
                txtPt.X = left + 8;
                txtPt.Y = 54;
                string text_value = "";
                // Each caption falls back to a built-in literal when tickText is null.
                string text_title = "时 间";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_Time;
                }
                FormattedText textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                     new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                     foreground);
                dc.DrawText(textPrice, txtPt);

                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    txtPt.Y = txtPt.Y + 14;
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                    dc.DrawText(textPrice, txtPt);
                }
                else
                {
                    // After dashes are removed, dateTime must read as "yyyyMMdd HH:mm:ss":
                    // characters 0 to 7 give the date row and 9 to 16 the time row. A shorter
                    // string throws, which is logged, and the remaining rows are not drawn.
                    text_value = tickData.dateTime.Replace("-", "").Trim().Substring(0, 8);
                    txtPt.Y = txtPt.Y + 14;
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                    dc.DrawText(textPrice, txtPt);

                    text_value = " " + tickData.dateTime.Replace("-", "").Trim().Substring(9, 8);
                    txtPt.Y = txtPt.Y + 14;
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                    dc.DrawText(textPrice, txtPt);
                }

                text_title = "价 位";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_Price;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                }
                else
                {
                    text_value = ZdFunction.getPictureLineValue(self_Value.comUnit, tickData.newPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    // Strictly above the reference price uses the high colour; equal or below uses
                    // the low colour.
                    if (yestPrice < tickData.newPrice)
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            hLineColorBr);
                    }
                    else
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            lLineColorBr);
                    }
                }
                dc.DrawText(textPrice, txtPt);

                text_title = "涨 跌";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_Updown;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                }
                else
                {
                    // The change is the raw difference, formatted with marketDotLen, without the
                    // getPictureLineValue step used for the price.
                    text_value = (tickData.newPrice - yestPrice).ToString(self_Value.marketDotLen);
                    if (yestPrice < tickData.newPrice)
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            hLineColorBr);
                    }
                    else
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            lLineColorBr);
                    }
                }
                dc.DrawText(textPrice, txtPt);

                text_title = "幅 度";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_UpdownRatio;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                }
                else
                {
                    double ratio = 0;
                    // Reference 100 and price 102 give 2.0000%. A zero reference shows 0, and
                    // because 0 counts as non-negative an unchanged price is drawn in the high
                    // colour here.
                    if (yestPrice != 0 && tickData != null)
                    {
                        ratio = (tickData.newPrice - yestPrice) / yestPrice * 100;
                    }
                    else
                    {
                        ratio = 0;
                    }
                    if (ratio >= 0)
                    {
                        textPrice = new FormattedText(
                            ratio.ToString("f4") + "%",
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            hLineColorBr);
                    }
                    else
                    {
                        textPrice = new FormattedText(
                            ratio.ToString("f4") + "%",
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            lLineColorBr);
                    }
                }
                dc.DrawText(textPrice, txtPt);

                text_title = "成 交";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_TradedVol;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                }
                else
                {
                    text_value = tickData.tradeVol.ToString("f0");
                    // The volume is coloured by price direction against the reference, not by its
                    // own size.
                    if (yestPrice < tickData.newPrice)
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            hLineColorBr);
                    }
                    else
                    {
                        textPrice = new FormattedText(
                            text_value,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.mouseSelectDataFontSize,
                            lLineColorBr);
                    }
                }
                dc.DrawText(textPrice, txtPt);

                text_title = "均 价";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_AvgPrice;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                        foreground);
                }
                else
                {
                    // The average price goes through the same conversion as the price row but
                    // always uses the plain text colour.
                    text_value = ZdFunction.getPictureLineValue(self_Value.comUnit, tickData.perPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    textPrice = new FormattedText(
                        text_value,
                           System.Globalization.CultureInfo.InvariantCulture,
                           FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()),
                           self_Value.mouseSelectDataFontSize,
                           foreground);
                }
                dc.DrawText(textPrice, txtPt);

                text_title = "持 仓";
                if (self_Value.tickText != null)
                {
                    text_title = self_Value.tickText.Text_CrossBox_Hold;
                }
                txtPt.Y = txtPt.Y + 14;
                textPrice = new FormattedText(
                    text_title,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                    foreground);
                dc.DrawText(textPrice, txtPt);

                txtPt.Y = txtPt.Y + 14;
                if (self_Value.mouseSelectDataIndex == -1)
                {
                    text_value = "--";
                }
                else
                {
                    // Hold volume is printed as a whole number in the plain text colour, with no
                    // up or down colouring.
                    text_value = tickData.holdVol.ToString("f0");
                }
                textPrice = new FormattedText(
                    text_value,
                       System.Globalization.CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize,
                       foreground);
                dc.DrawText(textPrice, txtPt);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|drawLeftTopData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 绘制十字线
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        private void drawCrossLine(DrawingContext dc, double x1, double y1)
        {
            try
            {
                // Truncating and adding 0.5 centres a 1 px line on a pixel; a pointer at 120.7
                // draws at 120.5.
                double xx = (int)x1 + 0.5;
                double yy = (int)y1 + 0.5;

                Pen tempPen = new Pen();
                tempPen.Thickness = 1;
                Brush foreground = new SolidColorBrush(self_Value.tenCursor);
                tempPen.Brush = foreground;                                                 //画竖线

                // The vertical line runs from picTopHeight to the top of the time strip; the
                // horizontal line spans the plot width, from picLeftWidth to picRightWidth short
                // of tickPicWidth.
                dc.DrawSnappedLinesBetweenPoints(
                        tempPen, tempPen.Thickness,
                        new Point(xx, self_Value.picTopHeight),
                        new Point(xx,  this.ActualHeight - self_Value.timeHeight)
                        );

                dc.DrawSnappedLinesBetweenPoints(
                   tempPen, tempPen.Thickness,
                   new Point(self_Value.picLeftWidth, yy),
                   new Point(self_Value.tickPicWidth - self_Value.picRightWidth, yy)
                   );
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|drawCrossLine|" + ex.ToString());
            }
        }

        /// <summary>
        /// 绘制底部时间
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        private void drawBottomData(DrawingContext dc, double x1, double y1)
        {
            try
            {
                if (!self_Value.beginDraw)
                {
                    return;
                }

                // Resetting every render keeps a stale selection from showing when the pointer is
                // outside the plot or past the last tick.
                self_Value.mouseSelectDataIndex = -1;

                if (x1 > self_Value.picLeftWidth && x1 < self_Value.tickPicWidth - self_Value.picRightWidth)       //说明在该区域内
                {
                    Pen tempPen = new Pen();
                    Brush foreground = new SolidColorBrush(self_Value.tenCursorTextColor);
                    tempPen.Brush = foreground;

                    Brush background_Rect = new SolidColorBrush(self_Value.tenCursorRectColor);

                    int index = 0;
                    int count = self_Value.drawTickData.Count();                                                                   //获取bar数量
                    self_Value.mouseSelectDataIndex = -1;
                    for (int i = 0; i < count; i++)
                    {
                        // Tick i is centred at picLeftWidth + i*picWidth and owns half a width on
                        // each side: with picLeftWidth 50 and picWidth 10, x = 73 falls in 65 to
                        // 75 and selects tick 2.
                        double left = index * self_Value.picWidth + self_Value.picLeftWidth;     //获取某个bar的起始点坐标

                        if (left - (self_Value.picWidth / 2) < x1 && x1 <= left + (self_Value.picWidth / 2))
                        {
                            self_Value.mouseSelectDataIndex = i;                                //找到对应的数据数据
                            break;
                        }

                        index = index + 1;
                    }
                    string time = "";                                                           //时间赋值
                    if (self_Value.mouseSelectDataIndex != -1)
                    {
                        time = self_Value.drawTickData[self_Value.mouseSelectDataIndex].dateTime.Trim();
                        // From "yyyyMMdd HH:mm:ss" this keeps characters 4 and 5 plus 6 to 13,
                        // giving the label "MM-dd HH:mm".
                        time = time.Substring(4, 2) + "-" + time.Substring(6, 8);
                    }
                    else
                    {
                        // A pointer beyond the last tick selects nothing, so no time label is
                        // drawn.
                        return;
                    }


                    if (time != "")
                    {
                        FormattedText textGroundPrice = new FormattedText(
                            time,
                               System.Globalization.CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                            new Typeface(fontFamily.ToString()),
                               self_Value.timeFontSize,
                            foreground);

                        Rect rect;
                        // The label starts at the pointer; if it would pass 2 px inside
                        // tickPicWidth, it is moved left so its right edge ends there.
                        if (x1 + 1.5 + textGroundPrice.Width <= self_Value.tickPicWidth - 2)           //位置判断
                        {
                            rect = new Rect(
                            new Point(x1, this.ActualHeight - self_Value.timeHeight + 1), new Point(x1 + 1.5 + textGroundPrice.Width, this.ActualHeight - 2)
                            );
                        }
                        else
                        {
                            x1 = self_Value.tickPicWidth - 2 - textGroundPrice.Width;
                            rect = new Rect(
                            new Point(x1, this.ActualHeight - self_Value.timeHeight + 1), new Point(x1 + 1.5 + textGroundPrice.Width, this.ActualHeight - 2)
                            );
                        }

                        dc.DrawRectangle(background_Rect, tempPen, rect);												                                  //绘制背景像素组
                        dc.DrawText(textGroundPrice, new Point(x1 + 0.5, this.ActualHeight - self_Value.timeHeight + 2));		              //绘制文本

                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|drawBottomData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 判断鼠标移动时，是否位于按压区域
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool mouseInDraw(double x, double y)
        {
            try
            {
                bool bl = false;

                // Both tests are strict, so a pointer exactly on a border of the plot area counts
                // as outside.
                if (self_Value.picTopHeight < y && y < this.ActualHeight - self_Value.timeHeight)           //上下左右是否包含,以鼠标实际位置为准
                {
                    bl = true;
                }
                else
                {
                    return false;
                }

                if (self_Value.picLeftWidth < x && x < self_Value.tickPicWidth - (self_Value.picRightWidth))
                {
                    bl = true;
                }
                else
                {
                    return false;
                }
                return bl;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickMouseMoveCanvas|mouseInDraw|" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 鼠标离开画布，显示状态设置
        /// </summary>
        public void DrawMouseLeavePicture()
        {
            if (self_Value.drawTenCursor)
            {
                // Moving the stored point off the plot hides the labels and crosshair on the next
                // render. When drawTenCursor is off, the last position is kept.
                x = -1;
                y = -1;
                this.InvalidateVisual();
            }
        }

        public void DoubleClickDraw(MouseButtonEventArgs e)
        {
            // Places the overlay at the double-click point and redraws; unlike OnMouseMove, this
            // leaves the cursor as it is.
            x = e.GetPosition(this).X;
            y = e.GetPosition(this).Y;
            this.InvalidateVisual();
        }
    }
}
