/*
 * MinutePic is a WPF control that draws an intraday minute chart from a shared MinuteLineValue: a
 * price line starting at the previous close, an average-price line, one volume bar per minute, and
 * up to two holding-price markers. OnRender draws only once beginDraw is set. drawAllPic then
 * streams every data point into three reusable StreamGeometry objects and writes the current scale
 * back onto each MinuteData, and DrawHoldData overlays the holdings afterwards so they sit on top.
 * TimeIsStop decides, from paired stop begin and end times, whether a time falls inside a trading
 * break and how many points to draw next to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WpfPicture.CommonFunction;
using System.Windows.Media;
using System.Windows;
using System.Collections.ObjectModel;

namespace WpfPicture.Minute
{
    public class MinutePic : UserControl
    {
        //绘图区域
        //时间价格
        StreamGeometry _cueGeometry = new StreamGeometry();
        /// <summary>
        /// The three geometries live for the whole control and are cleared and refilled on every
        /// draw, so each render replaces the previous shapes.
        /// </summary>
        StreamGeometry _perGeometry = new StreamGeometry();
        StreamGeometry _volGeometry = new StreamGeometry();
     
        /// <summary>
        /// Holds the data, layout sizes, colours and price/volume ranges; drawAllPic also writes
        /// drawDataIndex and per-point layout values back into it, so other holders of the same
        /// object see them. Rendering needs the constructor that supplies it.
        /// </summary>
        MinuteLineValue self_Value = null;
        /// <summary>
        /// Set while drawAllPic runs so a nested render call returns at once instead of clearing
        /// geometries that are still open.
        /// </summary>
        Boolean ondoing = false;
        
      
        public MinutePic()
        {
            Background = Brushes.Transparent;
        }
        public MinutePic(MinuteLineValue in_Value)
        {
            Background = Brushes.Transparent;        
            self_Value = in_Value;
            // Aliased edges keep the 1-pixel lines crisp without antialiasing blur.
            SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
        }

        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);
                // Nothing is drawn until the value object says its data is ready.
                if (self_Value.beginDraw)
                {
                    drawAllPic(dc);
                    // Drawn after the chart so the holding lines and labels are not covered by the
                    // price or volume strokes.
                    DrawHoldData(dc);
                }
            }
            catch (Exception ex)
            {
                // Any failure while drawing is logged at level 5 and swallowed, so a bad frame
                // leaves an empty or partial chart instead of stopping the UI.
                PicErrLogFile.picMinuteErrorLog.log(5, "MinutePic|OnRender|" + ex.ToString());
            }
        }

       

        /// <summary>
        /// Draws a dashed 1-pixel horizontal line at the holding price across the plot, from
        /// picLeftWidth to minutePicWidth minus picRightWidth. It is hot pink when holdDire is 1
        /// and green otherwise.
        /// </summary>
        void DrawHoldLine(DrawingContext dc,HoldData holdData,double yValue)
        {
            Color lineColor = Colors.Green;
            if (holdData.holdDire == 1)
            {
                lineColor = Colors.HotPink;
            }

            //画横线
            Pen upPen = new Pen();
            upPen.Thickness = 1;
            upPen.DashStyle = DashStyles.Dash;
            SolidColorBrush lineBrush = new SolidColorBrush(lineColor);
            upPen.Brush = lineBrush;
            dc.DrawLine(upPen, new System.Windows.Point(self_Value.picLeftWidth, yValue), new System.Windows.Point(self_Value.minutePicWidth - self_Value.picRightWidth, yValue));
        }

        /// <summary>
        /// Writes the holding text in red, or in green when holdDire is 2, at 12 points. It is
        /// placed 350 px left of picLeftWidth + minutePicWidth and 16 px above the line, so it sits
        /// just over the dashed line.
        /// </summary>
        void DrawHoldText(DrawingContext dc, HoldData holdData, double yValue)
        {
            Color upColor = Colors.Red;//买为红色
            if (holdData.holdDire == 2)
            {
                upColor = Colors.Green;//空持仓为绿色
            }
            //写字数
            FontFamily font = new FontFamily(self_Value.picTopTxtFontName);
            Brush normalBrush = new SolidColorBrush(upColor);
            string ssString = holdData.DataString(1, self_Value.marketDotLen);
            FormattedText ssText = new FormattedText(ssString, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(font.ToString()), 12, normalBrush);
            double textHeight = ssText.Height + 2;
            double textLines = Math.Ceiling(ssText.Width / self_Value.picWidth);
            double yFix = 0;
            double xValue = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;
            dc.DrawText(ssText, new System.Windows.Point(xValue, yValue - 16));
        }

        /// <summary>
        /// Same label as DrawHoldText, but the caller chooses x so two off-scale labels pinned to
        /// the same edge can be moved apart.
        /// </summary>
        void DrawHoldText2(DrawingContext dc, HoldData holdData, double yValue, double xValue)
        {
            Color upColor = Colors.Red;//买为红色
            if (holdData.holdDire == 2)
            {
                upColor = Colors.Green;//空持仓为绿色
            }
            //写字数
            FontFamily font = new FontFamily(self_Value.picTopTxtFontName);
            Brush normalBrush = new SolidColorBrush(upColor);
            string ssString = holdData.DataString(1, self_Value.marketDotLen);
            FormattedText ssText = new FormattedText(ssString, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(font.ToString()), 12, normalBrush);
    
            dc.DrawText(ssText, new System.Windows.Point(xValue, yValue - 16));
        }
        /// <summary>
        /// Maps the holding price to a y coordinate on the price area, then draws a line and label
        /// when the price is inside the visible range, or only a label pinned to the top or bottom
        /// edge when it is outside.
        /// </summary>
        void DrawHoldData(DrawingContext dc,HoldData holdData)
        {
            // A zero quantity means there is no holding, so nothing is drawn.
            if (holdData.holdNum == 0)
            {
                return;
            }

            
            double holdPrice = holdData.holdPrice;
            
            //价格区域范围
            double yPrice = self_Value.picTopHeight + self_Value.perPicHeight;
            // Pixels per price unit. Example: minuteHeight 200, max 110, min 90 gives 10 px per
            // unit. With picTopHeight 20 and perPicHeight 10 (yPrice 30), price 105 maps to
            // (110-105)*10+30 = 80.
            double yPerPrice = self_Value.minuteHeight / (self_Value.maxMinutePrice - self_Value.minMinutePrice);
            double yValue = (self_Value.maxMinutePrice - holdPrice) * yPerPrice + yPrice;

            // When max equals min, the scale is infinite, and a price equal to max gives
            // 0*Infinity = NaN. That case is skipped. Other prices give ±Infinity and fall into
            // the clamp branches below.
            if (double.IsNaN(yValue))
            {
                return;
            }
            // A price at or above the top of the range gets only a label, pinned to the top edge
            // of the price area.
            if (self_Value.maxMinutePrice <= holdPrice)
            {
                yValue = yPrice;

                double xValuenew = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;
                // If the second holding is also above the range and the first is too, its label
                // moves 250 px further left so the two top-edge labels don't overlap.
                if (holdData == self_Value.holdDraw2 && self_Value.holdDraw.holdPrice>=self_Value.maxMinutePrice)
                {
                    xValuenew = xValuenew - 250;
                }

                DrawHoldText2(dc, holdData, yValue, xValuenew);             
            }
            else if (holdPrice <= self_Value.minMinutePrice)
            {

                // Bottom edge of the price area, where a price at or below the minimum is pinned.
                yValue = yPrice + self_Value.minuteHeight;

                double xValuenew = self_Value.picLeftWidth + self_Value.minutePicWidth - 350;
                // Same 250 px shift as at the top edge, for when both holdings are below the
                // range.
                if (holdData == self_Value.holdDraw2 && self_Value.holdDraw.holdPrice <= self_Value.minMinutePrice)
                {
                    xValuenew =  xValuenew - 250;
                }
                DrawHoldText2(dc, holdData, yValue, xValuenew);
            }
            else
            {
                DrawHoldLine(dc, holdData, yValue);
                DrawHoldText(dc, holdData, yValue);
            }
           
        }
        /// <summary>
        /// Holdings are overlaid only when drawDataDay is 1. The first holding is drawn before the
        /// second, which the left shift for overlapping edge labels depends on.
        /// </summary>
        void DrawHoldData(DrawingContext dc)
        {
            if (self_Value.drawDataDay == 1)
            {
                DrawHoldData(dc, self_Value.holdDraw);
                DrawHoldData(dc, self_Value.holdDraw2);
            }            
        }
        

        /*******************
        * 功能：判断时间是否为跌停板时间
        * 
        * 输入：需要判断的时间
        * 
        * 输出：不需要绘图返回false，需要绘图返回true
        * *******************/
        public Boolean TimeIsStop(DateTime drawTime,out int drawCount)
        {
            // Default number of points to draw. The pair checks below may lower it to the minutes
            // counted from a break edge.
            drawCount = 30;//countSub不大于30，否则和前一块图重叠
            Boolean isdraw = true;
            // stopEndList is indexed with the same i, so it must have at least as many entries as
            // stopBeginList. Each pair can overwrite isdraw and drawCount, so a later pair's
            // result replaces an earlier one, except for the holiday case, which breaks out.
            for (int i = 0; i < self_Value.stopBeginList.Count(); i++)
            {

                //如：2012-04-10 10:15:00,2012-04-10 11:30:00
                //注意：begin和end成对出现，否则会数组越界，若没有stop，记得写空字符串
                string stopEndStr = self_Value.stopEndList[i].DateValue;
                string stopBeginStr = self_Value.stopBeginList[i].DateValue;

                // DateTime.Parse throws on a string it can't read, and nothing here catches that,
                // so the exception reaches the caller.
                DateTime stopEnd = DateTime.Parse(MinuteLineValue.NormalizeDate(stopEndStr));
                DateTime stopBegin = DateTime.Parse(MinuteLineValue.NormalizeDate(stopBeginStr));

                // Negative when drawTime is after stopBegin. TimeSpan.Hours and Minutes are
                // components with the same sign as the whole span, so 90 minutes before gives
                // Hours -1 and Minutes -30, and seconds are ignored by every test below.
                TimeSpan countBeginSub = stopBegin.Subtract(drawTime);//开始时间距离stop的时间
                TimeSpan countEndSub = stopEnd.Subtract(drawTime);//结束时间距离stop的时间
                TimeSpan stopEndBegin = stopEnd.Subtract(stopBegin);//stopend距离stopbegin的时间

                // Compares calendar dates only. A session whose end day is more than one day after
                // its start day is treated as spanning a holiday. Then any time strictly inside a
                // break is not drawn.
                if ((self_Value.marketEndTime.Date - self_Value.marketBeginTime.Date).TotalDays > 1)
                {
                    //中长假期非交易日 
                        if (DateTime.Compare(stopBegin, drawTime) < 0 && DateTime.Compare(drawTime, stopEnd) < 0)
                        {
                            // The break ends the loop, so a time inside a holiday break stays
                            // hidden whatever the remaining pairs say.
                            isdraw = false;
                            break;
                        }
                }           

                // Breaks shorter than 30 minutes, for example 10:15 to 10:30. At the end minute,
                // where countEndSub is 0 h 0 min, drawCount becomes stopBegin.Minute, which is 15
                // here.
                if (stopEndBegin.Hours == 0 && stopEndBegin.Minutes > 0 && stopEndBegin.Minutes<30)
                {                    
                    if (countEndSub.Hours == 0 && countEndSub.Minutes == 0)
                    {
                        drawCount = stopBegin.Minute;//向后出图是图不连接延续到此图
                    }
                }
                else if (stopEndBegin.Hours > 0 && stopEndBegin.Minutes > 0 && stopEndBegin.Minutes<30)
                {
                    // drawTime is after stopBegin but less than an hour after it.
                    if (countBeginSub.Hours == 0 && countBeginSub.Minutes < 0)
                    {
                        // Example with stopBegin 10:15: drawTime 10:30 gives -15 min, and 30-15 =
                        // 15 matches the begin minute, so drawCount is 15. drawTime 10:20 gives
                        // -5, and 25 ≠ 15, so the next branch sets drawCount to 5.
                        if (stopBegin.Minute == (30 + countBeginSub.Minutes))
                        {
                            drawCount = stopBegin.Minute;//向后出图是图不连接延续到此图
                        }
                        else if (countBeginSub.Hours == 0 && Math.Abs(countBeginSub.Minutes) < 30)
                        {
                            drawCount = Math.Abs(countBeginSub.Minutes);//向前出图
                            isdraw = true;
                        }
                        else
                        {
                            isdraw = false;
                        }
                    }
                    else if (countEndSub.Hours >= 0 && countEndSub.Minutes >= 0)
                    {
                        // At least an hour past the break start and at least an hour before its
                        // end, so the time is hidden.
                        if (countBeginSub.Hours <= -1 && countEndSub.Hours >= 1)
                        {
                            isdraw = false;
                        }
                        else if (countEndSub.Hours > 0 && countEndSub.Minutes >= 0)
                        {
                            isdraw = true;//向后出图
                        }
                        else
                        {
                            isdraw = false;
                        }                        
                    }
                    
                }
                else
                {
                    // All other break lengths, for example 11:30 to 13:00 (1 h 30 min). This case
                    // applies when drawTime lies between begin and end.
                    if (countBeginSub.Hours <= 0 && countBeginSub.Minutes <= 0 && countEndSub.Hours >= 0 && countEndSub.Minutes >= 0)
                    {
                        isdraw = false;
                        // Exactly at the break start, the time is still drawn.
                        if (countBeginSub.Hours == 0 && countBeginSub.Minutes == 0)
                        {
                            isdraw = true;
                        }
                        else if (countBeginSub.Hours > 0 && countBeginSub.Minutes < 0)
                        {
                            if (Math.Abs(countBeginSub.Minutes) > 30)
                            {
                                isdraw = false;
                            }
                            else
                            {
                                drawCount = Math.Abs(countBeginSub.Minutes);//相对于左边图只需要绘制的个数，不减去前面的60个重叠
                                isdraw = true;
                            }
                        }
                        else if (countBeginSub.Hours == 0 && Math.Abs(countBeginSub.Minutes) < 30)
                        {
                            drawCount = Math.Abs(countBeginSub.Minutes);//相对于左边图只需要绘制的个数，不减去前面的60个重叠
                            isdraw = true;
                        }
                        else if (countBeginSub.Hours == 0 && Math.Abs(countBeginSub.Minutes) == 30)
                        {
                            // Exactly 30 minutes in, and any later point in the break that matches
                            // no branch here, leave isdraw false.
                            isdraw = false;
                        }
                    }
                    else if (countBeginSub.Hours <= 0 && countBeginSub.Minutes <= 0 && countEndSub.Hours >= 0 && countEndSub.Minutes < 0)
                    {
                        isdraw = true;
                        // Example: stopEnd 13:00 and drawTime 13:10 give -10 min, so 10 points are
                        // drawn.
                        drawCount = Math.Abs(countEndSub.Minutes);//相对于左边图只需要绘制的个数，减去前面的60个重叠
                        if (drawCount > 30)
                        {
                            // Caps at the 30-point default so this block doesn't overlap the
                            // previous one.
                            drawCount = 30;
                        }
                        else if (countEndSub.Hours == 0 && countEndSub.Minutes < 0)//修改bug，12：30开始画图
                        {
                            // For 30 minutes or fewer past the end, the count stays the number of
                            // minutes since stopEnd.
                            drawCount = Math.Abs(countEndSub.Minutes);//相对于左边图只需要绘制的个数，不减去前面的60个重叠
                            isdraw = true;
                        }

                    }
                }
            }


            return isdraw;
        }
        /*******************
         * 功能：根据数据得到交易时间的表格
         * 
         * 输入：ObservableCollection<MinuteData> allDrawData,MinuteData类的List
         * 
         * 输出：用日期表示的List
         * *******************/
        private List<string> getAllDataTime()
        {
            try
            {
                // Builds the list of distinct trading days in data order, each with its first five
                // characters dropped.
                List<string> dataTimeList = new List<string>();
                String preTime = "";//上一个日期
                //得到日期列表
                foreach (MinuteData tmdataStr in self_Value.allDrawData)
                {
                    String time = tmdataStr.tradeDay.Substring(5);                    
                    if (preTime == "")
                    {
                        preTime = time;
                        dataTimeList.Add(preTime);
                    }
                    else if (!preTime.Equals(time))
                    {
                        preTime = time;
                        dataTimeList.Add(preTime);
                    }
                }
                return dataTimeList;
            }
            catch (Exception e)
            {
                PicErrLogFile.picMinuteErrorLog.log(5, "MinutePicBack|getAllDataTime|" + e.ToString());
                // A tradeDay shorter than five characters, or null, throws inside the loop, so
                // callers get null instead of a list.
                return null;
            }
        }

        /*******************
         * 功能：每一块图的绘制函数
         * 
         * 输入：DrawingContext dc,
         * *******************/

        private void drawAllPic(DrawingContext dc)
        {

            try
            {
                if (ondoing)
                    return;
                ondoing = true;
                //下面开始作图

                self_Value.drawDataIndex = 0;//真正绘制的个数，和preCountDraw的个数结合可以得到绕图的位置
                bool first = true;//是否第一个点
                double yPrice = self_Value.picTopHeight + self_Value.perPicHeight;
                // The volume area's top is taken from lineObject and shifted by the same
                // perPicHeight offset as the price area.
                double yVol = self_Value.lineObject.GetYValue() + self_Value.perPicHeight;
                Pen pen1 = new Pen();
                Brush drawBrush1 = new SolidColorBrush(self_Value.minuteLineColor);//分时线颜色；
                pen1.Thickness = 1;
                pen1.Brush = drawBrush1;
                Pen pen2 = new Pen();
                Brush drawBrush2 = new SolidColorBrush(self_Value.perLineColor);//分时线颜色；
                pen2.Thickness = 1; 
                pen2.Brush = drawBrush2;
                Pen pen3 = new Pen();
                Brush drawBrush3 = new SolidColorBrush(self_Value.volLineColor);//分时线颜色；
                pen3.Thickness = 1;
                pen3.Brush = drawBrush3;
                // Bottom baseline of the volume bars: the control height minus the time-axis
                // strip.
                double tradeVolBase = ActualHeight - self_Value.timeHeight;
                bool drawEx = false;

                _cueGeometry.Clear();
                _perGeometry.Clear();
                _volGeometry.Clear();
                // Advances for every point, drawn or not, so each x stays tied to its minute slot
                // and gaps appear where points are skipped.
                int drawCountDrawX = 0;
                using (StreamGeometryContext ctxCue = _cueGeometry.Open())
                using (StreamGeometryContext ctxPer = _perGeometry.Open())
                using (StreamGeometryContext ctxVol = _volGeometry.Open())
                {
                    for (int i = 0; i <= self_Value.allDrawData.Count() - 1; i++)
                    {

                        self_Value.drawDataIndex++;
                        // Example: picLeftWidth 50, picWidth 2, eleventh point (index 10) gives x
                        // = 70.
                        double xd = self_Value.picLeftWidth + (drawCountDrawX * self_Value.picWidth);
                        drawCountDrawX++;

                        // The scale is stored on every point before any skip, so each point
                        // carries the layout of the current render.
                        self_Value.allDrawData[i].priceTop = yPrice;
                        self_Value.allDrawData[i].PriceMinValue = self_Value.minMinutePrice;
                        self_Value.allDrawData[i].PriceMaxValue = self_Value.maxMinutePrice;
                        self_Value.allDrawData[i].PriceScreenHeight = self_Value.minuteHeight;
                        self_Value.allDrawData[i].tradeVolTop = yVol;
                        self_Value.allDrawData[i].TradeVolMax = self_Value.maxTradeVol;
                        self_Value.allDrawData[i].TradeVolScreenHeight = self_Value.tradeVolHeight;

                        // A volume of -1 marks a minute with no match. The price figure keeps
                        // going, so the next drawn point is joined straight to the last one.
                        if (self_Value.allDrawData[i].tradeVol == -1)
                        {
                            //无撮合的点位出不来
                            continue;
                        }

                        System.Windows.Point startPoint = new System.Windows.Point();
                        startPoint.X = xd;
                        startPoint.Y = self_Value.allDrawData[i].newPriceY;
                        System.Windows.Point volStartPoint = new System.Windows.Point();
                        volStartPoint.X = xd + self_Value.picWidth;
                        volStartPoint.Y = 0;
                        // The price figure starts at the previous day's close at the first point's
                        // x, so the line opens with a vertical step from that close to the first
                        // price.
                        if (first)
                        {
                            System.Windows.Point startPointFirst = new System.Windows.Point();//上一天收盘价
                            startPointFirst.X = xd;
                            startPointFirst.Y = self_Value.allDrawData[i].CalPriceY(self_Value.allDrawData[i].yesDayPrice);
                            ctxCue.BeginFigure(startPointFirst, true, false);//新的意思                                                        
                        }
                        ctxCue.LineTo(startPoint, true, true);//画线

                        ///绘制均价线
                        startPoint.Y = self_Value.allDrawData[i].perPriceY;
                        if (first)
                        {                            
                            // Starting the average figure at the point and then drawing LineTo to
                            // the same point adds a zero-length first segment.
                            ctxPer.BeginFigure(startPoint, true, false);
                        }
                        ctxPer.LineTo(startPoint, true, true);//画线

                        /////////////////////////////////////////
                        ///绘制成交量线
                        startPoint.Y = self_Value.allDrawData[i].tradeVolY;
                        volStartPoint.Y = tradeVolBase;
                        
                        // Replaces the earlier xd + picWidth, so each bar is vertical at the
                        // point's own x.
                        volStartPoint.X = xd;
                        //微调
                        if (startPoint.Y > volStartPoint.Y)
                        {
                            // A volume top below the baseline is not drawn. This continue also
                            // skips clearing first, so if it happens on the first drawn point, the
                            // next point starts new price and average figures.
                            continue;//插值不超过矩形框
                        }
                        //微调2：丢数据时非可视区域会出现错乱，需要判断成交量是否在正常范围，事实上应该在业务逻辑层修正
                        if (startPoint.Y < (volStartPoint.Y - self_Value.tradeVolHeight) || startPoint.Y < self_Value.allDrawData[i].tradeVolTop )
                        {
                            Console.WriteLine("成交量="+self_Value.allDrawData[i].tradeVol + ";Y坐标="+startPoint.Y + ";底部="+ volStartPoint.Y + ";高度="+ self_Value.tradeVolHeight+";最大成交量=" + self_Value.maxTradeVol + ";成交量顶部坐标=" + self_Value.allDrawData[i].tradeVolTop+";成交量屏幕高度="+self_Value.allDrawData[i].TradeVolScreenHeight);
                            self_Value.allDrawData[i].tradeVolY = self_Value.allDrawData[i].CalVolY(self_Value.allDrawData[i].tradeVol);
                            startPoint.Y = self_Value.allDrawData[i].tradeVolY;
                            self_Value.allDrawData[i].tradeVolTop = volStartPoint.Y - self_Value.tradeVolHeight;
                            self_Value.allDrawData[i].TradeVolScreenHeight = self_Value.tradeVolHeight;
                            Console.WriteLine("修正后的Y坐标=" + startPoint.Y  + ";修正后的成交量顶部坐标=" + self_Value.allDrawData[i].tradeVolTop + ";修正后的成交量屏幕高度=" + self_Value.allDrawData[i].TradeVolScreenHeight);
                        }
                        // Each volume bar is its own open figure, from the volume top down to the
                        // baseline.
                        ctxVol.BeginFigure(startPoint, true, false);
                        ctxVol.LineTo(volStartPoint, true, true);//画线
                        /////////////////////////////////////////

                        if (first)
                        {                            
                            first = false;
                        }
                    }

                }
                // A null brush means only the pens stroke the geometries. The figures are never
                // filled.
                dc.DrawGeometry(null, pen1, _cueGeometry);//画线
                dc.DrawGeometry(null, pen2, _perGeometry);//画线
                dc.DrawGeometry(null, pen3, _volGeometry);//画线
               

                ondoing = false;
            }
            catch (Exception e)
            {
                // Cleared on failure too, so one exception doesn't block every later render.
                ondoing = false;
                PicErrLogFile.picMinuteErrorLog.log(5, "MinutePic|drawAllPic|" + e.ToString());
            }
        }
    }
}
