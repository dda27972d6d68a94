/*
 * Draws the transparent overlay that sits on a minute price chart and reacts to the mouse. It
 * records the pointer position. On each render, while the pointer is inside the plot, it paints a
 * time tag on the bottom band, the crosshair, a data panel at the top left and a scale tag on the
 * right edge. On every render it also draws the segment joining the last stored point to the live
 * point, and a red drag preview of the selected line object. All layout, data and colors come from
 * the MinuteLineValue given to the constructor. The control also writes into that object:
 * drawBottomData sets mouseSelectDataIndex, which drawLeftTopData then reads, and
 * DrawLastMinutePic stores scale values on the newest points. Mouse handlers only update x and y
 * and call InvalidateVisual, so all drawing happens in OnRender.
 */
using CommonFunction.Draw;
using System;
using System.Collections.Generic;
using System.Globalization; using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfPicture.CommonFunction;
using WpfPicture.CommonFunction.Line;

namespace WpfPicture.Minute
{
    /// <summary>
    /// A UserControl with no child content; everything visible is painted by OnRender onto its
    /// DrawingContext each time InvalidateVisual is called.
    /// </summary>
    public class MinuteMouseMove : UserControl
    {
        /// <summary>
        /// Shared chart state holding layout sizes, colors, data lists and flags. Only the second
        /// constructor sets it. With the parameterless constructor it stays null, and each render
        /// then ends in the catch blocks that log the exception.
        /// </summary>
        private MinuteLineValue self_Value;
        /// <summary>
        /// Reads or writes the stored pointer X, in this control's own coordinates.
        /// </summary>
        public double MX
        {
            // The getter returns the same field that OnMouseMove and DoubleClickDraw overwrite.
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// Writes the stored pointer Y; no getter is declared.
        /// </summary>
        public double MY
        {
            // The new value is used at the next render; no repaint is requested here.
            set { y = value; }
        }
        /// <summary>
        /// Last pointer position that OnRender draws against. Both start at 0, and
        /// DrawMouseLeavePicture sets both to -1 to move the position off the plot.
        /// </summary>
        private double x = 0, y = 0;
        /// <summary>
        /// One font instance per control, reused as a Typeface for every FormattedText below.
        /// </summary>
        private FontFamily fontFamily = new FontFamily("宋体");
        public MinuteMouseMove()
        {
            // A Transparent brush, unlike a null background, lets WPF hit-test the control, so it
            // still receives mouse moves while the chart underneath stays visible.
            Background = Brushes.Transparent;
        }
        public MinuteMouseMove(MinuteLineValue in_Value)
        {
            // Same transparent background as the parameterless constructor, so mouse events still
            // reach the overlay.
            Background = Brushes.Transparent;
            // Keeps a reference to the caller's object rather than a copy, so later changes made
            // elsewhere show up at the next render.
            self_Value = in_Value;
            // Aligns the drawn edges to device pixels, keeping the one-pixel lines and tag borders
            // sharp.
            SnapsToDevicePixels = true;
        }
        /// <summary>
        /// Order matters: drawBottomData runs first because it sets mouseSelectDataIndex, which
        /// drawLeftTopData reads in the same frame.
        /// </summary>
        protected override void OnRender(DrawingContext dc)//重绘事件
        {
            try
            {
                base.OnRender(dc);
                // The cursor decorations are drawn only when the pointer is strictly inside the
                // plot.
                if (mouseInDraw(x, y))
                {
                    drawBottomData(dc, x, y);
                    // The crosshair and the left panel depend on drawTenCursor, while the bottom
                    // tag and the right-edge tag do not.
                    if (self_Value.drawTenCursor)
                    {
                        // The crosshair is hidden while the left button is held, for example
                        // during a drag.
                        if (Mouse.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                        {
                            // Draws the vertical and horizontal cursor lines through the stored
                            // pointer position.
                            drawCrossLine(dc, x, y);
                        }
                        drawLeftTopData(dc, x, y);
                    }
                    // Draws a scale tag only when the pointer Y lies within the price band or the
                    // volume band.
                    drawRightData(dc, x, y);
                }
                // Runs on every render, even when the pointer is outside the plot, so the newest
                // live segment keeps being redrawn.
                DrawLastMinutePic(dc);
                // When the line object is selected, its MoveDrawPaint gets a red pen and the
                // pointer position, giving a preview that follows the mouse.
                if (self_Value.lineObject.Selected)
                {
                    // The pen keeps WPF's default thickness of 1.0, since only its brush is set.
                    Pen pen = new Pen();
                    SolidColorBrush brush = new SolidColorBrush(Colors.Red);
                    pen.Brush = brush;
                    self_Value.lineObject.MoveDrawPaint(dc, pen, new Point(x, y));
                }
            }
            catch (Exception ex)
            {
                // Any exception in this frame is logged with the method name as a tag, and the
                // rest of the frame is skipped.
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch,"MinuteMouseMove|OnRender|"+ex.ToString());
            }
        }
        /// <summary>
        /// Stores the pointer position and schedules a repaint; the drawing itself happens later in
        /// OnRender.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                // Position relative to this control, the same coordinate space that every layout
                // field is compared against.
                Point point = e.GetPosition(this);
                x = point.X; y = point.Y;
                // A hidden cursor is turned back into an arrow as soon as the mouse moves.
                if (Cursor == Cursors.None)
                {
                    Cursor = Cursors.Arrow;
                }
                // Requests a new OnRender pass instead of drawing here.
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                // Errors are logged and the event is dropped, so a failed move leaves the previous
                // position in place.
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|OnMouseMove|" + ex.ToString());
            }
        }

        //绘制右侧数据
        private void drawRightData(DrawingContext dc, double x1, double y1)
        {
            try
            {
                // The price band starts perPicHeight below picTopHeight and is minuteHeight pixels
                // tall.
                double picTopHeight = self_Value.picTopHeight + self_Value.perPicHeight;
                //分时图的高度
                if (y1 >= picTopHeight && y1 < (picTopHeight + self_Value.minuteHeight))
                {
                    //根据分时图最大最小值计算y轴刻度
                    double heightValue = (self_Value.maxMinutePrice - self_Value.minMinutePrice) / self_Value.minuteHeight;
                    // Maps the pixel row linearly from maxMinutePrice at the band's top to
                    // minMinutePrice at its bottom. Example: max 110, min 100, height 200 gives
                    // 0.05 per pixel, so 40 px below the top yields 108. The field y is the same
                    // value OnRender passes as y1.
                    heightValue = self_Value.maxMinutePrice - heightValue * (y - picTopHeight);
                    // The price goes through ZdFunction.getPictureLineValue with comUnit and
                    // dotLen, then is formatted with the marketDotLen format string.
                    string scaleValue = ZdFunction.getPictureLineValue(self_Value.comUnit, heightValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    // The tag is right-aligned on the chart's right edge, with its top at the
                    // pointer row.
                    DrawText(dc, scaleValue, y, self_Value.tenCursorTextColor, self_Value.tenCursorRectColor);
                    // Returns so that at most one tag is drawn, even if the two bands overlap.
                    return;
                }
                // The volume band's top comes from the line object's GetYValue plus the same
                // perPicHeight offset.
                picTopHeight = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
                if (y1 >= picTopHeight && y1 < (picTopHeight + self_Value.tradeVolHeight))
                {
                    // Volume maps from maxTradeVol at the top of the band down to 0 at its bottom.
                    // Example: max 5000 over 100 px gives 50 per pixel, so 30 px down reads 3500.
                    double heightValue = self_Value.maxTradeVol / self_Value.tradeVolHeight;
                    heightValue = self_Value.maxTradeVol - heightValue * (y - picTopHeight);
                    // "f0" rounds to a whole number, because volumes are counts.
                    string scaleValue = heightValue.ToString("f0");
                    DrawText(dc, scaleValue, y, self_Value.tenCursorTextColor, self_Value.tenCursorRectColor);
                }
            }
            catch (Exception ex)
            {
                // The tag is simply not drawn if the scale fields cause an exception.
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|drawRightData|" + ex.ToString());
            }
        }

        /// <summary>
        /// Draws a right-aligned text tag in a filled box at row y, against minutePicWidth.
        /// </summary>
        private void DrawText(DrawingContext dc, string value, double y, System.Windows.Media.Color textColor, System.Windows.Media.Color rectColor)
        {
            try
            {
                Pen txtPen = new Pen();
                // One brush serves as both the text fill and the box's outline pen.
                Brush txtBrush = new SolidColorBrush(textColor);
                txtPen.Brush = txtBrush;
                Brush rectBrush = new SolidColorBrush(rectColor);
                FormattedText text = new FormattedText(
                    value,
                    CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(fontFamily.ToString()),
                    self_Value.tenFontSize, txtBrush);
                // The box runs from 3 px left of the text to 1 px before the right edge, and from
                // 1 px above y to 2 px below the text. Example: minutePicWidth 800 and text width
                // 40 give a box from x 757 to 799, with the text at 758.
                Rect selectRect = new Rect(new Point(self_Value.minutePicWidth - text.Width - 3, y-1), new Point(self_Value.minutePicWidth - 1, y + text.Height + 2));
                dc.DrawRectangle(rectBrush, txtPen, selectRect);
                // The text starts 1 px inside the box's left edge.
                dc.DrawText(text, new Point(self_Value.minutePicWidth - text.Width - 2, y));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|DrawText|" + ex.ToString());
            }
        }

        //绘制左上角数据
        private void drawLeftTopData(DrawingContext dc, double x1, double y1)
        {
            // Fills the fixed panel at the top left with time, price, change, percentage, volume,
            // average price and holding. Rows are 14 px apart, and every value shows "--" when no
            // point is selected.
            try
            {
                // Needs beginDraw and at least one data point; otherwise no panel is drawn at all.
                if (self_Value.beginDraw
                    && self_Value.allDrawData != null && self_Value.allDrawData.Count() > 0)
                {
                    MinuteData data = null;
                    // The first point's yesDayPrice is the reference for the change, the
                    // percentage and the up/down coloring.
                    double yesPrice = self_Value.allDrawData[0].yesDayPrice;
                    // data stays null when drawBottomData found no point under the pointer in this
                    // frame.
                    if (self_Value.mouseSelectDataIndex != -1) data = self_Value.allDrawData[self_Value.mouseSelectDataIndex];
                    //上下左右间隔
                    double paddingpic = 4;
                    Brush selectRectBrush = new SolidColorBrush(self_Value.mouseSelectDataRectColor);
                    Pen selectRectPen = new Pen();
                    selectRectPen.Thickness = 0.8;
                    Brush selectRectTxtBrush = new SolidColorBrush(self_Value.mouseSelectDataTxtColor);
                    selectRectPen.Brush = selectRectTxtBrush;
                    // The panel sits at (4, 50) with width picLeftWidth and height 250. With a
                    // selection, the last row lands at y 250, so it fits inside the bottom edge at
                    // 300.
                    Rect selectRect = new Rect(new Point(paddingpic, 50), new Size(self_Value.picLeftWidth, 250));
                    dc.DrawRectangle(selectRectBrush, selectRectPen, selectRect);
                    Brush upBrush = new SolidColorBrush(self_Value.upYesPriceColor);
                    Brush downBrush = new SolidColorBrush(self_Value.downYesPriceColor);
                    Point startP;
                    startP = new Point();
                    startP.X = paddingpic + 4;
                    // Rows start at y 54. Each label or value row adds 14, and the time takes two
                    // rows when a point is selected but one row otherwise.
                    startP.Y = 54;
                    string txt = "";
                    FormattedText textFormat = new FormattedText(
                       "时间",
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";
                        startP.Y = startP.Y + 14;
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                        dc.DrawText(textFormat, startP);
                    }
                    else
                    {
                        // Expects dateTime to have at least 17 characters once dashes are removed.
                        // The first eight are drawn as the date. A shorter string throws, the
                        // panel stops at that row and the error is logged.
                        txt = data.dateTime.Replace("-", "").Trim().Substring(0, 8);
                        startP.Y = startP.Y + 14;
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                        dc.DrawText(textFormat, startP);

                        // Characters 9 to 16 are drawn as the time on a second row, which skips
                        // character 8 (the separator between date and time).
                        txt = " " + data.dateTime.Replace("-", "").Trim().Substring(9, 8);
                        startP.Y = startP.Y + 14;
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                        dc.DrawText(textFormat, startP);
                    }
                    startP.Y = startP.Y + 14;
                    textFormat = new FormattedText(
                   "价 位",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14; 
                    // Without a selection, the price placeholder uses the up brush.
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, upBrush);
                    }
                    else
                    {
                        // A tradeVol of -1 marks a point without a trade. Its value shows "--" but
                        // is still colored by comparing prices.
                        if (data.tradeVol == -1) txt = "--";
                        else
                            txt = ZdFunction.getPictureLineValue(self_Value.comUnit, data.newPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                        // A price above the previous close gets the up brush, while a price equal
                        // to or below it gets the down brush.
                        if (yesPrice < data.newPrice)
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, upBrush);
                        }
                        else
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, downBrush);
                        }
                    }
                    dc.DrawText(textFormat, startP);

                    startP.Y = startP.Y + 14;//涨跌
                    textFormat = new FormattedText(
                   "涨 跌",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14;
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, upBrush);
                    }
                    else
                    {
                        if (data.tradeVol == -1) txt = "--";
                        else txt = (data.newPrice - yesPrice).ToString(self_Value.marketDotLen);
                        if (yesPrice < data.newPrice)
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, upBrush);
                        }
                        else  //跌
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, downBrush);
                        }
                    }
                    dc.DrawText(textFormat, startP);

                    startP.Y = startP.Y + 14;
                    textFormat = new FormattedText(
                   "幅 度",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14;
                    // rangeZ stays 0 when there is no data, so the "--" and "0" cases are drawn
                    // with the up brush.
                    double rangeZ = 0;

                    // Checking data for null covers the no-selection case here, instead of testing
                    // the index as the other rows do.
                    if (data == null || data.tradeVol == -1) txt = "--";
                    else
                    {
                        if (yesPrice != 0 && data != null)
                        {
                            // Percentage relative to the previous close. Example: previous 100,
                            // current 102 gives (2 / 100) × 100 = 2.0000.
                            rangeZ = (data.newPrice - yesPrice) / yesPrice * 100;
                            txt = rangeZ.ToString("f4");
                        }
                        else
                        {
                            // A zero previous close would mean dividing by zero, so "0" is shown
                            // instead.
                            txt = "0";
                        }
                    }
                    // The sign of rangeZ picks the color, so a zero change is colored as up in
                    // this row, unlike the price and change rows.
                    if (rangeZ >= 0)
                    {
                        textFormat = new FormattedText(
                      txt,
                      CultureInfo.InvariantCulture,
                      FlowDirection.LeftToRight,
                      new Typeface(fontFamily.ToString()),
                      self_Value.mouseSelectDataFontSize, upBrush);
                    }
                    else 
                    {
                        textFormat = new FormattedText(
                      txt,
                      CultureInfo.InvariantCulture,
                      FlowDirection.LeftToRight,
                      new Typeface(fontFamily.ToString()),
                      self_Value.mouseSelectDataFontSize, downBrush);
                    }
                    dc.DrawText(textFormat, startP);

                    startP.Y = startP.Y + 14;
                    textFormat = new FormattedText(
                   "成 交",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14; 
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";//成交
                        textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.mouseSelectDataFontSize, upBrush);
                    }

                    else
                    {
                        if (data.tradeVol == -1) txt = "--";
                        else txt = data.tradeVol.ToString("f0");
                        // Volume color follows the price comparison, not the volume itself.
                        if (yesPrice < data.newPrice)
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, upBrush);
                        }
                        else
                        {
                            textFormat = new FormattedText(
                          txt,
                          CultureInfo.InvariantCulture,
                          FlowDirection.LeftToRight,
                          new Typeface(fontFamily.ToString()),
                          self_Value.mouseSelectDataFontSize, downBrush);

                        }
                    }
                    dc.DrawText(textFormat, startP);

                    startP.Y = startP.Y + 14;
                    textFormat = new FormattedText(
                   "均  价",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14;
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";
                    }
                    else
                    {
                        if (data.tradeVol == -1) txt = "--";
                        else
                            txt = ZdFunction.getPictureLineValue(self_Value.comUnit, data.perPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    }
                    // The average price and the holding rows always use the panel text brush,
                    // whatever the price movement.
                    textFormat = new FormattedText(
                   txt,
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);

                    startP.Y = startP.Y + 14;//持仓
                    textFormat = new FormattedText(
                   "持 仓",
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                    startP.Y = startP.Y + 14;
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        txt = "--";
                    }
                    else
                    {
                        // Holding is shown as a whole number, or as "--" for a point without a
                        // trade.
                        if (data.tradeVol == -1) txt = "--";
                        else txt = data.holdVol.ToString("f0");
                    }
                    textFormat = new FormattedText(
                   txt,
                   CultureInfo.InvariantCulture,
                   FlowDirection.LeftToRight,
                   new Typeface(fontFamily.ToString()),
                   self_Value.mouseSelectDataFontSize, selectRectTxtBrush);
                    dc.DrawText(textFormat, startP);
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|drawLeftTopData|" + ex.ToString());
            }

        }

        //绘制十字光标线
        private void drawCrossLine(DrawingContext dc, double x1, double y1)
        {
            // Draws the crosshair through the pointer, clipped to the plot area.
            try
            {
                //鼠标坐标值转换为线画X轴的坐标，将鼠标坐标转换为以0.5坐标起始为最佳化画线
                double x = ((int)x1) + 0.5;
                //鼠标Y坐标画Y坐标，注意线面要+0.5这样最佳，不然边会有两个像素边框
                int y = (int)y1;
                Pen pen = new Pen();
                // Adding 0.5 to the truncated X puts this 1 px line on a pixel center. Example: X
                // 120.7 becomes 120.5, so the line covers exactly pixel column 120.
                pen.Thickness = 1.0;
                Brush brush = new SolidColorBrush(self_Value.tenCursorColor);
                pen.Brush = brush;
                // The vertical line spans from picTopHeight down to the top of the time band.
                dc.DrawLine(pen, new Point(x, self_Value.picTopHeight), new Point(x, ActualHeight - self_Value.timeHeight));
                // The horizontal line spans the plot width, from picLeftWidth to minutePicWidth
                // minus picRightWidth.
                dc.DrawLine(pen, new Point(self_Value.picLeftWidth, y), new Point(self_Value.minutePicWidth - self_Value.picRightWidth, y));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|drawCrossLine|" + ex.ToString());
            }
        }

        //时间是否需要停止运行
        public bool TimeIsStop(DateTime drawTime, out int drawCount)
        {
            // drawCount defaults to 30. The loop walks stopBeginList and stopEndList pairwise by
            // index, so stopEndList needs at least as many entries as stopBeginList.
            drawCount = 30;
            bool flag = true;//true不是休市
            for (int i = 0; i < self_Value.stopBeginList.Count(); i++)
            {
                string tempEnd = self_Value.stopEndList[i].DateValue;
                string tempBegin = self_Value.stopBeginList[i].DateValue;
                // Both bounds pass through MinuteLineValue.NormalizeDate before DateTime.Parse,
                // and a string that cannot be parsed throws to the caller.
                DateTime endTime = DateTime.Parse(MinuteLineValue.NormalizeDate(tempEnd));
                DateTime beginTime = DateTime.Parse(MinuteLineValue.NormalizeDate(tempBegin));
                // ts1 is negative once drawTime passes the break's start, ts2 is negative once it
                // passes the end, and ts3 is the break's length. The Hours and Minutes of a
                // TimeSpan are signed components, not totals.
                TimeSpan ts1 = beginTime.Subtract(drawTime);
                TimeSpan ts2 = endTime.Subtract(drawTime);
                TimeSpan ts3 = endTime.Subtract(beginTime);
                // When the session's end date lies more than one day after its begin date, a
                // drawTime strictly inside any break returns false at once. Otherwise later pairs
                // can overwrite flag, and the last pair that sets it wins.
                if ((self_Value.marketEndTime.Date - self_Value.marketBeginTime.Date).TotalDays > 1)
                {
                    if (DateTime.Compare(beginTime, drawTime) < 0
                    && DateTime.Compare(drawTime, endTime) < 0)
                    {
                        flag = false;
                        break;
                    }
                }
                // Breaks shorter than 30 minutes. Example: break 10:15 to 10:30 at drawTime 10:30
                // makes ts2 zero, so drawCount becomes beginTime.Minute, which is 15.
                if (ts3.Hours == 0 && ts3.Minutes > 0 && ts3.Minutes < 30)//10:15-10:30
                {
                    if (ts2.Hours == 0 && ts2.Minutes == 0)//10:30
                    {
                        drawCount = beginTime.Minute;
                    }
                }
                else if (ts3.Hours > 0 && ts3.Minutes > 0 && ts3.Minutes < 30)//10:29-11:00
                {
                    if (ts1.Hours == 0 && ts1.Minutes < 0)
                    {
                        if (beginTime.Minute == 30 + ts1.Minutes)
                        {
                            drawCount = beginTime.Minute;
                        }
                        else if (ts1.Hours == 0 && Math.Abs(ts1.Minutes) < 30)
                        {
                            drawCount = Math.Abs(ts1.Minutes);
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                    else if (ts2.Hours >= 0 && ts2.Minutes >= 0)
                    {
                        // Checks whether drawTime is more than an hour past the start and at least
                        // an hour before the end.
                        if (ts1.Hours <= -1 && ts2.Hours >= 1) flag = false;
                        else if (ts2.Hours > 0 && ts2.Minutes >= 0)
                        {
                            flag = true;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }
                else
                {
                    // Other breaks, such as 11:30 to 13:00. At 11:40, ts1 = -10 min, so drawCount
                    // = 10 and flag is true. At 12:10, ts1 = -40 min, none of the inner cases
                    // match, and flag stays false.
                    if ((ts1.Hours <= 0 && ts1.Minutes <= 0) && (ts2.Hours >= 0 && ts2.Minutes >= 0))//10:30
                    {
                        flag = false;
                        if (ts1.Hours == 0 && ts1.Minutes == 0)//10:31
                        {
                            flag = true;
                        }
                        else if (ts1.Hours > 0 && ts1.Minutes < 0)//10:31
                        {
                            if (Math.Abs(ts1.Minutes) > 30)
                            {
                                flag = false;
                            }
                            else
                            {
                                drawCount = Math.Abs(ts1.Minutes);
                                flag = true;
                            }
                        }
                        else if (ts1.Hours == 0 && Math.Abs(ts1.Minutes) < 30)
                        {
                            drawCount = Math.Abs(ts1.Minutes);
                            flag = true;
                        }
                        else if (ts1.Hours == 0 && Math.Abs(ts1.Minutes) == 30)//11:00
                        {
                            flag = false;
                        }
                    }
                    else if ((ts1.Hours <= 0 && ts1.Minutes <= 0) && (ts2.Hours >= 0 && ts2.Minutes < 0))
                    {
                        flag = true;
                        drawCount = Math.Abs(ts2.Minutes);
                        if (drawCount > 30)//11:10
                        {
                            drawCount = 30;
                        }
                        else if (ts2.Hours == 0 && ts2.Minutes < 0)
                        {
                            drawCount = Math.Abs(ts2.Minutes);
                            flag = true;
                        }
                    }
                }
            }
            // A drawTime earlier than every break start matches no case and keeps the initial
            // true.
            return flag;
        }

        /// <summary>
        /// Collects the tradeDay values, without their first five characters, into a list, dropping
        /// a value only when it repeats the one just before it. It returns null after logging if
        /// any tradeDay is shorter than five characters.
        /// </summary>
        private List<string> getAllDataTime()
        {
            try
            {
                List<string> dataTimeList = new List<string>();
                string lastDataTime = "";
                foreach (MinuteData data in self_Value.allDrawData)
                {
                    // Substring(5) keeps everything after the fifth character.
                    string dataTime = data.tradeDay.Substring(5);
                    // The empty string means nothing has been added yet, so the first point always
                    // starts the list.
                    if (lastDataTime == "")
                    {
                        lastDataTime = dataTime;
                        dataTimeList.Add(lastDataTime);
                    }
                    else if (!lastDataTime.Equals(dataTime))
                    {
                        lastDataTime = dataTime;
                        dataTimeList.Add(lastDataTime);
                    }

                }
                return dataTimeList;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch,"MinutePicBack|getAllDataTime|"+ex.ToString());
                return null;
            }
        }

        //绘制鼠标底指针日期
        private void drawBottomData(DrawingContext dc, double x1, double y1)
        {
            // Finds the data point under the pointer X, stores its index in mouseSelectDataIndex,
            // and draws its time in the bottom band. If beginDraw is false, it returns before the
            // index is reset, so the index keeps its earlier value.
            try
            {
                //方法性能优化 遍历所有点需要耗时
                if (!self_Value.beginDraw) return;
                bool flag = false;
                // Reset to -1 every render, so drawLeftTopData shows placeholders unless a point
                // matches below.
                self_Value.mouseSelectDataIndex = -1;
                //先确定鼠标点在哪个数据位置(数据)，然后根据数据点找坐标点
                if (x > self_Value.picLeftWidth && x < (self_Value.minutePicWidth - self_Value.picRightWidth))
                {
                    Pen timePen = new Pen();
                    Brush textBrush = new SolidColorBrush(self_Value.tenCursorTextColor);
                    timePen.Brush = textBrush;
                    Brush rectBrush = new SolidColorBrush(self_Value.tenCursorRectColor);
                    int showCount = 0;
                    // Scans all points from the start and stops at the first match, so the cost
                    // grows with the number of points.
                    int count = self_Value.allDrawData.Count();
                    self_Value.mouseSelectDataIndex = -1;
                    for (int i = 0; i < count; i++)
                    {
                        string dateTime = self_Value.allDrawData[i].dateTime;
                        // A 17-character time gets dashes after its fourth and sixth characters,
                        // so that DateTime.Parse reads the date part.
                        if (dateTime.Length == 17)
                        {
                            dateTime = dateTime.Substring(0, 4) + "-" + dateTime.Substring(4, 2) + "-" + dateTime.Substring(6, 2) + dateTime.Substring(8);
                        }
                        DateTime drawTime = DateTime.Parse(dateTime);
                        int stopCount = 0;
                        // This calls the TimeIsStop on the shared MinuteLineValue, not this
                        // class's method. Points for which it returns true are skipped and cannot
                        // be selected.
                        bool flag1 = self_Value.TimeIsStop(drawTime, out stopCount);
                        if (!flag1)
                        {
                            // Slot i is centered at picLeftWidth + i × picWidth and matches a
                            // half-open window of one slot width. Example: picWidth 2, left 50 and
                            // i = 10 give center 70, which matches X in (69, 71].
                            double tempX = i * self_Value.picWidth + self_Value.picLeftWidth;
                            if (((tempX - self_Value.picWidth / 2) < x) && (x <= (tempX + self_Value.picWidth / 2)))
                            {
                                self_Value.mouseSelectDataIndex = i;
                                break;
                            }
                            showCount++;
                        }
                    }

                    string txt = "";
                    if (self_Value.mouseSelectDataIndex != -1)
                    {
                        txt = self_Value.allDrawData[self_Value.mouseSelectDataIndex].dateTime.Trim();
                        // Builds the label from characters 4–5, a dash, and the eight characters
                        // starting at index 6. A raw time shorter than 14 characters throws and is
                        // logged.
                        txt = txt.Substring(4, 2) + "-" + txt.Substring(6, 8);
                    }
                    else
                    {
                        // Without a matching point, no time tag is drawn.
                        return;
                    }
                    if (txt == "") return;
                    FormattedText textFormat = new FormattedText(
                       txt,
                       CultureInfo.InvariantCulture,
                       FlowDirection.LeftToRight,
                       new Typeface(fontFamily.ToString()),
                       self_Value.timeTxtFontSize, textBrush);
                    Rect selectRect;
                    if (x + 1.5 + textFormat.Width <= self_Value.minutePicWidth - 2)
                    {
                        selectRect = new Rect(new Point(x, ActualHeight - self_Value.timeHeight + 1), new Point(x + 1.5 + textFormat.Width, ActualHeight - 2));
                    }
                    else
                    {
                        selectRect = new Rect(new Point(x, ActualHeight - self_Value.timeHeight + 1), new Point(x + 1.5 + textFormat.Width, ActualHeight - 2));
                    }
                    // The tag box starts at the pointer X and is the text width plus 1.5 wide. It
                    // runs from 1 px below the top of the time band to 2 px above the control's
                    // bottom.
                    dc.DrawRectangle(rectBrush, timePen, selectRect);
                    // The text sits 0.5 px right of the box's left edge and 1 px below its top.
                    dc.DrawText(textFormat, new Point(x + 0.5, ActualHeight - self_Value.timeHeight + 2));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch, "MinuteMouseMove|drawBottomData|" + ex.ToString());
            }
        }

        //鼠标在不在五彩分时图区域
        private bool mouseInDraw(double x, double y)
        {
            try
            {
                bool flag = false;
                // True only when the pointer is strictly inside the plot: below picTopHeight,
                // above the time band, and between picLeftWidth and minutePicWidth minus
                // picRightWidth. Points on the border count as outside.
                if (self_Value.picTopHeight < y && y < (ActualHeight - self_Value.timeHeight) && self_Value.picLeftWidth < x && x < (self_Value.minutePicWidth - self_Value.picRightWidth))
                {
                    flag = true;
                }
                else
                {
                    return false;
                }
                if (self_Value.picLeftWidth < x && x < (self_Value.minutePicWidth - self_Value.picRightWidth))
                {
                    flag = true;
                }
                else
                {
                    return false;
                }
                return flag;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch,"MinuteMouseMove|mouseInDraw|"+ex.ToString());
                // If an exception occurs, the pointer is treated as outside, so no cursor
                // decorations are drawn that frame.
                return false;
            }
        }

        //绘制最后一分钟的连线
        private void DrawLastMinutePic(DrawingContext dc)
        {
            // Draws the price, average and volume segments from the last stored point to the live
            // drawLastData point. It first copies the frame's price and volume scale onto both
            // points.
            try
            {
                //计算每次画出最后一条数据位置  //画出最近两个点
                double pricePupY = self_Value.picTopHeight + self_Value.perPicHeight;
                // Same volume-band top that drawRightData uses.
                double volPupY = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;

                Pen newPen = new Pen();
                Brush brush = new SolidColorBrush(self_Value.minuteLineColor);
                newPen.Thickness = 1.0;
                newPen.Brush = brush;

                Pen perPen = new Pen();
                Brush perBrush = new SolidColorBrush(self_Value.perLineColor);
                perPen.Thickness = 1.0;
                perPen.Brush = perBrush;

                Pen volPen = new Pen();
                Brush volBrush = new SolidColorBrush(self_Value.volLineColor);
                volPen.Thickness = 1.0;
                volPen.Brush = volBrush;
                // Despite its name, MaxX is a Y value: the top of the time band, where volume bars
                // end.
                double MaxX = ActualHeight - self_Value.timeHeight;

                //计算所有点的数据
                int allPointCount = self_Value.allDrawData.Count() - 1;
                // An empty list gives -1 here, and the method returns before indexing.
                if (allPointCount < 0) return;
                // The last stored point's X comes from drawDataIndex - 1. Example: left 50,
                // drawDataIndex 100 and picWidth 2 give 248, so the live point goes at 250.
                double lastX = self_Value.picLeftWidth + (self_Value.drawDataIndex - 1) * self_Value.picWidth;
                // The scale values are set before the last point's newPriceY and perPriceY are
                // read below, so both ends of each segment use the same scale.
                self_Value.allDrawData[allPointCount].priceTop = pricePupY;
                self_Value.allDrawData[allPointCount].PriceMinValue = self_Value.minMinutePrice;
                self_Value.allDrawData[allPointCount].PriceMaxValue = self_Value.maxMinutePrice;
                self_Value.allDrawData[allPointCount].PriceScreenHeight = self_Value.minuteHeight;
                self_Value.allDrawData[allPointCount].tradeVolTop = volPupY;
                self_Value.allDrawData[allPointCount].TradeVolMax = self_Value.maxTradeVol;
                self_Value.allDrawData[allPointCount].TradeVolScreenHeight = self_Value.tradeVolHeight;

                // With no live point, or a live price of 0, nothing is drawn, but the last stored
                // point has already received the scale values.
                if (self_Value.drawLastData == null) return;
                if (self_Value.drawLastData.newPrice == 0) return;
                self_Value.drawLastData.priceTop = pricePupY;
                self_Value.drawLastData.PriceMinValue = self_Value.minMinutePrice;
                self_Value.drawLastData.PriceMaxValue = self_Value.maxMinutePrice;
                self_Value.drawLastData.PriceScreenHeight = self_Value.minuteHeight;
                self_Value.drawLastData.tradeVolTop = volPupY;
                self_Value.drawLastData.TradeVolMax = self_Value.maxTradeVol;
                self_Value.drawLastData.TradeVolScreenHeight = self_Value.tradeVolHeight;
                Point p1;
                p1 = new Point();
                p1.X = lastX;
                p1.Y = self_Value.allDrawData[allPointCount].newPriceY;
                Point p2;
                p2 = new Point();
                p2.X = lastX + self_Value.picWidth;
                p2.Y = self_Value.drawLastData.newPriceY;
                // Price segment between the two newPriceY values.
                dc.DrawLine(newPen, p1, p2);
                p1.Y = self_Value.allDrawData[allPointCount].perPriceY;
                p2.Y = self_Value.drawLastData.perPriceY;
                // Average-price segment between the two perPriceY values, one slot wide.
                dc.DrawLine(perPen, p1, p2);
                p1.Y = self_Value.drawLastData.tradeVolY;
                p2.Y = MaxX;
                p2.X = lastX;
                // The live volume bar is drawn as a vertical line at the last stored point's X,
                // from its tradeVolY down to the time band.
                dc.DrawLine(volPen, p1, p2);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picMinuteErrorLog.log(Log.infoSearch,"MinuteMouseMove|DrawLastMinutePic|"+ex.ToString());
            }
        }
        /// <summary>
        /// 窗口变化时清除鼠标线
        /// </summary>
        public void DrawMouseLeavePicture()
        {
            // Used only when the crosshair is enabled; otherwise the stored position and the
            // drawing stay unchanged.
            if (self_Value.drawTenCursor)
            {
                // (-1, -1) fails mouseInDraw whenever picLeftWidth is not negative, so the next
                // render draws no cursor decorations.
                this.x = -1;
                this.y = -1;
                this.InvalidateVisual();
            }
        }

        public void DoubleClickDraw(MouseButtonEventArgs e)
        {
            // Takes the position from the click event and repaints. Unlike OnMouseMove, it leaves
            // the cursor shape unchanged.
            x = e.GetPosition(this).X;
            y = e.GetPosition(this).Y;
            this.InvalidateVisual();
        }
    }
}
