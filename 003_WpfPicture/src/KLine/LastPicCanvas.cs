/*
 * Draws the live layer of a K-line chart: the newest bar and the newest segment of each indicator
 * in every pane, the header text above each pane, and horizontal lines for holdings, profit and
 * stop targets, orders and the current price. All data, scales and layout sizes come from the
 * shared kLineValue in self_Value. The KLineCanvas in cas supplies the line colour, the instrument
 * code used for price conversion and the switches for the optional line layers. WPF runs OnRender
 * after InvalidateVisual, which MouseMoveOut and calLastDrawData request. OnRender fills the main
 * pane, then sub-panes 2 to 6 as far as drawPicPart allows, and then the line layers. A volume
 * pane whose newest volume is above its scale raises uInfoEvent with "reDraw" and ends that pass
 * early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Globalization;
using System.Windows.Media;
using CommonFunction;
using WpfPicture;
using WpfPicture.CommonFunction;
using WpfPicture.KLine;
using Chart;
using BaseLib;

namespace WpfPicture.KLine
{
    /// <summary>
    /// Both constructors set a transparent background, so anything beneath this control in the
    /// layout stays visible wherever it draws nothing.
    /// </summary>
    public class LastPicCanvas : UserControl
    {
        /// <summary>
        /// Shared chart state that this control reads on every pass: data lists, part lists, the
        /// per-pane scales named one to six with Max, Min and Height, layout sizes and flags. Only
        /// the three-argument constructor assigns it. OnRender also writes back into it, clearing
        /// the logo flags and appending to drawKRectPicList.
        /// </summary>
        kLineValue self_Value = null;

        /// <summary>
        /// Raised with the text "reDraw" when a volume pane's newest volume is above that pane's
        /// maximum. It is raised only when a handler is attached, and OnRender returns straight
        /// after raising it, so the rest of that frame is not drawn.
        /// </summary>
        public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent = null;

        /// <summary>
        /// Position of the newest main-pane point. drawOneScreenPicLast writes it on each pass that
        /// draws the KLine part with data; on other passes it keeps its last value.
        /// </summary>
        private double lastPicX = 0;
        private double lastPicY = 0;
        public double LastPicX
        {
            get { return lastPicX; }
        }
        public double LastPicY
        {
            get { return lastPicY; }
        }

        /// <summary>
        /// 语言
        /// </summary>
        private int m_language = int.MinValue;
        /// <summary>
        /// Language code passed to every DataString call. The DataString in this class recognises
        /// only 1 and -1, so the int.MinValue default produces an empty label there.
        /// </summary>
        public int LANGUAGE
        {
            get { return m_language; }
            set { m_language = value; }
        }

        private bool m_isVisualDrawLine = true;
        /// <summary>
        /// When true, OnRender draws a line for each holding in self_Value.holdDraw; when false,
        /// that layer is skipped but the other line layers still follow their own switches.
        /// </summary>
        public bool ISVISUALDRAWLINE
        {
            get { return m_isVisualDrawLine; }
            set { m_isVisualDrawLine = value; }
        }

        /// <summary>
        /// Marker drawn at the start of header rows. DrawImage draws this image when it is set and
        /// falls back to a glyph string when it is null.
        /// </summary>
        public System.Windows.Media.ImageSource dropdownimage = SystemImageConfig.GetImageSource("chart_open");

        //现成K线画板对象
        KLineCanvas cas = null;

        /// <summary>
        /// Sets only the background and the language. self_Value and cas stay null, so OnRender's
        /// first read of self_Value throws and the error is logged without anything being drawn.
        /// </summary>
        public LastPicCanvas(int language)
        {
            this.Background = Brushes.Transparent;
            m_language = language;
        }

        /// <summary>
        /// Reads cas.DrawLineColor on every access. Order lines, order labels and most other labels
        /// use it, so they all need cas to be set.
        /// </summary>
        public System.Windows.Media.Color DrawLineColor
        {
            get { return cas.DrawLineColor; }
        }

        /// <summary>
        /// Binds the shared chart state and the chart canvas whose switches decide which line
        /// layers OnRender draws. These are the fields every drawing method depends on.
        /// </summary>
        public LastPicCanvas(kLineValue in_Value, KLineCanvas casS, int language)
        {
            this.Background = Brushes.Transparent;
            self_Value = in_Value;
            m_language = language;
            cas = casS;
        }

        /// <summary>
        /// 是否允许挂单
        /// </summary>
        private bool m_isOKDrawGuadan = false;
        public bool ISOKDrawGuaDan
        {
            get { return m_isOKDrawGuadan; }
            set { m_isOKDrawGuadan = value; }

        }
        /// <summary>
        /// 挂单价格
        /// </summary>
        public double m_movePrice = 0;
        public double MOVEPRICE
        {
            get { return m_movePrice; }

        }
        /// <summary>
        /// 设置移动指针K线的价格
        /// </summary>
        public void SetMovePrice(double MP)
        {
            // Stores the price only. Nothing is redrawn until InvalidateVisual causes a new
            // render.
            m_movePrice = MP;
        }

        /// <summary>
        /// 方向
        /// </summary>
        private int m_DIRECTION = 0;
        /// <summary>
        /// Direction code used in DrawMouseMoveLine's label. DataString turns 1, 2, 3 and 4 into
        /// its four label kinds and returns an empty string for any other value.
        /// </summary>
        public int DIRECTION
        {
            get { return m_DIRECTION; }
            set { m_DIRECTION = value; }
        }

        uint m_vol = 0;
        /// <summary>
        /// Lot count shown in DrawMouseMoveLine's label through DataString. Direction 4 labels
        /// leave it out and show only the price.
        /// </summary>
        public uint VOL
        {
            set { m_vol = value; }
            get { return m_vol; }
        }

        //重绘背景
        protected override void OnRender(DrawingContext dc)
        {
            // Every layer runs inside this try. An exception from any step is logged below and
            // ends the rest of this frame, and the next render starts fresh.
            try
            {
                base.OnRender(dc);

                // One font family, built from picPartFontName, is passed to all header methods of
                // this pass. A null self_Value already fails here and is logged.
                FontFamily fontFamily = new FontFamily(self_Value.picPartFontName);

                //无数据时返回
                if (self_Value.calDrawDataList == null)
                {
                    // Without drawing data nothing is drawn at all, including the holding, order
                    // and price lines further down.
                    return;
                }

                // drawPicPart is the number of panes. Each block below runs only when drawPicPart
                // is at least that pane's number, so pane 1 is the main chart and panes 2 to 6
                // follow in order.
                if (self_Value.drawPicPart >= 1)
                {
                    // drawAppend false is the normal main pane. True is overlay mode, where a
                    // second instrument is drawn on the main scale after being multiplied by
                    // appendScal.
                    if (self_Value.drawAppend == false)
                    {
                        // drawTenCursor chooses the header values. When set, they come from the
                        // mouse-selected bar; otherwise they come from the newest bar.
                        if (self_Value.drawTenCursor)
                        {
                            drawMainPicTopMouseSelectData(dc, fontFamily);
                        }
                        else
                        {
                            drawMainPicTopLastData(dc, fontFamily);
                        }

                        // drawLastPic controls only the live bar and indicator segments. The
                        // header text above is drawn either way.
                        if (self_Value.drawLastPic)
                        {
                            drawOneScreenPicLast(dc);
                        }
                    }
                    else
                    {
                        if (self_Value.drawTenCursor)
                        {
                            drawMainPicTopAppendSelectData(dc, fontFamily);
                        }
                        else
                        {
                            drawMainPicTopAppendLastData(dc, fontFamily);
                        }

                        if (self_Value.drawLastPic)
                        {
                            drawOneScreenPicLastAppend(dc);
                        }
                    }

                }
                // Pane 2 takes its parts from pic_Id 2, its divider from picGapLine[0] and its
                // scale from the fields named two. Its header is drawn before its live items.
                if (self_Value.drawPicPart >= 2)
                {
                    if (self_Value.drawTenCursor)
                    {
                        drawPerPicTopMouseSelectData(dc, 2, 0, fontFamily);
                    }
                    else
                    {
                        drawPerPicTopLastData(dc, 2, 0, fontFamily);
                    }

                    if (self_Value.drawLastPic)
                    {
                        // Slot index for the newest item. It is always replaced by
                        // calDrawDataList.Count minus picBeforeData minus 1 when the two differ;
                        // for example, 120 items with picBeforeData 20 give slot 99, whatever
                        // kPicDrawCount held.
                        int kPicDrawCount = self_Value.kPicDrawCount;
                        if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }
                        // The drawing area starts below the pane's divider line plus the header
                        // text height, so values are placed under the header row.
                        double t_Top = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;
                        // Live segments use lastPicPartDrawContent. The mouse-selection header
                        // reads picPartDrawContent instead, so the two lists can differ.
                        List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 2);
                        for (int i = 0; i < DrawPicList.Count(); i++)
                        {
                            PicPart pic = DrawPicList[i];
                            // A volume part first draws the newest volume bar and then goes on to
                            // its parameter lines like any other part.
                            if (pic.pic_Name == "TradeVol")
                            {
                                if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                                {
                                    var data = self_Value.calLastDataList.Last();
                                    // A volume above the pane's maximum does not fit the current
                                    // scale, so the owner is asked to rescale. With no handler
                                    // attached, the bar is still drawn against the old scale.
                                    if (self_Value.twoMaxValue < data.tradeVol)
                                    {
                                        //如果当前最大值大于屏幕最大值，则重绘曲线
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("reDraw"));
                                            // This return leaves OnRender completely, so the later
                                            // panes and all price, order and holding lines are
                                            // skipped for this frame.
                                            return;
                                        }
                                    }

                                    // The bar is built from the newest entry of calLastDataList
                                    // together with the pane's minimum, maximum and height, and is
                                    // drawn in the same slot as the other newest items.
                                    KRectDraw KRLastData = new KRectDraw();
                                    KRLastData.PicTopY = t_Top;
                                    KRLastData.ScreenMinValue = self_Value.twoMinValue;
                                    KRLastData.ScreenMaxValue = self_Value.twoMaxValue;
                                    KRLastData.ScreenHeight = self_Value.twoHeight;
                                    KRLastData.dateTime = data.dateTime;
                                    KRLastData.ClosePrice = data.closePrice;
                                    KRLastData.TradeVol = data.tradeVol;
                                    KRLastData.OpenPrice = data.openPrice;
                                    // Every pass that reaches this point appends another entry to
                                    // the shared drawKRectPicList, so the list grows by one per
                                    // render.
                                    self_Value.drawKRectPicList.Add(KRLastData);

                                    KRLastData.DrawRectPic(dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth,
                                        self_Value.upColor, self_Value.downColor,self_Value.udColor);
                                }
                            }

                            // Palette counter for parameters that have no colour entry of their
                            // own. It is reset for each part, so every part in a sub-pane starts
                            // again at the first default colour.
                            int colrindex = 0;
                            List<DrawParamter> paramList = pic.pic_D_Param;
                            for (int j = 0; j < paramList.Count(); j++)
                            {
                                DrawParamter param = paramList[j];

                                // Reference-line parameters are skipped before a colour is taken,
                                // and the name is matched without regard to case.
                                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }

                                // These three name pairs (MACD in MACD, DDI in DDI, MACD in VMACD)
                                // are drawn as a single vertical histogram bar instead of a line
                                // segment.
                                if ((pic.pic_Name == "MACD" && param.par_Name == "MACD") || (pic.pic_Name == "DDI" && param.par_Name == "DDI") || (pic.pic_Name == "VMACD" && param.par_Name == "MACD"))
                                {
                                    if (self_Value.calDrawDataList != null)
                                    {
                                        // The histogram base is the pane's vertical middle. For
                                        // example, a t_Top of 300 and a height of 100 put the base
                                        // at y 350.
                                        double yValue = t_Top + self_Value.twoHeight / 2;
                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            // Two values are needed, the previous one and the
                                            // newest one. Shorter lists are skipped for this
                                            // parameter.
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            // With picBeforeData 0 the last two values are used;
                                            // otherwise the pair starting at index picBeforeData.
                                            // For example, 200 values give indices 198 and 199, or
                                            // 30 and 31 when picBeforeData is 30. A range past the
                                            // end makes GetRange throw, and the frame is logged
                                            // and ended.
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Only valueXY[1], the newest value's y, is used for
                                            // the bar. CalListMACD is given the pane maximum,
                                            // height and top but no minimum.
                                            List<double> valueXY = ZdFunction.CalListMACD(tempPriceList, self_Value.twoMaxValue, self_Value.twoHeight, t_Top);

                                            // Bar centre for slot kPicDrawCount is
                                            // slot*(2*kPicWidth+kPicGap)+picLeftWidth+kPicWidth.
                                            // With kPicWidth 3, kPicGap 2, picLeftWidth 50 and
                                            // slot 99, x is 99*8+50+3 = 845.
                                            double xValue = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            // Screen y grows downward, so a value above the middle
                                            // gives a smaller y and uses upColor. Every other
                                            // value, including one exactly on the middle, uses
                                            // downColor.
                                            if (valueXY[1] < yValue)
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                            else
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.downColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (self_Value.calLastDataList != null)
                                    {
                                        Pen pen = new Pen();
                                        // A colour entry whose name matches the parameter name
                                        // exactly is used first. Otherwise the next palette colour
                                        // is taken, cycling with modulo over kPerLineBrush, or
                                        // GetFengGeDefaultBrush is used when that palette is
                                        // empty. Only the fallback path advances colrindex.
                                        DrawColor paramColor = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                                        Brush brush;
                                        if (paramColor == null)
                                        {
                                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                            else
                                                brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                            colrindex += 1;
                                        }
                                        else
                                        {
                                            brush = new SolidColorBrush(paramColor.par_Color);
                                        }
                                        pen.Brush = brush;

                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // CalListValue maps both values into the pane using
                                            // its maximum, minimum, height and top. Index 0 is the
                                            // previous point and index 1 the newest.
                                            List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, t_Top);

                                            Point p1 = new Point();
                                            Point p2 = new Point();
                                            // The segment joins the centre of slot kPicDrawCount-1
                                            // to the centre of slot kPicDrawCount, which are
                                            // exactly one slot width apart.
                                            p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p1.Y = valueXY[0];
                                            p2.X = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p2.Y = valueXY[1];
                                            dc.DrawLine(pen, p1, p2);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // Pane 3 repeats the pane-2 steps with pic_Id 3, picGapLine[1] and the scale
                // fields named three.
                if (self_Value.drawPicPart >= 3)
                {
                    if (self_Value.drawTenCursor)
                    {
                        drawPerPicTopMouseSelectData(dc, 3, 1, fontFamily);
                    }
                    else
                    {
                        drawPerPicTopLastData(dc, 3, 1, fontFamily);
                    }

                    if (self_Value.drawLastPic)
                    {
                        int kPicDrawCount = self_Value.kPicDrawCount;
                        if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }
                        // The divider index is the pane number minus two, so pane 3 reads
                        // picGapLine[1].
                        double t_Top = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;

                        List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 3);
                        for (int i = 0; i < DrawPicList.Count(); i++)
                        {
                            PicPart pic = DrawPicList[i];
                            if (pic.pic_Name == "TradeVol")
                            {
                                if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                                {
                                    var data = self_Value.calLastDataList.Last();
                                    // Rescale test for pane 3, comparing the newest volume with
                                    // threeMaxValue.
                                    if (self_Value.threeMaxValue < data.tradeVol)
                                    {
                                        //如果当前最大值大于屏幕最大值，则重绘曲线
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("reDraw"));
                                            return;
                                        }
                                    }

                                    KRectDraw KRLastData = new KRectDraw();
                                    KRLastData.PicTopY = t_Top;
                                    KRLastData.ScreenMinValue = self_Value.threeMinValue;
                                    KRLastData.ScreenMaxValue = self_Value.threeMaxValue;
                                    KRLastData.ScreenHeight = self_Value.threeHeight;
                                    KRLastData.dateTime = data.dateTime;
                                    KRLastData.ClosePrice = data.closePrice;
                                    KRLastData.TradeVol = data.tradeVol;
                                    KRLastData.OpenPrice = data.openPrice;
                                    // As in pane 2, every pass that reaches this point adds an
                                    // entry to the shared drawKRectPicList.
                                    self_Value.drawKRectPicList.Add(KRLastData);

                                    KRLastData.DrawRectPic(dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth,
                                        self_Value.upColor, self_Value.downColor,self_Value.udColor);
                                }
                            }

                            int colrindex = 0;
                            List<DrawParamter> paramList = pic.pic_D_Param;
                            for (int j = 0; j < paramList.Count(); j++)
                            {
                                DrawParamter param = paramList[j];

                                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }

                                if ((pic.pic_Name == "MACD" && param.par_Name == "MACD") ||(pic.pic_Name=="DDI" && param.par_Name=="DDI") || (pic.pic_Name == "VMACD" && param.par_Name == "MACD"))
                                {
                                    if (self_Value.calDrawDataList != null)
                                    {
                                        // The middle of pane 3 is the histogram base, computed
                                        // from threeHeight.
                                        double yValue = t_Top + self_Value.threeHeight / 2;
                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Histogram scaling for pane 3 uses threeMaxValue and
                                            // threeHeight with this pane's top.
                                            List<double> valueXY = ZdFunction.CalListMACD(tempPriceList, self_Value.threeMaxValue, self_Value.threeHeight, t_Top);

                                            double xValue = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            if (valueXY[1] < yValue)
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                            else
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.downColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (self_Value.calLastDataList != null)
                                    {
                                        Pen pen = new Pen();
                                        DrawColor paramColor = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                                        Brush brush;
                                        if (paramColor == null)
                                        {
                                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                            else
                                                brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                            colrindex += 1;
                                        }
                                        else
                                        {
                                            brush = new SolidColorBrush(paramColor.par_Color);
                                        }
                                        pen.Brush = brush;

                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Line segments in pane 3 are scaled with
                                            // threeMaxValue, threeMinValue and threeHeight.
                                            List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, t_Top);

                                            Point p1 = new Point();
                                            Point p2 = new Point();
                                            p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p1.Y = valueXY[0];
                                            p2.X = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p2.Y = valueXY[1];
                                            dc.DrawLine(pen, p1, p2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Pane 4 repeats the same steps with pic_Id 4, picGapLine[2] and the scale fields
                // named four.
                if (self_Value.drawPicPart >= 4)
                {
                    if (self_Value.drawTenCursor)
                    {
                        drawPerPicTopMouseSelectData(dc, 4, 2, fontFamily);
                    }
                    else
                    {
                        drawPerPicTopLastData(dc, 4, 2, fontFamily);
                    }

                    if (self_Value.drawLastPic)
                    {
                        // The slot is recomputed in each pane with the same formula, so the newest
                        // items of all panes line up in the same column.
                        int kPicDrawCount = self_Value.kPicDrawCount;
                        if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }
                        double t_Top = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;
                        List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 4);
                        for (int i = 0; i < DrawPicList.Count(); i++)
                        {
                            PicPart pic = DrawPicList[i];
                            if (pic.pic_Name == "TradeVol")
                            {
                                if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                                {
                                    var data = self_Value.calLastDataList.Last();
                                    // Rescale test for pane 4, against fourMaxValue.
                                    if (self_Value.fourMaxValue < data.tradeVol)
                                    {
                                        //如果当前最大值大于屏幕最大值，则重绘曲线
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("reDraw"));
                                            return;
                                        }
                                    }

                                    KRectDraw KRLastData = new KRectDraw();
                                    KRLastData.PicTopY = t_Top;
                                    KRLastData.ScreenMinValue = self_Value.fourMinValue;
                                    KRLastData.ScreenMaxValue = self_Value.fourMaxValue;
                                    KRLastData.ScreenHeight = self_Value.fourHeight;
                                    KRLastData.dateTime = data.dateTime;
                                    KRLastData.ClosePrice = data.closePrice;
                                    KRLastData.TradeVol = data.tradeVol;
                                    KRLastData.OpenPrice = data.openPrice;
                                    self_Value.drawKRectPicList.Add(KRLastData);

                                    KRLastData.DrawRectPic(dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth,
                                       self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                }
                            }

                            int colrindex = 0;
                            List<DrawParamter> paramList = pic.pic_D_Param;
                            for (int j = 0; j < paramList.Count(); j++)
                            {
                                DrawParamter param = paramList[j];

                                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }

                                if ((pic.pic_Name == "MACD" && param.par_Name == "MACD") || (pic.pic_Name == "DDI" && param.par_Name == "DDI") || (pic.pic_Name == "VMACD" && param.par_Name == "MACD"))
                                {
                                    if (self_Value.calDrawDataList != null)
                                    {
                                        // The middle of pane 4, from fourHeight, is its histogram
                                        // base.
                                        double yValue = t_Top + self_Value.fourHeight / 2;
                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Histogram scaling for pane 4 uses fourMaxValue and
                                            // fourHeight.
                                            List<double> valueXY = ZdFunction.CalListMACD(tempPriceList, self_Value.fourMaxValue, self_Value.fourHeight, t_Top);

                                            double xValue = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            if (valueXY[1] < yValue)
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                            else
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.downColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (self_Value.calLastDataList != null)
                                    {
                                        Pen pen = new Pen();
                                        DrawColor paramColor = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                                        Brush brush;
                                        if (paramColor == null)
                                        {
                                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex%ZdFunction.kPerLineBrush.Count]);
                                            else
                                                brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                            colrindex += 1;
                                        }
                                        else
                                        {
                                            brush = new SolidColorBrush(paramColor.par_Color);
                                        }
                                        pen.Brush = brush;

                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Line segments in pane 4 are scaled with
                                            // fourMaxValue, fourMinValue and fourHeight.
                                            List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, t_Top);
                                            
                                            Point p1 = new Point();
                                            Point p2 = new Point();
                                            p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p1.Y = valueXY[0];
                                            p2.X = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p2.Y = valueXY[1];
                                            dc.DrawLine(pen, p1, p2);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // Pane 5 repeats the same steps with pic_Id 5, picGapLine[3] and the scale fields
                // named five.
                if (self_Value.drawPicPart >= 5)
                {
                    if (self_Value.drawTenCursor)
                    {
                        drawPerPicTopMouseSelectData(dc, 5, 3, fontFamily);
                    }
                    else
                    {
                        drawPerPicTopLastData(dc, 5, 3, fontFamily);
                    }

                    if (self_Value.drawLastPic)
                    {
                        int kPicDrawCount = self_Value.kPicDrawCount;
                        if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }
                        double t_Top = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;
                        List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 5);
                        for (int i = 0; i < DrawPicList.Count(); i++)
                        {
                            PicPart pic = DrawPicList[i];
                            if (pic.pic_Name == "TradeVol")
                            {
                                if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                                {
                                    var data = self_Value.calLastDataList.Last();
                                    // Rescale test for pane 5, against fiveMaxValue.
                                    if (self_Value.fiveMaxValue < data.tradeVol)
                                    {
                                        //如果当前最大值大于屏幕最大值，则重绘曲线
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("reDraw"));
                                            return;
                                        }
                                    }

                                    KRectDraw KRLastData = new KRectDraw();
                                    KRLastData.PicTopY = t_Top;
                                    KRLastData.ScreenMinValue = self_Value.fiveMinValue;
                                    KRLastData.ScreenMaxValue = self_Value.fiveMaxValue;
                                    KRLastData.ScreenHeight = self_Value.fiveHeight;
                                    KRLastData.dateTime = data.dateTime;
                                    KRLastData.ClosePrice = data.closePrice;
                                    KRLastData.TradeVol = data.tradeVol;
                                    KRLastData.OpenPrice = data.openPrice;
                                    self_Value.drawKRectPicList.Add(KRLastData);

                                    KRLastData.DrawRectPic(dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth,
                                       self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                }
                            }

                            int colrindex = 0;
                            List<DrawParamter> paramList = pic.pic_D_Param;
                            for (int j = 0; j < paramList.Count(); j++)
                            {
                                DrawParamter param = paramList[j];

                                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }

                                if ((pic.pic_Name == "MACD" && param.par_Name == "MACD") || (pic.pic_Name == "DDI" && param.par_Name == "DDI") || (pic.pic_Name == "VMACD" && param.par_Name == "MACD"))
                                {
                                    if (self_Value.calDrawDataList != null)
                                    {
                                        // The middle of pane 5, from fiveHeight, is its histogram
                                        // base.
                                        double yValue = t_Top + self_Value.fiveHeight / 2;
                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            List<double> valueXY = ZdFunction.CalListMACD(tempPriceList, self_Value.fiveMaxValue, self_Value.fiveHeight, t_Top);

                                            double xValue = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            if (valueXY[1] < yValue)
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                            else
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.downColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (self_Value.calLastDataList != null)
                                    {
                                        Pen pen = new Pen();
                                        DrawColor paramColor = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                                        Brush brush;
                                        if (paramColor == null)
                                        {
                                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                            else
                                                brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                            colrindex += 1;
                                        }
                                        else
                                        {
                                            brush = new SolidColorBrush(paramColor.par_Color);
                                        }
                                        pen.Brush = brush;

                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Line segments in pane 5 are scaled with
                                            // fiveMaxValue, fiveMinValue and fiveHeight.
                                            List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, t_Top);

                                            Point p1 = new Point();
                                            Point p2 = new Point();
                                            p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p1.Y = valueXY[0];
                                            p2.X = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p2.Y = valueXY[1];
                                            dc.DrawLine(pen, p1, p2);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // Pane 6 repeats the same steps with pic_Id 6, picGapLine[4] and the scale fields
                // named six. With six panes shown, picGapLine must hold at least five entries.
                if (self_Value.drawPicPart >= 6)
                {
                    if (self_Value.drawTenCursor)
                    {
                        drawPerPicTopMouseSelectData(dc, 6, 4, fontFamily);
                    }
                    else
                    {
                        drawPerPicTopLastData(dc, 6, 4, fontFamily);
                    }

                    if (self_Value.drawLastPic)
                    {
                        int kPicDrawCount = self_Value.kPicDrawCount;
                        if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }
                        double t_Top = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;
                        List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 6);
                        for (int i = 0; i < DrawPicList.Count(); i++)
                        {
                            PicPart pic = DrawPicList[i];
                            if (pic.pic_Name == "TradeVol")
                            {
                                if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                                {
                                    var data = self_Value.calLastDataList.Last();
                                    // Rescale test for pane 6, against sixMaxValue.
                                    if (self_Value.sixMaxValue < data.tradeVol)
                                    {
                                        //如果当前最大值大于屏幕最大值，则重绘曲线
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("reDraw"));
                                            return;
                                        }
                                    }

                                    KRectDraw KRLastData = new KRectDraw();
                                    KRLastData.PicTopY = t_Top;
                                    KRLastData.ScreenMinValue = self_Value.sixMinValue;
                                    KRLastData.ScreenMaxValue = self_Value.sixMaxValue;
                                    KRLastData.ScreenHeight = self_Value.sixHeight;
                                    KRLastData.dateTime = data.dateTime;
                                    KRLastData.ClosePrice = data.closePrice;
                                    KRLastData.TradeVol = data.tradeVol;
                                    KRLastData.OpenPrice = data.openPrice;
                                    self_Value.drawKRectPicList.Add(KRLastData);

                                    KRLastData.DrawRectPic(dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth,
                                       self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                }
                            }

                            int colrindex = 0;
                            List<DrawParamter> paramList = pic.pic_D_Param;
                            for (int j = 0; j < paramList.Count(); j++)
                            {
                                DrawParamter param = paramList[j];

                                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue;
                                }

                                if ((pic.pic_Name == "MACD" && param.par_Name == "MACD") || (pic.pic_Name == "DDI" && param.par_Name == "DDI") || (pic.pic_Name == "VMACD" && param.par_Name == "MACD"))
                                {
                                    if (self_Value.calDrawDataList != null)
                                    {
                                        // The middle of pane 6, from sixHeight, is its histogram
                                        // base.
                                        double yValue = t_Top + self_Value.sixHeight / 2;
                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            List<double> valueXY = ZdFunction.CalListMACD(tempPriceList, self_Value.sixMaxValue, self_Value.sixHeight, t_Top);

                                            double xValue = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            if (valueXY[1] < yValue)
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                            else
                                            {
                                                Pen pen = new Pen();
                                                Brush brush = new SolidColorBrush(self_Value.downColor);
                                                pen.Brush = brush;
                                                dc.DrawLine(pen, new Point(xValue, valueXY[1]), new Point(xValue, yValue));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (self_Value.calLastDataList != null)
                                    {
                                        Pen pen = new Pen();
                                        DrawColor paramColor = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                                        Brush brush;
                                        if (paramColor == null)
                                        {
                                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                            else
                                                brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                            colrindex += 1;
                                        }
                                        else
                                        {
                                            brush = new SolidColorBrush(paramColor.par_Color);
                                        }
                                        pen.Brush = brush;

                                        if (param.par_value is List<double>)
                                        {
                                            List<double> calListO = (List<double>)param.par_value;
                                            if (calListO.Count() < 2)
                                                continue;
                                            List<double> tempPriceList;
                                            if (self_Value.picBeforeData == 0)
                                            {
                                                int startIndex = (calListO.Count() - 2);
                                                tempPriceList = calListO.GetRange(startIndex, 2);
                                            }
                                            else
                                            {
                                                tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                                            }

                                            // Line segments in pane 6 are scaled with sixMaxValue,
                                            // sixMinValue and sixHeight.
                                            List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, t_Top);

                                            Point p1 = new Point();
                                            Point p2 = new Point();
                                            p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p1.Y = valueXY[0];
                                            p2.X = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                            p2.Y = valueXY[1];
                                            dc.DrawLine(pen, p1, p2);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // The line layers come after all panes, so they are painted over the bars and
                // segments drawn above.
                if (m_isVisualDrawLine)
                {
                    //持有和盈亏线
                    DrawHoldData(dc);
                }

                // Profit-target and then stop-loss lines for the holdings in self_Value.holdDraw,
                // shown only while cas.m_isViewYSLine is set.
                if (cas != null && cas.m_isViewYSLine)
                {
                    DrawPData(dc);
                    DrawSData(dc);
                }

                // Order lines from self_Value.GuaDanDrawArray, shown while cas.m_isViewGuadanLine
                // is set.
                if (cas != null && cas.m_isViewGuadanLine)
                {
                    DrawWeiTuoData(dc);
                }

                // Current-price line from self_Value.StockInfo, shown while
                // cas.m_isViewCurrPriceLine is set.
                if (cas != null && cas.m_isViewCurrPriceLine)
                {
                    DrawCurrPriceData(dc);
                }
                // Lines from self_Value.guadanDrawList. DrawGuaData rethrows its own errors, and
                // the catch below logs them.
                if (cas != null && cas.m_isViewConditionLine)
                    DrawGuaData(dc);
            }
            catch (Exception exp)
            {
                // Errors are logged at level 5 with the class and method name. Drawing for this
                // frame stops at the step that failed.
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|OnRender|" + exp.ToString());
            }
        }


        //绘制K线图
        private void drawOneScreenPicLastAppend(DrawingContext dc)
        {
            try
            {
                // The main pane's top is picTopHeight plus the header height. In overlay mode only
                // the KLine part is drawn; its moving averages and other indicators are not.
                double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 1);

                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    if (pic.pic_Name == "KLine")
                    {
                        int kPicDrawCount = 0;
                        if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                        {
                            kPicDrawCount = self_Value.kPicDrawCount;
                            if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                            {
                                // Same slot rule as the panes: calDrawDataList.Count minus
                                // picBeforeData minus 1.
                                kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                            }

                            var data = self_Value.calLastDataList.Last();
                            KLinePicDraw KLastData = new KLinePicDraw();
                            KLastData.PicTopY = t_Top;
                            KLastData.ScreenMinValue = self_Value.oneMinValue;
                            KLastData.ScreenMaxValue = self_Value.oneMaxValue;
                            KLastData.ScreenHeight = self_Value.oneHeight;
                            KLastData.dateTime = data.dateTime;
                            KLastData.ClosePrice = data.closePrice;
                            KLastData.HighPrice = data.highPrice;
                            KLastData.LowPrice = data.lowPrice;
                            KLastData.OpenPrice = data.openPrice;
                            // The main instrument's newest bar uses the usual upColor, downColor
                            // and udColor.
                            KLastData.DrawPic(self_Value.mainPicType, dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor,
                                self_Value.downColor,self_Value.udColor);
                            // The high marker is drawn only while the newest high equals
                            // logoMaxPrice and drawMaxLogo is still true. The flag is then cleared
                            // in the shared state, so later passes skip it until it is set true
                            // again.
                            if (data.highPrice == self_Value.logoMaxPrice && self_Value.drawMaxLogo)
                            {
                                DrawHighOrLowLogo(dc, kPicDrawCount, KLastData, 1);
                                self_Value.drawMaxLogo = false;
                            }
                            // The low marker follows the same once-only rule with logoMinPrice and
                            // drawMinLogo.
                            if (data.lowPrice == self_Value.logoMinPrice && self_Value.drawMinLogo)
                            {
                                DrawHighOrLowLogo(dc, kPicDrawCount, KLastData, 0);
                                self_Value.drawMinLogo = false;
                            }


                            // The overlay bar is matched by exactly the same dateTime. With no
                            // match only the main bar is drawn.
                            MarketData dataAppend = self_Value.drawAppendDataList.FirstOrDefault(ad => ad.dateTime == data.dateTime);
                            if (dataAppend != null)
                            {
                                KLinePicDraw KAppendLastData = new KLinePicDraw();
                                KAppendLastData.PicTopY = t_Top;
                                KAppendLastData.ScreenMinValue = self_Value.oneMinValue;
                                KAppendLastData.ScreenMaxValue = self_Value.oneMaxValue;
                                KAppendLastData.ScreenHeight = self_Value.oneHeight;
                                KAppendLastData.dateTime = dataAppend.dateTime;
                                // Overlay prices are multiplied by appendScal to be placed on the
                                // main scale. For example, a close of 20 with appendScal 150 is
                                // drawn at 3000.
                                KAppendLastData.ClosePrice = dataAppend.closePrice * self_Value.appendScal;
                                KAppendLastData.HighPrice = dataAppend.highPrice * self_Value.appendScal;
                                KAppendLastData.LowPrice = dataAppend.lowPrice * self_Value.appendScal;
                                KAppendLastData.OpenPrice = dataAppend.openPrice * self_Value.appendScal;
                                // All three colour arguments are appendColor, so the overlay bar
                                // has a single colour whichever way it moved.
                                KAppendLastData.DrawPic(self_Value.mainPicType, dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.appendColor, self_Value.appendColor, self_Value.appendColor);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Logged under the name drawOneScreenPicLast, the same tag the non-overlay method
                // uses.
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawOneScreenPicLast|" + exp.ToString());
            }
        }

        /// <summary>
        /// Draws the newest main-pane item with its high and low markers, fill circles and
        /// protection lines, then the newest segment of every main-pane indicator.
        /// </summary>
        private void drawOneScreenPicLast(DrawingContext dc)
        {
            try
            {
                // One palette counter, passed by ref, is shared by all main-pane parts, so default
                // colours carry on from one part to the next instead of restarting.
                int colrindex = 0;

                double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 1);
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    if (pic.pic_Name == "KLine")
                    {
                        int kPicDrawCount = 0;
                        if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                        {
                            kPicDrawCount = self_Value.kPicDrawCount;
                            if (self_Value.kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                            {
                                kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                            }

                            var data = self_Value.calLastDataList.Last();
                            KLinePicDraw KLastData = new KLinePicDraw();
                            KLastData.PicTopY = t_Top;
                            KLastData.ScreenMinValue = self_Value.oneMinValue;
                            KLastData.ScreenMaxValue = self_Value.oneMaxValue;
                            KLastData.ScreenHeight = self_Value.oneHeight;
                            KLastData.dateTime = data.dateTime;
                            KLastData.ClosePrice = data.closePrice;
                            KLastData.HighPrice = data.highPrice;
                            KLastData.LowPrice = data.lowPrice;
                            KLastData.OpenPrice = data.openPrice;
                            // Types 1 and 2 are drawn by KLinePicDraw.DrawPic. Other types are
                            // single-price lines, which the header text labels Close for 3, High
                            // for 4 and Low for any other value.
                            if (self_Value.mainPicType == 1 || self_Value.mainPicType == 2)
                            {
                                KLastData.DrawPic(self_Value.mainPicType, dc, kPicDrawCount, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor,
                              self_Value.downColor, self_Value.udColor);
                                // The newest point's position is published through LastPicX and
                                // LastPicY for other code to read.
                                lastPicX = KLastData.picX;
                                lastPicY = KLastData.getPriceYValue(self_Value.mainPicType);
                            }

                            else
                            {
                                // Line types draw a 0.5 px segment in upColor from the last drawn
                                // historic point to the newest point.
                                Pen pen = new Pen();
                                pen.Thickness = 0.5;
                                Brush brush = new SolidColorBrush(self_Value.upColor);
                                pen.Brush = brush;
                                lastPicX = kPicDrawCount * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                lastPicY = KLastData.getPriceYValue(self_Value.mainPicType);
                                // Uses the last entry of drawKLinePicList. An empty list throws
                                // here, and the error is logged.
                                int n = self_Value.drawKLinePicList.Count() - 1;
                                KLinePicDraw KDara = self_Value.drawKLinePicList[n];
                                dc.DrawLine(pen, new Point(KDara.picX, KDara.getPriceYValue(self_Value.mainPicType)), new Point(lastPicX, lastPicY));
                            }

                            if (data.highPrice == self_Value.logoMaxPrice && self_Value.drawMaxLogo)
                            {
                                DrawHighOrLowLogo(dc, kPicDrawCount, KLastData, 1);
                                self_Value.drawMaxLogo = false;
                            }
                            if (data.lowPrice == self_Value.logoMinPrice && self_Value.drawMinLogo)
                            {
                                DrawHighOrLowLogo(dc, kPicDrawCount, KLastData, 0);
                                self_Value.drawMinLogo = false;
                            }
                            // When picFillData is 1, circles are added for every fill entry that
                            // shares the newest bar's dateTime.
                            if (self_Value.picFillData == 1)
                            {
                                drawMainPicFill(dc, data, t_Top, KLastData.picX);
                            }
                            //画保护价线
                            if (self_Value.drawProtect)
                            {
                                // The previous drawn bar is kept to compare its high or low with
                                // the newest bar's.
                                var tmpKLineData = self_Value.drawKLinePicList.Last();
                                // drawPro 1 draws protection kind 1, and adds kind 2 when the
                                // newest high is above the previous bar's high. drawPro 2 is the
                                // mirror case using lows. Any other value draws nothing.
                                if (self_Value.drawPro == 1)
                                {
                                    KLastData.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 1);
                                    if (tmpKLineData.HighPrice < KLastData.HighPrice)
                                    {
                                        KLastData.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 2);
                                    }
                                }
                                else if (self_Value.drawPro == 2)
                                {
                                    KLastData.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 2);
                                    if (tmpKLineData.LowPrice > KLastData.LowPrice)
                                    {
                                        KLastData.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 1);
                                    }
                                }
                            }
                        }
                        // drawMainPicMA 0 hides only the KLine part's moving averages. The
                        // continue moves on to the next part, so other parts are still drawn.
                        if (self_Value.drawMainPicMA == 0)
                            continue;
                        drawMainPicLine(dc, pic, t_Top, ref colrindex);
                    }
                    else
                    {
                        // SAR values are drawn as small circles; every other part is drawn as a
                        // line segment.
                        if (pic.pic_Name == "SAR")
                        {
                            DrawCircle(dc, pic, t_Top, ref colrindex);
                        }
                        else
                        {
                            drawMainPicLine(dc, pic, t_Top, ref colrindex);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawOneScreenPicLast|" + exp.ToString());
            }
        }

        /// <summary>
        /// 判底判顶成交量上下标绘制
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="data"></param>
        /// <param name="t_Top"></param>
        private void drawMainPicFill(DrawingContext dc, MarketData data, double t_Top, double picX)
        {
            // Every fill entry with the newest bar's dateTime gets one circle at its newPrice.
            List<FillData> fillDatas = self_Value.fillDataList.FindAll(ap => ap.dateTime == data.dateTime);
            if (fillDatas.Count > 0)
            {
                foreach (FillData fillData in fillDatas)
                {
                    // Pixels per price unit. For example, a height of 200 over the range 90 to 110
                    // gives 10, so a price of 100 sits 100 px below t_Top.
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
                    double y = (self_Value.oneMaxValue - fillData.newPrice) * dotVal + t_Top;
                    // fillDir 1 is filled pink and any other value blue. Both have a 1 px yellow
                    // outline and a radius of 1.5*kPicWidth.
                    if (fillData.fillDir == 1)
                    {
                        Geometry Ellipse = new EllipseGeometry(new System.Windows.Point(picX, y), 1.5 * self_Value.kPicWidth, 1.5 * self_Value.kPicWidth);
                        GeometryDrawing gd1 = new GeometryDrawing(Brushes.Pink, new Pen((Brushes.Yellow), 1), Ellipse);
                        dc.DrawDrawing(gd1);
                    }
                    else
                    {
                        Geometry Ellipse = new EllipseGeometry(new System.Windows.Point(picX, y), 1.5 * self_Value.kPicWidth, 1.5 * self_Value.kPicWidth);
                        GeometryDrawing gd1 = new GeometryDrawing( Brushes.Blue,new Pen((Brushes.Yellow), 1), Ellipse);
                        dc.DrawDrawing(gd1);
                    }
                }
            }
        }
        // 点号的实现
        private void DrawCircle(DrawingContext dc, PicPart p, double t_Top, ref int penIndex)
        {
            try
            {
                // Colours follow the same rule as the line parts. penIndex is the caller's
                // counter, so it keeps advancing across parts.
                List<DrawParamter> paramList = p.pic_D_Param;
                for (int i = 0; i < paramList.Count(); i++)
                {
                    DrawParamter param = paramList[i];
                    //画笔颜色
                    DrawColor paramColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                    Brush brush;
                    if (paramColor == null)
                    {
                        if (ZdFunction.kPerLineBrush.Count() > 0)
                            brush = new SolidColorBrush(ZdFunction.kPerLineBrush[penIndex % ZdFunction.kPerLineBrush.Count]);
                        else
                            brush = ZdFunction.GetFengGeDefaultBrush(penIndex, 0);
                        penIndex += 1;
                    }
                    else
                    {
                        brush = new SolidColorBrush(paramColor.par_Color);
                    }

                    Pen pen = new Pen();
                    pen.Brush = brush;
                    if (param.par_value is List<double>)
                    {
                        List<double> calListO = (List<double>)param.par_value;
                        if (calListO == null || calListO.Count() < 2)
                            continue;
                        // The starting value kPicDrawCount-1 is replaced whenever it differs, so
                        // the slot always ends up as calDrawDataList.Count minus picBeforeData
                        // minus 1.
                        int kPicDrawCount = self_Value.kPicDrawCount - 1;
                        if (kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                        {
                            kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                        }

                        List<double> tempPriceList;
                        if (self_Value.picBeforeData == 0)
                        {
                            int startIndex = (calListO.Count() - 2);
                            tempPriceList = calListO.GetRange(startIndex, 2);
                        }
                        else
                        {
                            tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                        }
                        List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, t_Top);
                        Point p1 = new Point();
                        p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                        p1.Y = valueXY[0];
                        Point p2 = new Point();
                        // p2 is one slot to the right of p1, which puts the newest value in slot
                        // kPicDrawCount.
                        p2.X = p1.X + (2 * self_Value.kPicWidth + self_Value.kPicGap);
                        p2.Y = valueXY[1];
                        // Only p2, the newest value, is drawn: an unfilled circle of radius 2 in
                        // the parameter's colour. p1 serves only to place it.
                        dc.DrawEllipse(null, pen, p2, 2, 2);
                    }
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|DrawCircle|" + exp.ToString());
            }
        }

        /// <summary>
        /// Draws the newest segment of each parameter of one main-pane part on the main scale (the
        /// one fields). It is used for the KLine part's moving averages and for other parts shown
        /// on the main pane.
        /// </summary>
        private void drawMainPicLine(DrawingContext dc, PicPart p, double t_Top, ref int penIndex)
        {
            List<DrawParamter> paramList = p.pic_D_Param;
            for (int i = 0; i < paramList.Count(); i++)
            {
                DrawParamter param = paramList[i];

                // Reference lines are skipped before a colour is taken, so they do not use up a
                // palette entry.
                if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }

                //画笔颜色
                DrawColor paramColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                Brush brush;
                if (paramColor == null)
                {
                    if (ZdFunction.kPerLineBrush.Count() > 0)
                        brush = new SolidColorBrush(ZdFunction.kPerLineBrush[penIndex % ZdFunction.kPerLineBrush.Count]);
                    else
                        brush = ZdFunction.GetFengGeDefaultBrush(penIndex, 0);
                    penIndex += 1;
                }
                else
                {
                    brush = new SolidColorBrush(paramColor.par_Color);
                }

                Pen pen = new Pen();
                pen.Brush = brush;
                if (param.par_value is List<double>)
                {
                    List<double> calListO = (List<double>)param.par_value;
                    // A null list, or one with fewer than two values, draws nothing for this
                    // parameter.
                    if (calListO == null || calListO.Count() < 2)
                        continue;
                    int kPicDrawCount = self_Value.kPicDrawCount - 1;
                    if (kPicDrawCount != (self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1))
                    {
                        kPicDrawCount = self_Value.calDrawDataList.Count() - self_Value.picBeforeData - 1;
                    }

                    List<double> tempPriceList;
                    if (self_Value.picBeforeData == 0)
                    {
                        int startIndex = (calListO.Count() - 2);
                        tempPriceList = calListO.GetRange(startIndex, 2);
                    }
                    else
                    {
                        tempPriceList = calListO.GetRange(self_Value.picBeforeData, 2);
                    }
                    List<double> valueXY = ZdFunction.CalListValue(tempPriceList, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, t_Top);
                    Point p1 = new Point();
                    p1.X = (kPicDrawCount - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                    p1.Y = valueXY[0];
                    Point p2 = new Point();
                    p2.X = p1.X + (2 * self_Value.kPicWidth + self_Value.kPicGap);
                    p2.Y = valueXY[1];
                    // Histogram parameters on the main pane use the y of value 0, from CallYValue,
                    // as their base, not the pane middle used in the sub-panes.
                    if ((p.pic_Name == "MACD" && param.par_Name == "MACD") || (p.pic_Name == "DDI" && param.par_Name == "DDI") || (p.pic_Name == "VMACD" && param.par_Name == "MACD"))
                    {
                        double yValue = ZdFunction.CallYValue(0, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, t_Top);
                        if (valueXY[1] < yValue)
                        {
                            Pen pen2 = new Pen();
                            Brush brush2 = new SolidColorBrush(self_Value.upColor);
                            pen2.Brush = brush2;
                            dc.DrawLine(pen2, new Point(p2.X, p2.Y), new Point(p2.X, yValue));
                        }
                        else
                        {
                            Pen pen2 = new Pen();
                            Brush brush2 = new SolidColorBrush(self_Value.downColor);
                            pen2.Brush = brush2;
                            dc.DrawLine(pen2, new Point(p2.X, p2.Y), new Point(p2.X, yValue));
                        }
                    }
                    else
                    {
                        // Every other parameter draws a plain segment from the previous value to
                        // the newest one.
                        dc.DrawLine(pen, p1, p2);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制主图头上信息数据
        /// </summary>
        /// <param name="dc"></param>
        private void drawMainPicTopMouseSelectData(DrawingContext dc, FontFamily fontFamily)
        {
            try
            {
                string t_str = "";
                double t_PointX = 0;
                Point point;
                point = new Point();
                // The header row starts 1 px below the main pane top and 2 px right of the left
                // axis area.
                double t_PointY = self_Value.picTopHeight + 1;
                int colrindex = 0;
                t_PointX = self_Value.picLeftWidth + 2;

                // Reads picPartDrawContent, the part list used for mouse selection, rather than
                // lastPicPartDrawContent.
                List<PicPart> DrawPicList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    t_str = pic.pic_drawName;

                    List<DrawParamter> paramList = pic.pic_D_Param;
                    List<Paramter> picParamList = pic.pic_Value_Param;
                    if (pic.pic_Name == "KLine")
                    {
                        for (int j = 0; j < paramList.Count(); j++)
                        {
                            // A dropdown marker comes before the first moving average. t_PointX
                            // advances by the glyph's width plus 5 even when the image is drawn
                            // instead of the glyph.
                            if (j == 0)
                            {
                                t_str = " ";
                                SolidColorBrush brushx = new SolidColorBrush(self_Value.picTopFontColor);
                                FormattedText ftx = new FormattedText("﹀", CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                    new Typeface("微软雅黑"), self_Value.picTopFontSize, brushx);
                                DrawImage(dc, ftx, t_PointX, t_PointY); t_PointX += ftx.Width + 5;
                            }
                            else
                            {
                                t_str = " ";
                            }

                            DrawParamter param = paramList[j];
                            DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                            Brush brush;
                            if (par_Color == null)
                            {
                                if (ZdFunction.kPerLineBrush.Count() > 0)
                                    brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                else
                                    brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                colrindex += 1;
                            }
                            else
                            {
                                brush = new SolidColorBrush(par_Color.par_Color);
                            }
                            // Labels are the first two characters of the parameter name plus its
                            // period value; for example, par_Name "MA1" with value 5 gives "MA5:".
                            // A name shorter than two characters throws, and the error is logged.
                            if (self_Value.drawMainPicMA != 0)
                            {
                                // The selected data index is the cursor index plus the bars
                                // scrolled off to the left. -1 means no selection; like an index
                                // past the end, it falls back to the newest value.
                                int n = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;

                                t_str += param.par_Name.Substring(0, 2) + picParamList[j].par_Value.ToString() + ":";
                                if (param.par_value is List<double>)
                                {
                                    List<double> calListO = (List<double>)param.par_value;
                                    double tempData;
                                    if (self_Value.mouseSelectDataIndex != -1 && n < calListO.Count())
                                    {
                                        tempData = calListO[n];
                                    }
                                    else
                                    {
                                        tempData = calListO.Last();
                                    }
                                    // A NaN value is shown as "-"; other values use the
                                    // marketDotLen format.
                                    if (double.IsNaN(tempData))
                                    {
                                        t_str += "-";
                                    }
                                    else
                                    {
                                        t_str += tempData.ToString(self_Value.marketDotLen);
                                    }
                                }
                            }
                            else
                            {
                                // While averages are hidden, the colour just taken is handed back,
                                // so hidden entries do not use up palette colours. Only a single
                                // space is drawn for them.
                                if (par_Color == null)
                                    colrindex--;
                            }

                            // ReplaceString cuts the text at its marker and puts " 0.0" in its
                            // place.
                            t_str = ReplaceString(t_str);

                            FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);

                            point.X = t_PointX;
                            point.Y = t_PointY;
                            // X advances before the check, so a label is drawn only if its right
                            // edge plus 2 stays left of picWidth. Once one label overflows, every
                            // later label is skipped too, because X only grows.
                            t_PointX += ft.Width + 2;
                            if (t_PointX < self_Value.picWidth)
                            {
                                dc.DrawText(ft, point);
                            }
                        }
                    }
                    else
                    {
                        // The KLine part is looked up to tell whether this part repeats one of its
                        // moving averages.
                        PicPart KPArt = self_Value.picPartDrawContent.FirstOrDefault(x => x.pic_Id == 1 && x.pic_Name == "KLine");
                        bool ISMAParam = false;
                        if (KPArt != null)
                        {
                            string str;
                            for (int n = 0; n < KPArt.pic_D_Param.Count(); n++)
                            {
                                str = KPArt.pic_D_Param[n].par_Name.Substring(0, 2) + KPArt.pic_Value_Param[n].par_Value.ToString();
                                // A part named like an average label, such as "MA5", is the same
                                // series. It is skipped while averages are shown, and otherwise
                                // labelled with its own name only.
                                if (str == pic.pic_Name)
                                {
                                    ISMAParam = true;
                                    break;
                                }
                            }
                            if (ISMAParam && self_Value.drawMainPicMA != 0)
                            {
                                continue;
                            }
                        }
                        List<DrawParamter> DrawParamList = pic.pic_D_Param;
                        List<Paramter> picPara = pic.pic_Value_Param;
                        t_str += "(";
                        // Builds the title as name(values), leaving out parameters whose par_Type
                        // is "2". For example, "BOLL" with 20 and 2 gives "BOLL(20,2)"; if every
                        // value is left out, the main pane shows "BOLL()".
                        for (int j = 0; j < picPara.Count(); j++)
                        {
                            if (picPara[j].par_Type == "2") continue;
                            t_str += picPara[j].par_Value.ToString() + ",";
                        }

                        var sl = t_str.Length;
                        if (t_str.Substring(sl - 1) == ",")
                        {
                            t_str = t_str.Substring(0, sl - 1);
                        }
                        t_str += ")";
                        for (int j = 0; j < DrawParamList.Count(); j++)
                        {
                            // Only the first parameter carries the part title. Later parameters
                            // start from a single space and are drawn in their own colours.
                            if (j == 0)
                            {
                                t_str += " ";
                            }
                            else
                            {
                                t_str = " ";
                            }
                            DrawParamter param = DrawParamList[j];
                            DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                            Brush brush;
                            if (par_Color == null)
                            {
                                if (ZdFunction.kPerLineBrush.Count() > 0)
                                    brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                else
                                    brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                colrindex += 1;
                            }
                            else
                            {
                                brush = new SolidColorBrush(par_Color.par_Color);
                            }

                            t_str += DrawParamList[j].par_Name.Trim() + ":";

                            // For a repeated average, the built title is replaced by the part name
                            // alone.
                            if (ISMAParam) t_str = pic.pic_Name + ":";

                            if (param.par_value is List<double>)
                            {
                                int n = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;
                                List<double> calListO = (List<double>)param.par_value;
                                double tempData;
                                if (self_Value.mouseSelectDataIndex != -1 && n < calListO.Count())
                                {
                                    tempData = calListO[n];
                                }
                                else
                                {
                                    tempData = calListO.Last();
                                }
                                if (double.IsNaN(tempData))
                                {
                                    t_str += "-";
                                }
                                else
                                {
                                    t_str += tempData.ToString(self_Value.marketDotLen);
                                }
                            }

                            t_str = ReplaceString(t_str);

                            FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);

                            point.X = t_PointX;
                            point.Y = t_PointY;
                            t_PointX += ft.Width + 2;
                            if (t_PointX < self_Value.picWidth)
                            {
                                dc.DrawText(ft, point);
                            }
                        }
                    }
                }

                // Line-type main charts add the selected bar's close, high or low in upColor. The
                // value is converted by getPictureLineValue using comUnit and dotLen.
                if (self_Value.mainPicType == 3 || self_Value.mainPicType == 4 || self_Value.mainPicType == 5)
                {

                    int n = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;
                    MarketData data;
                    // Same index rule as above: -1, or an index past the end, uses the last entry
                    // of calDrawDataList.
                    if (self_Value.mouseSelectDataIndex != -1 && n < self_Value.calDrawDataList.Count())
                    {
                        data = self_Value.calDrawDataList[n];
                        if (n == self_Value.calDrawDataList.Count())
                        {
                            data = self_Value.calLastDataList.Last();
                        }
                    }
                    else
                    {
                        data = self_Value.calDrawDataList.Last();
                    }
                    t_PointX += 5;
                    if (self_Value.mainPicType == 3)
                        t_str = "Close:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.closePrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    else if (self_Value.mainPicType == 4)
                        t_str = "High:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.highPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    else
                        t_str = "Low:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.lowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);


                    Brush brushp = new SolidColorBrush(self_Value.upColor);

                    FormattedText ftp = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brushp);

                    point.X = t_PointX;
                    point.Y = t_PointY;
                    // This price text is drawn without the picWidth check that the other labels
                    // use.
                    dc.DrawText(ftp, point);
                    t_PointX += ftp.Width + 2;
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawMainPicTopMouseSelectData|" + exp.ToString());
            }
        }

        /// <summary>
        /// Same header layout as the mouse version, but the parameter values are always the newest
        /// ones, and parts come from lastPicPartDrawContent.
        /// </summary>
        private void drawMainPicTopLastData(DrawingContext dc, FontFamily fontFamily)
        {
            try
            {
                string t_str = "";
                double t_PointX = 0;
                Point point;
                point = new Point();
                double t_PointY = self_Value.picTopHeight + 1;
                int colrindex = 0;

                List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 1);
                t_PointX = self_Value.picLeftWidth + 2;
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    t_str = pic.pic_drawName;
                    if (pic.pic_Name == "KLine")
                    {
                        List<DrawParamter> paramList = pic.pic_D_Param;
                        List<Paramter> picParamList = pic.pic_Value_Param;
                        for (int j = 0; j < paramList.Count(); j++)
                        {
                            if (j == 0)
                            {
                                t_str = " ";
                                SolidColorBrush brushx = new SolidColorBrush(self_Value.picTopFontColor);
                                FormattedText ftx = new FormattedText("﹀", CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                    new Typeface("微软雅黑"), self_Value.picTopFontSize, brushx);
                                DrawImage(dc, ftx, t_PointX, t_PointY); t_PointX += ftx.Width + 5;
                            }
                            else
                            {
                                t_str = " ";
                            }

                            DrawParamter param = paramList[j];
                            DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                            Brush brush;
                            if (par_Color == null)
                            {
                                if (ZdFunction.kPerLineBrush.Count() > 0)
                                    brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                else
                                    brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                colrindex += 1;
                            }
                            else
                            {
                                brush = new SolidColorBrush(par_Color.par_Color);
                            }
                            if (self_Value.drawMainPicMA != 0)
                            {
                                t_str += param.par_Name.Substring(0, 2) + picParamList[j].par_Value.ToString() + ":";
                                if (param.par_value is List<double>)
                                {
                                    List<double> calListO = (List<double>)param.par_value;
                                    // The value is always the last in the list. An empty list
                                    // throws here, which ends the header and the frame.
                                    double tempData = calListO.Last();
                                    t_str += double.IsNaN(tempData) == true ? "-" : tempData.ToString(self_Value.marketDotLen);
                                }
                            }
                            else
                            {
                                if (par_Color == null)
                                    colrindex--;
                            }

                            t_str = ReplaceString(t_str);

                            FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);

                            point.X = t_PointX;
                            point.Y = t_PointY;
                            t_PointX += ft.Width + 2;
                            if (t_PointX < self_Value.picWidth)
                            {
                                dc.DrawText(ft, point);
                            }
                        }
                    }
                    else
                    {
                        //控制显示附图叠加主图信息数据

                        PicPart KPArt = self_Value.picPartDrawContent.FirstOrDefault(x => x.pic_Id == 1 && x.pic_Name == "KLine");
                        // The repeated-average check still looks for the KLine part in
                        // picPartDrawContent, not in the newest-value list.
                        bool ISMAParam = false;
                        if (KPArt != null)
                        {
                            string str;
                            for (int n = 0; n < KPArt.pic_D_Param.Count(); n++)
                            {
                                str = KPArt.pic_D_Param[n].par_Name.Substring(0, 2) + KPArt.pic_Value_Param[n].par_Value.ToString();
                                if (str == pic.pic_Name)
                                {
                                    ISMAParam = true;
                                    break;
                                }
                            }
                            if (ISMAParam && self_Value.drawMainPicMA != 0)
                            {
                                continue;
                            }
                        }
                        List<DrawParamter> DrawParamList = pic.pic_D_Param;
                        List<Paramter> picPara = pic.pic_Value_Param;
                        t_str += "(";
                        for (int j = 0; j < picPara.Count(); j++)
                        {
                            if (picPara[j].par_Type == "2") continue;
                            t_str += picPara[j].par_Value.ToString() + ",";
                        }

                        var sl = t_str.Length;
                        if (t_str.Substring(sl - 1) == ",")
                        {
                            t_str = t_str.Substring(0, sl - 1);
                        }
                        t_str += ")";
                        for (int j = 0; j < DrawParamList.Count(); j++)
                        {
                            if (j == 0)
                            {
                                t_str += " ";
                            }
                            else
                            {
                                t_str = " ";
                            }
                            DrawParamter param = DrawParamList[j];
                            DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                            Brush brush;
                            if (par_Color == null)
                            {
                                if (ZdFunction.kPerLineBrush.Count() > 0)
                                    brush = new SolidColorBrush(ZdFunction.kPerLineBrush[colrindex % ZdFunction.kPerLineBrush.Count]);
                                else
                                    brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                                colrindex += 1;
                            }
                            else
                            {
                                brush = new SolidColorBrush(par_Color.par_Color);
                            }

                            t_str += DrawParamList[j].par_Name.Trim() + ":";

                            if (ISMAParam) t_str = pic.pic_Name + ":";

                            if (param.par_value is List<double>)
                            {
                                List<double> calListO = (List<double>)param.par_value;
                                double tempData = calListO.Last();
                                t_str += double.IsNaN(tempData) == true ? "-" : tempData.ToString(self_Value.marketDotLen);
                            }

                            t_str = ReplaceString(t_str);

                            FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);

                            point.X = t_PointX;
                            point.Y = t_PointY;
                            t_PointX += ft.Width + 2;
                            if (t_PointX < self_Value.picWidth)
                            {
                                dc.DrawText(ft, point);
                            }
                        }
                    }

                }

                // The price text uses mouseSelectDataIndex just as the mouse version does, so with
                // a selection set it shows that bar instead of the newest one.
                if (self_Value.mainPicType == 3 || self_Value.mainPicType == 4 || self_Value.mainPicType == 5)
                {
                    int n = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;
                    MarketData data;
                    if (self_Value.mouseSelectDataIndex != -1 && n < self_Value.calDrawDataList.Count())
                    {
                        data = self_Value.calDrawDataList[n];
                        if (n == self_Value.calDrawDataList.Count())
                        {
                            data = self_Value.calLastDataList.Last();
                        }
                    }
                    else
                    {
                        data = self_Value.calDrawDataList.Last();
                    }
                    t_PointX += 5;
                    if (self_Value.mainPicType == 3)
                        t_str = "Close:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.closePrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    else if (self_Value.mainPicType == 4)
                        t_str = "High:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.highPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    else
                        t_str = "Low:" + ZdFunction.getPictureLineValue(self_Value.comUnit, data.lowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);

                    Brush brushp = new SolidColorBrush(self_Value.upColor);

                    FormattedText ftp = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brushp);

                    point.X = t_PointX;
                    point.Y = t_PointY;
                    dc.DrawText(ftp, point);
                    t_PointX += ftp.Width + 2;
                }

            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawMainPicTopLastData|" + exp.ToString());
            }
        }



        /// <summary>
        /// 绘制主图头上叠加图形信息
        /// </summary>
        /// <param name="dc"></param>

        private void drawMainPicTopAppendSelectData(DrawingContext dc, FontFamily fontFamily)
        {
            try
            {
                double t_PointX = 0;
                Point point;
                point = new Point();
                string t_str = "";
                double t_PointY = self_Value.picTopHeight + 1;
                int colrindex = 0;
                t_PointX = self_Value.picLeftWidth + 2;
                // In overlay mode the header is drawn only for the KLine part; other main-pane
                // parts add nothing.
                List<PicPart> DrawPicList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];

                    if (pic.pic_Name == "KLine")
                    {
                        // The overlay header is a fixed title, then the overlay instrument name in
                        // appendColor, then a spread line in the next default colour.
                        t_str = "K 叠加";
                        Brush brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                        t_str = ReplaceString(t_str);
                        FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);
                        point.X = t_PointX; point.Y = t_PointY;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                        Brush appendBrush = new SolidColorBrush(self_Value.appendColor);
                        t_str = self_Value.appendHeYue;
                        ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, appendBrush);
                        point.X = t_PointX;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                        // Bar under the cursor. Here an index below 0 or past the end shows dashes
                        // rather than falling back to the newest bar.
                        int n = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;
                        Brush crossBrush = ZdFunction.GetFengGeDefaultBrush(colrindex + 1, 0);
                        if (n >= 0 && n < self_Value.calDrawDataList.Count)
                        {
                            MarketData mainData = self_Value.calDrawDataList[n];
                            // The overlay bar is matched on exactly the same dateTime as the main
                            // bar.
                            MarketData appendData = self_Value.drawAppendDataList.Find(dp => dp.dateTime == mainData.dateTime);
                            if (appendData != null)
                            {
                                int dotLen = 0;
                                // Decimals are the larger of the two instruments' dotLen plus 2.
                                // dotLen 2 and appDotLen 1 give "f4", so closes of 3500 and 3400
                                // show a difference of 100.0000 and a ratio of 1.0294.
                                if (self_Value.dotLen > self_Value.appDotLen) { dotLen = self_Value.dotLen + 2; } else { dotLen = self_Value.appDotLen + 2; }
                                string dotLenStr = "f" + dotLen;
                                t_str = " 价差 " + (mainData.closePrice - appendData.closePrice).ToString(dotLenStr)
                                    + " 比价 " + (mainData.closePrice / appendData.closePrice).ToString(dotLenStr)
                                    + " 比例  " + self_Value.appendScal;
                            }
                            else
                            {
                                // When there is no overlay bar for that time, dashes are shown and
                                // appendScal is printed unformatted.
                                t_str = " 价差 -- 比价 -- 比例  " + self_Value.appendScal;
                            }
                        }
                        else
                        {
                            t_str = " 价差 -- 比价 -- 比例  " + self_Value.appendScal;
                        }
                        ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, crossBrush);
                        point.X = t_PointX;
                        t_PointX += ft.Width + 2;

                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawMainPicTopAppendSelectData|" + exp.ToString());
            }
        }

        /// <summary>
        /// Newest-bar version of the overlay header. Its title also names the price that line types
        /// use.
        /// </summary>
        private void drawMainPicTopAppendLastData(DrawingContext dc, FontFamily fontFamily)
        {
            try
            {
                double t_PointX = 0;
                Point point;
                point = new Point();
                string t_str = "";
                double t_PointY = self_Value.picTopHeight + 1;
                int colrindex = 0;
                List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == 1);
                t_PointX = self_Value.picLeftWidth + 2;
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];

                    if (pic.pic_Name == "KLine")
                    {
                        // The title follows mainPicType: 1 and 2 give the bar title, 3 Close, 4
                        // High, and any other value Low.
                        if (self_Value.mainPicType == 1 || self_Value.mainPicType == 2)
                        {
                            t_str = "K 叠加";
                        }
                        else if (self_Value.mainPicType == 3)
                        {
                            t_str = "Close 叠加";
                        }
                        else if (self_Value.mainPicType == 4)
                        {
                            t_str = "High 叠加";
                        }
                        else
                        {
                            t_str = "Low 叠加";
                        }
                        Brush brush = ZdFunction.GetFengGeDefaultBrush(colrindex, 0);
                        t_str = ReplaceString(t_str);
                        FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);
                        point.X = t_PointX; point.Y = t_PointY;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                        Brush appendBrush = new SolidColorBrush(self_Value.appendColor);
                        t_str = self_Value.appendHeYue;
                        ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, appendBrush);
                        point.X = t_PointX;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                        // With no newest bar the method returns after the two titles, leaving out
                        // the spread text.
                        if (self_Value.calLastDataList.Count() == 0)
                        {
                            return;
                        }
                        Brush crossBrush = ZdFunction.GetFengGeDefaultBrush(colrindex + 1, 0);
                        MarketData mainData = self_Value.calLastDataList.Last();
                        MarketData appendData = self_Value.drawAppendDataList.Find(dp => dp.dateTime == mainData.dateTime);
                        if (appendData != null)
                        {
                            int dotLen = 0;
                            if (self_Value.dotLen > self_Value.appDotLen) { dotLen = self_Value.dotLen + 2; } else { dotLen = self_Value.appDotLen + 2; }
                            string dotLenStr = "f" + dotLen;
                            // Here appendScal is formatted with the same decimals, unlike in the
                            // selection version.
                            t_str = " 价差 " + (mainData.closePrice - appendData.closePrice).ToString(dotLenStr)
                                + " 比价 " + (mainData.closePrice / appendData.closePrice).ToString(dotLenStr)
                                + " 比例  " + self_Value.appendScal.ToString(dotLenStr);
                        }
                        else
                        {
                            t_str = " 价差 --比价 -- 比例  " + self_Value.appendScal;
                        }

                        ft = new FormattedText(t_str, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, crossBrush);
                        point.X = t_PointX;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawMainPicTopAppendLastData|" + exp.ToString());
            }
        }

        /// <summary>
        /// 绘制副线内容
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="fontFamily"></param>
        /// <param name="picIndex"></param>
        private void drawPerPicTopMouseSelectData(DrawingContext dc, int picIndex, int picGapIndex, FontFamily fontFamily)
        {
            try
            {
                // t_num marks that the pane's first shown parameter has been drawn. It is not
                // reset per part, so only that first parameter carries a part title.
                int t_num = 0;
                // t_p is the palette counter for the whole pane. It runs on across parts, so
                // default colours do not restart for each part.
                int t_p = 0;
                string t_str = "";
                double t_PointX = self_Value.picLeftWidth + 2;
                Point point;
                point = new Point();
                // Cursor index shifted by the bars scrolled off the left edge. -1 means no
                // selection.
                int dataIndex = self_Value.mouseSelectDataIndex + self_Value.picBeforeData;
                // The header row sits 1 px below the pane's divider, picGapLine[picGapIndex].
                double t_PointY = self_Value.picGapLine[picGapIndex].GetYValue() + 1;
                List<PicPart> DrawPicList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == picIndex);
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    t_str = pic.pic_drawName + "(";
                    List<Paramter> picPara = pic.pic_Value_Param;

                    for (int k = 0; k < picPara.Count(); k++)
                    {
                        if (picPara[k].par_Type == "2") continue;
                        t_str += picPara[k].par_Value.ToString() + ",";

                    }
                    var sl = t_str.Length;
                    if (t_str.Substring(sl - 1) == ",")
                    {
                        t_str = t_str.Substring(0, sl - 1);
                    }
                    t_str += ")";
                    sl = t_str.Length;
                    // A title with no shown values drops its empty brackets, so "VOL()" becomes
                    // "VOL".
                    if (t_str.Substring(sl - 1) == ")" && t_str.Substring(sl - 2, 1) == "(")
                    {
                        t_str = t_str.Substring(0, sl - 2);
                    }

                    SolidColorBrush brushx = new SolidColorBrush(self_Value.picTopFontColor);
                    FormattedText ftx = new FormattedText("﹀", CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface("微软雅黑"), self_Value.picTopFontSize, brushx);
                    point.X = t_PointX;
                    point.Y = t_PointY;
                    // In this version each part gets its own dropdown marker before its text.
                    DrawImage(dc, ftx, t_PointX, t_PointY);
                    t_PointX += ftx.Width + 5;

                    // Volume parts show the bar's volume, read from calDrawDataList rather than
                    // from a parameter list, and rounded with "f0": 12345.6 shows as 12346.
                    if (pic.pic_Name == "TradeVol")
                    {
                        //成交量文字数据 获取方式与指针数据不同
                        if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() > 0)
                        {
                            if (dataIndex != -1 && dataIndex < self_Value.calDrawDataList.Count())
                            {
                                t_str += " " + self_Value.calDrawDataList[dataIndex].tradeVol.ToString("f0") + " ";
                            }
                            else
                            {
                                t_str += " " + self_Value.calDrawDataList.Last().tradeVol.ToString("f0") + " ";
                            }
                        }
                    }

                    List<DrawParamter> DrawParamList = pic.pic_D_Param;
                    for (int j = 0; j < DrawParamList.Count(); j++)
                    {
                        DrawParamter param = DrawParamList[j];

                        if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }

                        // The first drawn parameter appends to the title. Later ones replace the
                        // text with a single space, dropping their own part's title.
                        if (t_num == 0)
                        {
                            t_str += " ";
                        }
                        else
                        {
                            t_str = " ";
                        }
                        DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                        Brush brush;
                        if (par_Color == null)
                        {
                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[t_p % ZdFunction.kPerLineBrush.Count]);
                            else
                                brush = ZdFunction.GetFengGeDefaultBrush(t_p, 0);
                            t_p += 1;
                        }
                        else
                        {
                            brush = new SolidColorBrush(par_Color.par_Color);
                        }

                        // The full par_Name is used here, unlike the two-letter labels in the main
                        // pane.
                        t_str += DrawParamList[j].par_Name + ":";

                        if (param.par_value is List<double>)
                        {
                            List<double> calListO = (List<double>)param.par_value;
                            if (calListO != null)
                            {
                                if (dataIndex != -1 && dataIndex < calListO.Count())
                                {
                                    // Volume parameters use two decimals and show "-" when
                                    // IsStockIndex is set. Other parts use marketDotLen.
                                    if (pic.pic_Name == "TradeVol")
                                    {
                                        double tS = calListO[dataIndex];
                                        t_str += (!double.IsNaN(tS) && !self_Value.IsStockIndex) ? tS.ToString("f2") : "-";
                                    }
                                    else
                                    {
                                        double tS = calListO[dataIndex];
                                        t_str += double.IsNaN(tS) == true ? "-" : tS.ToString(self_Value.marketDotLen);
                                    }
                                }
                                else if (calListO != null && calListO.Count() > 0)
                                {
                                    if (pic.pic_Name == "TradeVol")
                                    {
                                        double p = calListO.Last();
                                        t_str += (!double.IsNaN(p) && !self_Value.IsStockIndex) ? p.ToString("f2") : "-";
                                    }
                                    else
                                    {
                                        double p = calListO.Last();
                                        t_str += double.IsNaN(p) == true ? "-" : p.ToString(self_Value.marketDotLen);
                                    }
                                }
                            }
                        }

                        t_str = ReplaceString(t_str);

                        // Sub-pane text uses mouseSelectDataFontSize, not the picPartFontSize of
                        // the main header.
                        FormattedText ft = new FormattedText(t_str, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, brush);

                        point.X = t_PointX;
                        point.Y = t_PointY;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }

                        t_num = 1;
                    }
                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawPerPicTopMouseSelectData|" + exp.ToString());
            }
        }

        /// <summary>
        /// Newest-value header for one sub-pane. It follows the same title and label rules as the
        /// selection version, with parts taken from lastPicPartDrawContent.
        /// </summary>
        private void drawPerPicTopLastData(DrawingContext dc, int picIndex, int picGapIndex, FontFamily fontFamily)
        {
            try
            {
                int t_num = 0;
                int t_p = 0;
                string t_str = "";
                FormattedText ft;
                double t_PointX = self_Value.picLeftWidth + 2;
                Point point;
                point = new Point();
                double t_PointY = self_Value.picGapLine[picGapIndex].GetYValue() + 1;
                List<PicPart> DrawPicList = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == picIndex);
                for (int i = 0; i < DrawPicList.Count(); i++)
                {
                    PicPart pic = DrawPicList[i];
                    t_str = pic.pic_drawName + "(";
                    List<Paramter> picPara = pic.pic_Value_Param;
                    for (int k = 0; k < picPara.Count(); k++)
                    {
                        if (picPara[k].par_Type == "2") continue;
                        t_str += picPara[k].par_Value.ToString() + ",";

                    }
                    var sl = t_str.Length;
                    if (t_str.Substring(sl - 1) == ",")
                    {
                        t_str = t_str.Substring(0, sl - 1);
                    }
                    t_str += ")";
                    sl = t_str.Length;
                    if (t_str.Substring(sl - 1) == ")" && t_str.Substring(sl - 2, 1) == "(")
                    {
                        t_str = t_str.Substring(0, sl - 2);
                    }
                    //成交量
                    if (pic.pic_Name == "TradeVol")
                    {
                        if (self_Value.calLastDataList != null && self_Value.calLastDataList.Count() > 0)
                        {

                            // The volume comes from the newest entry of calLastDataList.
                            t_str += " " + self_Value.calLastDataList.Last().tradeVol.ToString("f0") + " ";
                        }
                    }

                    List<DrawParamter> DrawParamList = pic.pic_D_Param;
                    for (int j = 0; j < DrawParamList.Count(); j++)
                    {
                        DrawParamter param = DrawParamList[j];

                        if (param.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }

                        // Here the marker is drawn once, before the pane's first shown parameter,
                        // not once per part.
                        if (t_num == 0)
                        {
                            t_str += " ";
                            SolidColorBrush brushx = new SolidColorBrush(self_Value.picTopFontColor);
                            FormattedText ftx = new FormattedText("﹀", CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                new Typeface("微软雅黑"), self_Value.picTopFontSize, brushx);
                            DrawImage(dc, ftx, t_PointX, t_PointY);
                            t_PointX += ftx.Width + 5;
                        }
                        else
                        {
                            t_str = " ";
                        }
                        DrawColor par_Color = pic.pic_Color_Param.Find(par => par.par_Name.Equals(param.par_Name));
                        Brush brush;
                        if (par_Color == null)
                        {
                            if (ZdFunction.kPerLineBrush.Count() > 0)
                                brush = new SolidColorBrush(ZdFunction.kPerLineBrush[t_p % ZdFunction.kPerLineBrush.Count]);
                            else
                                brush = ZdFunction.GetFengGeDefaultBrush(t_p, 0);
                            t_p += 1;
                        }
                        else
                        {
                            brush = new SolidColorBrush(par_Color.par_Color);
                        }

                        t_str += DrawParamList[j].par_Name + ":";
                        if (param.par_value is List<double>)
                        {
                            List<double> calListO = (List<double>)param.par_value;
                            if (calListO != null && calListO.Count() > 0)
                            {
                                double p = calListO.Last();
                                string pString = "-";
                                // NaN keeps "-". Otherwise volume parameters use "f2" and others
                                // marketDotLen, and no IsStockIndex check is made in this version.
                                if (!double.IsNaN(p))
                                    if (pic.pic_Name == "TradeVol")
                                    {
                                        pString = p.ToString("f2");
                                    }
                                    else
                                    {

                                        pString = p.ToString(self_Value.marketDotLen);
                                    }
                                t_str += pString;
                            }
                        }
                        t_str = ReplaceString(t_str);

                        ft = new FormattedText(t_str, CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.mouseSelectDataFontSize, brush);

                        point.X = t_PointX;
                        point.Y = t_PointY;
                        t_PointX += ft.Width + 2;
                        if (t_PointX < self_Value.picWidth)
                        {
                            dc.DrawText(ft, point);
                        }

                        t_num = 1;
                    }
                }
                // A pane with no parts still gets the marker at the start of its row.
                if (DrawPicList.Count == 0)
                {
                    t_str += " ";
                    SolidColorBrush brushx = new SolidColorBrush(self_Value.picTopFontColor);
                    FormattedText ftx = new FormattedText("﹀", CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface("微软雅黑"), self_Value.picTopFontSize, brushx);
                    DrawImage(dc, ftx, t_PointX, t_PointY);
                    t_PointX += ftx.Width + 5;

                }
            }
            catch (Exception exp)
            {
                PicErrLogFile.picErrorLog.log(5, "LastPicCanvas|drawPerPicTopLastData|" + exp.ToString());
            }
        }

        /// <summary>
        /// Only requests a new render. WPF then runs OnRender, which reads whatever self_Value
        /// holds at that time.
        /// </summary>
        public void MouseMoveOut()
        {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Same single step as MouseMoveOut: the newest bar and lines are recomputed from
        /// self_Value on the next render.
        /// </summary>
        public void calLastDrawData()
        {
            this.InvalidateVisual();
        }

        private string ReplaceString(string inPut)
        {
            string str = @"非数字";
            // If the marker appears after position 0, everything from it on becomes " 0.0"; for
            // example, "MA5:" followed by the marker turns into "MA5: 0.0". A marker at position
            // 0, or no marker, leaves the input unchanged.
            int n = inPut.IndexOf(str);
            if (n > 0)
            {
                return inPut.Substring(0, n) + " 0.0";
            }
            else
            {
                return inPut;
            }
        }

        /// <summary>
        ///绘制图表本身最高值最低值叠加标志显示 
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="index"></param>
        /// <param name="data"></param>
        /// <param name="price"></param>
        private void DrawHighOrLowLogo(DrawingContext dc, int index, KLinePicDraw data, int price = 0)
        {
            // The marker is anchored to the bar's low when price is 0 and to its high for any
            // other value, through getPriceYValue codes 5 and 4, the same codes the header maps to
            // Low and High.
            double yPot = 0;
            string priceVal = "";
            Point point;
            point = new Point();
            Point point2;
            point2 = new Point();
            if (price == 0)
            {
                yPot = data.getPriceYValue(5);
                priceVal = ZdFunction.getPictureLineValue(self_Value.comUnit, data.LowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
            }
            else
            {
                yPot = data.getPriceYValue(4);
                priceVal = ZdFunction.getPictureLineValue(self_Value.comUnit, data.HighPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
            }
            Brush brush = new SolidColorBrush(self_Value.logoColor);
            FontFamily fontFamily = new FontFamily(self_Value.picPartFontName);
            FormattedText ft = new FormattedText(priceVal, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), self_Value.picPartFontSize, brush);
            // Bar centre from the slot index, using the same formula as the live bars.
            double p = index * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
            Pen pen = new Pen();
            pen.Thickness = 0.5;
            pen.Brush = brush;
            // The text and a 20 px arrow go left of the bar when they fit, otherwise right. With
            // picLeftWidth 50, kPicWidth 3 and a text width of 40, the bar centre must be at least
            // 118.
            if (p >= self_Value.picLeftWidth + self_Value.kPicWidth + 25 + ft.Width)
            {
                point.X = p;
                point.Y = yPot;
                point2.X = p - 20;
                point2.Y = yPot;
                // A 20 px shaft ends at the bar; the two short strokes below draw the arrow head 4
                // px back and 2 px up and down.
                pen.EndLineCap = PenLineCap.Triangle;
                dc.DrawLine(pen, point2, point);
                if (price == 0)
                {//如果是最低值
                    // Low labels sit above the shaft, moved up by the text height. High labels
                    // hang below it, starting at the shaft's y.
                    dc.DrawText(ft, new Point(point2.X - ft.Width, yPot - ft.Height));
                }
                else
                {
                    dc.DrawText(ft, new Point(point2.X - ft.Width, yPot));
                }
                dc.DrawLine(pen, point, new Point(point.X - 4, point.Y - 2));
                dc.DrawLine(pen, point, new Point(point.X - 4, point.Y + 2));
            }
            else
            {
                // Right-hand placement mirrors the left one: the shaft runs from the bar to 20 px
                // right, with the text starting at the shaft's far end.
                point.X = p;
                point.Y = yPot;
                point2.X = p + 20;
                point2.Y = yPot;
                pen.EndLineCap = PenLineCap.Triangle;
                dc.DrawLine(pen, point2, point);
                if (price == 0)
                {//如果是最低值
                    point2.Y = point2.Y - ft.Height;
                    dc.DrawText(ft, point2);
                }
                else
                {
                    dc.DrawText(ft, point2);
                }
                dc.DrawLine(pen, point, new Point(point.X + 4, point.Y - 2));
                dc.DrawLine(pen, point, new Point(point.X + 4, point.Y + 2));
            }
        }

        /// <summary>
        /// 绘制持有线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawHoldLine(DrawingContext dc, HoldData holdData, double yValue)
        {
            // holdDire 1 uses one fixed colour and any other value another. The line is 1.2 px
            // thick and spans picLeftWidth to picWidth.
            Color DrawColors = Colors.Green;
            if (holdData.holdDire == 1)
            {
                DrawColors = Color.FromRgb(131, 79, 255);
            }
            else
            {
                DrawColors = Color.FromRgb(4, 142, 52);
            }

            Pen pen = new Pen();
            pen.Thickness = 1.2;
            pen.DashStyle = DashStyles.Solid;
            SolidColorBrush brush = new SolidColorBrush(DrawColors);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }


        /// <summary>
        /// 绘制持有线文字
        /// </summary>
        /// <param name="dc"></param>
        private void DrawHoldText(DrawingContext dc, HoldData holdData, double yValue)
        {
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);
            // Text comes from holdData.DataString with ChartText. It sits on a fixed box 160 px
            // wide and 16 px high just above the line, starting 10 px right of the axis; the box
            // does not grow with the text.
            string holdString = holdData.DataString(self_Value.ChartText);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;

            Pen borderPen = new Pen();
            Brush borderBrush = new SolidColorBrush(self_Value.tenCursorTextColor);
            borderPen.Brush = borderBrush;

            Brush brushRect = new SolidColorBrush(self_Value.tenCursorRectColor);
            Rect rectHoldTitle = new Rect(new Point(self_Value.picLeftWidth + 10, yValue - 16), new Point(self_Value.picLeftWidth + 170, yValue));
            dc.DrawRectangle(brushRect, borderPen, rectHoldTitle);

            dc.DrawText(txtDrawTickVol, new Point(startTimeX, yValue - 16));
        }


        /// <summary>
        /// 绘制持有中类型
        /// </summary>
        /// <param name="dc"></param>
        private void DrawHoldText2(DrawingContext dc, HoldData holdData, double yValue, double xValue)
        {
            // Colour for labels of off-scale holdings: red by default, green when holdMoney is
            // negative or holdDire is 2.
            Color tmpColor = Colors.Red;
            if (holdData.holdMoney < 0)
            {
                tmpColor = Colors.Green;
            }
            if (holdData.holdDire == 2)
            {
                tmpColor = Colors.Green;
            }
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(tmpColor);
            string holdString = holdData.DataString(self_Value.ChartText);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            // No box is drawn. The text sits 16 px above the pinned line, starting at xValue.
            dc.DrawText(txtDrawTickVol, new Point(xValue, yValue - 16));
        }

        private void DrawHoldData(DrawingContext dc, List<HoldData> holdDataList)
        {
            // A null or empty list draws nothing.
            if (holdDataList == null || holdDataList.Count <= 0)
            {
                return;
            }
            else
            {
                foreach (HoldData holdData in holdDataList)
                {
                    double price = holdData.holdPrice;
                    double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
                    // holdPrice goes through getRealPrice with the instrument looked up from
                    // cas.HeYuCode before mapping. A null cas throws, and the error is logged by
                    // OnRender.
                    double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(cas.HeYuCode, TradeType.期权), price);
                    // Example: oneMaxValue 110, oneMinValue 90, oneHeight 200 and t_Top 20 give 10
                    // px per unit, so a price of 100 lands at y 120.
                    var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
                    // y is NaN when the price is NaN, or when the maximum equals the minimum and
                    // the price equals them. NaN returns from the whole method, so the remaining
                    // holdings are not drawn this frame.
                    if (double.IsNaN(y))
                    {
                        return;
                    }
                    // An off-scale hold is pinned to the edge, and the loop moves on to the
                    // next hold.
                    if (self_Value.oneMaxValue <= realprice)
                    {
                        y = t_Top;
                        double colX = self_Value.picLeftWidth + 15;
                        DrawHoldLine(dc, holdData, y);
                        DrawHoldText2(dc, holdData, y, colX);
                        continue;
                    }
                    if (realprice <= self_Value.oneMinValue)
                    {
                        y = t_Top + self_Value.oneHeight;
                        double colX = self_Value.picLeftWidth + 15;
                        DrawHoldLine(dc, holdData, y);
                        DrawHoldText2(dc, holdData, y, colX);
                        continue;
                    }

                    // A holding inside the range gets its line and the boxed label.
                    DrawHoldLine(dc, holdData, y);
                    DrawHoldText(dc, holdData, y);
                }
            }
        }

        /// <summary>
        /// 绘制持有线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawHoldData(DrawingContext dc)
        {
            // Draws every holding in self_Value.holdDraw. OnRender calls it only while
            // m_isVisualDrawLine is true.
            DrawHoldData(dc, self_Value.holdDraw);
        }

        /// <summary>
        /// A dashed 1.2 px line in the canvas line colour across the plot width at the order's y.
        /// </summary>
        public void DrawGuaLine(DrawingContext dc, OrderDrawLine guadan, double yValue)
        {
            Pen pen = new Pen();
            pen.Thickness = 1.2;
            pen.DashStyle = DashStyles.Dash;
            SolidColorBrush brush = new SolidColorBrush(DrawLineColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }

        public void DrawGuaText(DrawingContext dc, OrderDrawLine guadan, double yValue)
        {
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);
            // The label comes from guadan.DataString(m_language) and uses the same 160 by 16 box
            // layout as holding labels.
            string holdString = guadan.DataString(m_language);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;

            Pen borderPen = new Pen();
            Brush borderBrush = new SolidColorBrush(self_Value.tenCursorTextColor);
            borderPen.Brush = borderBrush;

            Brush brushRect = new SolidColorBrush(self_Value.tenCursorRectColor);
            Rect rectHoldTitle = new Rect(new Point(self_Value.picLeftWidth + 10, yValue - 16), new Point(self_Value.picLeftWidth + 170, yValue));
            dc.DrawRectangle(brushRect, borderPen, rectHoldTitle);

            dc.DrawText(txtDrawTickVol, new Point(startTimeX, yValue - 16));
        }


        /// <summary>
        /// 绘制挂单中类型
        /// </summary>
        /// <param name="dc"></param>
        private void DrawGuaDanText2(DrawingContext dc, OrderDrawLine drawLine, double yValue, double xValue)
        {
            // Text-only label at xValue, 16 px above the line, in the canvas line colour.
            Color tmpColor = Colors.Black;
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);
            string holdString = drawLine.DataString(m_language);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            dc.DrawText(txtDrawTickVol, new Point(xValue, yValue - 16));
        }

        /// <summary>
        /// Separate from self_Value.StockInfo, which is what DrawCurrPriceData reads.
        /// </summary>
        public StockInfo StockInfo { get; set; }

        public void DrawGuaData(DrawingContext dc, List<OrderDrawLine> guadanList)
        {
            try
            {
                // A null list throws here, and the error is rethrown below. An empty list draws
                // nothing.
                if (guadanList.Count <= 0)
                {
                    return;
                }
                foreach (OrderDrawLine guadan in guadanList)
                {
                    double price = Convert.ToDouble(guadan.Price);
                    double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
                    double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(guadan.Ins,
                        TradeType.期权), price);
                    var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
                    // YValue is stored before the NaN and range checks, so an off-scale order
                    // keeps its unclamped y.
                    guadan.YValue = y;
                    // NaN ends the loop, so the orders after it are not drawn this frame.
                    if (double.IsNaN(y))
                    {
                        return;
                    }
                    // Off-scale orders draw nothing. Only orders inside the main pane range get a
                    // line and a label.
                    if (self_Value.oneMaxValue <= realprice)
                    {
                        y = t_Top;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if ((decimal)guadan.PriceFloat >= Convert.ToDecimal(self_Value.oneMaxValue))
                            colX = colX - 200;
                    }
                    else if (realprice <= self_Value.oneMinValue)
                    {
                        y = t_Top + self_Value.oneHeight;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if ((decimal)guadan.PriceFloat <= Convert.ToDecimal(self_Value.oneMinValue))
                            colX = colX - 200;
                    }
                    else
                    {
                        DrawGuaLine(dc, guadan, y);
                        DrawGuaText(dc, guadan, y);
                    }
                }
            }
            catch (System.Exception err)
            {
                // Errors are rethrown as a new Exception that carries only the message, and
                // OnRender's catch logs it.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// 绘制挂单
        /// </summary>
        /// <param name="dc"></param>
        public void DrawGuaData(DrawingContext dc)
        {
            // Draws the orders in self_Value.guadanDrawList, shown by OnRender while
            // cas.m_isViewConditionLine is set.
            DrawGuaData(dc, self_Value.guadanDrawList);
        }



        //鼠标移动挂单，设置为挂单

        public void DrawMouseMoveLine(DrawingContext dc, double moveValue)
        {
            // The given price is mapped as it is, without getRealPrice, so it must already be on
            // the chart's scale. OnRender does not call this method.
            double price = moveValue;
            double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
            // No range check follows, so a price outside the pane gives a y above or below it.
            var y = (self_Value.oneMaxValue - price) * dotVal + t_Top;
            if (double.IsNaN(y))
            {
                return;
            }
            Pen pen = new Pen();
            pen.Thickness = 1.2;
            pen.DashStyle = DashStyles.Dash;
            SolidColorBrush brush = new SolidColorBrush(DrawLineColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, y), new Point(self_Value.picWidth, y));



            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brushstring = new SolidColorBrush(DrawLineColor);
            // The label is built by DataString from the stored language, lot count and direction,
            // and drawn 15 px right of the axis and 16 px above the line.
            string holdString = DataString(m_language, price, m_vol, m_DIRECTION);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brushstring);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;
            dc.DrawText(txtDrawTickVol, new Point(startTimeX, y - 16));
        }

        /// <summary>
        /// Builds an order label from direction and language codes. Language 1 uses Chinese words
        /// and -1 English words.
        /// </summary>
        public string DataString(int language, double price, uint vol, int direction)
        {
            // Only language 1 or -1 with direction 1 to 4 gives a label; every other combination
            // returns "". For example, direction 1, language -1, vol 3 and price 2.5 give
            // "Buy:3Shares2.5". The price is formatted with the current culture.
            if (direction == 1 && language == 1)
            {
                return "买:" + vol.ToString() + "手" + price.ToString();
            }
            else if (direction == 1 && language == -1)
            {
                return "Buy:" + vol.ToString() + "Shares" + price.ToString();
            }
            else if (direction == 2 && language == 1)
            {
                return "卖:" + vol.ToString() + "手" + price.ToString();
            }
            else if (direction == 2 && language == -1)
            {
                return "SellShort:" + vol.ToString() + "Shares" + price.ToString();
            }
            else if (direction == 3 && language == 1)
            {
                return "平仓:" + vol.ToString() + "手" + price.ToString();
            }
            else if (direction == 3 && language == -1)
            {
                return "Close:" + vol.ToString() + "Shares" + price.ToString();
            }
            else if (direction == 4 && language == 1)
            {
                return "反手:" + price.ToString();
            }
            else if (direction == 4 && language == -1)
            {
                return "Reserve:" + price.ToString();
            }
            return "";
        }

        /// <summary>
        /// A null position draws nothing.
        /// </summary>
        public void DrawGuaDanRealLine(DrawingContext dc, UserGuaDanPosition GuaDanguadan, double yValue)
        {
            Color tmpColor = Colors.Black;
            if (GuaDanguadan == null)
            {
                return;
            }

            Pen pen = new Pen();
            pen.Thickness = 1.2;
            // DashDotDot style at 1.2 px in the canvas line colour, across the plot width.
            pen.DashStyle = DashStyles.DashDotDot;
            SolidColorBrush brush = new SolidColorBrush(DrawLineColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }


        /// <summary>
        /// 绘制挂单
        /// </summary>
        /// <param name="dc"></param>
        public void DrawGuaDanRealText(DrawingContext dc, UserGuaDanPosition GuaDanguadan, double yValue)
        {
            if (GuaDanguadan == null)
            {
                return;
            }

            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);

            // The text comes from the position's DataString with language and marketDotLen, and is
            // drawn with no background box, 16 px above the line.
            string holdString = GuaDanguadan.DataString(m_language, self_Value.marketDotLen);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;
            dc.DrawText(txtDrawTickVol, new Point(startTimeX, yValue - 16));
        }


        /// <summary>
        /// 绘制挂单中类型
        /// </summary>
        /// <param name="dc"></param>
        private void DrawGuaDanRealText2(DrawingContext dc, UserGuaDanPosition GuaDandrawLine, double yValue, double xValue)
        {
            // Black text at xValue, 16 px above the line; a null position draws nothing.
            Color tmpColor = Colors.Black;
            if (GuaDandrawLine == null)
            {
                return;
            }
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(tmpColor);

            string holdString = GuaDandrawLine.DataString(m_language, self_Value.marketDotLen);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            dc.DrawText(txtDrawTickVol, new Point(xValue, yValue - 16));
        }

        /// <summary>
        /// Pending orders. Off-scale orders are skipped.
        /// </summary>
        public void DrawWeiTuoData(DrawingContext dc, UserGuaDanPosition[] guadanListArray)
        {
            try
            {
                // A null or empty array draws nothing.
                if (guadanListArray == null || guadanListArray.Length == 0)
                {
                    return;
                }
                foreach (var GuaDanguadan in guadanListArray)
                {
                    double price = Convert.ToDouble(GuaDanguadan.PosPrice);
                    double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(cas.HeYuCode, TradeType.期权), price);
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);

                    var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
                    // NaN returns from the method, so the positions after it are not drawn this
                    // frame.
                    if (double.IsNaN(y))
                    {
                        return;
                    }
                    // Positions at or above the top of the range, or at or below the bottom, are
                    // skipped with continue, and drawing goes on with the next one.
                    if (self_Value.oneMaxValue <= realprice)
                    {
                        y = t_Top;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (price >= self_Value.oneMaxValue)
                            colX = colX - 200;
                        continue;

                    }
                    if (realprice <= self_Value.oneMinValue)
                    {
                        y = t_Top + self_Value.oneHeight;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (price <= self_Value.oneMinValue)
                            colX = colX - 200;
                        continue;
                    }
                    // A position inside the range gets the DashDotDot line and its label.
                    DrawGuaDanRealLine(dc, GuaDanguadan, y);
                    DrawGuaDanRealText(dc, GuaDanguadan, y);

                }
            }
            catch (System.Exception err)
            {
                // Errors are rethrown as a new Exception carrying only the message; OnRender's
                // catch logs it.
                throw new Exception(err.Message);
            }
        }

        public void DrawWeiTuoData(DrawingContext dc)
        {
            // Draws the positions in self_Value.GuaDanDrawArray.
            DrawWeiTuoData(dc, self_Value.GuaDanDrawArray);
        }
        /// <summary>
        /// 绘制持有盈亏限制委托线
        /// </summary>
        /// <param name="dc"></param>


        private void DrawPLine(DrawingContext dc, HoldData holdData, double yValue)
        {
            // Fixed colour, dashed, 1.2 px wide, across the plot width at the profit target's y.
            Color tmpColor = Color.FromRgb(255, 61, 69);
            Pen pen = new Pen();
            pen.Thickness = 1.2;
            pen.DashStyle = DashStyles.Dash;
            SolidColorBrush brush = new SolidColorBrush(tmpColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }

        /// <summary>
        /// 绘制持有盈亏限制委托线
        /// </summary>
        /// <param name="dc"></param>

        private void DrawPText(DrawingContext dc, HoldData holdData, double yValue)
        {
            Color tmpColor = Colors.Black;
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);
            // The label comes from ProfitString with ChartText and marketDotLen, placed 15 px
            // right of the axis and 16 px above the line.
            string holdString = holdData.ProfitString(self_Value.ChartText, self_Value.marketDotLen);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;
            dc.DrawText(txtDrawTickVol, new Point(startTimeX, yValue - 16));
        }

        /// <summary>
        /// Draws one profit-target line per holding whose target lies inside the main pane range.
        /// </summary>
        private void DrawPData(DrawingContext dc, List<HoldData> holdDataList)
        {
            if (holdDataList == null || holdDataList.Count <= 0)
            {
                return;
            }
            else
            {
                foreach (HoldData holdData in holdDataList)
                {
                    // A holding without both a positive PosSetProfitDot and a positive
                    // PosSetProfitPric has no target line.
                    if (holdData.PosSetProfitDot <= 0 || holdData.PosSetProfitPric <= 0)
                    {
                        continue;
                    }
                    double price = holdData.PosSetProfitPric;
                    double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(cas.HeYuCode, TradeType.期权), price);
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);

                    var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
                    // NaN skips only this holding, while the holding, order and position lines
                    // stop their loops on NaN.
                    if (double.IsNaN(y))
                    {
                        continue;
                    }
                    // Targets at or beyond either edge of the range draw nothing; only in-range
                    // targets get a line and text.
                    if (self_Value.oneMaxValue <= realprice)
                    {
                        y = t_Top;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (holdData == self_Value.holdDraw2 && holdData.holdPrice >= self_Value.oneMaxValue)
                            colX = colX - 200;
                    }
                    else if (realprice <= self_Value.oneMinValue)
                    {
                        y = t_Top + self_Value.oneHeight;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (holdData == self_Value.holdDraw2 && holdData.holdPrice <= self_Value.oneMinValue)
                            colX = colX - 200;
                    }
                    else
                    {
                        DrawPLine(dc, holdData, y);
                        DrawPText(dc, holdData, y);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制持有盈亏限制委托线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawPData(DrawingContext dc)
        {
            DrawPData(dc, self_Value.holdDraw);
        }

        /// <summary>
        /// 绘制持有盈亏限制止损线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawSLine(DrawingContext dc, HoldData holdData, double yValue)
        {
            // Fixed colour, dashed, 1.2 px wide, with the same geometry as the profit line.
            Color tmpColor = Color.FromRgb(24, 175, 76);
            Pen pen = new Pen();
            pen.Thickness = 1.2;
            pen.DashStyle = DashStyles.Dash;
            SolidColorBrush brush = new SolidColorBrush(tmpColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }


        /// <summary>
        /// 绘制持有盈亏限制止损线文字
        /// </summary>
        /// <param name="dc"></param>

        private void DrawSText(DrawingContext dc, HoldData holdData, double yValue)
        {
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);
            // The label comes from LossString with ChartText and marketDotLen, in the same
            // position as the profit text.
            string holdString = holdData.LossString(self_Value.ChartText, self_Value.marketDotLen);
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);
            double startTimeY = 0;
            double startTimeX = self_Value.picLeftWidth + 15;
            dc.DrawText(txtDrawTickVol, new Point(startTimeX, yValue - 16));
        }

        /// <summary>
        /// 绘制持有盈亏限制委托线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawSData(DrawingContext dc, List<HoldData> holdDataList)
        {
            // A null or empty list draws nothing.
            if (holdDataList == null || holdDataList.Count <= 0)
            {
                return;
            }
            else
            {
                foreach (HoldData holdData in holdDataList)
                {
                    // A holding without both a positive PosSetStoplossDot and a positive
                    // PosSetStoplossPrice has no stop line.
                    if (holdData.PosSetStoplossDot <= 0 || holdData.PosSetStoplossPrice <= 0)
                    {
                        continue;
                    }

                    double price = holdData.PosSetStoplossPrice;
                    double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(cas.HeYuCode, TradeType.期权), price);

                    double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                    double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);

                    var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
                    // NaN skips only this holding, as in the profit lines.
                    if (double.IsNaN(y))
                    {
                        continue;
                    }
                    if (self_Value.oneMaxValue <= realprice)
                    {
                        y = t_Top;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (holdData == self_Value.holdDraw2 && holdData.holdPrice >= self_Value.oneMaxValue)
                            colX = colX - 200;
                    }
                    else if (realprice <= self_Value.oneMinValue)
                    {
                        y = t_Top + self_Value.oneHeight;
                        double colX = self_Value.picLeftWidth + self_Value.picWidth - 220;
                        if (holdData == self_Value.holdDraw2 && holdData.holdPrice <= self_Value.oneMinValue)
                            colX = colX - 200;
                    }
                    else
                    {
                        // Only stops inside the range are drawn; stops at or beyond either edge
                        // draw nothing.
                        DrawSLine(dc, holdData, y);
                        DrawSText(dc, holdData, y);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制持有盈亏限制委托线
        /// </summary>
        /// <param name="dc"></param>
        private void DrawSData(DrawingContext dc)
        {
            DrawSData(dc, self_Value.holdDraw);
        }
        /// <summary>
        /// Draws the header marker: the image when set, otherwise the glyph text passed in.
        /// </summary>
        private void DrawImage(DrawingContext dc, FormattedText ft, double x, double y)
        {
            try
            {
                // With no image, the glyph text is drawn 2 px lower instead.
                if (dropdownimage == null)
                {
                    dc.DrawText(ft, new Point(x, y + 2));
                }
                else
                {
                    // The image is drawn at its own size, offset 5 px right and 3 px down. Any
                    // exception here is swallowed, so a failing marker does not end the header.
                    dc.DrawImage(dropdownimage, new System.Windows.Rect(x + 5, y + 3, dropdownimage.Width, dropdownimage.Height));
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 绘制Y轴当前价格度数据
        /// </summary>
        /// <param name="dc"></param>
        private void DrawCurrPriceData(DrawingContext dc)
        {
            DrawCurrPriceData(dc, self_Value.StockInfo);
        }


        /// <summary>
        /// 绘制Y轴当前价格度数据
        /// </summary>
        /// <param name="dc"></param>
        private void DrawCurrPriceData(DrawingContext dc, StockInfo info)
        {
            // No info, an empty price or a dash placeholder draws nothing.
            if (info == null || string.IsNullOrEmpty(info.currPrice) || info.currPrice == "—")
            {
                return;
            }

            // double.Parse uses the current culture. Text it cannot parse throws, and OnRender
            // logs the error.
            double price = double.Parse(info.currPrice);

            double t_Top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            double dotVal = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
            // The parsed price goes through getRealPrice with the instrument from cas.HeYuCode,
            // the same as the holding lines.
            double realprice = GlobalFunctions.getRealPrice(GlobalFunctions.GetStockInfo(cas.HeYuCode, TradeType.期权), price);
            var y = (self_Value.oneMaxValue - realprice) * dotVal + t_Top;
            if (double.IsNaN(y))
            {
                return;
            }
            // Unlike orders and targets, an off-scale price is still drawn: it is pinned to the
            // top or bottom edge and labelled in red.
            if (self_Value.oneMaxValue <= realprice)
            {
                y = t_Top;
                double colX = self_Value.picLeftWidth + 15;
                DrawCurrPriceLine(dc, info, y);
                DrawCurrPriceText2(dc, info, y, colX);
            }
            else if (realprice <= self_Value.oneMinValue)
            {
                y = t_Top + self_Value.oneHeight;
                double colX = self_Value.picLeftWidth + 15;
                DrawCurrPriceLine(dc, info, y);
                DrawCurrPriceText2(dc, info, y, colX);
            }
            else
            {
                // A price inside the range gets the line and boxed labels on both axes.
                DrawCurrPriceLine(dc, info, y);
                DrawCurrPriceText(dc, info, y);
            }
        }


        /// <summary>
        /// Colour comes from LatestPriceLineColor in the global chart colour config. The line is
        /// 0.8 px, DashDot, across the plot width.
        /// </summary>
        private void DrawCurrPriceLine(DrawingContext dc, StockInfo info, double yValue)
        {
            Color tmpColor = Color.FromArgb(GlobalValues.SystemColorConfig.ChartConfig.LatestPriceLineColor.A,
                                                    GlobalValues.SystemColorConfig.ChartConfig.LatestPriceLineColor.R,
                                                    GlobalValues.SystemColorConfig.ChartConfig.LatestPriceLineColor.G,
                                                    GlobalValues.SystemColorConfig.ChartConfig.LatestPriceLineColor.B);

            Pen pen = new Pen();
            pen.Thickness = 0.8;
            pen.DashStyle = DashStyles.DashDot;
            SolidColorBrush brush = new SolidColorBrush(tmpColor);
            pen.Brush = brush;
            dc.DrawLine(pen, new Point(self_Value.picLeftWidth, yValue), new Point(self_Value.picWidth, yValue));
        }

        private void DrawCurrPriceText(DrawingContext dc, StockInfo info, double yValue)
        {
            Pen borderPen = new Pen();

            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(DrawLineColor);

            Color GridTitBackColor = Color.FromArgb(GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.A,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.R,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.G,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.B);
            Brush backColorbrush = new SolidColorBrush(GridTitBackColor);
            string holdString = info.currPrice;
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            double txtDrawTickVolHeight = txtDrawTickVol.Height + 2;
            double colWidth = Math.Ceiling(txtDrawTickVol.Width / self_Value.kPicWidth);

            // The left label ends 5 px before the axis edge; the right label starts 2 px past
            // picWidth.
            double colX = self_Value.picLeftWidth - txtDrawTickVol.Width - 5;
            double colX2 = self_Value.picWidth + 2;

            // The two 16 px background boxes are centred on the line and drawn before the text.
            // One runs from x 0 to picLeftWidth and the other from picWidth+2 to
            // picWidth+picRigthWidth+20.
            Rect rectHoldTitle = new Rect(new Point(0, yValue - 8), new Point(self_Value.picLeftWidth, yValue + 8));
            Rect rectHoldTitle1 = new Rect(new Point(colX2, yValue - 8), new Point(self_Value.picWidth + self_Value.picRigthWidth + 20, yValue + 8));
            dc.DrawRectangle(backColorbrush, borderPen, rectHoldTitle);
            dc.DrawRectangle(backColorbrush, borderPen, rectHoldTitle1);
            dc.DrawText(txtDrawTickVol, new Point(colX, yValue - 8));
            dc.DrawText(txtDrawTickVol, new Point(colX2, yValue - 8));
        }

        private void DrawCurrPriceText2(DrawingContext dc, StockInfo info, double yValue, double xValue)
        {
            Pen borderPen = new Pen();

            Color tmpColor = Colors.Red;
            FontFamily f = new FontFamily(self_Value.gridTxtFontName);
            Brush brush = new SolidColorBrush(tmpColor);

            Color GridTitBackColor = Color.FromArgb(GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.A,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.R,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.G,
                                                    GlobalValues.SystemColorConfig.ChartConfig.CoverBackColor.B);
            Brush backColorbrush = new SolidColorBrush(GridTitBackColor);

            string holdString = info.currPrice;
            FormattedText txtDrawTickVol = new FormattedText(holdString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(f.ToString()), self_Value.gridTxtFontSize, brush);

            // Pinned version: the boxes are centred on the line, but the red text is drawn 16 px
            // above it, at xValue on the left and at picWidth+2 on the right.
            double colX = self_Value.picWidth + 2;
            Rect rectHoldTitle = new Rect(new Point(0, yValue - 8), new Point(self_Value.picLeftWidth, yValue + 8));
            Rect rectHoldTitle1 = new Rect(new Point(colX, yValue - 8), new Point(self_Value.picWidth + self_Value.picRigthWidth + 20, yValue + 8));
            dc.DrawRectangle(backColorbrush, borderPen, rectHoldTitle);
            dc.DrawRectangle(backColorbrush, borderPen, rectHoldTitle1);
            dc.DrawText(txtDrawTickVol, new Point(xValue, yValue - 16));
            dc.DrawText(txtDrawTickVol, new Point(colX, yValue - 16));
        }
    }

}
