/*
 * Draws the fixed background of a tick chart panel and handles clicks and drags on it. The
 * background is the title bar with its window buttons, the outer frame, a price grid above a
 * draggable horizontal divider and a volume grid below that divider. OnRender draws only when
 * beginDraw is set, and in this order: the frame (which places the divider at two thirds of the
 * height if it has not been placed), then the price grid, then the volume grid. The price range,
 * price area height, volume maximum and volume area height worked out here are written back into
 * the shared TickLineValue, where the chart drawing reads them. Divider handling takes two steps:
 * SelectPicGapLine on mouse moves grabs and drags the divider, and SetPicGapLine ends the drag at
 * its final Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using WpfPicture.CommonFunction;
using System.Windows.Input;

namespace WpfPicture.Tick
{
    /// <summary>
    /// 背景面板   界面模块化 2013年8月22日 添加
    /// </summary>
    public class TickPicBack : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shared settings and layout state, set only by the one-argument constructor; the drawing
        /// and mouse methods all read it.
        /// </summary>
        private TickLineValue self_Value;

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public TickPicBack()
        {
            // A nearly transparent but non-null background lets the whole panel take mouse hits,
            // not just the drawn lines.
            this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            // self_Value is still null here, so the line object is only set when a value exists;
            // the one-argument constructor is the one that leaves the panel usable.
            if (self_Value != null)
                self_Value.lineObject = new LineObject();
        }

        /// <summary>
        /// 一参构造函数
        /// </summary>
        /// <param name="in_Value"></param>
        public TickPicBack(TickLineValue in_Value)
        {
            this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            self_Value = in_Value;
            // Each panel gets its own divider line; DrawTickBackGrid places it the first time it
            // sees its b_draw flag unset.
            self_Value.lineObject = new LineObject();
            // Snaps rendered lines to device pixels so the 1-pixel grid stays sharp.
            this.SnapsToDevicePixels = true;
        }

        /// <summary>
        /// 渲染
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);

                //绘制右上角关闭按钮
                ZdFunction.DrawWindowsColseItem(this, dc, self_Value.formButton, self_Value.picTopTxtColor, self_Value.tickPicWidth, 14);

                // The window buttons are drawn even before data is ready; everything else waits
                // for beginDraw. The order below matters: the frame draw places the divider, the
                // price grid then measures from it, and the volume grid fills what is left below
                // it.
                if (self_Value.beginDraw)
                {
                    //画笔
                    Pen linePen1 = new Pen(Brushes.Black, 1);
                    double halfPenWidth1 = linePen1.Thickness / 2;
                    //创建引导装置组
                    GuidelineSet guidelines1 = new GuidelineSet(
                        new double[] { halfPenWidth1, },
                        new double[] { halfPenWidth1 });
                    //设置引导线组
                    dc.PushGuidelineSet(guidelines1);
                    //画背景图
                    DrawTickBackGrid(dc);
                    //画分时图外框图
                    DrawTickGrid(dc);
                    //画交易量
                    DrawVolGrid(dc);
                }
             }
            catch(Exception ex)
            {
                // A failure anywhere in the drawing is logged and leaves the frame partly drawn
                // instead of throwing out of the render pass.
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|OnRender|" +ex.ToString());
            }
         }

        /// <summary>
        /// 画出背景图
        /// </summary>
        /// <param name="dc"></param>
        void DrawTickBackGrid(DrawingContext dc)
        {
            try
            {
                // Nothing is drawn without settings or with an infinite height, since every line
                // below is placed from ActualHeight.
                if (self_Value == null)
                    return;
                if (double.IsInfinity(this.ActualHeight))
                    return;
                Pen p = new Pen();
                //SolidColorBrush 为单色画笔
                Brush bs =  new SolidColorBrush(self_Value.gridColor);// 
                p.Brush = bs;
                p.Thickness = 1;
                dc.DrawLine(p, new Point(0, 0), new Point(0, self_Value.tickPicWidth));
                // A null contract name is turned into an empty string so the next check only has
                // to test for empty; an empty name draws no title.
                if (self_Value.heYueName == null || self_Value.heYueName == "")
                    self_Value.heYueName = "";
                if (self_Value.heYueName != "")
                {
                    FontFamily fontFamily = new FontFamily(self_Value.picTopTxtFontName);
                    Pen redp = new Pen();
                    redp.Thickness = 1; //画笔选择
                    SolidColorBrush fontBrush = new SolidColorBrush(self_Value.picTopTxtColor);
                    redp.Brush = fontBrush;
                    // The title is drawn 2 px in from the left and 1 px down, in the top-text
                    // font, size and colour.
                    FormattedText showValue1 = new FormattedText(self_Value.heYueName, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picTopTxtSize, fontBrush);
                    Point p1 = new Point(2, 1);
                    dc.DrawText(showValue1, p1);
                }

                // Bottom edge of the title bar, which is picTopHeight tall.
                dc.DrawLine(p, new Point(0, self_Value.picTopHeight), new Point(self_Value.tickPicWidth, self_Value.picTopHeight));
                //坐标轴
                dc.DrawLine(p, new Point(0, 0), new Point(0, this.ActualHeight));
                dc.DrawLine(p, new Point(0, this.ActualHeight), new Point(self_Value.tickPicWidth, this.ActualHeight));
                dc.DrawLine(p, new Point(self_Value.tickPicWidth, this.ActualHeight), new Point(self_Value.tickPicWidth, 0));
                // Top edge of the time strip, timeHeight above the bottom; with a height of 300
                // and timeHeight 20 it sits at y 280.
                dc.DrawLine(p, new Point(0, this.ActualHeight - self_Value.timeHeight), new Point(self_Value.tickPicWidth, this.ActualHeight - self_Value.timeHeight));

                // Left and right borders of the plot area, picLeftWidth in from the left and
                // picRightWidth in from the right, running between the title bar and the time
                // strip; price and percent labels go outside them.
                dc.DrawLine(p, new Point(self_Value.picLeftWidth, self_Value.picTopHeight), new Point(self_Value.picLeftWidth, this.ActualHeight - self_Value.timeHeight));
                dc.DrawLine(p, new Point(self_Value.tickPicWidth - self_Value.picRightWidth, self_Value.picTopHeight), new Point(self_Value.tickPicWidth - self_Value.picRightWidth, this.ActualHeight - self_Value.timeHeight));

                //画水平线
                if (!self_Value.lineObject.b_draw)
                {
                    // The divider is placed once, at two thirds of the height (y 200 for a
                    // 300-pixel panel); later renders keep any position the user dragged it to.
                    self_Value.lineObject.First = new Point(0, (this.ActualHeight * 2) / 3);
                    self_Value.lineObject.Second = new Point(self_Value.tickPicWidth, (this.ActualHeight * 2) / 3);
                    self_Value.lineObject.b_draw = true;
                }

                Pen linep = new Pen();

                Brush gapbs =  new SolidColorBrush(self_Value.gapLineColor);// 
                linep.Brush = gapbs;
                // The divider is drawn in the gap-line colour at whatever position it holds now.
                self_Value.lineObject.DrawPaint(dc, linep);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|DrawTickBackGrid|" + ex.ToString());
            }

        }

       //画分时图
        void DrawTickGrid(DrawingContext dc)
        {
            try
            {
                if (self_Value == null)
                    return;
                // A zero height would give no price area, so nothing is laid out.
                if (this.ActualHeight == 0)
                    return;
                //初始化画水平分隔线
                if (double.IsInfinity(self_Value.lineObject.GetYValue()))
                {
                    // An infinite divider Y is replaced by two thirds of the height before the
                    // price area is measured from it. The price area runs from below the title and
                    // legend row down to the divider, so picTopHeight 20, perPicTxtHeight 15 and a
                    // divider at 200 give a tickHeight of 165.
                    self_Value.lineObject.SetYValue((this.ActualHeight * 2) / 3);
                }
                //均线文字高度
                double topTxtHitecht = self_Value.picTopHeight + self_Value.perPicTxtHeight;

                //计算可显示的高度，文字加线段所占的高度
                self_Value.tickHeight = self_Value.lineObject.GetYValue()- topTxtHitecht;

                //计算价格区间的最大值与最小值
                CalPriceMaxMinValue(self_Value.drawTickData, out self_Value.tickMaxValue, out self_Value.tickMinValue);
                // The range is widened to include the previous close yPrice so its level is always
                // on the scale: prices 101 to 105 with yPrice 100 give 100 to 105, and an empty
                // list (0 and 0) with yPrice 100 gives 0 to 100.
                if (self_Value.tickMaxValue < self_Value.yPrice)
                    self_Value.tickMaxValue = self_Value.yPrice;
                if (self_Value.tickMinValue > self_Value.yPrice)
                    self_Value.tickMinValue = self_Value.yPrice;
                //画价格背景
                DrawTickBackGrid(dc, self_Value.tickMaxValue, self_Value.tickMinValue, self_Value.tickHeight, topTxtHitecht);
                //价格区间差除以可显示的画布高度为价格Y轴所显示的像素
                double tickHeightY = self_Value.tickHeight / (self_Value.tickMaxValue - self_Value.tickMinValue);
                //计算昨收价的Y轴位置
                tickHeightY = (self_Value.tickMaxValue - self_Value.yPrice) * tickHeightY + self_Value.picTopHeight + self_Value.perPicTxtHeight;

                //昨收线画笔
                SolidColorBrush penColor = new SolidColorBrush(self_Value.pYesterdayColor);
                Pen p = new Pen();
                p.Thickness = 2;
                p.Brush = penColor;

                //绘制分时名称
                double txtWidth = 0;
                FontFamily fontFamily;
                Brush fontBrush;
                String Value;
                FormattedText showValue;
                fontFamily = new FontFamily(self_Value.perPicTxtFontName);
                fontBrush = new SolidColorBrush(self_Value.tickLineColor);
                // Falls back to built-in Chinese legend text when no tickText is set; otherwise
                // its titles are used.
                string iName = "闪电图";
                if (self_Value.tickText != null)
                    iName = self_Value.tickText.Title_Main;
                Value = iName;
                showValue = new FormattedText(Value, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.perPicTxtSize, fontBrush);
                // Legend items run left to right on the row under the title bar, starting 2 px
                // right of the left border, with 8 px between the chart name and the average line
                // name.
                txtWidth += self_Value.picLeftWidth + 2;
                dc.DrawText(showValue, new Point(txtWidth, self_Value.picTopHeight+1));
                txtWidth = txtWidth + showValue.Width + 8;

                //绘制均线名称
                Brush perLineBrush = new SolidColorBrush(self_Value.perLineColor);
                String Valuean;
                Valuean = "均线";
                if(self_Value.tickText!=null)
                    Valuean = self_Value.tickText.Title_AgvLine;
                FormattedText showValuean = new FormattedText(Valuean, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.perPicTxtSize, perLineBrush);
                dc.DrawText(showValuean, new Point(txtWidth, self_Value.picTopHeight + 1));
                //绘制交易量名称
                Brush tickVol = new SolidColorBrush(self_Value.tickVolColor);
                String Vol;
                Vol = "交易量";
                if (self_Value.tickText != null)
                    Vol = self_Value.tickText.Title_TradedVol;
                FormattedText showValueVol = new FormattedText(Vol, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.perPicTxtSize, tickVol);
                // The volume legend sits just below the divider, so it moves when the divider is
                // dragged.
                dc.DrawText(showValueVol, new Point(self_Value.picLeftWidth + 2, self_Value.lineObject.GetYValue() + 1));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|DrawTickGrid|" + ex.ToString());
            }
        }

        //画交易量
        void DrawVolGrid(DrawingContext dc)
        {
            // The volume area starts one legend row below the divider and ends at the time strip:
            // a divider at 200, perPicTxtHeight 15, height 300 and timeHeight 20 leave 65 pixels.
            try
            {
                //交易文字高度
                double volTopY = self_Value.lineObject.GetYValue() + self_Value.perPicTxtHeight;
                //计算最大期量
                CalVolMaxMinValue(self_Value.drawTickData, out self_Value.volMaxValue);
                //计算可显示的高度，文字加线段所占的高度
                double volHeightY = this.ActualHeight - volTopY - self_Value.timeHeight;
                // When the divider has been dragged so low that no volume area is left, it is put
                // back at two thirds of the height and the area is measured again.
                if (volHeightY <= 0)
                {
                    self_Value.lineObject.First = new Point(0, (this.ActualHeight * 2) / 3);
                    self_Value.lineObject.Second = new Point(self_Value.tickPicWidth, (this.ActualHeight * 2) / 3);
                    self_Value.lineObject.b_draw = true;
                    volTopY = self_Value.lineObject.GetYValue() + self_Value.perPicTxtHeight;
                    volHeightY = this.ActualHeight - volTopY - self_Value.timeHeight;
                }
                // volHeight is kept for the volume bars. The returned maximum replaces volMaxValue
                // because with valueType 1 the grid rounds it up to whole steps, and the bars must
                // use the same top value as the labels.
                self_Value.volHeight = volHeightY;
                //画成交量
                self_Value.volMaxValue = DrawVolBackGrid(dc, self_Value.volMaxValue, 0, self_Value.volHeight, volTopY,1);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|DrawVolGrid|" + ex.ToString());
            }
        }

        //计算价格的最大值与最小值
        void CalPriceMaxMinValue(List<TickData> l, out double max, out double min)
        {
            // Both newPrice and perPrice of each tick count toward the range; an empty list leaves
            // max and min at 0, and a null list is caught and logged with the same result.
            max = 0;
            min = 0;
            try
            {
                for (int i = 0; i < l.Count(); i++)
                {
                    // The first tick seeds both bounds, so prices are never compared against the
                    // starting 0.
                    if (i == 0)
                    {
                        max = l[i].newPrice;
                        min = l[i].newPrice;
                    }
                    if (max < l[i].newPrice)
                        max = l[i].newPrice;
                    if (max < l[i].perPrice)
                        max = l[i].perPrice;
                    if (min > l[i].newPrice)
                        min = l[i].newPrice;
                    if (min > l[i].perPrice)
                        min = l[i].perPrice;

                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|CalPriceMaxMinValue|" + ex.ToString());
            }
        }

        //计算成交最大值
        void CalVolMaxMinValue(List<TickData> l, out double max)
        {
            // An empty list gives a maximum of 0, which makes every volume grid label 0.
            max = 0;
            try
            {
                for (int i = 0; i < l.Count(); i++)
                {
                    if(i==0)
                        max = l[i].tradeVol;
                    if (max < l[i].tradeVol )
                        max = l[i].tradeVol;
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|CalVolMaxMinValue|" + ex.ToString());
            }
        }

        //画分时背景图
        void DrawTickBackGrid(DrawingContext dc, double maxValue, double minValue, double picHeight, double picTop)
        {
            try
            {
                if (self_Value == null)
                    return;
                if (double.IsInfinity(picHeight))
                    return;
                // Starts with 4 bands and changes the count until each band is 40 to 80 pixels
                // tall: 400 px gives 5 bands of 80, while 100 px goes from 4 to 3 to 2 bands of
                // 50.
                int paintNum = 4;
                Double picY = picHeight / paintNum;
                if (picY <= 0)
                    return;
                if (picY > 80)
                {
                    while (true)
                    {
                        if (picY <= 80)
                            break;
                        paintNum++;
                        picY = picHeight / paintNum;
                    }
                }
                else if (picY < 40)
                {
                    while (true)
                    {
                        if (picY >= 40)
                            break;
                        paintNum--;
                        // Stops at 2 bands even if they are still under 40 pixels, so a small area
                        // still gets a top, middle and bottom line.
                        if (paintNum == 2)
                        {
                            picY = picHeight / paintNum;
                            break;
                        }
                        picY = picHeight / paintNum;
                    }
                }
                Pen p = new Pen(); //画笔
                p.Thickness = 1; //画笔选择

                SolidColorBrush gridBrush = new SolidColorBrush(self_Value.gridColor);//背景线色
                p.Brush = gridBrush;
                FontFamily fontFamily = new FontFamily(self_Value.gridTxtFontName);
                SolidColorBrush perBrush = new SolidColorBrush(self_Value.hYesterDayColor);
                SolidColorBrush subBrush = new SolidColorBrush(self_Value.lYesterDayColor);

                double plotValue = 0;
                // Prices step down evenly from the top line: max 110, min 90 and 4 bands give
                // lines at 110, 105, 100, 95 and 90.
                double plotSpace = (maxValue-minValue) / paintNum;

                // Using <= draws paintNum + 1 lines, so both the top and the bottom of the price
                // area get a line and labels.
                for (int i = 0; i <= paintNum; i++)
                {
                    dc.DrawLine(p, new Point(self_Value.picLeftWidth, picTop + picY * i), new Point(self_Value.tickPicWidth - self_Value.picRightWidth, picTop + picY * i));
                    plotValue = maxValue - i * plotSpace;
                    // The left label is the price passed through getPictureLineValue with comUnit
                    // and dotLen, then formatted with marketDotLen.
                    string iplot = ZdFunction.getPictureLineValue(self_Value.comUnit, plotValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    FormattedText showPlot;
                    FormattedText showPer;
                    // Lines at or above the previous close take the up colour and the rest the
                    // down colour. The right label is the change from yPrice in percent with four
                    // decimals, so 105 against 100 reads 5.0000%.
                    if (plotValue >= self_Value.yPrice)
                    {
                        showPlot = new FormattedText(iplot, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.leftRightFontSize, perBrush);
                        iplot = ((plotValue - self_Value.yPrice) * 100 / self_Value.yPrice).ToString("f4") + "%";
                        // When the formatted ratio comes out as this text, 0% is shown instead.
                        if (iplot == "非数字%")
                            iplot = "0%";
                        showPer = new FormattedText(iplot, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.leftRightFontSize, perBrush);
                    }
                    else
                    {
                        showPlot = new FormattedText(iplot, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.leftRightFontSize, subBrush);
                        iplot = ((plotValue - self_Value.yPrice) * 100 / self_Value.yPrice).ToString("f4") + "%";
                        showPer = new FormattedText(iplot, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.leftRightFontSize, subBrush);
                    }
                    // The bottom label is raised 15 px instead of 8, so it sits above the bottom
                    // line rather than straddling it.
                    if (i == paintNum)
                    {
                        dc.DrawText(showPlot, new Point(self_Value.picLeftWidth - showPlot.Width - 2, picTop + picY * i -15));
                        dc.DrawText(showPer, new Point(self_Value.tickPicWidth - self_Value.picRightWidth + 2, picTop + picY * i -15));
                    }
                    else
                    {
                        dc.DrawText(showPlot, new Point(self_Value.picLeftWidth - showPlot.Width - 2, picTop + picY * i - 8));
                        dc.DrawText(showPer, new Point(self_Value.tickPicWidth - self_Value.picRightWidth+2 , picTop + picY * i -8));
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|DrawTickBackGrid|" + ex.ToString());
            }
        }
        //画背景图交易量
        double DrawVolBackGrid(DrawingContext dc, double maxValue, double minValue, double picHeight, double picTop,int valueType = 0)
        {
            try
            {
                // Early exits return the maximum unchanged, so the caller keeps the value it
                // passed in.
                if (self_Value == null)
                    return maxValue;
                if (double.IsInfinity(picHeight))
                    return maxValue;
                // Same band count rule as the price grid: bands of 40 to 80 pixels, with at least
                // 2 bands.
                int paintNum = 4;
                Double picY = picHeight / paintNum;
                if (picY <= 0)
                    return maxValue;
                if (picY > 80)
                {
                    while (true)
                    {
                        if (picY <= 80)
                            break;
                        paintNum++;
                        picY = picHeight / paintNum;
                    }
                }
                else if (picY < 40)
                {
                    while (true)
                    {
                        if (picY >= 40)
                            break;
                        paintNum--;
                        if (paintNum == 2)
                        {
                            picY = picHeight / paintNum;
                            break;
                        }
                        picY = picHeight / paintNum;
                    }
                }
                Pen p = new Pen(); //画笔
                p.Thickness = 1; //画笔选择

                SolidColorBrush gridBrush = new SolidColorBrush(self_Value.gridColor);//背景线色
                p.Brush = gridBrush;
                FontFamily fontFamily = new FontFamily(self_Value.gridTxtFontName);
                SolidColorBrush perBrush = new SolidColorBrush(self_Value.tickVolColor);

                double plotSpace = (maxValue - minValue) / paintNum;
                // With a non-zero valueType the step is rounded up to a whole number and the top
                // value is rebuilt from it, so every label is an integer: a maximum of 1003 in 4
                // bands gives a step of 251 and a top of 1004.
                if (valueType != 0)
                {
                    plotSpace = Math.Ceiling(plotSpace);
                    maxValue = plotSpace * paintNum;
                }
                // Only paintNum lines are drawn, from the top value down; the bottom edge, where
                // volume is 0, gets no line or label here.
                for (int i = 0; i < paintNum; i++)
                {
                    dc.DrawLine(p, new Point(self_Value.picLeftWidth, picTop + picY * i), new Point(self_Value.tickPicWidth - self_Value.picRightWidth, picTop + picY * i));
                    string showInTxt = (maxValue - i * plotSpace).ToString("f0");
                    // Same fallback as the percent labels: this text shows as 0.
                    if (showInTxt == "非数字")
                        showInTxt = "0";
                    FormattedText showPlot = new FormattedText(showInTxt, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.leftRightFontSize, perBrush);
                    dc.DrawText(showPlot, new Point(self_Value.picLeftWidth - showPlot.Width - 2, picTop + picY * i - 5));
                }
                // Returns the possibly rounded-up top value, which DrawVolGrid stores as
                // volMaxValue.
                return maxValue;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|DrawVolBackGrid|" + ex.ToString());
                return maxValue;
            }
        }

        /// <summary>
        /// 计算关闭按钮的位置
        /// </summary>
        /// <param name="buttonNum"></param>
        /// <returns></returns>
        public int getFormButtonIndex(int buttonNum)
        {
            // formButton holds one character per button slot, and the slots holding "1" are the
            // ones shown. This returns the position of the buttonNum-th shown slot, counting from
            // 1: with "10110", buttonNum 2 gives 2 and buttonNum 4 gives -1.
            int trueNum = 0;
            for (int i = 0; i < self_Value.formButton.Length; i++)
            {
                string value = self_Value.formButton.Substring(i, 1);
                if (value == "1")
                {
                    trueNum++;
                    if (trueNum == buttonNum)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 返回关闭标记
        /// </summary>
        /// <param name="formButtonIndex"></param>
        /// <returns></returns>
        public int getFormButtonReturn(int formButtonIndex)
        {
            // Turns a slot position into the code the caller acts on: positions 0 to 4 give 1, 2,
            // 7, 3 and 4, and anything else gives -1, including the -1 for a missing button.
            if (formButtonIndex == 0)
                return 1;
            else if (formButtonIndex == 1)
                return 2;
            else if (formButtonIndex == 2)
                return 7;
            else if (formButtonIndex == 3)
                return 3;
            else if (formButtonIndex == 4)
                return 4;
            else
                return -1;

        }

        /// <summary>
        /// 关闭按钮选择
        /// </summary>
        /// <param name="e"></param>
        /// <param name="CloseSize"></param>
        /// <returns></returns>
        public int CloseWindows(System.Windows.Point e, int CloseSize = 10)
        {
            try
            {
                // Boxes are tested from the right edge leftwards, each CloseSize square with a 2
                // px gap and starting at y 1: with tickPicWidth 300 and size 10 the first box
                // spans x 288 to 298 and the second 276 to 286. The bounds are strict, so a click
                // exactly on an edge misses.
                double X = self_Value.tickPicWidth -CloseSize - 2;
                double Y = 1;
                for (int i = 1; i <= self_Value.formButton.Length; i++, X = X - CloseSize - 2)
                {
                    // 是否选择到关闭按钮
                    if (e.X > X && e.X < X + CloseSize && e.Y > Y && e.Y < Y + CloseSize)
                    {
                        // The i-th box from the right belongs to the i-th shown slot, so a box
                        // past the last shown button yields -1.
                        int tIn = getFormButtonIndex(i);
                        return getFormButtonReturn(tIn);
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|CloseWindows|" + ex.ToString());
                return -1;
            }
        }


        /// <summary>
        /// 是否选择水平线，页面鼠标移动绘制用
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool SelectPicGapLine( MouseEventArgs e)
        {
            try
            {
                // The position is taken relative to this panel, the same coordinates the divider
                // is placed in.
                Point p = e.GetPosition(this);
                // Over the divider with the left button down, a drag starts or continues and the
                // divider follows the pointer. Over it with the button up, true only reports a
                // hover.
                if (self_Value.lineObject.SelectPoint(p))
                {
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        self_Value.lineObject.Selected = true;
                        self_Value.lineObject.SetYValue(p.Y);
                    }
                    else
                    {
                        return true;
                    }
                }
                // Once a drag has started, true keeps coming back even when the pointer slides off
                // the line, until SetPicGapLine clears Selected.
                if (self_Value.lineObject.Selected)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|SelectPicGapLine|" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 结束选择水平线，页面确定
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool SetPicGapLine(Point p)
        {
            try
            {
                // Only ends a drag that SelectPicGapLine started; otherwise the divider stays put
                // and false is returned. The new Y takes effect on the next render, when the price
                // and volume areas are measured from it.
                if (self_Value.lineObject.Selected)
                {
                    //设置水平线新位置
                    self_Value.lineObject.SetYValue(p.Y);
                    self_Value.lineObject.Selected = false;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPicBack|SetPicGapLine|" + ex.ToString());
                return false;
            }
        }
    }
}
