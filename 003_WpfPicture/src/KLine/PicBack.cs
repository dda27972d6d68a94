/*
 * Draws the background layer of a stacked K-line chart: the outer frame, the window buttons, the
 * gap lines between panes, and for each pane a value grid with labels beside the axis. OnRender
 * reads and writes the shared kLineValue object given to the constructor. It lays out up to six
 * panes from the picGapLine positions and computes each pane's max and min from bars and indicator
 * series, unless lastMaxMin is set. It stores the heights and ranges back into that object, then
 * picks one of three grid routines or DrawRefLineBack per pane. SelectPicGapLine and SetPicGapLine
 * move gap lines with the mouse, and the next render lays the panes out from the new Y values.
 * CloseWindows and its helpers turn a click in the top-right strip into a button code through the
 * formButton string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using BaseLib;
using System.Windows;
using System.Windows.Input;
using WpfPicture.CommonFunction;
using CommonFunction;

namespace WpfPicture.KLine
{
    /// <summary>
    /// 画线 顶部 底部 左右背景 以及表格
    /// </summary>
    public class PicBack : UserControl
    {
        //颜色/标题+表格+k线值
        KLine.kLineValue self_Value = null;

        /// <summary>
        /// Overwrites m_minMove, the value the two-argument constructor also sets.
        /// </summary>
        public void SetMinMove(double minM)
        {
            m_minMove = minM;
        }

        //菜单左边距离
        public double menuLeft = 0;
        //菜单宽度
        public int menuWidth = 0;

        /// <summary>
        /// Stays 0 when the parameterless constructor is used and SetMinMove is never called.
        /// </summary>
        double m_minMove = 0;
        
        /// <summary>
        /// Leaves self_Value null, so OnRender draws only the base background: each later step
        /// reads self_Value, and the exceptions that follow go to catch blocks that log them.
        /// </summary>
        public PicBack()
        {
            // A non-null Transparent brush makes WPF hit-test the whole control, so mouse events
            // arrive over empty areas as well as over drawn lines.
            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Binds the control to a shared kLineValue. OnRender reads layout values and data from it
        /// and writes computed pane heights, value ranges and gap-line positions back into it.
        /// </summary>
        public PicBack(KLine.kLineValue in_Value, double minMove)
        {
            this.Background = Brushes.Transparent;
            self_Value = in_Value;
            // Snaps rendered edges to device pixels; together with the guideline set pushed in
            // OnRender this keeps thin grid lines from blurring across two pixels.
            this.SnapsToDevicePixels = true;
            m_minMove = minMove;
        }

        /// <summary>
        /// 重载OnRender(绘制一个背景)
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            // One try covers the whole render. An exception in any pane, for example from parsing
            // a refLine value, is logged and skips every pane after it, while whatever was already
            // drawn stays.
            try
            {
                // The guideline at half the 1-unit pen width (0.5) aligns drawing with pixel
                // boundaries; it is pushed once and stays in force for the rest of this method,
                // including all helper drawing calls.
                Pen pActDo = new Pen(Brushes.Black, 1);
                double offset = pActDo.Thickness / 2;
                GuidelineSet gls = new GuidelineSet(new double[] { offset }, new double[] { offset });
                dc.PushGuidelineSet(gls);

                // Draws the control's own Background, which is Transparent, before any chart
                // content.
                base.OnRender(dc);

                // Must run before the pane layout: besides the frame it sets picTopHeight to 0 and
                // fixes menuLeft and menuWidth, and every pane height and picTop below is computed
                // from picTopHeight.
                DrawBackGrid(dc);

                //检测按钮都是初始值
                ZdFunction.DrawWindowsColseItem(this, dc, self_Value.formButton, self_Value.picTopFontColor, self_Value.picWidth, 14);

                //如果被拖动分割线出界了的
                CalGapLine();

                //如果还没有副图
                if (self_Value.drawPicPart < 1) { }
                else
                {
                    //主图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);

                    //主图位置
                    double picTop;
                    // Pane 1 layout. CalGapLine, called just above, may have hidden every gap line
                    // when one lay outside the control, which sends the branch below back to
                    // default positions. With one pane the main area reaches the bottom strip:
                    // ActualHeight 600, picPartTxtHeight 20 and picBottomHeight 30 give oneHeight
                    // 600 - 0 - 20 - 30 = 550.
                    if (self_Value.drawPicPart == 1)
                    {
                        //没有副图的时候
                        self_Value.oneHeight = this.ActualHeight - self_Value.picTopHeight - self_Value.picPartTxtHeight - self_Value.picBottomHeight;
                    }
                    else
                    {
                        //有副图的时候 如果还没有副图的大小 实例化大小
                        if (!(self_Value.picGapLine[0].b_draw && self_Value.picGapLine[0].GetYValue() != 0))
                        {
                            //实例化副图一位置Y轴坐标
                            self_Value.picGapLine[0].b_draw = true;
                            // A gap line counts as unset when b_draw is false or its Y is 0. It is
                            // then placed so the main pane gets 2/(drawPicPart+1) of the height,
                            // e.g. 600 * 2 / (3 + 1) = 300 with three panes. Once set, the stored
                            // Y is kept across renders, so a dragged position survives.
                            self_Value.picGapLine[0].First = new Point(0, this.ActualHeight * 2 / (self_Value.drawPicPart + 1));
                            self_Value.picGapLine[0].Second = new Point(self_Value.picWidth, this.ActualHeight * 2 / (self_Value.drawPicPart + 1));
                        }
                        // Main pane height runs from below the pane's text band down to the first
                        // gap line: 300 - 0 - 20 = 280 in the three-pane example.
                        self_Value.oneHeight = self_Value.picGapLine[0].GetYValue() - self_Value.picTopHeight - self_Value.picPartTxtHeight;

                        //分割线
                        Pen pGapLine = new Pen();
                        // Gap lines use a 2-unit pen in the grid color, against 0.5 for grid rows
                        // and 1 for the outer frame.
                        pGapLine.Thickness = 2;
                        SolidColorBrush myBrushSGapLine = new SolidColorBrush(self_Value.gridColor);
                        pGapLine.Brush = myBrushSGapLine;
                        self_Value.picGapLine[0].DrawPaint(dc, pGapLine);
                    }

                    #region 绝对要计算
                    // With lastMaxMin set, the range from an earlier render is reused: oneMaxValue
                    // and oneMinValue keep their values and only the overlay step below can still
                    // widen them.
                    if (!self_Value.lastMaxMin)
                    {
                        double maxValue, minValue;
                        // With no bars the range starts at 0 to 0, and logoMaxPrice and
                        // logoMinPrice keep whatever they held.
                        if (self_Value.calDrawDataList == null || self_Value.calDrawDataList.Count() == 0)
                        {
                            maxValue = minValue = 0;
                        }
                        else
                        {
                            // The bar range is taken over calDrawDataList with picBeforeData
                            // passed as the last argument; the raw extremes, before padding, are
                            // saved as logoMaxPrice and logoMinPrice.
                            ZdFunction.getMaxtMinValue(self_Value.calDrawDataList, out maxValue, out minValue, self_Value.picBeforeData);
                            self_Value.logoMaxPrice = maxValue;
                            self_Value.logoMinPrice = minValue;
                        }
                        // Without StockInfo the whole render stops here, after the frame and the
                        // first gap line, so no pane grid is drawn; the logo prices have already
                        // been stored at this point.
                        if (self_Value.StockInfo == null) return;
                        // Pads the bar range by 5% of its span on each side: max 110 and min 100
                        // give 110.5 and 99.5. With no bars both stay 0.
                        self_Value.oneMaxValue = maxValue + (maxValue - minValue) * 0.05;
                        self_Value.oneMinValue = minValue - (maxValue - minValue) * 0.05;
                        // Each List<double> parameter of the main-pane parts (pic_Id 1) can only
                        // widen the padded range; their own extremes get no padding.
                        for (int i = 0; i < pictureList.Count(); ++i)
                        {
                            PicPart pp = pictureList[i];
                            List<DrawParamter> pdp = pp.pic_D_Param;
                            for (int j = 0; j < pdp.Count(); ++j)
                            {
                                DrawParamter p = pdp[j];
                                if (p.par_value is List<double>)
                                {
                                    List<double> el = (List<double>)p.par_value;
                                    if (el == null || el.Count() == 0) continue;
                                    List<double> temp = new List<double>();
                                    // Only the newest kPicCount values count: with 300 values and
                                    // kPicCount 100, indices 200 to 299 are copied into temp.
                                    if (el.Count > self_Value.kPicCount)
                                    {
                                        int itemp = el.Count - self_Value.kPicCount;
                                        for (int k = itemp; k < el.Count; k++) temp.Add(el[k]);
                                    }
                                    // The series extremes are applied only when getMaxtMinValue
                                    // reports success. maxValue and minValue are overwritten here;
                                    // the padded bar range already lives in oneMaxValue and
                                    // oneMinValue.
                                    bool oneresult = ZdFunction.getMaxtMinValue(temp, out maxValue, out minValue);
                                    if (oneresult)
                                    {
                                        if (self_Value.oneMaxValue < maxValue) self_Value.oneMaxValue = maxValue;
                                        if (self_Value.oneMinValue > minValue) self_Value.oneMinValue = minValue;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    //绘制主图背景
                    if (self_Value.drawAppend)
                    {
                        // Overlay range; both values stay 0 if twoGetMaxMinValue throws, because
                        // each catch only logs.
                        double appendMaxValue = 0;
                        double appendMinValue = 0;
                        // When the overlay list is shorter than picBeforeData + kPicCount, 0 is
                        // passed as the last argument, otherwise picBeforeData: 80 overlay items
                        // with picBeforeData 10 and kPicCount 100 (110 needed) take the 0 path.
                        if (self_Value.drawAppendDataList.Count() < self_Value.picBeforeData + self_Value.kPicCount)
                        {
                            try
                            {
                                ZdFunction.twoGetMaxMinValue(self_Value.calDrawDataList, self_Value.drawAppendDataList, out appendMaxValue, out appendMinValue, 0);
                            }
                            catch (Exception ex) 
                            {
                                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|twoGetMaxMinValue|"+ex.ToString());//添加错误日志文件
                            }
                        }
                        else
                        {
                            try
                            {
                                ZdFunction.twoGetMaxMinValue(self_Value.calDrawDataList, self_Value.drawAppendDataList, out appendMaxValue, out appendMinValue, self_Value.picBeforeData);
                            }
                            catch (Exception ex)
                            {
                                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|twoGetMaxMinValue|" + ex.ToString());//添加错误日志文件
                            }
                        }
                        // Overlay extremes are scaled by appendScal before being compared; the
                        // scaled maximum can only raise the top.
                        if (self_Value.oneMaxValue < appendMaxValue * self_Value.appendScal) self_Value.oneMaxValue = appendMaxValue * self_Value.appendScal;
                        // The bottom is lowered only by a positive scaled minimum, so a 0 left
                        // from a failed call or from empty data never pulls it down to 0: with
                        // oneMinValue 99.5, a scaled overlay minimum of 95 lowers it and 0 does
                        // not.
                        if (appendMinValue * self_Value.appendScal < self_Value.oneMinValue && appendMinValue * self_Value.appendScal > 0) self_Value.oneMinValue = appendMinValue * self_Value.appendScal;
                    }
                    // The main grid starts below pane 1's text band. DrawMainBackGrid then draws
                    // it with the range just computed, and CalDataChangePicDraw follows, so the
                    // DrawLine items receive self_Value with this render's main-pane range;
                    // sub-pane ranges are not yet recomputed at that point.
                    picTop = self_Value.picTopHeight + self_Value.picPartTxtHeight;

                    //主图背景
                    DrawMainBackGrid(dc, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, picTop);

                    //打印
                    CalDataChangePicDraw();
                }

                //判断多少副图
                if (self_Value.drawPicPart < 2) { }
                else
                {
                    // Per-pane flags: isTradeVol selects the volume grid and isLineBox the grid
                    // centered on zero; each later pane block declares its own pair.
                    bool isTradeVol = false;
                    bool isLineBox = false;

                    //主图位置
                    if (self_Value.drawPicPart == 2)
                    {
                        //没有副图的时候
                        self_Value.twoHeight = this.ActualHeight - self_Value.picGapLine[0].GetYValue() - self_Value.picPartTxtHeight - self_Value.picBottomHeight;
                    }
                    else
                    {
                        //有副图的时候 如果还没有副图的大小 实例化大小
                        if (!(self_Value.picGapLine[1].b_draw && self_Value.picGapLine[1].GetYValue() != 0))
                        {
                            //实例化副图一位置Y轴坐标
                            self_Value.picGapLine[1].b_draw = true;
                            // Second gap line, below the first. Up to three panes it adds
                            // ActualHeight/(2*(drawPicPart-1)): 600 tall with three panes gives
                            // 300 + 600/4 = 450, splitting the lower half evenly.
                            if (self_Value.drawPicPart <= 3)
                            {
                                self_Value.picGapLine[1].First = new Point(0, self_Value.picGapLine[0].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[1].Second = new Point(self_Value.picWidth, self_Value.picGapLine[0].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                            }
                            else
                            {
                                // With four or more panes the step is
                                // ActualHeight*2/(3*(drawPicPart-1)): 600 tall with four panes
                                // puts the first line at 600*2/5 = 240 and this one at 240 +
                                // 1200/9, about 373.3.
                                self_Value.picGapLine[1].First = new Point(0, self_Value.picGapLine[0].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[1].Second = new Point(self_Value.picWidth, self_Value.picGapLine[0].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                            }
                        }
                        // Pane 2 height is the distance between the two gap lines less its text
                        // band: 450 - 300 - 20 = 130 in the three-pane example.
                        self_Value.twoHeight = self_Value.picGapLine[1].GetYValue() - self_Value.picGapLine[0].GetYValue() - self_Value.picPartTxtHeight;

                        //分割线
                        Pen pGapLine = new Pen();
                        pGapLine.Thickness = 2;
                        SolidColorBrush myBrushSGapLine = new SolidColorBrush(self_Value.gridColor);
                        pGapLine.Brush = myBrushSGapLine;
                        self_Value.picGapLine[1].DrawPaint(dc, pGapLine);
                    }

                    //二/三/四图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 2);
                    // A pane with no parts for pic_Id 2 gets neither a range nor a grid, and
                    // twoMaxValue and twoMinValue keep their old values.
                    if (pictureList.Count > 0)
                    {
                        double parTwoMaxValue = 0;
                        double parTwoMinValue = 0;
                        // A TradeVol part seeds the range from bar volumes; under lastMaxMin the
                        // stored range is kept instead.
                        if (pictureList.Find(q => q.pic_Name == "TradeVol") != null)
                        {
                            isTradeVol = true;
                            if (!self_Value.lastMaxMin)
                            {
                                if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() != 0)
                                {
                                    ZdFunction.getMaxMinVolValue(self_Value.calDrawDataList, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                }
                                // With no bars the volume range becomes 0 to 0, which the volume
                                // branch further down lifts to a top of 2.
                                self_Value.twoMaxValue = parTwoMaxValue;
                                self_Value.twoMinValue = parTwoMinValue;
                            }
                        }
                        // Any MACD, DDI or VMACD part in the pane switches it to the grid centered
                        // on zero.
                        if (pictureList.Find(q => q.pic_Name == "MACD") != null
                            || pictureList.Find(q => q.pic_Name == "DDI") != null
                            || pictureList.Find(q => q.pic_Name == "VMACD") != null)
                        {
                            isLineBox = true;
                        }
                        // Each List<double> parameter of every part in the pane adds its extremes,
                        // with picBeforeData passed on. An empty list skips the call, so
                        // parTwoMaxValue and parTwoMinValue still hold the previous series'
                        // values, the volume range, or 0 when the branch below reads them.
                        if (!self_Value.lastMaxMin)
                        {
                            for (int i = 0; i < pictureList.Count(); ++i)
                            {
                                PicPart pp = pictureList[i];
                                List<DrawParamter> pdp = pp.pic_D_Param;
                                for (int j = 0; j < pdp.Count(); ++j)
                                {
                                    DrawParamter p = pdp[j];
                                    if (p.par_value is List<double>)
                                    {
                                        List<double> el = (List<double>)p.par_value;
                                        if (el != null && el.Count() > 0)
                                        {
                                            ZdFunction.getMaxtMinValue(el, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                        }
                                        // A j of 0 restarts the range from that series for
                                        // zero-centered and plain indicator panes; in volume panes
                                        // it does not, so the volume range seeded above stays and
                                        // the series can only widen it.
                                        if (j == 0 & isLineBox)
                                        {
                                            self_Value.twoMaxValue = parTwoMaxValue;
                                            self_Value.twoMinValue = parTwoMinValue;
                                        }
                                        else if (j == 0 && !isTradeVol && !isLineBox)
                                        {
                                            self_Value.twoMaxValue = parTwoMaxValue;
                                            self_Value.twoMinValue = parTwoMinValue;
                                        }
                                        else
                                        {

                                            // Series after the first, and all series of volume
                                            // panes, only widen the range.
                                            if (self_Value.twoMaxValue < parTwoMaxValue)
                                            {
                                                self_Value.twoMaxValue = parTwoMaxValue;
                                            }
                                            if (parTwoMinValue < self_Value.twoMinValue)
                                            {
                                                self_Value.twoMinValue = parTwoMinValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pane 2's grid top sits one text band below the first gap line, so picTop
                        // + twoHeight lands exactly on the next gap line (300 + 20 + 130 = 450)
                        // or, for the last pane, on the bottom strip line.
                        double picTop = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;
                        //判断是不是有refLine属性
                        if (pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase)) != null)
                        {
                            // Only the first part's parameters are searched for refLine, compared
                            // case-insensitively; its par_CalStr holds comma-separated values.
                            DrawParamter dp = pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase));
                            string calStr = dp.par_CalStr;
                            string[] arr = calStr.Split(',');
                            // The last entry is taken as the top and the first as the bottom, so
                            // the list is read as ascending: "20,50,80" makes the range at least
                            // 20 to 80. double.Parse follows the current culture, and a bad entry
                            // throws into the outer catch, which ends the whole render.
                            parTwoMaxValue = double.Parse(arr.Last());
                            if (parTwoMaxValue > self_Value.twoMaxValue) self_Value.twoMaxValue = parTwoMaxValue;
                            parTwoMinValue = double.Parse(arr[0]);
                            if (parTwoMinValue < self_Value.twoMinValue) self_Value.twoMinValue = parTwoMinValue;
                            // Rows are drawn at the listed values rather than at an evenly spaced
                            // count.
                            DrawRefLineBack(dc, self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, picTop, arr);
                        }
                        else if (isTradeVol)
                        {
                            // Volume panes start at 0 with a top of at least 2.
                            // DrawMaxAndMinBackGrid with valueType 1 then rounds the top up and
                            // writes it back through ref into twoMaxValue.
                            self_Value.twoMinValue = 0;
                            if (self_Value.twoMaxValue < 2)
                                self_Value.twoMaxValue = 2;
                            //成交量背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, picTop, 1);
                        }
                        else if (isLineBox)
                        {
                            // Makes the range symmetric around zero by the larger magnitude: max 3
                            // and min -5 become 5 and -5, max 4 and min -4 stay. Only the top is
                            // passed on; the grid mirrors it below zero.
                            if (Math.Abs(self_Value.twoMaxValue) >= Math.Abs(self_Value.twoMinValue))
                            {
                                self_Value.twoMinValue = -(self_Value.twoMaxValue);
                            }
                            else
                            {
                                self_Value.twoMaxValue = -(self_Value.twoMinValue);
                            }
                            //竖线背景
                            DrawMaxAndMiddleZero(dc, self_Value.twoMaxValue, self_Value.twoHeight, picTop);
                        }
                        else
                        {
                            //对应技术指标背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, picTop);

                        }
                    }
                }

                //判断多少副图
                if (self_Value.drawPicPart < 3) { }
                else
                {
                    // Pane 3 repeats pane 2's steps with picGapLine[1] as its top boundary,
                    // picGapLine[2] as its bottom when a fourth pane exists, and the three* fields
                    // for height and range.
                    bool isTradeVol = false;
                    bool isLineBox = false;
                    //主图位置
                    if (self_Value.drawPicPart == 3)
                    {
                        //没有四图的时候
                        self_Value.threeHeight = this.ActualHeight - self_Value.picGapLine[1].GetYValue() - self_Value.picPartTxtHeight - self_Value.picBottomHeight;
                    }
                    else
                    {
                        //有四图的时候 如果还没有副图的大小 实例化大小
                        if (!(self_Value.picGapLine[2].b_draw && self_Value.picGapLine[2].GetYValue() != 0))
                        {
                            //实例化副图一位置Y轴坐标
                            self_Value.picGapLine[2].b_draw = true;
                            if (self_Value.drawPicPart <= 3)
                            {
                                self_Value.picGapLine[2].First = new Point(0, self_Value.picGapLine[1].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[2].Second = new Point(self_Value.picWidth, self_Value.picGapLine[1].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                            }
                            else
                            {
                                // Four panes, 600 tall: about 373.3 + 1200/9, roughly 506.7, for
                                // the third gap line.
                                self_Value.picGapLine[2].First = new Point(0, self_Value.picGapLine[1].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[2].Second = new Point(self_Value.picWidth, self_Value.picGapLine[1].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                            }
                        }
                        // Same rule as twoHeight: about 506.7 - 373.3 - 20, roughly 113.3, in the
                        // four-pane example, equal to pane 2's height there.
                        self_Value.threeHeight = self_Value.picGapLine[2].GetYValue() - self_Value.picGapLine[1].GetYValue() - self_Value.picPartTxtHeight;

                        //分割线
                        Pen pGapLine = new Pen();
                        pGapLine.Thickness = 2;
                        SolidColorBrush myBrushSGapLine = new SolidColorBrush(self_Value.gridColor);
                        pGapLine.Brush = myBrushSGapLine;
                        self_Value.picGapLine[2].DrawPaint(dc, pGapLine);
                    }

                    //二/三/四图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 3);
                    if (pictureList.Count > 0)
                    {
                        double parTwoMaxValue = 0;
                        double parTwoMinValue = 0;
                        // Same volume seeding as pane 2, written into threeMaxValue and
                        // threeMinValue.
                        if (pictureList.Find(q => q.pic_Name == "TradeVol") != null)
                        {
                            isTradeVol = true;
                            if (!self_Value.lastMaxMin)
                            {
                                if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() != 0)
                                {
                                    ZdFunction.getMaxMinVolValue(self_Value.calDrawDataList, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                }
                                self_Value.threeMaxValue = parTwoMaxValue;
                                self_Value.threeMinValue = parTwoMinValue;
                            }
                        }
                        if (pictureList.Find(q => q.pic_Name == "MACD") != null
                            || pictureList.Find(q => q.pic_Name == "DDI") != null
                            || pictureList.Find(q => q.pic_Name == "VMACD") != null)
                        {
                            isLineBox = true;
                        }
                        // Same series merge as pane 2, written into the three* range.
                        if (!self_Value.lastMaxMin)
                        {
                            for (int i = 0; i < pictureList.Count(); ++i)
                            {
                                PicPart pp = pictureList[i];
                                List<DrawParamter> pdp = pp.pic_D_Param;
                                for (int j = 0; j < pdp.Count(); ++j)
                                {
                                    DrawParamter p = pdp[j];
                                    if (p.par_value is List<double>)
                                    {
                                        List<double> el = (List<double>)p.par_value;
                                        if (el != null && el.Count() > 0)
                                        {
                                            ZdFunction.getMaxtMinValue(el, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                        }
                                        if (j == 0 & isLineBox)
                                        {
                                            self_Value.threeMaxValue = parTwoMaxValue;
                                            self_Value.threeMinValue = parTwoMinValue;
                                        }
                                        else if (j == 0 && !isTradeVol && !isLineBox)
                                        {
                                            self_Value.threeMaxValue = parTwoMaxValue;
                                            self_Value.threeMinValue = parTwoMinValue;
                                        }
                                        else
                                        {

                                            if (self_Value.threeMaxValue < parTwoMaxValue)
                                            {
                                                self_Value.threeMaxValue = parTwoMaxValue;
                                            }
                                            if (parTwoMinValue < self_Value.threeMinValue)
                                            {
                                                self_Value.threeMinValue = parTwoMinValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pane 3's grid starts one text band below picGapLine[1].
                        double picTop = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;
                        //判断是不是有refLine属性
                        if (pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase)) != null)
                        {
                            DrawParamter dp = pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase));
                            string calStr = dp.par_CalStr;
                            string[] arr = calStr.Split(',');
                            parTwoMaxValue = double.Parse(arr.Last());
                            if (parTwoMaxValue > self_Value.threeMaxValue) self_Value.threeMaxValue = parTwoMaxValue;
                            parTwoMinValue = double.Parse(arr[0]);
                            if (parTwoMinValue < self_Value.threeMinValue) self_Value.threeMinValue = parTwoMinValue;
                            DrawRefLineBack(dc, self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, picTop, arr);
                        }
                        else if (isTradeVol)
                        {
                            // Volume floor of 0 and minimum top of 2, as for pane 2.
                            self_Value.threeMinValue = 0;
                            if (self_Value.threeMaxValue < 2)
                                self_Value.threeMaxValue = 2;
                            //成交量背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, picTop, 1);
                        }
                        else if (isLineBox)
                        {
                            // Symmetric zero-centered range, as for pane 2.
                            if (Math.Abs(self_Value.threeMaxValue) >= Math.Abs(self_Value.threeMinValue))
                            {
                                self_Value.threeMinValue = -(self_Value.threeMaxValue);
                            }
                            else
                            {
                                self_Value.threeMaxValue = -(self_Value.threeMinValue);
                            }
                            //竖线背景
                            DrawMaxAndMiddleZero(dc, self_Value.threeMaxValue, self_Value.threeHeight, picTop);
                        }
                        else
                        {
                            //对应技术指标背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, picTop);

                        }
                    }
                }

                ///////////////////////////////////////////////////////
                //判断多少副图
                if (self_Value.drawPicPart < 4) { }
                else
                {
                    // Pane 4 follows the same scheme one line lower: top at picGapLine[2], bottom
                    // at picGapLine[3] when a fifth pane exists, results in the four* fields.
                    bool isTradeVol = false;
                    bool isLineBox = false;

                    //主图位置
                    if (self_Value.drawPicPart == 4)
                    {
                        //没有五图的时候
                        self_Value.fourHeight = this.ActualHeight - self_Value.picGapLine[2].GetYValue() - self_Value.picPartTxtHeight - self_Value.picBottomHeight;
                    }
                    else
                    {
                        //有五图的时候 如果还没有副图的大小 实例化大小
                        if (!(self_Value.picGapLine[3].b_draw && self_Value.picGapLine[3].GetYValue() != 0))
                        {
                            //实例化副图一位置Y轴坐标
                            self_Value.picGapLine[3].b_draw = true;
                            if (self_Value.drawPicPart <= 3)
                            {
                                self_Value.picGapLine[3].First = new Point(0, self_Value.picGapLine[2].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[3].Second = new Point(self_Value.picWidth, self_Value.picGapLine[2].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                            }
                            else
                            {
                                // Five panes, 600 tall: the first line is at 600*2/6 = 200 and
                                // each later step is 1200/12 = 100, so the lines sit at 200, 300,
                                // 400 and 500.
                                self_Value.picGapLine[3].First = new Point(0, self_Value.picGapLine[2].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[3].Second = new Point(self_Value.picWidth, self_Value.picGapLine[2].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                            }
                        }
                        // In that five-pane layout fourHeight is 500 - 400 - 20 = 80.
                        self_Value.fourHeight = self_Value.picGapLine[3].GetYValue() - self_Value.picGapLine[2].GetYValue() - self_Value.picPartTxtHeight;

                        //分割线
                        Pen pGapLine = new Pen();
                        pGapLine.Thickness = 2;
                        SolidColorBrush myBrushSGapLine = new SolidColorBrush(self_Value.gridColor);
                        pGapLine.Brush = myBrushSGapLine;
                        self_Value.picGapLine[3].DrawPaint(dc, pGapLine);
                    }

                    //二/三/四图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 4);
                    if (pictureList.Count > 0)
                    {
                        double parTwoMaxValue = 0;
                        double parTwoMinValue = 0;
                        if (pictureList.Find(q => q.pic_Name == "TradeVol") != null)
                        {
                            isTradeVol = true;
                            if (!self_Value.lastMaxMin)
                            {
                                if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() != 0)
                                {
                                    ZdFunction.getMaxMinVolValue(self_Value.calDrawDataList, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                }
                                self_Value.fourMaxValue = parTwoMaxValue;
                                self_Value.fourMinValue = parTwoMinValue;
                            }
                        }
                        if (pictureList.Find(q => q.pic_Name == "MACD") != null
                            || pictureList.Find(q => q.pic_Name == "DDI") != null
                            || pictureList.Find(q => q.pic_Name == "VMACD") != null)
                        {
                            isLineBox = true;
                        }
                        // Same series merge as pane 2, written into the four* range.
                        if (!self_Value.lastMaxMin)
                        {
                            for (int i = 0; i < pictureList.Count(); ++i)
                            {
                                PicPart pp = pictureList[i];
                                List<DrawParamter> pdp = pp.pic_D_Param;
                                for (int j = 0; j < pdp.Count(); ++j)
                                {
                                    DrawParamter p = pdp[j];
                                    if (p.par_value is List<double>)
                                    {
                                        List<double> el = (List<double>)p.par_value;
                                        if (el != null && el.Count() > 0)
                                        {
                                            ZdFunction.getMaxtMinValue(el, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                        }
                                        if (j == 0 & isLineBox)
                                        {
                                            self_Value.fourMaxValue = parTwoMaxValue;
                                            self_Value.fourMinValue = parTwoMinValue;
                                        }
                                        else if (j == 0 && !isTradeVol && !isLineBox)
                                        {
                                            self_Value.fourMaxValue = parTwoMaxValue;
                                            self_Value.fourMinValue = parTwoMinValue;
                                        }
                                        else
                                        {

                                            if (self_Value.fourMaxValue < parTwoMaxValue)
                                            {
                                                self_Value.fourMaxValue = parTwoMaxValue;
                                            }
                                            if (parTwoMinValue < self_Value.fourMinValue)
                                            {
                                                self_Value.fourMinValue = parTwoMinValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pane 4's grid starts one text band below picGapLine[2].
                        double picTop = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;
                        //判断是不是有refLine属性
                        if (pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase)) != null)
                        {
                            DrawParamter dp = pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase));
                            string calStr = dp.par_CalStr;
                            string[] arr = calStr.Split(',');
                            parTwoMaxValue = double.Parse(arr.Last());
                            if (parTwoMaxValue > self_Value.fourMaxValue) self_Value.fourMaxValue = parTwoMaxValue;
                            parTwoMinValue = double.Parse(arr[0]);
                            if (parTwoMinValue < self_Value.fourMinValue) self_Value.fourMinValue = parTwoMinValue;
                            DrawRefLineBack(dc, self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, picTop, arr);
                        }
                        else if (isTradeVol)
                        {
                            self_Value.fourMinValue = 0;
                            if (self_Value.fourMaxValue < 2)
                                self_Value.fourMaxValue = 2;
                            //成交量背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, picTop, 1);
                        }
                        else if (isLineBox)
                        {
                            if (Math.Abs(self_Value.fourMaxValue) >= Math.Abs(self_Value.fourMinValue))
                            {
                                self_Value.fourMinValue = -(self_Value.fourMaxValue);
                            }
                            else
                            {
                                self_Value.fourMaxValue = -(self_Value.fourMinValue);
                            }
                            //竖线背景
                            DrawMaxAndMiddleZero(dc, self_Value.fourMaxValue, self_Value.fourHeight, picTop);
                        }
                        else
                        {
                            //对应技术指标背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, picTop);

                        }
                    }
                }
                ///////////////////////////////////////////
                //判断多少副图
                if (self_Value.drawPicPart < 5) { }
                else
                {
                    // Pane 5: top at picGapLine[3], bottom at picGapLine[4] when a sixth pane
                    // exists, results in the five* fields. With exactly five panes it runs to the
                    // bottom strip instead: 600 - 500 - 20 - 30 = 50.
                    bool isTradeVol = false;
                    bool isLineBox = false;

                    //主图位置
                    if (self_Value.drawPicPart == 5)
                    {
                        //没有五图的时候
                        self_Value.fiveHeight = this.ActualHeight - self_Value.picGapLine[3].GetYValue() - self_Value.picPartTxtHeight - self_Value.picBottomHeight;
                    }
                    else
                    {
                        //有五图的时候 如果还没有副图的大小 实例化大小
                        if (!(self_Value.picGapLine[4].b_draw && self_Value.picGapLine[4].GetYValue() != 0))
                        {
                            //实例化副图一位置Y轴坐标
                            self_Value.picGapLine[4].b_draw = true;
                            if (self_Value.drawPicPart <= 3)
                            {
                                self_Value.picGapLine[4].First = new Point(0, self_Value.picGapLine[3].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[4].Second = new Point(self_Value.picWidth, self_Value.picGapLine[3].GetYValue() + this.ActualHeight / (2 * (self_Value.drawPicPart - 1)));
                            }
                            else
                            {
                                // Six panes, 600 tall: the first line is at 1200/7, about 171.4,
                                // and each step is 1200/15 = 80, giving lines near 171.4, 251.4,
                                // 331.4, 411.4 and 491.4.
                                self_Value.picGapLine[4].First = new Point(0, self_Value.picGapLine[3].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                                self_Value.picGapLine[4].Second = new Point(self_Value.picWidth, self_Value.picGapLine[3].GetYValue() + this.ActualHeight * 2 / (3 * (self_Value.drawPicPart - 1)));
                            }
                        }
                        self_Value.fiveHeight = self_Value.picGapLine[4].GetYValue() - self_Value.picGapLine[3].GetYValue() - self_Value.picPartTxtHeight;

                        //分割线
                        Pen pGapLine = new Pen();
                        pGapLine.Thickness = 2;
                        SolidColorBrush myBrushSGapLine = new SolidColorBrush(self_Value.gridColor);
                        pGapLine.Brush = myBrushSGapLine;
                        self_Value.picGapLine[4].DrawPaint(dc, pGapLine);
                    }

                    //二/三/四/五图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 5);
                    if (pictureList.Count > 0)
                    {
                        double parTwoMaxValue = 0;
                        double parTwoMinValue = 0;
                        if (pictureList.Find(q => q.pic_Name == "TradeVol") != null)
                        {
                            isTradeVol = true;
                            if (!self_Value.lastMaxMin)
                            {
                                if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() != 0)
                                {
                                    // The volume range here is taken with 0 as the last argument,
                                    // where panes 2 to 4 pass picBeforeData.
                                    ZdFunction.getMaxMinVolValue(self_Value.calDrawDataList, out parTwoMaxValue, out parTwoMinValue, 0);
                                }
                                self_Value.fiveMaxValue = parTwoMaxValue;
                                self_Value.fiveMinValue = parTwoMinValue;
                            }
                        }
                        if (pictureList.Find(q => q.pic_Name == "MACD") != null
                            || pictureList.Find(q => q.pic_Name == "DDI") != null
                            || pictureList.Find(q => q.pic_Name == "VMACD") != null)
                        {
                            isLineBox = true;
                        }
                        if (!self_Value.lastMaxMin)
                        {
                            for (int i = 0; i < pictureList.Count(); ++i)
                            {
                                PicPart pp = pictureList[i];
                                List<DrawParamter> pdp = pp.pic_D_Param;
                                for (int j = 0; j < pdp.Count(); ++j)
                                {
                                    DrawParamter p = pdp[j];
                                    if (p.par_value is List<double>)
                                    {
                                        List<double> el = (List<double>)p.par_value;
                                        if (el != null && el.Count() > 0)
                                        {
                                            ZdFunction.getMaxtMinValue(el, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                        }
                                        if (j == 0 & isLineBox)
                                        {
                                            self_Value.fiveMaxValue = parTwoMaxValue;
                                            self_Value.fiveMinValue = parTwoMinValue;
                                        }
                                        else if (j == 0 && !isTradeVol && !isLineBox)
                                        {
                                            self_Value.fiveMaxValue = parTwoMaxValue;
                                            self_Value.fiveMinValue = parTwoMinValue;
                                        }
                                        else
                                        {

                                            if (self_Value.fiveMaxValue < parTwoMaxValue)
                                            {
                                                self_Value.fiveMaxValue = parTwoMaxValue;
                                            }
                                            if (parTwoMinValue < self_Value.fiveMinValue)
                                            {
                                                self_Value.fiveMinValue = parTwoMinValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pane 5's grid starts one text band below picGapLine[3].
                        double picTop = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;
                        //判断是不是有refLine属性
                        if (pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase)) != null)
                        {
                            DrawParamter dp = pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase));
                            string calStr = dp.par_CalStr;
                            string[] arr = calStr.Split(',');
                            parTwoMaxValue = double.Parse(arr.Last());
                            if (parTwoMaxValue > self_Value.fiveMaxValue) self_Value.fiveMaxValue = parTwoMaxValue;
                            parTwoMinValue = double.Parse(arr[0]);
                            if (parTwoMinValue < self_Value.fiveMinValue) self_Value.fiveMinValue = parTwoMinValue;
                            DrawRefLineBack(dc, self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, picTop, arr);
                        }
                        else if (isTradeVol)
                        {
                            self_Value.fiveMinValue = 0;
                            if (self_Value.fiveMaxValue < 2)
                                self_Value.fiveMaxValue = 2;
                            //成交量背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, picTop, 1);
                        }
                        else if (isLineBox)
                        {
                            if (Math.Abs(self_Value.fiveMaxValue) >= Math.Abs(self_Value.fiveMinValue))
                            {
                                self_Value.fiveMinValue = -(self_Value.fiveMaxValue);
                            }
                            else
                            {
                                self_Value.fiveMaxValue = -(self_Value.fiveMinValue);
                            }
                            //竖线背景
                            DrawMaxAndMiddleZero(dc, self_Value.fiveMaxValue, self_Value.fiveHeight, picTop);
                        }
                        else
                        {
                            //对应技术指标背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, picTop);

                        }
                    }
                }
                ///////////////////////////////////
                //判断多少副图
                if (self_Value.drawPicPart == 6)
                {
                    // The sixth pane runs to the bottom strip and has no gap line of its own, so
                    // picGapLine[4] is the lowest line it uses. Six panes 600 tall give sixHeight
                    // about 600 - 491.4 - 20 - 30, roughly 58.6.
                    bool isTradeVol = false;
                    bool isLineBox = false;
                    //主图位置
                    self_Value.sixHeight = this.ActualHeight - self_Value.picGapLine[4].GetYValue() - self_Value.picPartTxtHeight - self_Value.picBottomHeight;

                    //二/三/四/五/六图
                    List<PicPart> pictureList = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 6);
                    if (pictureList.Count > 0)
                    {
                        double parTwoMaxValue = 0;
                        double parTwoMinValue = 0;
                        if (pictureList.Find(q => q.pic_Name == "TradeVol") != null)
                        {
                            isTradeVol = true;
                            if (!self_Value.lastMaxMin)
                            {
                                if (self_Value.calDrawDataList != null && self_Value.calDrawDataList.Count() != 0)
                                {
                                    // As for pane 5, the volume range is taken with 0 as the last
                                    // argument.
                                    ZdFunction.getMaxMinVolValue(self_Value.calDrawDataList, out parTwoMaxValue, out parTwoMinValue, 0);
                                }
                                self_Value.sixMaxValue = parTwoMaxValue;
                                self_Value.sixMinValue = parTwoMinValue;
                            }
                        }
                        if (pictureList.Find(q => q.pic_Name == "MACD") != null 
                            || pictureList.Find(q => q.pic_Name == "DDI") != null
                            || pictureList.Find(q => q.pic_Name == "VMACD") != null)
                        {
                            isLineBox = true;
                        }
                        if (!self_Value.lastMaxMin)
                        {
                            for (int i = 0; i < pictureList.Count(); ++i)
                            {
                                PicPart pp = pictureList[i];
                                List<DrawParamter> pdp = pp.pic_D_Param;
                                for (int j = 0; j < pdp.Count(); ++j)
                                {
                                    DrawParamter p = pdp[j];
                                    if (p.par_value is List<double>)
                                    {
                                        List<double> el = (List<double>)p.par_value;
                                        if (el != null && el.Count() > 0)
                                        {
                                            ZdFunction.getMaxtMinValue(el, out parTwoMaxValue, out parTwoMinValue, self_Value.picBeforeData);
                                        }
                                        if (j == 0 & isLineBox)
                                        {
                                            self_Value.sixMaxValue = parTwoMaxValue;
                                            self_Value.sixMinValue = parTwoMinValue;
                                        }
                                        else if (j == 0 && !isTradeVol && !isLineBox)
                                        {
                                            self_Value.sixMaxValue = parTwoMaxValue;
                                            self_Value.sixMinValue = parTwoMinValue;
                                        }
                                        else
                                        {

                                            if (self_Value.sixMaxValue < parTwoMaxValue)
                                            {
                                                self_Value.sixMaxValue = parTwoMaxValue;
                                            }
                                            if (parTwoMinValue < self_Value.sixMinValue)
                                            {
                                                self_Value.sixMinValue = parTwoMinValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Pane 6's grid starts one text band below picGapLine[4].
                        double picTop = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;
                        //判断是不是有refLine属性
                        if (pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase)) != null)
                        {
                            DrawParamter dp = pictureList[0].pic_D_Param.Find(q => q.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase));
                            string calStr = dp.par_CalStr;
                            string[] arr = calStr.Split(',');
                            parTwoMaxValue = double.Parse(arr.Last());
                            if (parTwoMaxValue > self_Value.sixMaxValue) self_Value.sixMaxValue = parTwoMaxValue;
                            parTwoMinValue = double.Parse(arr[0]);
                            if (parTwoMinValue < self_Value.sixMinValue) self_Value.sixMinValue = parTwoMinValue;
                            DrawRefLineBack(dc, self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, picTop, arr);
                        }
                        else if (isTradeVol)
                        {
                            self_Value.sixMinValue = 0;
                            if (self_Value.sixMaxValue < 2)
                                self_Value.sixMaxValue = 2;
                            //成交量背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, picTop, 1);
                        }
                        else if (isLineBox)
                        {
                            if (Math.Abs(self_Value.sixMaxValue) >= Math.Abs(self_Value.sixMinValue))
                            {
                                self_Value.sixMinValue = -(self_Value.sixMaxValue);
                            }
                            else
                            {
                                self_Value.sixMaxValue = -(self_Value.sixMinValue);
                            }
                            //竖线背景,左右两边对称
                            DrawMaxAndMiddleZero(dc, self_Value.sixMaxValue, self_Value.sixHeight, picTop);
                        }
                        else
                        {
                            //对应技术指标背景
                            DrawMaxAndMinBackGrid(dc, ref self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, picTop);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and returns; whatever was drawn before the failure stays on
                // screen.
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|OnRender|" + ex.ToString());//添加错误日志文件
            }
        }


        /// <summary>
        /// 画refLine背景
        /// </summary>
        /// <param name="dc"></param>
        private void DrawRefLineBack(DrawingContext dc, double maxValue, double minValue, double picHeight, double picTop, string[] arr)
        {
            // Draws one labeled row per refLine entry instead of an evenly spaced grid, with
            // labels on the left only.
            try
            {
                // Pixels per value unit: height 120 over the range 0 to 100 gives 1.2, so the
                // value 20 lands 1.2 * (100 - 20) = 96 below picTop. A zero-width range gives an
                // infinite scale in double arithmetic rather than an exception.
                double fGridLineHigh = picHeight / (maxValue - minValue);//图形缩放比例
                Pen pGridLine = new Pen();
                pGridLine.Thickness = 0.5;
                SolidColorBrush myBrushGridLine = new SolidColorBrush(self_Value.gridColor);
                pGridLine.Brush = myBrushGridLine;
                FontFamily family = new FontFamily(self_Value.gridTxtFontName);
                Brush myBrushFont = new SolidColorBrush(self_Value.gridTxtFontColor);
                //画线
                int itemp = 0;
                // When the range starts at 0 or above, the first entry gets no row; with a
                // negative bottom every entry, the first included, is drawn.
                if (minValue >= 0)
                {
                    itemp = 1;
                }
                for (int i = itemp; i < arr.Count(); ++i)
                {
                    // Each entry is parsed again for its position, while the label shows the entry
                    // text exactly as written.
                    double value = double.Parse(arr[i]);
                    double tempValue = fGridLineHigh * (maxValue - value);
                    dc.DrawLine(pGridLine, new Point(self_Value.picLeftWidth, picTop + tempValue), new Point(self_Value.picWidth, picTop + tempValue));
                    FormattedText fValue = new FormattedText(arr[i], System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(family.ToString()), self_Value.gridTxtFontSize, myBrushFont);
                    // Labels sit left of picLeftWidth, right-aligned 2 units from the axis and
                    // raised 5 units above the row.
                    dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + tempValue - 5));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|DrawMainBackGrid|" + ex.ToString());//添加错误日志文件
            }
        }
        /// <summary>
        /// k线背景整图
        /// </summary>
        /// <param name="dc"></param>
        private void DrawBackGrid(DrawingContext dc)
        {
            // Draws the outer frame and fixed dividers, and also sets layout values on the shared
            // object that OnRender's pane arithmetic reads.
            try
            {
                Pen pGridLine = new Pen();
                pGridLine.Thickness = 1;
                SolidColorBrush myBrushGridLine = new SolidColorBrush(self_Value.gridColor);
                pGridLine.Brush = myBrushGridLine;
                // The top border runs past the chart width by picRigthWidth + 20, across the
                // right-hand label area.
                dc.DrawLine(pGridLine, new Point(0, 0), new Point(self_Value.picWidth + self_Value.picRigthWidth + 20, 0));
                // A null or empty heYueName becomes an empty string, so the IndexOf below never
                // runs on null.
                if (self_Value.heYueName == null || self_Value.heYueName == "")
                {
                    self_Value.heYueName = "";
                }
                // Appends "<picName>" once: after that the name contains '>', so later renders
                // leave it alone. "AB" with picName "5m" becomes "AB<5m>"; a name already holding
                // '>' never gets the suffix.
                if (self_Value.picName != "" && self_Value.heYueName.IndexOf('>') == -1)
                {
                    self_Value.heYueName = self_Value.heYueName + "<" + self_Value.picName + ">";
                }

                // Forced to 0 on every render, so the panes start at the very top whatever
                // picTopHeight held before.
                self_Value.picTopHeight = 0;
                // Fixed menu position and width, written on every render; nothing in this class
                // reads them back.
                menuLeft = 25;
                menuWidth = 16;

                //边框
                dc.DrawLine(pGridLine, new Point(0, 0), new Point(0, this.ActualHeight));
                // The bottom border is raised by the pen thickness so the 1-unit line stays inside
                // the control.
                dc.DrawLine(pGridLine, new Point(0, this.ActualHeight - pGridLine.Thickness), new Point(self_Value.picWidth + self_Value.picRigthWidth + 20, this.ActualHeight - pGridLine.Thickness));
                // Right edge of the chart area at picWidth; right-hand price labels are drawn
                // beyond it.
                dc.DrawLine(pGridLine, new Point(self_Value.picWidth, this.ActualHeight), new Point(self_Value.picWidth, 0));
                // Top of the bottom strip; the last pane's grid ends exactly on this line.
                dc.DrawLine(pGridLine, new Point(0, this.ActualHeight - self_Value.picBottomHeight), new Point(self_Value.picWidth, this.ActualHeight - self_Value.picBottomHeight));
                // Left axis at picLeftWidth; left-hand labels are drawn right-aligned against it.
                dc.DrawLine(pGridLine, new Point(self_Value.picLeftWidth, self_Value.picTopHeight), new Point(self_Value.picLeftWidth, this.ActualHeight));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|DrawBackGrid|" + ex.ToString());//添加错误日志文件
            }
        }
        /// <summary>
        /// 画K线主图背景
        /// </summary>
        /// <param name="dc"></param>
        private void DrawMainBackGrid(DrawingContext dc, double maxValue, double minValue, double picHeight, double picTop)
        {
            // Draws the main pane's evenly spaced price rows with labels on both sides; it draws
            // only when kLineYType is 1.
            try
            {
                //判断这些都有么有初始化值，初始化就直接过了
                if (self_Value == null || double.IsInfinity(picHeight))
                {
                    // Skips the grid when the height is infinite; OnRender still goes on with the
                    // other panes.
                    return;
                }

                // The row count starts at 3 and is adjusted so each row is 40 to 80 units tall
                // where possible.
                int iGridLineNum = 3;
                double fGridLineHigh = picHeight / iGridLineNum;

                //提早返回
                if (fGridLineHigh <= 0) return;

                //判断K线每块的大小，如果小于40或者大于80就改变块数
                if (fGridLineHigh > 80)
                {
                    // Rows too tall: add rows. Height 280 gives 93.3 with 3 rows, then 4 rows of
                    // 70.
                    while (fGridLineHigh > 80)
                    {
                        iGridLineNum++;
                        fGridLineHigh = picHeight / iGridLineNum;
                    }
                }
                else if (fGridLineHigh < 40)
                {
                    // Rows too short: remove rows, stopping at one. Height 100 gives 33.3, then 2
                    // rows of 50; height 60 goes 20, 30, then a single row of 60, which stays
                    // under 40.
                    while (fGridLineHigh < 40)
                    {
                        iGridLineNum--;
                        if (iGridLineNum == 1)
                        {
                            fGridLineHigh = picHeight / iGridLineNum;
                            break;
                        }
                        else
                        {
                            fGridLineHigh = picHeight / iGridLineNum;
                        }
                    }

                }

                //线笔
                Pen pGridLine = new Pen();
                pGridLine.Thickness = 0.5;
                SolidColorBrush myBrushGridLine = new SolidColorBrush(self_Value.gridColor);
                pGridLine.Brush = myBrushGridLine;

                FontFamily family = new FontFamily(self_Value.gridTxtFontName);
                Brush myBrushFont = new SolidColorBrush(self_Value.gridTxtFontColor);

                //表格线
                if (self_Value.kLineYType == 1)
                {
                    // Value step per row. The range 99.5 to 110.5 over 4 rows gives 2.75, so rows
                    // read 110.5, 107.75, 105 and 102.25 from the top.
                    double fTemp = (maxValue - minValue) / iGridLineNum;
                    if (fTemp == 0)
                    {
                        // A flat range would give a step of 0, so the step becomes max/rows: max
                        // 12 over 4 rows labels 12, 9, 6 and 3.
                        fTemp = maxValue / iGridLineNum;
                    }
                    // Rows start at picTop and go down; no row is drawn at picTop + picHeight,
                    // where the gap line or bottom strip line already sits.
                    for (int i = 0; i < iGridLineNum; ++i)
                    {
                        //画线
                        dc.DrawSnappedLinesBetweenPoints(pGridLine, pGridLine.Thickness,
                            new Point(self_Value.picLeftWidth, picTop + fGridLineHigh * i), new Point(self_Value.picWidth, picTop + fGridLineHigh * i));
                        //画数值
                        double tempValue = maxValue - i * fTemp;
                        
                        // The raw value goes through getPictureLineValue with comUnit and dotLen,
                        // and the result is formatted with marketDotLen as the format string.
                        string minValueStr = ZdFunction.getPictureLineValue(self_Value.comUnit, tempValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                        // The text is parsed back with PaseDecimal, passed through
                        // StockInfo.CorrectPrice with ChangeDirection.Null and formatted again;
                        // only main-pane labels go through StockInfo.
                        minValueStr = self_Value.StockInfo.CorrectPrice(BaseLib.GlobalFunctions.PaseDecimal(minValueStr), BaseLib.ChangeDirection.Null).ToString(self_Value.marketDotLen);
                        // A label reading "非数值" (not a number) is shown as 0.
                        if (minValueStr == "非数值")
                        {
                            minValueStr = "0";
                        }
                        FormattedText fValue = new FormattedText(minValueStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                            new Typeface(family.ToString()), self_Value.gridTxtFontSize, myBrushFont);

                        //左右显示价格
                        dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + fGridLineHigh * i - 5));
                        // The same label is repeated 2 units right of picWidth.
                        dc.DrawText(fValue, new Point(self_Value.picWidth + 2, picTop + fGridLineHigh * i - 5));
                    }

                    //最后一根表格线
                    dc.DrawLine(pGridLine, new Point(self_Value.picWidth, picTop), new Point(self_Value.picWidth, picTop + fGridLineHigh * iGridLineNum));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|DrawMainBackGrid|" + ex.ToString());//添加错误日志文件
            }
        }

        /// <summary>
        /// 画副图背景
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="valueType">0:原格式，1：最大值调整为整数</param>
        private void DrawMaxAndMinBackGrid(DrawingContext dc, ref double maxValue, double minValue, double picHeight, double picTop, int valueType=0)
        {
            // Sub-pane grid from max down to min. It uses the same row-count rule as
            // DrawMainBackGrid, but it draws whatever kLineYType is, and its labels skip
            // CorrectPrice.
            try
            {
                //判断这些都有么有初始化值，初始化就直接过了
                if (self_Value == null || double.IsInfinity(picHeight))
                {
                    return;
                }

                int iGridLineNum = 3;
                double fGridLineHigh = picHeight / iGridLineNum;

                //提早返回
                if (fGridLineHigh <= 0) return;

                //判断K线每块的大小，如果小于40或者大于80就改变块数
                if (fGridLineHigh > 80)
                {
                    while (fGridLineHigh > 80)
                    {
                        iGridLineNum++;
                        fGridLineHigh = picHeight / iGridLineNum;
                    }
                }
                else if (fGridLineHigh < 40)
                {
                    while (fGridLineHigh < 40)
                    {
                        iGridLineNum--;
                        if (iGridLineNum == 1)
                        {
                            fGridLineHigh = picHeight / iGridLineNum;
                            break;
                        }
                        fGridLineHigh = picHeight / iGridLineNum;
                    }
                }

                //创建笔刷
                Pen pGridLine = new Pen();
                pGridLine.Thickness = 0.5;
                SolidColorBrush myBrushGridLine = new SolidColorBrush(self_Value.gridColor);
                pGridLine.Brush = myBrushGridLine;

                FontFamily family = new FontFamily(self_Value.gridTxtFontName);
                Brush myBrushFont = new SolidColorBrush(self_Value.gridTxtFontColor);

                //表格线
                double fTemp = (maxValue - minValue) / iGridLineNum;
                // Volume mode: the step is rounded up to a whole number and the top rebuilt from
                // it, and the caller's max, passed by ref, is updated. Max 1234 over 4 rows: step
                // 308.5 becomes 309, top 1236, labels 1236, 927, 618, 309. The rebuild ignores
                // minValue, so it needs a bottom of 0, which the volume callers set.
                if(valueType != 0)
                {
                    fTemp = Math.Ceiling(fTemp);
                    maxValue = fTemp * iGridLineNum;
                }
                for (int i = 0; i < iGridLineNum; ++i)
                {
                    //画线
                    dc.DrawSnappedLinesBetweenPoints(pGridLine, 1.0, new Point(self_Value.picLeftWidth, picTop + fGridLineHigh * i), new Point(self_Value.picWidth, picTop + fGridLineHigh * i));
                    //画数值
                    string showLineValue = "";
                    if (valueType != 0)
                    {
                        // Whole-number text with no getPictureLineValue conversion.
                        showLineValue = (maxValue - i * fTemp).ToString("f0");
                    }
                    else
                    {
                        double tempValue = maxValue - i * fTemp;
                        showLineValue = ZdFunction.getPictureLineValue(self_Value.comUnit, tempValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    }
                    // "非数值" text is shown as 0, as in the main grid.
                    if (showLineValue == "非数值")
                    {
                        showLineValue = "0";
                    }
                    FormattedText fValue = new FormattedText(showLineValue, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(family.ToString()), self_Value.gridTxtFontSize, myBrushFont);

                    //左右显示价格
                    dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + fGridLineHigh * i - 5));
                    dc.DrawText(fValue, new Point(self_Value.picWidth + 2, picTop + fGridLineHigh * i - 5));
                }

                //最后一根表格线
                dc.DrawLine(pGridLine, new Point(self_Value.picWidth, picTop), new Point(self_Value.picWidth, picTop + fGridLineHigh * iGridLineNum));
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|DrawMaxAndMinBackGrid|" + ex.ToString());//添加错误日志文件
            }
        }

        /// <summary>
        /// 画副图背景
        /// </summary>
        /// <param name="dc"></param>
        private void DrawMaxAndMiddleZero(DrawingContext dc, double maxValue, double picHeight, double picTop)
        {
            // Draws a grid centered on a zero line for the range -max to +max, with labels on the
            // left only.
            try
            {
                //判断这些都有么有初始化值，初始化就直接过了
                if (self_Value == null || double.IsInfinity(picHeight))
                {
                    return;
                }

                int iGridLineNum = 3;
                double fGridLineHigh = picHeight / iGridLineNum;

                //提早返回
                if (fGridLineHigh <= 0) return;

                //判断K线每块的大小，如果小于40或者大于80就改变块数
                if (fGridLineHigh > 80)
                {
                    while (fGridLineHigh > 80)
                    {
                        iGridLineNum++;
                        fGridLineHigh = picHeight / iGridLineNum;
                    }
                }
                else if (fGridLineHigh < 40)
                {
                    while (fGridLineHigh < 40)
                    {
                        iGridLineNum--;
                        if (iGridLineNum == 1)
                        {
                            fGridLineHigh = picHeight / iGridLineNum;
                            break;
                        }
                        fGridLineHigh = picHeight / iGridLineNum;
                    }
                }
                // An odd row count goes up by one so the zero line falls on a row boundary: height
                // 150 gives 3 rows of 50, then 4 rows of 37.5, which is below 40.
                if (iGridLineNum % 2 != 0)
                {
                    iGridLineNum += 1;
                    fGridLineHigh = picHeight / iGridLineNum;
                }

                //创建笔刷
                Pen pGridLine = new Pen();
                pGridLine.Thickness = 0.5;
                SolidColorBrush myBrushGridLine = new SolidColorBrush(self_Value.gridColor);
                pGridLine.Brush = myBrushGridLine;

                FontFamily family = new FontFamily(self_Value.gridTxtFontName);
                Brush myBrushFont = new SolidColorBrush(self_Value.gridTxtFontColor);

                //表格线上半部分
                double fTemp = maxValue * 2 / iGridLineNum;
                // The zero line at mid-height, labeled "0" in red.
                dc.DrawLine(pGridLine, new Point(self_Value.picLeftWidth, picTop + picHeight/2), new Point(self_Value.picWidth, picTop + picHeight/2));
                FormattedText fValue = new FormattedText("0", System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(family.ToString()), self_Value.gridTxtFontSize, Brushes.Red);
                dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + picHeight / 2 - 5));
                
                // Upper half: rows 0 to rows/2 - 1 from picTop, labeled max - i * step; max 6 over
                // 4 rows gives 6 and 3.
                for (int i = 0; i < iGridLineNum / 2; ++i)
                {
                    //画线
                    dc.DrawLine(pGridLine, new Point(self_Value.picLeftWidth, picTop + fGridLineHigh * i), new Point(self_Value.picWidth, picTop + fGridLineHigh * i));
                    //画数值
                    double tempValue = maxValue - i * fTemp;
                    string volValueStr = ZdFunction.getPictureLineValue(self_Value.comUnit, tempValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    // Here the text compared is "非数字"; a match is shown as 0.
                    if (volValueStr == "非数字")
                    {
                        volValueStr = "0";
                    }
                    fValue = new FormattedText(volValueStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(family.ToString()), self_Value.gridTxtFontSize, myBrushFont);

                    //左右显示价格
                    dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + fGridLineHigh * i - 5));
                }

                //表格线下半部分
                for (int i = 1; i < iGridLineNum / 2; ++i)
                {
                    //画线
                    dc.DrawLine(pGridLine, new Point(self_Value.picLeftWidth, picTop + picHeight / 2 + fGridLineHigh * i), new Point(self_Value.picWidth, picTop + picHeight / 2 + fGridLineHigh * i));
                    //画数值
                    double tempValue = maxValue - (iGridLineNum / 2 - i) * fTemp;
                    // The lower half mirrors the upper: row i below zero takes the value of upper
                    // row rows/2 - i and is printed with a leading minus. Max 6 over 4 rows shows
                    // -3 one row below zero; no row is drawn at the pane's bottom edge, as in the
                    // other grids.
                    string volValueStr = ZdFunction.getPictureLineValue(self_Value.comUnit, tempValue, self_Value.dotLen).ToString(self_Value.marketDotLen);
                    if (volValueStr == "非数字")
                    {
                        volValueStr = "0";
                    }
                    fValue = new FormattedText("-" + volValueStr, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                        new Typeface(family.ToString()), self_Value.gridTxtFontSize, myBrushFont);

                    //左右显示价格
                    dc.DrawText(fValue, new Point(self_Value.picLeftWidth - fValue.Width - 2, picTop + picHeight / 2 + fGridLineHigh * i - 5));

                }

            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|DrawMaxAndMiddleZero|" + ex.ToString());//添加错误日志文件
            }
        }

        /// <summary>
        /// 鼠标位置是否靠近被选择的线
        /// </summary>
        /// <param name="e"></param>
        /// <param name="selectIndex"></param>
        /// <returns></returns>
        public bool SelectPicGapLine(MouseEventArgs e, int selectIndex = -1)
        {
            // Hit-tests the gap lines against the mouse. It returns true when the cursor is over a
            // line or a drag is under way; with the left button down it also moves the line to the
            // mouse Y, and the next render lays the panes out from it.
            try
            {
                Point curMousePoint = e.GetPosition(this);
                // With the default -1 every drawn line is checked; lines with b_draw false are
                // skipped.
                if (selectIndex == -1)
                {
                    for (int i = 0; i < self_Value.picGapLine.Count(); ++i)
                    {
                        if (!self_Value.picGapLine[i].b_draw) continue;
                        //判断x,y是否靠近
                        if (self_Value.picGapLine[i].SelectPoint(curMousePoint))
                        {
                            // Button down: the line is marked Selected and follows the mouse, and
                            // the loop goes on instead of returning, so the check below reports
                            // it.
                            if (e.LeftButton == MouseButtonState.Pressed)
                            {
                                //如果鼠标左键按下，则画笔跟着鼠标一起滑动
                                self_Value.picGapLine[i].Selected = true;
                                self_Value.picGapLine[i].SetYValue(curMousePoint.Y);
                            }
                            else
                            {
                                //假如鼠标左键没有按下，则返回true，用于设置鼠标图标为左右分割的图标
                                return true;
                            }
                        }
                    }

                    //判断任何线都没有被选中
                    for (int i = 0; i < self_Value.picGapLine.Count(); ++i)
                    {
                        // A line still Selected from an earlier call counts even when the mouse is
                        // no longer near it, so the drag stays reported until SetPicGapLine clears
                        // the flag.
                        if (!self_Value.picGapLine[i].b_draw) continue;
                        if (self_Value.picGapLine[i].Selected)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    // A given index checks only that line, with no b_draw test; it returns true
                    // whenever the mouse is near, and the line moves only with the left button
                    // down. An index outside the collection throws, and the catch turns that into
                    // false.
                    if (self_Value.picGapLine[selectIndex].SelectPoint(curMousePoint))
                    {
                        //如果鼠标左键按下，则画笔跟着鼠标一起滑动
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            //鼠标左键按下
                            self_Value.picGapLine[selectIndex].Selected = true;
                            self_Value.picGapLine[selectIndex].SetYValue(curMousePoint.Y);
                            return true;
                        }
                        else
                        {
                            //假如鼠标左键没有按下，则返回true，用于设置鼠标图标为左右分割的图标
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|SelectPicGapLine|" + ex.ToString());//添加错误日志文件
                return false;
            }
        }

        /// <summary>
        /// 换鼠标图标为左右交换图标
        /// </summary>
        /// <returns></returns>
        public bool SetPicGapLine(Point p)
        {
            // Ends a drag: the first Selected line takes p's Y, loses its Selected flag, and the
            // method returns true; any later Selected lines keep theirs until another call.
            // Returns false when none is selected.
            try
            {
                for (int i = 0; i < self_Value.picGapLine.Count(); ++i)
                {
                    if (self_Value.picGapLine[i].Selected)
                    {
                        self_Value.picGapLine[i].SetYValue(p.Y);
                        self_Value.picGapLine[i].Selected = false;
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|SetPicGapLine|" + ex.ToString());//添加错误日志文件
                return false;
            }
        }

        /// <summary>
        /// 根据buttonNum的顺序找到实际中[0,1]字符串的第几项
        /// </summary>
        /// <param name="buttonNum"></param>
        /// <returns></returns>
        public int getFormButtonIndex(int buttonNum)
        {
            // Reads formButton as a string of '0' and '1' characters and returns the position of
            // the buttonNum-th '1', counting from 1. For "10011", buttonNum 2 gives 3 and
            // buttonNum 4 gives -1; buttonNum 0 or less also gives -1.
            int numIndex = 0;//计数
            for (int iIndex = 0; iIndex < self_Value.formButton.Length; iIndex++)
            {
                string strTemp = self_Value.formButton.Substring(iIndex, 1);
                if (strTemp == "1")
                {
                    numIndex++;
                    if (numIndex == buttonNum)
                    {
                        return iIndex;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// 根据formButton里对应下标的值，返回对应关闭或还原的值
        /// </summary>
        /// <param name="formButtonIndex"></param>
        /// <returns></returns>
        public int getFormButtonReturn(int formButtonIndex)
        {
            // Maps a formButton position to a result code: 0 to 1, 1 to 2, 2 to 7, 3 to 3, 4 to 4.
            // Any other position, including the -1 from getFormButtonIndex, gives -1.
            if (formButtonIndex == 0)
            {
                return 1;//迷你
            }
            else if (formButtonIndex == 1)
            {
                return 2;//还原
            }
            else if (formButtonIndex == 2)
            {
                return 7;//最大化还原
            }
            else if (formButtonIndex == 3)
            {
                return 3;//最大化
            }
            else if (formButtonIndex == 4)
            {
                return 4;//关闭
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 能否关闭窗口
        /// </summary>
        /// <param name="e"></param>
        /// <param name="CloseSize"></param>
        /// <returns></returns>
        public int CloseWindows(Point e, int CloseSize = 10)
        {
            try
            {
                // Button boxes are laid out right to left from picWidth, each CloseSize wide with
                // 2 units between: with picWidth 500 and CloseSize 10 the first box spans 488 to
                // 498 and the second 476 to 486.
                double StartPoint = self_Value.picWidth - CloseSize - 2;
                // Boxes run from Y 1 to 1 + CloseSize; every bound is strict, so a click exactly
                // on an edge misses.
                double UpPoint = 1;
                for (int index = 1; index <= self_Value.formButton.Length; ++index, StartPoint = StartPoint - CloseSize - 2)
                {
                    if (e.X > StartPoint && e.X < StartPoint + CloseSize && e.Y > UpPoint && e.Y < UpPoint + CloseSize)
                    {
                        // The n-th box from the right maps to the n-th '1' in formButton. There is
                        // one box per character, so with "10011" box 1 gives code 1, box 2 code 3,
                        // box 3 code 4, and boxes 4 and 5 give -1.
                        int formButtonIndex = getFormButtonIndex(index);
                        return getFormButtonReturn(formButtonIndex);
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((int)PriorityLevel.WARN, "PicBack|CloseWindows|" + ex.ToString());//添加错误日志文件
                return -1;
            }
        }


        //用户点的那个按钮是最大还是最小,返回其在formButton里的下标值
        public int CloseButtonIndex(int index)
        {
            // Scans formButton from position index - 1 for the first '1' and returns that position
            // plus one: for "01101" and index 1 it finds position 1 and returns 2. With no '1'
            // from there on it returns 1. index must be at least 1, since Substring throws on a
            // negative start.
            int formButtonIndex = 0;
            int n = self_Value.formButton.Length;
            for (int i = index - 1; i < n; ++i)
            {
                if (self_Value.formButton.Substring(i, 1) == "1")
                {
                    formButtonIndex = i;
                    break;
                }
            }
            ++formButtonIndex;
            return formButtonIndex;
        }

        //查询是否有线不再显示区域，有则重置
        //查看副图是否还有空间
        private void CalGapLine()
        {
            // If any shown gap line lies above the control or below its height, for example after
            // the control shrinks, every gap line is hidden at once. OnRender calls this before
            // the pane layout and then puts each line back at its default position in the same
            // render; lines that are all inside keep their positions.
            bool tempOut = false;
            foreach (LineObject l in self_Value.picGapLine)
            {
                if (l.b_draw)
                {
                    if (l.GetYValue() < 0 || l.GetYValue() > this.ActualHeight)
                    {
                        tempOut = true;
                        break;
                    }
                }
            }
            if (tempOut)
            {
                foreach (LineObject l in self_Value.picGapLine)
                {
                    l.b_draw = false;
                }
            }
        }

        /// <summary>
        /// Passes the shared object to each DrawLine item in selfDrawPicList through CalYValue and
        /// leaves other picture types alone. OnRender calls it right after the main grid, when
        /// oneMaxValue and oneMinValue already hold this render's values.
        /// </summary>
        private void CalDataChangePicDraw()
        {
            foreach (InPicture ip in self_Value.selfDrawPicList)
            {
                if (ip.GetPicType() == (int)PictureType.DrawLine)
                {
                    DrawLinePic curLine = (DrawLinePic)ip;
                    curLine.CalYValue(self_Value);
                }
            }
        }
    }
}
