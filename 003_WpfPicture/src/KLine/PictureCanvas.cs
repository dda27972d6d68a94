/*
 * Draws a multi-panel chart inside a WPF control. The main panel holds price bars or a price
 * polyline with indicator lines. Up to five lower panels hold TradeVol bars, MACD-style histograms
 * and lines, and a row of time labels runs along the bottom. Layout, data, scales and cached
 * drawing objects all live in the kLineValue given to the constructor, and OnRender both reads it
 * and writes back to it (the KLinePicDraw and KRectDraw lists, logo flags, kPicDrawCount). When a
 * bar falls outside its panel's scale, the control raises uInfoEvent with "reDraw" and stops the
 * pass. Every series is placed on one horizontal grid, where slot n is centred at
 * n*(2*kPicWidth+kPicGap)+picLeftWidth+kPicWidth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using Chart.PicClass;
using CommonFunction;
using WpfPicture.CommonFunction;

namespace WpfPicture.KLine
{
    /// <summary>
    /// User control that paints itself in OnRender rather than through child elements; all geometry
    /// is computed from self_Value on each render pass.
    /// </summary>
    public class PictureCanvas : UserControl
    {

        /// <summary>
        /// Shared chart state: data lists, per-panel min/max/height, colours, spacing and the
        /// reusable draw-object lists. This control both reads and mutates it during rendering.
        /// </summary>
        kLineValue self_Value;

        /// <summary>
        /// Raised by ReDrawPic with the text "reDraw" whenever a render pass finds a value outside
        /// the current panel scale and abandons drawing.
        /// </summary>
        public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent;

        /// <summary>
        /// Polyline geometry for the main series when it is drawn as a line; cleared and refilled
        /// by whichever one of drawMainPic, drawMainPicTaoLi or drawMainPicAppend runs in a pass.
        /// </summary>
        StreamGeometry _cueGeometry = new StreamGeometry();
        /// <summary>
        /// Second polyline used only by drawMainPicAppend for the overlaid series, filled in step
        /// with _cueGeometry from the same loop.
        /// </summary>
        StreamGeometry _appendGeometry = new StreamGeometry();

        /// <summary>
        /// Sets only the background; self_Value is assigned only by the other constructor, and
        /// every drawing method reads it.
        /// </summary>
        public PictureCanvas()
        {
            // A Transparent brush, unlike a null background, makes the whole control area
            // hit-testable in WPF while still painting nothing.
            this.Background = Brushes.Transparent;
        }



        /// <summary>
        /// Constructor used for drawing: keeps a reference to the shared state object, so later
        /// changes made to in_Value by other code are seen on the next render.
        /// </summary>
        public PictureCanvas(kLineValue in_Value)
        {
            this.Background = Brushes.Transparent;
            self_Value = in_Value;
            // Pixel snapping, aliased edges and layout rounding together keep 1-pixel lines and
            // bar edges crisp instead of blurred across two device pixels.
            this.SnapsToDevicePixels = true;
            this.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
            UseLayoutRounding = true;
        }


        /// <summary>
        /// Notifies listeners that the current scale no longer fits the data; callers return right
        /// after it, so the caller's drawing for this pass stops at that point.
        /// </summary>
        private void ReDrawPic()
        {
            if (uInfoEvent != null)
                uInfoEvent(this, new UserControlInfoEvent("reDraw"));
        }

        /// <summary>
        /// Entry point of all drawing. The main panel is drawn first, then lower panels 2 to 6 as
        /// far as drawPicPart allows, then the time axis. Any exception is logged and ends the pass
        /// quietly.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                // A half-pen-width guideline (0.5 for this 1.0 pen) in both directions shifts
                // 1-pixel strokes onto pixel centres, so they render one pixel wide.
                Pen guidePen = new Pen(Brushes.Black, 1.0);
                Double offset = guidePen.Thickness / 2;
                GuidelineSet guidelineSet = new GuidelineSet(new Double[] { offset },
                    new Double[] { offset });
                // Pushed before any drawing, so it applies to everything drawn later in this pass.
                dc.PushGuidelineSet(guidelineSet);

                // Lets the base class paint the Transparent background before the chart content.
                base.OnRender(dc);
                // Nothing is drawn until the state object has been marked ready.
                if (!self_Value.beginDraw)
                    return;

                // drawPicPart counts how many stacked panels are active; each later block checks a
                // higher threshold, so a value of 3 draws the main panel and panels 2 and 3.
                if (self_Value.drawPicPart >= 1)
                {
                    // Three main-panel modes: the append overlay when drawAppend is set, otherwise
                    // the drawTaoLi variant, otherwise the normal main chart.
                    if (self_Value.drawAppend == false)
                    {
                        if (self_Value.drawTaoLi)
                            drawMainPicTaoLi(dc);
                        else
                        {
                            // Only the normal main chart can stop the whole pass. A false return
                            // means ReDrawPic already fired, so the lower panels and the time axis
                            // are skipped.
                            if (!drawMainPic(dc))
                                return;
                        }
                    }
                    else
                        drawMainPicAppend(dc);

                }

                // Panel 2. It uses the two* scale values and sits below the first gap line.
                if (self_Value.drawPicPart >= 2)
                {
                    // Colour rotation counter for this panel's parameters that have no explicit
                    // colour; it starts at 0 for each panel, so every panel gets the same colour
                    // sequence.
                    int index = 0;
                    // The panel's drawing area starts below the first gap line plus the height
                    // reserved for the panel's caption text.
                    double picTopY = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;

                    // Panel membership is by pic_Id, so several PicParts (for example TradeVol
                    // plus indicator lines) can share panel 2 and are drawn in list order.
                    List<PicPart> picList2 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 2);
                    for (int i = 0; i < picList2.Count(); i++)
                    {
                        PicPart p = picList2[i];
                        // TradeVol parts draw one rectangle per visible bar before their own
                        // lines; their data comes from calDrawDataList rather than from
                        // pic_D_Param.
                        if (p.pic_Name == "TradeVol")
                        {
                            int picTotal = 0;
                            // picIndex is how many KRectDraw objects already exist to be reused;
                            // the list is shared by every TradeVol panel, and each panel rewrites
                            // it from entry 0 with its own scale.
                            int picIndex = self_Value.drawKRectPicList.Count();
                            // If calDrawDataList is null, the whole TradeVol part, including its
                            // pic_D_Param lines, is skipped by the continue.
                            if (null != self_Value.calDrawDataList)
                            {
                                // picEnd excludes the final record when drawLastPic is set. For
                                // example, with 100 records and picBeforeData 20, the loop covers
                                // indexes 20 to 98, which is 79 bars; otherwise it covers 20 to
                                // 99.
                                int picEnd = 0;
                                if (self_Value.drawLastPic)
                                    picEnd = self_Value.calDrawDataList.Count() - 1;
                                else
                                    picEnd = self_Value.calDrawDataList.Count();

                                for (int j = self_Value.picBeforeData; j < picEnd; j++)
                                {
                                    MarketData data = self_Value.calDrawDataList[j];

                                    // Only the upper bound is checked. A volume above twoMaxValue
                                    // fires ReDrawPic and returns from OnRender, so no later
                                    // panels and no time axis are drawn this pass.
                                    if (data.tradeVol > self_Value.twoMaxValue)
                                    {
                                        ReDrawPic();
                                        return;
                                    }

                                    // On the first visible bar, cached rectangles from
                                    // scrolled-off dates are trimmed. If that date sits at cache
                                    // index 5, RemoveRange(0, 4) drops four entries and the match
                                    // moves to index 1; a match at 0 or 1, or none (-1), removes
                                    // nothing.
                                    if (j == self_Value.picBeforeData)
                                    {
                                        int hghlowindex = self_Value.drawKRectPicList.FindIndex(d => d.dateTime.Equals(data.dateTime));
                                        if (hghlowindex > 1)
                                        {
                                            // picIndex is refreshed because the trim shortened the
                                            // list, and the reuse test below must compare against
                                            // the new count.
                                            self_Value.drawKRectPicList.RemoveRange(0, hghlowindex - 1);
                                            picIndex = self_Value.drawKRectPicList.Count();
                                        }
                                    }

                                    // Reuses the cached KRectDraw at this slot when one exists;
                                    // otherwise a new one is created and appended, so the cache
                                    // grows to the widest frame drawn so far.
                                    if (picTotal < picIndex)
                                    {
                                        KRectDraw krecpic = self_Value.drawKRectPicList[picTotal];
                                        krecpic.PicTopY = picTopY;
                                        krecpic.ScreenMinValue = self_Value.twoMinValue;
                                        krecpic.ScreenMaxValue = self_Value.twoMaxValue;
                                        krecpic.ScreenHeight = self_Value.twoHeight;
                                        krecpic.dateTime = data.dateTime;
                                        krecpic.ClosePrice = data.closePrice;
                                        krecpic.TradeVol = data.tradeVol;
                                        krecpic.OpenPrice = data.openPrice;
                                        // picTotal is the horizontal slot, counted from 0 at
                                        // picBeforeData, so the rectangle lines up with the main
                                        // bars drawn at the same slot.
                                        krecpic.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    else
                                    {
                                        KRectDraw kp = new KRectDraw();
                                        kp.PicTopY = picTopY;
                                        kp.ScreenMinValue = self_Value.twoMinValue;
                                        kp.ScreenMaxValue = self_Value.twoMaxValue;
                                        kp.ScreenHeight = self_Value.twoHeight;
                                        kp.dateTime = data.dateTime;
                                        kp.ClosePrice = data.closePrice;
                                        kp.TradeVol = data.tradeVol;
                                        kp.OpenPrice = data.openPrice;
                                        // The new object is added before drawing so that the next
                                        // render pass can reuse it at the same slot.
                                        self_Value.drawKRectPicList.Add(kp);
                                        kp.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);

                                    }
                                    // Advances the slot and the cache position together; they stay
                                    // equal because both start at 0 for the panel.
                                    picTotal++;
                                }
                            }
                            else
                                continue;
                        }

                        // Every PicPart, TradeVol included, then draws its parameter series as
                        // lines or histogram bars.
                        List<DrawParamter> draw_D = p.pic_D_Param;
                        for (int j = 0; j < draw_D.Count(); j++)
                        {
                            DrawParamter pa = draw_D[j];

                            // Parameters named refLine (matched case-insensitively under the
                            // current culture) are never drawn here.
                            if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                continue;

                            // Histogram mode applies only to the MACD parameter of MACD or VMACD
                            // and the DDI parameter of DDI; every other parameter, including other
                            // series of those indicators, is drawn as a line.
                            if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                            {
                                //绘制MACD图
                                double macdMedian = picTopY + self_Value.twoHeight / 2;
                                // Histogram bars grow from macdMedian, the vertical middle of the
                                // panel; with picTopY 300 and twoHeight 80 the zero line sits at y
                                // 340.
                                if (pa.par_value is List<double>)
                                {
                                    List<double> macd = (List<double>)pa.par_value;
                                    List<double> list = new List<double>();
                                    // CalListMACD turns the raw values into screen y positions
                                    // using only the max value and the panel height, so the
                                    // histogram is scaled around the middle line rather than
                                    // between min and max.
                                    list = ZdFunction.CalListMACD(macd, self_Value.twoMaxValue, self_Value.twoHeight, picTopY);
                                    //将预先计算的值写到图上去
                                    int index2 = 0;
                                    int picEnd = 0;
                                    // The histogram uses the same end rule as the bars, so its
                                    // last bar matches the last drawn candle.
                                    if (self_Value.drawLastPic)
                                        picEnd = list.Count() - 1;
                                    else
                                        picEnd = list.Count();
                                    for (int k = self_Value.picBeforeData; k < picEnd; k++)
                                    {
                                        // Slot x for histogram bar index2. With kPicWidth 3,
                                        // kPicGap 2 and picLeftWidth 50, slot 4 is at 4*8+50+3 =
                                        // 85.
                                        double x = index2 * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                        //高位置是在top上面，低位值在下面
                                        if (list[k] < macdMedian)
                                        {
                                            // A screen y smaller than the median lies above the
                                            // zero line and is stroked in upColor; a y equal to or
                                            // below it uses downColor.
                                            Pen p1 = new Pen();
                                            Brush b1 = new SolidColorBrush(self_Value.upColor);
                                            p1.Brush = b1;
                                            dc.DrawLine(p1, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        else
                                        {
                                            Pen p2 = new Pen();
                                            Brush b2 = new SolidColorBrush(self_Value.downColor);
                                            p2.Brush = b2;
                                            dc.DrawLine(p2, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        index2++;
                                    }
                                }
                            }
                            else
                            {
                                Pen pen = new Pen();
                                // An explicit colour is looked up by parameter name in
                                // pic_Color_Param; an exact, case-sensitive string match is
                                // required.
                                DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                                Brush b;
                                if (null == drawColor)
                                {
                                    // Without an explicit colour, the pen comes from the
                                    // kPerLineBrush palette, cycled with modulo. With 3 colours,
                                    // the fifth uncoloured line (index 4) gets palette entry 1. If
                                    // the palette is empty, GetFengGeDefaultBrush(index) is used
                                    // instead.
                                    if (ZdFunction.kPerLineBrush.Count() > 0)
                                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[index % ZdFunction.kPerLineBrush.Count]);
                                    else
                                        b = ZdFunction.GetFengGeDefaultBrush(index);
                                    // The counter advances only for parameters that used the
                                    // fallback palette, so explicitly coloured lines do not shift
                                    // the rotation.
                                    index++;
                                }
                                else
                                    b = new SolidColorBrush(drawColor.par_Color);
                                pen.Brush = b;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> drawList = (List<double>)pa.par_value;
                                    // Values are mapped into screen y between twoMaxValue at the
                                    // top and twoMinValue at the bottom of this panel before being
                                    // drawn.
                                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, picTopY);
                                    // pic_Selected turns on the small hot-colour markers that
                                    // DrawLines places on every tenth point.
                                    DrawLines(values, dc, pen, p.pic_Selected);
                                }
                            }
                        }
                    }
                }
                
                // Panel 3 repeats panel 2's logic, but takes its scale from the three* values and
                // its top from the second gap line.
                if (self_Value.drawPicPart >= 3)
                {

                    int index = 0;
                    // picGapLine[1] is the divider above panel 3; indexes run one below the panel
                    // number.
                    double picTopY = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;

                    // Parts whose pic_Id is 3 are drawn here, in list order.
                    List<PicPart> picList2 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 3);
                    for (int i = 0; i < picList2.Count(); i++)
                    {
                        PicPart p = picList2[i];
                        if (p.pic_Name == "TradeVol")
                        {
                            int picTotal = 0;
                            int picIndex = self_Value.drawKRectPicList.Count();
                            if (self_Value.calDrawDataList != null)
                            {
                                int picEnd = 0;
                                if (self_Value.drawLastPic)
                                    picEnd = self_Value.calDrawDataList.Count() - 1;
                                else
                                    picEnd = self_Value.calDrawDataList.Count();

                                for (int j = self_Value.picBeforeData; j < picEnd; j++)
                                {
                                    MarketData data = self_Value.calDrawDataList[j];

                                    // A volume above threeMaxValue abandons the whole render pass
                                    // after requesting a redraw, as in panel 2.
                                    if (data.tradeVol > self_Value.threeMaxValue)
                                    {
                                        ReDrawPic();
                                        return;
                                    }


                                    if (j == self_Value.picBeforeData)
                                    {
                                        // The same first-bar trim of the shared rectangle cache as
                                        // in panel 2. If panel 2 already trimmed it this pass, the
                                        // matching date is found at index 0 or 1 and nothing more
                                        // is removed.
                                        int hghlowindex = self_Value.drawKRectPicList.FindIndex(d => d.dateTime.Equals(data.dateTime));
                                        if (hghlowindex > 1)
                                        {
                                            self_Value.drawKRectPicList.RemoveRange(0, hghlowindex - 1);
                                            picIndex = self_Value.drawKRectPicList.Count();
                                        }
                                    }

                                    // The cached rectangles are rewritten with panel 3's top and
                                    // scale, so their state reflects the last TradeVol panel
                                    // drawn.
                                    if (picTotal < picIndex)
                                    {
                                        KRectDraw krecpic = self_Value.drawKRectPicList[picTotal];
                                        krecpic.PicTopY = picTopY;
                                        // Rectangle heights are scaled between threeMinValue and
                                        // threeMaxValue over threeHeight pixels.
                                        krecpic.ScreenMinValue = self_Value.threeMinValue;
                                        krecpic.ScreenMaxValue = self_Value.threeMaxValue;
                                        krecpic.ScreenHeight = self_Value.threeHeight;
                                        krecpic.dateTime = data.dateTime;
                                        krecpic.ClosePrice = data.closePrice;
                                        krecpic.TradeVol = data.tradeVol;
                                        krecpic.OpenPrice = data.openPrice;
                                        krecpic.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    else
                                    {
                                        KRectDraw kp = new KRectDraw();
                                        kp.PicTopY = picTopY;
                                        kp.ScreenMinValue = self_Value.threeMinValue;
                                        kp.ScreenMaxValue = self_Value.threeMaxValue;
                                        kp.ScreenHeight = self_Value.threeHeight;
                                        kp.dateTime = data.dateTime;
                                        kp.ClosePrice = data.closePrice;
                                        kp.TradeVol = data.tradeVol;
                                        kp.OpenPrice = data.openPrice;
                                        self_Value.drawKRectPicList.Add(kp);
                                        kp.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);

                                    }
                                    picTotal++;
                                }
                            }
                            else
                                continue;
                        }

                        List<DrawParamter> draw_D = p.pic_D_Param;
                        for (int j = 0; j < draw_D.Count(); j++)
                        {
                            DrawParamter pa = draw_D[j];

                            if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                continue;

                            // Same histogram selection rule as in panel 2, here scaled to panel
                            // 3's height.
                            if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                            {
                                //绘制MACD图
                                double macdMedian = picTopY + self_Value.threeHeight / 2;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> macd = (List<double>)pa.par_value;
                                    List<double> list = new List<double>();
                                    // Screen positions for panel 3's histogram come from
                                    // threeMaxValue and threeHeight.
                                    list = ZdFunction.CalListMACD(macd, self_Value.threeMaxValue, self_Value.threeHeight, picTopY);
                                    //将预先计算的值写到图上去
                                    int index2 = 0;
                                    int picEnd = 0;
                                    if (self_Value.drawLastPic)
                                        picEnd = list.Count() - 1;
                                    else
                                        picEnd = list.Count();
                                    for (int k = self_Value.picBeforeData; k < picEnd; k++)
                                    {
                                        double x = index2 * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                        //高位置是在top上面，低位值在下面
                                        if (list[k] < macdMedian)
                                        {
                                            Pen p1 = new Pen();
                                            Brush b1 = new SolidColorBrush(self_Value.upColor);
                                            p1.Brush = b1;
                                            dc.DrawLine(p1, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        else
                                        {
                                            Pen p2 = new Pen();
                                            Brush b2 = new SolidColorBrush(self_Value.downColor);
                                            p2.Brush = b2;
                                            dc.DrawLine(p2, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        index2++;
                                    }
                                }
                            }
                            else
                            {
                                // Explicit-colour lookup by exact parameter name; if none matches,
                                // the rotating palette below is used.
                                DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                                Pen pen = new Pen();
                                Brush b;
                                if (null == drawColor)
                                {
                                    // Palette index wraps with modulo; the counter is local to
                                    // panel 3 and starts at 0.
                                    if (ZdFunction.kPerLineBrush.Count() > 0)
                                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[index % ZdFunction.kPerLineBrush.Count]);
                                    else
                                        b = ZdFunction.GetFengGeDefaultBrush(index);
                                    index++;
                                }
                                else
                                    b = new SolidColorBrush(drawColor.par_Color);
                                pen.Brush = b;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> drawList = (List<double>)pa.par_value;
                                    // Line values are mapped between threeMaxValue and
                                    // threeMinValue over threeHeight, starting at panel 3's top.
                                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, picTopY);
                                    DrawLines(values, dc, pen, p.pic_Selected);
                                }
                            }
                        }
                    }
                }

                // Panel 4 uses the four* scale values, with its top just below the third gap line.
                if (self_Value.drawPicPart >= 4)
                {
                    int index = 0;
                    // picGapLine[2] plus the caption height gives the first usable y of panel 4.
                    double picTopY = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;

                    List<PicPart> picList2 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 4);
                    for (int i = 0; i < picList2.Count(); i++)
                    {
                        PicPart p = picList2[i];
                        if (p.pic_Name == "TradeVol")
                        {
                            int picTotal = 0;
                            int picIndex = self_Value.drawKRectPicList.Count();
                            if (self_Value.calDrawDataList != null)
                            {
                                int picEnd = 0;
                                if (self_Value.drawLastPic)
                                    picEnd = self_Value.calDrawDataList.Count() - 1;
                                else
                                    picEnd = self_Value.calDrawDataList.Count();

                                for (int j = self_Value.picBeforeData; j < picEnd; j++)
                                {
                                    MarketData data = self_Value.calDrawDataList[j];

                                    // A volume over fourMaxValue aborts the entire OnRender pass
                                    // after raising the redraw event.
                                    if (data.tradeVol > self_Value.fourMaxValue)
                                    {
                                        ReDrawPic();
                                        return;
                                    }

                                    if (j == self_Value.picBeforeData)
                                    {
                                        int hghlowindex = self_Value.drawKRectPicList.FindIndex(d => d.dateTime.Equals(data.dateTime));
                                        if (hghlowindex > 1)
                                        {
                                            self_Value.drawKRectPicList.RemoveRange(0, hghlowindex - 1);
                                            picIndex = self_Value.drawKRectPicList.Count();
                                        }
                                    }

                                    // Cache reuse again relies on picTotal and the list positions
                                    // moving together from 0.
                                    if (picTotal < picIndex)
                                    {
                                        KRectDraw krecpic = self_Value.drawKRectPicList[picTotal];
                                        krecpic.PicTopY = picTopY;
                                        krecpic.ScreenMinValue = self_Value.fourMinValue;
                                        krecpic.ScreenMaxValue = self_Value.fourMaxValue;
                                        krecpic.ScreenHeight = self_Value.fourHeight;
                                        krecpic.dateTime = data.dateTime;
                                        krecpic.ClosePrice = data.closePrice;
                                        krecpic.TradeVol = data.tradeVol;
                                        krecpic.OpenPrice = data.openPrice;
                                        krecpic.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    else
                                    {
                                        KRectDraw kp = new KRectDraw();
                                        kp.PicTopY = picTopY;
                                        kp.ScreenMinValue = self_Value.fourMinValue;
                                        kp.ScreenMaxValue = self_Value.fourMaxValue;
                                        kp.ScreenHeight = self_Value.fourHeight;
                                        kp.dateTime = data.dateTime;
                                        kp.ClosePrice = data.closePrice;
                                        kp.TradeVol = data.tradeVol;
                                        kp.OpenPrice = data.openPrice;
                                        self_Value.drawKRectPicList.Add(kp);
                                        kp.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    picTotal++;
                                }
                            }
                            else
                                continue;
                        }

                        List<DrawParamter> draw_D = p.pic_D_Param;
                        for (int j = 0; j < draw_D.Count(); j++)
                        {
                            DrawParamter pa = draw_D[j];

                            if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                continue;

                            // Histogram mode for the MACD or DDI parameter of MACD, VMACD or DDI
                            // parts, centred in panel 4.
                            if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                            {
                                //绘制MACD图
                                double macdMedian = picTopY + self_Value.fourHeight / 2;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> macd = (List<double>)pa.par_value;
                                    List<double> list = new List<double>();
                                    // CalListMACD scales this panel's histogram with fourMaxValue
                                    // and fourHeight.
                                    list = ZdFunction.CalListMACD(macd, self_Value.fourMaxValue, self_Value.fourHeight, picTopY);
                                    //将预先计算的值写到图上去
                                    int index2 = 0;
                                    int picEnd = 0;
                                    if (self_Value.drawLastPic)
                                        picEnd = list.Count() - 1;
                                    else
                                        picEnd = list.Count();
                                    for (int k = self_Value.picBeforeData; k < picEnd; k++)
                                    {
                                        double x = index2 * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                        //高位置是在top上面，低位值在下面
                                        if (list[k] < macdMedian)
                                        {
                                            Pen p1 = new Pen();
                                            Brush b1 = new SolidColorBrush(self_Value.upColor);
                                            p1.Brush = b1;
                                            dc.DrawLine(p1, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        else
                                        {
                                            Pen p2 = new Pen();
                                            Brush b2 = new SolidColorBrush(self_Value.downColor);
                                            p2.Brush = b2;
                                            dc.DrawLine(p2, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        index2++;
                                    }
                                }
                            }
                            else
                            {
                                DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                                Pen pen = new Pen();
                                Brush b;
                                if (null == drawColor)
                                {
                                    // Uncoloured lines in panel 4 take palette colours in order,
                                    // wrapping when the palette is shorter than the parameter
                                    // list.
                                    if (ZdFunction.kPerLineBrush.Count() > 0)
                                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[index % ZdFunction.kPerLineBrush.Count]);
                                    else
                                        b = ZdFunction.GetFengGeDefaultBrush(index);
                                    index++;
                                }
                                else
                                    b = new SolidColorBrush(drawColor.par_Color);
                                pen.Brush = b;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> drawList = (List<double>)pa.par_value;
                                    // Line y positions for panel 4 come from the four* bounds and
                                    // height.
                                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, picTopY);
                                    DrawLines(values, dc, pen, p.pic_Selected);
                                }
                            }
                        }
                    }
                }

                // Panel 5 uses the five* scale values and the fourth gap line.
                if (self_Value.drawPicPart >= 5)
                {
                    int index = 0;
                    // picGapLine[3] must exist whenever drawPicPart reaches 5; an index outside
                    // the list throws and is logged by the outer catch.
                    double picTopY = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;

                    List<PicPart> picList2 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 5);
                    for (int i = 0; i < picList2.Count(); i++)
                    {
                        PicPart p = picList2[i];
                        if (p.pic_Name == "TradeVol")
                        {
                            int picTotal = 0;
                            int picIndex = self_Value.drawKRectPicList.Count();
                            if (self_Value.calDrawDataList != null)
                            {
                                int picEnd = 0;
                                if (self_Value.drawLastPic)
                                    picEnd = self_Value.calDrawDataList.Count() - 1;
                                else
                                    picEnd = self_Value.calDrawDataList.Count();

                                for (int j = self_Value.picBeforeData; j < picEnd; j++)
                                {
                                    MarketData data = self_Value.calDrawDataList[j];

                                    // A volume over fiveMaxValue requests a redraw and leaves
                                    // OnRender at once.
                                    if (data.tradeVol > self_Value.fiveMaxValue)
                                    {
                                        ReDrawPic();
                                        return;
                                    }


                                    if (j == self_Value.picBeforeData)
                                    {
                                        // First-bar trim of the shared rectangle cache, keyed on
                                        // the date of the record at picBeforeData.
                                        int hghlowindex = self_Value.drawKRectPicList.FindIndex(d => d.dateTime.Equals(data.dateTime));
                                        if (hghlowindex > 1)
                                        {
                                            self_Value.drawKRectPicList.RemoveRange(0, hghlowindex - 1);
                                            picIndex = self_Value.drawKRectPicList.Count();
                                        }
                                    }

                                    if (picTotal < picIndex)
                                    {
                                        KRectDraw krecpic = self_Value.drawKRectPicList[picTotal];
                                        krecpic.PicTopY = picTopY;
                                        krecpic.ScreenMinValue = self_Value.fiveMinValue;
                                        krecpic.ScreenMaxValue = self_Value.fiveMaxValue;
                                        krecpic.ScreenHeight = self_Value.fiveHeight;
                                        krecpic.dateTime = data.dateTime;
                                        krecpic.ClosePrice = data.closePrice;
                                        krecpic.TradeVol = data.tradeVol;
                                        krecpic.OpenPrice = data.openPrice;
                                        krecpic.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    else
                                    {
                                        KRectDraw kp = new KRectDraw();
                                        kp.PicTopY = picTopY;
                                        kp.ScreenMinValue = self_Value.fiveMinValue;
                                        kp.ScreenMaxValue = self_Value.fiveMaxValue;
                                        kp.ScreenHeight = self_Value.fiveHeight;
                                        kp.dateTime = data.dateTime;
                                        kp.ClosePrice = data.closePrice;
                                        kp.TradeVol = data.tradeVol;
                                        kp.OpenPrice = data.openPrice;
                                        self_Value.drawKRectPicList.Add(kp);
                                        kp.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);

                                    }
                                    picTotal++;
                                }
                            }
                            else
                                continue;
                        }

                        List<DrawParamter> draw_D = p.pic_D_Param;
                        for (int j = 0; j < draw_D.Count(); j++)
                        {
                            DrawParamter pa = draw_D[j];

                            if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                continue;

                            // Histogram mode for panel 5, with its zero line at half of fiveHeight
                            // below the panel top.
                            if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                            {
                                //绘制MACD图
                                double macdMedian = picTopY + self_Value.fiveHeight / 2;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> macd = (List<double>)pa.par_value;
                                    List<double> list = new List<double>();
                                    list = ZdFunction.CalListMACD(macd, self_Value.fiveMaxValue, self_Value.fiveHeight, picTopY);
                                    //将预先计算的值写到图上去
                                    int index2 = 0;
                                    int picEnd = 0;
                                    if (self_Value.drawLastPic)
                                        picEnd = list.Count() - 1;
                                    else
                                        picEnd = list.Count();
                                    for (int k = self_Value.picBeforeData; k < picEnd; k++)
                                    {
                                        double x = index2 * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                        //高位置是在top上面，低位值在下面
                                        if (list[k] < macdMedian)
                                        {
                                            Pen p1 = new Pen();
                                            Brush b1 = new SolidColorBrush(self_Value.upColor);
                                            p1.Brush = b1;
                                            dc.DrawLine(p1, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        else
                                        {
                                            Pen p2 = new Pen();
                                            Brush b2 = new SolidColorBrush(self_Value.downColor);
                                            p2.Brush = b2;
                                            dc.DrawLine(p2, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        index2++;
                                    }
                                }
                            }
                            else
                            {
                                DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                                Pen pen = new Pen();
                                Brush b;
                                if (null == drawColor)
                                {
                                    // Palette fallback with its own counter for panel 5.
                                    if (ZdFunction.kPerLineBrush.Count() > 0)
                                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[index % ZdFunction.kPerLineBrush.Count]);
                                    else
                                        b = ZdFunction.GetFengGeDefaultBrush(index);
                                    index++;
                                }
                                else
                                    b = new SolidColorBrush(drawColor.par_Color);
                                pen.Brush = b;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> drawList = (List<double>)pa.par_value;
                                    // Line values for panel 5 are scaled between fiveMaxValue and
                                    // fiveMinValue.
                                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, picTopY);
                                    DrawLines(values, dc, pen, p.pic_Selected);
                                }
                            }
                        }
                    }
                }

                // Panel 6, the last one handled, uses the six* scale values and the fifth gap
                // line.
                if (self_Value.drawPicPart >= 6)
                {
                    int index = 0;
                    // picGapLine[4] marks the top of panel 6, before the caption height is added.
                    double picTopY = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;

                    List<PicPart> picList2 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 6);
                    for (int i = 0; i < picList2.Count(); i++)
                    {
                        PicPart p = picList2[i];
                        if (p.pic_Name == "TradeVol")
                        {
                            int picTotal = 0;
                            int picIndex = self_Value.drawKRectPicList.Count();
                            if (self_Value.calDrawDataList != null)
                            {
                                int picEnd = 0;
                                if (self_Value.drawLastPic)
                                    picEnd = self_Value.calDrawDataList.Count() - 1;
                                else
                                    picEnd = self_Value.calDrawDataList.Count();

                                for (int j = self_Value.picBeforeData; j < picEnd; j++)
                                {
                                    MarketData data = self_Value.calDrawDataList[j];

                                    // A volume over sixMaxValue stops the pass after ReDrawPic, so
                                    // the time axis is not drawn either.
                                    if (data.tradeVol > self_Value.sixMaxValue)
                                    {
                                        ReDrawPic();
                                        return;
                                    }

                                    if (j == self_Value.picBeforeData)
                                    {
                                        int hghlowindex = self_Value.drawKRectPicList.FindIndex(d => d.dateTime.Equals(data.dateTime));
                                        if (hghlowindex > 1)
                                        {
                                            // Trims the stale leading cache entries once per
                                            // panel, only on the first visible record.
                                            self_Value.drawKRectPicList.RemoveRange(0, hghlowindex - 1);
                                            picIndex = self_Value.drawKRectPicList.Count();
                                        }
                                    }

                                    if (picTotal < picIndex)
                                    {
                                        KRectDraw krecpic = self_Value.drawKRectPicList[picTotal];
                                        krecpic.PicTopY = picTopY;
                                        krecpic.ScreenMinValue = self_Value.sixMinValue;
                                        krecpic.ScreenMaxValue = self_Value.sixMaxValue;
                                        krecpic.ScreenHeight = self_Value.sixHeight;
                                        krecpic.dateTime = data.dateTime;
                                        krecpic.ClosePrice = data.closePrice;
                                        krecpic.TradeVol = data.tradeVol;
                                        krecpic.OpenPrice = data.openPrice;
                                        krecpic.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    else
                                    {
                                        KRectDraw kp = new KRectDraw();
                                        kp.PicTopY = picTopY;
                                        kp.ScreenMinValue = self_Value.sixMinValue;
                                        kp.ScreenMaxValue = self_Value.sixMaxValue;
                                        kp.ScreenHeight = self_Value.sixHeight;
                                        kp.dateTime = data.dateTime;
                                        kp.ClosePrice = data.closePrice;
                                        kp.TradeVol = data.tradeVol;
                                        kp.OpenPrice = data.openPrice;
                                        self_Value.drawKRectPicList.Add(kp);
                                        kp.DrawRectPic(dc, picTotal, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    }
                                    picTotal++;
                                }
                            }
                            else
                                continue;
                        }

                        List<DrawParamter> draw_D = p.pic_D_Param;
                        for (int j = 0; j < draw_D.Count(); j++)
                        {
                            DrawParamter pa = draw_D[j];

                            if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                                continue;

                            // Panel 6 histogram selection, with the same name pairs as the other
                            // panels.
                            if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                            {
                                //绘制MACD图
                                double macdMedian = picTopY + self_Value.sixHeight / 2;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> macd = (List<double>)pa.par_value;
                                    List<double> list = new List<double>();
                                    list = ZdFunction.CalListMACD(macd, self_Value.sixMaxValue, self_Value.sixHeight, picTopY);
                                    //将预先计算的值写到图上去
                                    int index2 = 0;
                                    int picEnd = 0;
                                    if (self_Value.drawLastPic)
                                        picEnd = list.Count() - 1;
                                    else
                                        picEnd = list.Count();
                                    for (int k = self_Value.picBeforeData; k < picEnd; k++)
                                    {
                                        double x = index2 * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                        //高位置是在top上面，低位值在下面
                                        if (list[k] < macdMedian)
                                        {
                                            Pen p1 = new Pen();
                                            Brush b1 = new SolidColorBrush(self_Value.upColor);
                                            p1.Brush = b1;
                                            dc.DrawLine(p1, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        else
                                        {
                                            Pen p2 = new Pen();
                                            Brush b2 = new SolidColorBrush(self_Value.downColor);
                                            p2.Brush = b2;
                                            dc.DrawLine(p2, new Point(x, list[k]), new Point(x, macdMedian));
                                        }
                                        index2++;
                                    }
                                }
                            }
                            else
                            {
                                DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                                Pen pen = new Pen();
                                Brush b;
                                if (null == drawColor)
                                {
                                    // Palette fallback for panel 6; the counter is independent of
                                    // the other panels.
                                    if (ZdFunction.kPerLineBrush.Count() > 0)
                                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[index % ZdFunction.kPerLineBrush.Count]);
                                    else
                                        b = ZdFunction.GetFengGeDefaultBrush(index);
                                    index++;
                                }
                                else
                                    b = new SolidColorBrush(drawColor.par_Color);
                                pen.Brush = b;
                                if (pa.par_value is List<double>)
                                {
                                    List<double> drawList = (List<double>)pa.par_value;
                                    // Line values for panel 6 are mapped with the six* bounds.
                                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, picTopY);
                                    DrawLines(values, dc, pen, p.pic_Selected);
                                }
                            }
                        }
                    }
                }

                // The time axis is drawn last and only when no earlier step returned, so a redraw
                // request leaves the axis blank for that pass.
                drawAllTime(dc);
            }
            catch (Exception ex)
            {
                // Any exception in the pass is logged at level 5 with the method name and then
                // swallowed, leaving whatever was already drawn.
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|OnRender|" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Draws the normal main panel. The KLine part is drawn as candles or a polyline, with
        /// high/low logos, selection markers, fill markers and an optional trend colouring; other
        /// main-panel parts are drawn as lines. It returns false only after requesting a redraw
        /// because a price fell outside oneMinValue to oneMaxValue.
        /// </summary>
        private Boolean drawMainPic(DrawingContext dc)
        {
            // Shared by all drawMainPicLine calls through ref, so the fallback colours keep
            // rotating across every main-panel part instead of restarting for each part.
            int drawColorIndex = 0;
            int index = 0;
            // Reset first, so an early false return leaves kPicDrawCount at 0 rather than a stale
            // count.
            self_Value.kPicDrawCount = 0;
            // The main panel starts at picTopHeight plus the caption height, not at a gap line.
            double picTopY = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            List<PicPart> picList1 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);
            for (int i = 0; i < picList1.Count(); i++)
            {
                PicPart p = picList1[i];
                // Only the part named KLine draws price bars; every other main-panel part (moving
                // averages, SAR and so on) goes straight to drawMainPicLine.
                if (p.pic_Name == "KLine")
                {
                    // Existing KLinePicDraw objects are reused by slot so that bar objects are not
                    // reallocated each frame.
                    int picIndex = self_Value.drawKLinePicList.Count();
                    if (self_Value.calDrawDataList != null)
                    {
                        int picEnd = 0;
                        if (self_Value.drawLastPic)
                            picEnd = self_Value.calDrawDataList.Count() - 1;
                        else
                            picEnd = self_Value.calDrawDataList.Count();


                        // Clearing and reopening the geometry replaces the previous frame's
                        // polyline points.
                        _cueGeometry.Clear();
                        using (StreamGeometryContext ctx = _cueGeometry.Open())
                        {
                            // Both logo flags are reset per pass, so only the first bar whose high
                            // equals logoMaxPrice, and the first whose low equals logoMinPrice,
                            // gets a label.
                            self_Value.drawMaxLogo = true;
                            self_Value.drawMinLogo = true;
                            // j walks the data from picBeforeData while index counts drawn slots
                            // from 0; index = j - picBeforeData throughout.
                            for (int j = self_Value.picBeforeData; j < picEnd; j++)
                            {
                                MarketData data = self_Value.calDrawDataList[j];

                                // A high above the top of the scale means the current bounds are
                                // stale; the redraw is requested and drawing stops before this
                                // bar.
                                if (data.highPrice > self_Value.oneMaxValue)
                                {
                                    ReDrawPic();
                                    return false;
                                }

                                // Likewise, a low below oneMinValue stops the pass.
                                if (data.lowPrice < self_Value.oneMinValue)
                                {
                                    ReDrawPic();
                                    return false;
                                }

                                KLinePicDraw draw;
                                // Reuse when a cached draw object exists at this slot, otherwise
                                // create one and append it. InitParam sets its scale and prices
                                // either way.
                                if (index < picIndex)
                                {
                                    draw = self_Value.drawKLinePicList[index];
                                    InitParam(draw, data, picTopY);
                                }
                                else
                                {
                                    draw = new KLinePicDraw();
                                    InitParam(draw, data, picTopY);
                                    self_Value.drawKLinePicList.Add(draw);
                                }

                                // mainPicType 1 and 2 draw each bar through KLinePicDraw.DrawPic
                                // and may add high/low logos; any other type adds a polyline point
                                // instead.
                                if (self_Value.mainPicType == 1 || self_Value.mainPicType == 2)
                                {
                                    draw.DrawPic(self_Value.mainPicType, dc, index, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);
                                    // The price is compared exactly with logoMaxPrice, so the logo
                                    // appears only if that value is present among the drawn
                                    // records.
                                    if (data.highPrice == self_Value.logoMaxPrice && self_Value.drawMaxLogo == true)
                                    {
                                        DrawHighOrLowLogo(dc, index, draw, 1);
                                        self_Value.drawMaxLogo = false;
                                    }
                                    if (data.lowPrice == self_Value.logoMinPrice && self_Value.drawMinLogo == true)
                                    {
                                        DrawHighOrLowLogo(dc, index, draw, 0);
                                        self_Value.drawMinLogo = false;
                                    }
                                }
                                else
                                {
                                    // Despite its name, x holds the screen y of the chosen price
                                    // for this type.
                                    double x = draw.getPriceYValue(self_Value.mainPicType);
                                    // Slot x for this bar is stored on the draw object so that the
                                    // selection markers below can reuse it.
                                    double picX = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                    draw.picX = picX;
                                    Point point = new Point(picX, x);
                                    // The first visible record starts the figure (unfilled, open)
                                    // and each later record adds a stroked line segment.
                                    if (j == self_Value.picBeforeData)
                                        ctx.BeginFigure(point, true, false);
                                    else
                                        ctx.LineTo(point, true, true);
                                }


                                //判断是否画十字光标线上的光标
                                if (self_Value.selectedKLinePic)
                                {
                                    // Selection markers follow type 3 for mainPicType 3 and below,
                                    // candle types included, and follow mainPicType itself for
                                    // higher types.
                                    int selectType = 0;
                                    if (self_Value.mainPicType <= 3)
                                        selectType = 3; //如果是收盘线和K线图，固定只取收盘线的值
                                    else
                                        selectType = self_Value.mainPicType;

                                    // Markers are drawn at index 0, 10, 20 and so on, as 4×4
                                    // squares centred on the point, in hotColor.
                                    if (index % 10 == 0)
                                    {
                                        //每画10个点，画一个选中线的光标
                                        Rect rt = new Rect(new Point(draw.picX - 2, draw.getPriceYValue(selectType) - 2), new Point(draw.picX + 2, draw.getPriceYValue(selectType) + 2));
                                        Brush b = new SolidColorBrush(self_Value.hotColor);
                                        Pen pe = new Pen();
                                        pe.Brush = b;
                                        dc.DrawRectangle(b, pe, rt);
                                    }
                                }


                                //绘制成交点
                                if (self_Value.picFillData == 1)
                                {
                                    // Fill markers are only drawn in the normal main-chart mode
                                    // and only when picFillData is 1.
                                    drawMainPicFill(dc, data, picTopY, draw.picX);
                                }

                                index++;
                            }

                            //绘制主图的折线
                            if (self_Value.mainPicType == 3 || self_Value.mainPicType == 4 || self_Value.mainPicType == 5)
                            {
                                // The polyline is stroked in upColor with thickness 1 and no fill;
                                // for candle types its geometry stays empty and is not drawn.
                                Pen pen = new Pen();
                                pen.Thickness = 1;
                                Brush b = new SolidColorBrush(self_Value.upColor);
                                pen.Brush = b;
                                dc.DrawGeometry(null, pen, _cueGeometry);
                            }
                        }

                        // When drawMainPicMA is non-zero, the KLine part's own parameter series
                        // (for example moving averages) are also drawn as lines after the bars.
                        if (self_Value.drawMainPicMA != 0)
                        {
                            drawMainPicLine(dc, p, picTopY, ref drawColorIndex);
                        }

                    }
                }
                else
                {
                    // Non-KLine parts of panel 1 share the same picTopY and oneMin/oneMax scale as
                    // the bars.
                    drawMainPicLine(dc, p, picTopY, ref drawColorIndex);
                }
            }
            //绘制包括
            if (self_Value.drawProtect == true)
            {
                // Marks bars with a two-state trend using DrawProtected. The first bar picks state
                // 2 if it closed above its open, else state 1. In state 1 the next bar is marked
                // 1, and if its high beats the previous high it is remarked 2 and the state flips.
                // State 2 mirrors this with lows.
                self_Value.drawPro = 0;
                // The loop stops one entry short because each step compares a bar with the next
                // one. A frame of 0 or 1 drawn bars draws nothing.
                for (int j = 0; j < index - 1; j++)
                {
                    KLinePicDraw draw = self_Value.drawKLinePicList[j];
                    KLinePicDraw draw2 = self_Value.drawKLinePicList[j + 1];
                    // Only the first pair sets the starting state; later pairs carry the state
                    // over from the previous step.
                    if (j == 0)
                    {
                        if (draw.OpenPrice < draw.ClosePrice)
                        {
                            draw.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 2);
                            self_Value.drawPro = 2;
                        }
                        else
                        {
                            draw.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 1);
                            self_Value.drawPro = 1;
                        }
                    }


                    // Example in state 1: if the highs run 10 then 12, the second bar is drawn
                    // with 1 and then 2, and the state becomes 2.
                    if (self_Value.drawPro == 1)
                    {
                        draw2.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 1);
                        if (draw.HighPrice < draw2.HighPrice)
                        {
                            draw2.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 2);
                            self_Value.drawPro = 2;
                        }
                    }
                    else if (self_Value.drawPro == 2)
                    {
                        // In state 2 a lower low on the next bar (for example lows 8 then 7)
                        // switches it and the state to 1.
                        draw2.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 2);
                        if (draw.LowPrice > draw2.LowPrice)
                        {
                            draw2.DrawProtected(dc, self_Value.kPicWidth, self_Value.upColor, self_Value.downColor, 1);
                            self_Value.drawPro = 1;
                        }
                    }
                }
            }
            // Records how many main-panel slots were filled; stays 0 if the KLine part was absent
            // or the data list was null.
            self_Value.kPicDrawCount = index;
            return true;
        }

        /// <summary>
        /// Draws the main series together with an overlay series from drawAppendDataList, matched
        /// to main bars by equal dateTime and scaled by appendScal. Candle types draw paired bars;
        /// other types draw two polylines. Unlike drawMainPic, there is no range check here, so no
        /// redraw is requested.
        /// </summary>
        private void drawMainPicAppend(DrawingContext dc)
        {
            int index = 0;
            self_Value.kPicDrawCount = 0;
            double picTopY = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            List<PicPart> picList1 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);
            for (int i = 0; i < picList1.Count(); i++)
            {
                PicPart p = picList1[i];
                if (p.pic_Name == "KLine")
                {
                    // With no data, the KLine part is skipped, and non-KLine parts of panel 1 are
                    // not drawn at all in this mode.
                    if (null == self_Value.calDrawDataList)
                        continue;
                    int picIndex = self_Value.drawKLinePicList.Count();
                    int picEnd = 0;
                    if (self_Value.drawLastPic)
                        picEnd = self_Value.calDrawDataList.Count() - 1;
                    else
                        picEnd = self_Value.calDrawDataList.Count();
                    // Logo flags are reset so that at most one high and one low logo appear per
                    // pass.
                    self_Value.drawMaxLogo = true;
                    self_Value.drawMinLogo = true;

                    // Candle path: each main bar is drawn, then its overlay bar, if one exists for
                    // the same date, is drawn at the same slot in appendColor.
                    if (self_Value.mainPicType == 1 || self_Value.mainPicType == 2)
                    {
                        for (int j = self_Value.picBeforeData; j < picEnd; j++)
                        {
                            MarketData data = self_Value.calDrawDataList[j];
                            KLinePicDraw draw;
                            if (index < picIndex)
                            {
                                draw = self_Value.drawKLinePicList[index];
                                InitParam(draw, data, picTopY);
                            }
                            else
                            {
                                draw = new KLinePicDraw();
                                InitParam(draw, data, picTopY);
                                self_Value.drawKLinePicList.Add(draw);
                            }

                            draw.DrawPic(self_Value.mainPicType, dc, index, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.upColor, self_Value.downColor, self_Value.udColor);

                            if (data.highPrice == self_Value.logoMaxPrice && self_Value.drawMaxLogo == true)
                            {
                                DrawHighOrLowLogo(dc, index, draw, 1);
                                self_Value.drawMaxLogo = false;
                            }
                            if (data.lowPrice == self_Value.logoMinPrice && self_Value.drawMinLogo == true)
                            {
                                DrawHighOrLowLogo(dc, index, draw, 0);
                                self_Value.drawMinLogo = false;
                            }

                            // selectKLineType picks which series gets selection markers: 0 marks
                            // the main series, 1 marks the overlay.
                            if (self_Value.selectedKLinePic && self_Value.selectKLineType == 0)
                            {
                                if (index % 10 == 0)
                                {
                                    //每画10个点，画一个选中线的光标
                                    Rect rt = new Rect(new Point(draw.picX - 2, draw.getPriceYValue(3) - 2), new Point(draw.picX + 2, draw.getPriceYValue(3) + 2));
                                    Brush b = new SolidColorBrush(self_Value.hotColor);
                                    Pen pe = new Pen();
                                    pe.Brush = b;
                                    dc.DrawRectangle(b, pe, rt);
                                }
                            }


                            // The overlay cache count is read each iteration because new overlay
                            // objects may be appended inside this loop.
                            int appDrawIndex = self_Value.appendDrawKLinePicList.Count();
                            // A linear search by exact dateTime string; a date with no overlay
                            // record leaves this slot without an overlay bar.
                            MarketData appData = self_Value.drawAppendDataList.FirstOrDefault(ap => ap.dateTime == data.dateTime);
                            if (null != appData)
                            {
                                KLinePicDraw appDraw;
                                if (index < appDrawIndex)
                                {
                                    appDraw = self_Value.appendDrawKLinePicList[index];
                                    // appendScal multiplies the overlay's prices before they are
                                    // placed on the main panel's oneMin/oneMax scale.
                                    InitParam(appDraw, appData, picTopY, self_Value.appendScal);
                                }
                                else
                                {
                                    appDraw = new KLinePicDraw();
                                    InitParam(appDraw, appData, picTopY, self_Value.appendScal);
                                    self_Value.appendDrawKLinePicList.Add(appDraw);
                                }

                                // drawType is set to 1 for overlay bars before they are drawn.
                                appDraw.drawType = 1;
                                // Up, down and neutral colours are all appendColor, so overlay
                                // bars are drawn in one colour whatever their direction.
                                appDraw.DrawPic(self_Value.mainPicType, dc, index, self_Value.kPicWidth, self_Value.kPicGap, self_Value.picLeftWidth, self_Value.appendColor, self_Value.appendColor, self_Value.appendColor);

                                if (self_Value.selectedKLinePic && self_Value.selectKLineType == 1)
                                {
                                    if (index % 10 == 0)
                                    {
                                        //每画10个点，画一个选中线的光标
                                        Rect rt = new Rect(new Point(appDraw.picX - 2, appDraw.getPriceYValue(3) - 2), new Point(appDraw.picX + 2, appDraw.getPriceYValue(3) + 2));
                                        Brush b = new SolidColorBrush(self_Value.hotColor);
                                        Pen pe = new Pen();
                                        pe.Brush = b;
                                        dc.DrawRectangle(b, pe, rt);
                                    }
                                }
                            }


                            index++;
                        }
                    }
                    else
                    {
                        // Set when a record has no overlay match, so that the next matched point
                        // starts a new figure and the overlay line breaks across the gap.
                        Boolean drawAppend = false;
                        int picAppendIndex = self_Value.appendDrawKLinePicList.Count();

                        _cueGeometry.Clear();
                        _appendGeometry.Clear();
                        // Both polylines are built in one pass over the data, so they share slot x
                        // positions.
                        using (StreamGeometryContext ctx1 = _cueGeometry.Open(), ctx2 = _appendGeometry.Open())
                        {
                            for (int j = self_Value.picBeforeData; j < picEnd; j++)
                            {
                                MarketData data = self_Value.calDrawDataList[j];
                                KLinePicDraw draw;
                                if (index < picIndex)
                                {
                                    draw = self_Value.drawKLinePicList[index];
                                    InitParam(draw, data, picTopY);
                                }
                                else
                                {
                                    draw = new KLinePicDraw();
                                    InitParam(draw, data, picTopY);
                                    self_Value.drawKLinePicList.Add(draw);
                                }

                                //确定当前数据的X坐标
                                double y = draw.getPriceYValue(self_Value.mainPicType);
                                double picX = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                draw.picX = picX;
                                Point point = new Point(picX, y);

                                // The main line starts at the first visible record and continues
                                // with LineTo for each later record.
                                if (j == self_Value.picBeforeData)
                                    ctx1.BeginFigure(point, true, false);
                                else
                                    ctx1.LineTo(point, true, true);

                                // Main-series markers use the point's own mainPicType price rather
                                // than type 3.
                                if (self_Value.selectedKLinePic && self_Value.selectKLineType == 0)
                                {
                                    if (index % 10 == 0)
                                    {
                                        //每画10个点，画一个选中线的光标
                                        Rect rt = new Rect(new Point(draw.picX - 2, draw.getPriceYValue(self_Value.mainPicType) - 2), new Point(draw.picX + 2, draw.getPriceYValue(self_Value.mainPicType) + 2));
                                        Brush b = new SolidColorBrush(self_Value.hotColor);
                                        Pen pe = new Pen();
                                        pe.Brush = b;
                                        dc.DrawRectangle(b, pe, rt);
                                    }
                                }

                                // With data present at slots 0 and 1, missing at slot 2 and
                                // present at slot 3, the overlay is drawn as one segment from slot
                                // 0 to slot 1 and a new figure starting at slot 3.
                                MarketData appData = self_Value.drawAppendDataList.FirstOrDefault(ap => ap.dateTime == data.dateTime);
                                if (null == appData)
                                {
                                    index++;
                                    drawAppend = true;
                                    continue;
                                }

                                
                                KLinePicDraw appDraw;
                                // Overlay cache objects are reused by slot index, with the count
                                // taken once before this loop.
                                if (index < picAppendIndex)
                                {
                                    appDraw = self_Value.appendDrawKLinePicList[index];
                                    InitParam(appDraw, appData, picTopY, self_Value.appendScal);
                                }
                                else
                                {
                                    appDraw = new KLinePicDraw();
                                    InitParam(appDraw, appData, picTopY, self_Value.appendScal);
                                    self_Value.appendDrawKLinePicList.Add(appDraw);
                                }
                                //确定当前数据的X坐标
                                appDraw.picX = picX;
                                double appendY = appDraw.getPriceYValue(self_Value.mainPicType);
                                Point appendPoint = new Point(picX, appendY);
                                // A new overlay figure begins either at the first visible record
                                // or right after a gap.
                                if (j == self_Value.picBeforeData || drawAppend)
                                    ctx2.BeginFigure(appendPoint, true, false);
                                else
                                    ctx2.LineTo(appendPoint, true, true);

                                if (self_Value.selectedKLinePic && self_Value.selectKLineType == 1)
                                {
                                    if (index % 10 == 0)
                                    {
                                        //每画10个点，画一个选中线的光标
                                        Rect rt = new Rect(new Point(appDraw.picX - 2, appDraw.getPriceYValue(self_Value.mainPicType) - 2), new Point(appDraw.picX + 2, appDraw.getPriceYValue(self_Value.mainPicType) + 2));
                                        Brush b = new SolidColorBrush(self_Value.hotColor);
                                        Pen pe = new Pen();
                                        pe.Brush = b;
                                        dc.DrawRectangle(b, pe, rt);
                                    }
                                }


                                // Cleared after a matched point so that following matches continue
                                // the current figure.
                                drawAppend = false;
                                index++;
                            }

                            //绘制主图的折线
                            if (self_Value.mainPicType == 3 || self_Value.mainPicType == 4 || self_Value.mainPicType == 5)
                            {
                                Pen pen = new Pen();
                                pen.Thickness = 1;
                                Brush b = new SolidColorBrush(self_Value.upColor);
                                pen.Brush = b;
                                // The main line is stroked in upColor and the overlay line in
                                // appendColor, each with thickness 1 and no fill.
                                dc.DrawGeometry(null, pen, _cueGeometry);
                                Pen pen2 = new Pen();
                                pen2.Thickness = 1;
                                Brush b2 = new SolidColorBrush(self_Value.appendColor);
                                pen2.Brush = b2;
                                dc.DrawGeometry(null, pen2, _appendGeometry);
                            }

                        }
                    }
                }
            }
            // Counts every slot of the main series, including those without an overlay match.
            self_Value.kPicDrawCount = index;
        }

        /// <summary>
        /// Marks fills recorded for this bar's date as circles at the fill price, using the main
        /// panel's linear price scale, over the bar's slot.
        /// </summary>
        private void drawMainPicFill(DrawingContext dc, MarketData data, Double t_Top, double picX)
        {
            // Every fill with an exactly equal dateTime string is drawn, so several fills on one
            // bar stack at their own prices.
            List<FillData> drawFillDataList = self_Value.fillDataList.FindAll(ap => ap.dateTime == data.dateTime);
            if (drawFillDataList.Count > 0)
            {
                foreach (FillData fill in drawFillDataList)
                {
                    // Pixels per price unit. With oneHeight 200, oneMaxValue 110 and oneMinValue
                    // 100, this is 20.
                    double drawParam = self_Value.oneHeight / (self_Value.oneMaxValue - self_Value.oneMinValue);
                    // y grows downward from the top. In that example a fill at 105 lands 5*20 =
                    // 100 pixels below t_Top.
                    double newPriceY = (self_Value.oneMaxValue - fill.newPrice) * drawParam + t_Top;
                    // fillDir 1 is drawn as a pink circle; any other value gives a blue one. Both
                    // have a yellow 1-pixel outline.
                    if (fill.fillDir == 1)
                    {
                        // The radius is 1.5 times kPicWidth, so the circles widen with the bar
                        // width.
                        Geometry geometry = new EllipseGeometry(new Point(picX, newPriceY), 1.5 * self_Value.kPicWidth, 1.5 * self_Value.kPicWidth);
                        GeometryDrawing drawing = new GeometryDrawing(Brushes.Pink, new Pen(Brushes.Yellow, 1.0), geometry);
                        dc.DrawDrawing(drawing);
                    }
                    else
                    {
                        Geometry geometry = new EllipseGeometry(new Point(picX, newPriceY), 1.5 * self_Value.kPicWidth, 1.5 * self_Value.kPicWidth);
                        GeometryDrawing drawing = new GeometryDrawing(Brushes.Blue, new Pen(Brushes.Yellow, 1.0), geometry);
                        dc.DrawDrawing(drawing);
                    }
                }
            }
        }


        /// <summary>
        /// 主图淘利绘图
        /// </summary>
        private void drawMainPicTaoLi(DrawingContext dc)
        {
            // Variant of drawMainPic that always builds the polyline from price type 3 and draws
            // it only when mainPicType is 3, 4 or 5. It skips logos, selection markers, fill
            // markers and the trend marking.
            int drawColorIndex = 0;
            int index = 0;
            self_Value.kPicDrawCount = 0;
            double picTopY = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            List<PicPart> picList1 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == 1);
            for (int i = 0; i < picList1.Count(); i++)
            {
                PicPart p = picList1[i];
                if (p.pic_Name == "KLine")
                {
                    int picIndex = self_Value.drawKLinePicList.Count();
                    if (self_Value.calDrawDataList != null)
                    {
                        int picEnd = 0;
                        if (self_Value.drawLastPic)
                            picEnd = self_Value.calDrawDataList.Count() - 1;
                        else
                            picEnd = self_Value.calDrawDataList.Count();


                        // Uses the same shared geometry field as the other main-panel methods;
                        // only one of them runs per pass.
                        _cueGeometry.Clear();
                        using (StreamGeometryContext ctx = _cueGeometry.Open())
                        {
                            self_Value.drawMaxLogo = true;
                            self_Value.drawMinLogo = true;
                            for (int j = self_Value.picBeforeData; j < picEnd; j++)
                            {
                                MarketData data = self_Value.calDrawDataList[j];

                                // Out-of-range prices request a redraw and return. Because this
                                // method returns nothing, OnRender goes on to draw the lower
                                // panels and the time axis.
                                if (data.highPrice > self_Value.oneMaxValue)
                                {
                                    ReDrawPic();
                                    return;
                                }

                                if (data.lowPrice < self_Value.oneMinValue)
                                {
                                    ReDrawPic();
                                    return;
                                }

                                KLinePicDraw draw;
                                if (index < picIndex)
                                {
                                    draw = self_Value.drawKLinePicList[index];
                                    InitParam(draw, data, picTopY);
                                }
                                else
                                {
                                    draw = new KLinePicDraw();
                                    InitParam(draw, data, picTopY);
                                    self_Value.drawKLinePicList.Add(draw);
                                }

                                // The line always follows type 3 prices, whatever mainPicType is;
                                // mainPicType only decides whether the line is drawn.
                                double y = draw.getPriceYValue(3);
                                double picX = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                draw.picX = picX;
                                Point point = new Point(picX, y);
                                if (j == self_Value.picBeforeData)
                                    ctx.BeginFigure(point, true, false);
                                else
                                    ctx.LineTo(point, true, true);

                                index++;
                            }

                            //绘制主图的折线
                            if (self_Value.mainPicType == 3 || self_Value.mainPicType == 4 || self_Value.mainPicType == 5)
                            {
                                // With mainPicType 1 or 2 the figure is built but never drawn, so
                                // the KLine part shows nothing in this mode.
                                Pen pen = new Pen();
                                pen.Thickness = 1;
                                Brush b = new SolidColorBrush(self_Value.upColor);
                                pen.Brush = b;
                                dc.DrawGeometry(null, pen, _cueGeometry);
                            }
                        }
                    }
                }
                else
                {
                    // Other main-panel parts are drawn as lines, and the ref counter keeps their
                    // colours rotating.
                    drawMainPicLine(dc, p, picTopY, ref drawColorIndex);
                }
            }

            // kPicDrawCount counts the built points even when the line itself was not drawn.
            self_Value.kPicDrawCount = index;
        }

        /// <summary>
        /// Draws every parameter series of one main-panel part on the oneMin/oneMax scale: SAR
        /// parts as small circles, MACD or DDI series as histogram bars around the zero price, and
        /// anything else as a polyline.
        /// </summary>
        private void drawMainPicLine(DrawingContext dc, PicPart p, double t_Top, ref int penIndex)
        {
            List<DrawParamter> draw_D = p.pic_D_Param;
            for (int j = 0; j < draw_D.Count(); j++)
            {
                DrawParamter pa = draw_D[j];

                if (pa.par_Name.Equals("refLine", StringComparison.CurrentCultureIgnoreCase))
                    continue;

                 // Explicit colour by exact parameter name, otherwise the shared palette.
                 DrawColor drawColor = p.pic_Color_Param.Find(par => par.par_Name.Equals(pa.par_Name));
                
                Brush b;
                if (null == drawColor)
                {
                    // The palette is indexed with the caller's counter modulo its size; an empty
                    // palette falls back to GetFengGeDefaultBrush.
                    if (ZdFunction.kPerLineBrush.Count() > 0)
                        b = new SolidColorBrush(ZdFunction.kPerLineBrush[penIndex % ZdFunction.kPerLineBrush.Count]);
                    else
                        b = ZdFunction.GetFengGeDefaultBrush(penIndex);
                    // Incremented through ref, so the caller's next part continues the colour
                    // sequence.
                    penIndex++;
                }
                else
                    b = new SolidColorBrush(drawColor.par_Color);

                Pen pen = new Pen();
                pen.Brush = b;

                if (pa.par_value is List<double>)
                {
                    List<double> drawList = (List<double>)pa.par_value;
                    // Values are converted once into screen y on the main panel's scale; every
                    // drawing style below uses these y positions.
                    List<double> values = ZdFunction.CalListValue(drawList, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, t_Top);
                    // SAR is chosen by part name, so every parameter of a SAR part is drawn as
                    // circles.
                    if (p.pic_Name == "SAR")
                    {
                        DrawCircle(values, dc, pen, p.pic_Selected);
                    }
                    else if (p.pic_Name == "MACD" && pa.par_Name == "MACD" || p.pic_Name == "DDI" && pa.par_Name == "DDI" || p.pic_Name == "VMACD" && pa.par_Name == "MACD")
                    {
                        // In the main panel the histogram baseline is the screen y of the value 0
                        // on the oneMin/oneMax scale, not the panel's middle.
                        double y = ZdFunction.CallYValue(0, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, t_Top);
                        if (pa.par_value is List<double>)
                        {
                            int index = 0;
                            int picEnd = 0;
                            if (self_Value.drawLastPic)
                                picEnd = values.Count() - 1;
                            else
                                picEnd = values.Count();
                            // Bars are placed from slot 0 starting at picBeforeData, with the same
                            // end rule as the price bars.
                            for (int i = self_Value.picBeforeData; i < picEnd; i++)
                            {
                                double x = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                                //高位置是在top上面，低位值在下面
                                if (values[i] < y)
                                {
                                    Pen p1 = new Pen();
                                    Brush b1 = new SolidColorBrush(self_Value.upColor);
                                    p1.Brush = b1;
                                    dc.DrawLine(p1, new Point(x, values[i]), new Point(x, y));
                                }
                                else
                                {
                                    Pen p2 = new Pen();
                                    Brush b2 = new SolidColorBrush(self_Value.downColor);
                                    p2.Brush = b2;
                                    dc.DrawLine(p2, new Point(x, values[i]), new Point(x, y));
                                }
                                index++;
                            }
                        }
                    }
                    else
                    {
                        // Any other series is drawn as a polyline, with optional selection
                        // markers.
                        DrawLines(values, dc, pen, p.pic_Selected);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the time labels under the chart and the chart name to the left of them. Labels
        /// are shortened by dealTimeString, and labels that would overlap the previous one are
        /// dropped or, for picTimeType 3 and 4, pushed right.
        /// </summary>
        private void drawAllTime(DrawingContext dc)
        {
            try
            {
                int index = 0;
                int picIndex = self_Value.drawKLinePicList.Count();
                // An empty or missing data list leaves the axis blank.
                if (self_Value.calDrawDataList == null || self_Value.calDrawDataList.Count() == 0)
                    return;

                // The font family and brush are created once and shared by every label in this
                // pass.
                FontFamily ff = new FontFamily(self_Value.timeFontName);
                Brush brush = new SolidColorBrush(self_Value.timeTxtFontColor);

                // oldTime carries the previous record's cleaned time string, so dealTimeString can
                // tell which parts changed.
                string oldTime = "";
                string newOldTime = "";
                double tmpWidth = 0;
                // The loop runs to the end of calDrawDataList regardless of drawLastPic, so the
                // axis can hold one more slot than the bars.
                int total = self_Value.calDrawDataList.Count();
                for (int i = self_Value.picBeforeData; i < total; i++)
                {
                    MarketData data = self_Value.calDrawDataList[i];

                    // Removes a midnight time part and then every dash, leaving a compact digit
                    // string that dealTimeString cuts by character position.
                    string str = data.dateTime.Replace("00:00:00", "").Trim();
                    str = str.Replace("-", "");

                    // The returned text is empty when nothing that matters for this time type has
                    // changed since the previous record.
                    str = dealTimeString(oldTime, str, out newOldTime);
                    oldTime = newOldTime;

                    // Records without a label still take a slot, so later labels stay aligned with
                    // their bars.
                    if (str == "")
                    {
                        index++;
                        continue;
                    }

                    // Same slot formula as the bars, so each label starts at the centre of its
                    // bar.
                    double drawX = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;

                    FormattedText ft = new FormattedText(str, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(ff.ToString()), self_Value.timeFontSize, brush);
                    // tmpWidth is the right edge of the last label drawn. If that label ended at
                    // 120 and this slot is at 118, the label is dropped, except for time types 3
                    // and 4, which draw it at 121 instead.
                    if (tmpWidth + 0.5 < drawX)
                    {
                        // Labels sit 2 pixels below the top of the bottom margin, measured from
                        // the control's actual height.
                        dc.DrawText(ft, new Point(drawX + 0.5, this.ActualHeight - self_Value.picBottomHeight + 2));
                        tmpWidth = drawX + ft.Width;
                    }
                    else if (self_Value.picTimeType == 4 || self_Value.picTimeType == 3)
                    {
                        // For these types the label is moved just right of the previous one rather
                        // than dropped, so every change is shown even if labels drift from their
                        // bars.
                        drawX = tmpWidth + 1;
                        dc.DrawText(ft, new Point(drawX + 0.5, this.ActualHeight - self_Value.picBottomHeight + 2));
                        tmpWidth = drawX + ft.Width;
                    }
                    index++;
                }

                // The chart name is right-aligned so that it ends half a pixel left of
                // picLeftWidth, on the same baseline as the time labels.
                if (self_Value.picName != "")
                {
                    double picNameX = self_Value.picLeftWidth;
                    FormattedText pnft = new FormattedText(self_Value.picName, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(ff.ToString()), self_Value.timeFontSize, brush);
                    dc.DrawText(pnft, new Point(picNameX - 0.5 - pnft.Width, this.ActualHeight - self_Value.picBottomHeight + 2));
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|drawAllTime|" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Loads one bar's prices into a KLinePicDraw along with the main panel's top, bounds and
        /// height. scal multiplies all four prices, so an overlay with scal 0.5 and close 20 is
        /// placed at 10 on the main scale; the main series uses the default 1.
        /// </summary>
        private void InitParam(KLinePicDraw draw, MarketData data, double t_Top, double scal = 1)
        {
            try
            {
                draw.PicTopY = t_Top;
                // The bounds always come from the main panel, even for overlay bars.
                draw.ScreenMinValue = self_Value.oneMinValue;
                draw.ScreenMaxValue = self_Value.oneMaxValue;
                draw.ScreenHeight = self_Value.oneHeight;
                draw.dateTime = data.dateTime;
                draw.ClosePrice = data.closePrice * scal;
                draw.HighPrice = data.highPrice * scal;
                draw.LowPrice = data.lowPrice * scal;
                draw.OpenPrice = data.openPrice * scal;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|InitParam|" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// 绘画折线的工具
        /// </summary>
        private void DrawLines(List<double> drawList, DrawingContext dc, Pen pen, Boolean selected = false)
        {
            try
            {
                // Walks the values and builds one geometry: NaN values are skipped but still take
                // a slot, the first valid value starts the figure and later valid values are
                // joined by segments. index is 1-based, so x uses index-1 and the first value sits
                // in slot 0.
                int index = 1;
                Boolean figBegin = true;
                // A fresh geometry per call, so each series is stroked independently with its own
                // pen.
                StreamGeometry _kLineCueGeometry = new StreamGeometry();
                _kLineCueGeometry.Clear();
                using (StreamGeometryContext ctx = _kLineCueGeometry.Open())
                {
                    int picEnd = 0;
                    if (self_Value.drawLastPic)
                        picEnd = drawList.Count() - 1;
                    else
                        picEnd = drawList.Count();

                    for (int i = self_Value.picBeforeData; i < picEnd; i++)
                    {
                        Point point = new Point();
                        point.X = (index - 1) * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                        point.Y = drawList[i];
                        // NaN advances the slot without ending the figure. With [NaN, NaN, 5, 6]
                        // the line starts in slot 2, while a NaN between valid points is bridged
                        // by the next segment.
                        if (double.IsNaN(drawList[i]) == true)
                        {
                            index++;
                            continue;
                        }

                        // figBegin makes the first valid point, not the first index, open the
                        // figure.
                        if (figBegin)
                        {
                            ctx.BeginFigure(point, true, false);
                            figBegin = false;
                        }
                        else
                            ctx.LineTo(point, true, true);

                        if (selected == true)
                        {
                            // Because index is 1-based, markers fall on slots 9, 19, 29 and so on.
                            if (index % 10 == 0)
                            {
                                //每画10个点，画一个选中线的光标
                                Rect rt = new Rect(new Point(point.X - 2, point.Y - 2), new Point(point.X + 2, point.Y + 2));
                                Brush b = new SolidColorBrush(self_Value.hotColor);
                                Pen p = new Pen();
                                p.Brush = b;
                                dc.DrawRectangle(b, p, rt);
                            }
                        }

                        index++;
                    }
                }
                // The whole polyline is stroked once, with no fill, after the context is closed.
                dc.DrawGeometry(null, pen, _kLineCueGeometry);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|DrawLines|" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Draws each valid value as a small stroked circle made of two half-arcs. NaN values are
        /// skipped but keep their slot, and markers are added as in DrawLines when the series is
        /// selected.
        /// </summary>
        private void DrawCircle(List<double> drawList, DrawingContext dc, Pen pen, Boolean selected = false)
        {
            try
            {
                int index = 1;
                StreamGeometry _kLineCarueGeometry = new StreamGeometry();
                _kLineCarueGeometry.Clear();
                using (StreamGeometryContext ctx = _kLineCarueGeometry.Open())
                {
                    int picEnd = 0;
                    if (self_Value.drawLastPic)
                        picEnd = drawList.Count() - 1;
                    else
                        picEnd = drawList.Count();

                    for (int i = self_Value.picBeforeData; i < picEnd; i++)
                    {
                        Point point = new Point();
                        point.X = (index - 1) * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                        point.Y = drawList[i];

                        if (double.IsNaN(drawList[i]) == true)
                        {
                            index++;
                            continue;
                        }

                        // The two endpoints lie 4 apart vertically, equal to the diameter of a
                        // radius-2 arc, so the half-arcs close into a circle centred at (point.X -
                        // 2, point.Y).
                        ctx.BeginFigure(new Point(point.X - 2, point.Y + 2), false, false);
                        ctx.ArcTo(new Point(point.X - 2, point.Y - 2), new Size(2, 2), 180, true, SweepDirection.Counterclockwise, true, false);
                        // The second half starts where the first ended and returns to the starting
                        // point; both figures are unfilled and stroked.
                        ctx.BeginFigure(new Point(point.X - 2, point.Y - 2), false, false);
                        ctx.ArcTo(new Point(point.X - 2, point.Y + 2), new Size(2, 2), 180, true, SweepDirection.Counterclockwise, true, false);

                        // Selection markers are drawn at the unshifted point, on slots 9, 19 and
                        // so on.
                        if (selected == true)
                        {
                            if (index % 10 == 0)
                            {
                                //每画10个点，画一个选中线的光标
                                Rect rt = new Rect(new Point(point.X - 2, point.Y - 2), new Point(point.X + 2, point.Y + 2));
                                Brush b = new SolidColorBrush(self_Value.hotColor);
                                Pen p = new Pen();
                                p.Brush = b;
                                dc.DrawRectangle(b, p, rt);
                            }
                        }
                        index++;
                    }
                }
                dc.DrawGeometry(null, pen, _kLineCarueGeometry);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|DrawCircle|" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Returns the part of a cleaned time string worth showing, given the previous one, and
        /// passes newTime back out as the next comparison value. An empty oldTime means this is the
        /// first label. A string too short for the Substring calls throws, which is caught,
        /// returning "" and resetting the comparison.
        /// </summary>
        private string dealTimeString(string oldTime, string newTime, out string newOldTime)
        {
            try
            {
                // Types 1, 2 and 5 compare the first six characters. An equal prefix gives "", an
                // equal first four gives characters 4–5, and anything else gives the first six.
                if (self_Value.picTimeType == 1 || self_Value.picTimeType == 5 || self_Value.picTimeType == 2)
                {
                    // The first record always shows its first six characters.
                    if (oldTime == "")
                    {
                        newOldTime = newTime;
                        return newTime.Substring(0, 6);
                    }

                    // No label while the six-character prefix stays the same, so only changes are
                    // labelled.
                    if (oldTime.Substring(0, 6) == newTime.Substring(0, 6))
                    {
                        newOldTime = newTime;
                        return "";
                    }

                    newOldTime = newTime;
                    // If only characters 4–5 changed, just those two are shown; if characters 0–3
                    // changed too, all six are shown.
                    if (oldTime.Substring(0, 4) == newTime.Substring(0, 4))
                        return newTime.Substring(4, 2);
                    else
                        return newTime.Substring(0, 6);
                }
                else if (self_Value.picTimeType == 4 || self_Value.picTimeType == 3)
                {
                    // Types 3 and 4 look only at characters 2–3. The first record and every change
                    // show those two, and a repeat shows "".
                    if (oldTime == "")
                    {
                        newOldTime = newTime;
                        return newTime.Substring(2, 2);
                    }

                    // An unchanged pair returns "" and produces no label.
                    if (oldTime.Substring(2, 2) == newTime.Substring(2, 2))
                    {
                        newOldTime = newTime;
                        return "";
                    }

                    newOldTime = newTime;
                    return newTime.Substring(2, 2);

                }
                else
                {
                    // All other types look at characters 4–7, and the first record shows all four.
                    if (oldTime == "")
                    {
                        newOldTime = newTime;
                        return newTime.Substring(4, 4);
                    }

                    // newOldTime is set before the comparisons, so every path returns with it
                    // updated.
                    newOldTime = newTime;
                    if (oldTime.Substring(4, 4) == newTime.Substring(4, 4))
                        return "";

                    // If characters 4–5 still match, only characters 6–7 are shown; otherwise all
                    // four from index 4.
                    if (oldTime.Substring(4, 2) == newTime.Substring(4, 2))
                    {
                        return newTime.Substring(6, 2);
                    }
                    else
                        return newTime.Substring(4, 4);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged, and the empty newOldTime makes the next record behave as
                // a first label.
                PicErrLogFile.picErrorLog.log(5, "PictureCanvas|dealTimeString|" + ex.ToString());
                newOldTime = "";
                return "";
            }
        }

        /// <summary>
        /// Draws a short arrow and a price label at a bar's high (price 1) or low (price 0). The
        /// label goes to the left of the bar when there is room, otherwise to the right.
        /// </summary>
        private void DrawHighOrLowLogo(DrawingContext dc, int index, KLinePicDraw data, int price = 0)
        {
            double y = 0;
            string info = "";
            Point point = new Point();
            Point point2 = new Point();
            // Price codes 5 and 4 give the screen y of the low and the high. The printed text
            // comes from ZdFunction.getPictureLineValue, formatted with marketDotLen as the format
            // string.
            if (price == 0)
            {
                y = data.getPriceYValue(5);
                info = ZdFunction.getPictureLineValue(self_Value.comUnit, data.LowPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
            }
            else
            {
                y = data.getPriceYValue(4);
                info = ZdFunction.getPictureLineValue(self_Value.comUnit, data.HighPrice, self_Value.dotLen).ToString(self_Value.marketDotLen);
            }

            Brush brush = new SolidColorBrush(self_Value.logoColor);
            FontFamily ff = new FontFamily(self_Value.picPartFontName);
            FormattedText str = new FormattedText(info, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(ff.ToString()), self_Value.picPartFontSize, brush);

            // Slot x for the bar; with kPicWidth 3, kPicGap 2 and picLeftWidth 50, slot 10 is at
            // 10*8+50+3 = 133.
            double x = index * (self_Value.kPicWidth * 2 + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
            //在画图K线的时候，判断下标的位置应该放到什么地方
            Pen pen = new Pen();
            pen.Thickness = 1;

            pen.Brush = brush;
            // Room on the left needs x at least picLeftWidth + kPicWidth + 25 + label width. With
            // 50, 3 and a 30-pixel label that is 108, so slot 10 at 133 qualifies.
            if (x >= self_Value.picLeftWidth + self_Value.kPicWidth + 25 + str.Width)
            {
                point.X = x;
                point.Y = y;
                point2.X = x - 20;
                point2.Y = y;

                pen.EndLineCap = PenLineCap.Triangle;
                dc.DrawLine(pen, point2, point);
                // Left-side labels end at the arrow's tail. A low label is lifted by its height so
                // it sits above the line, and a high label hangs below it.
                if (price == 0)
                    dc.DrawText(str, new Point(point2.X - str.Width, y - str.Height));
                else
                    dc.DrawText(str, new Point(point2.X - str.Width, y));
                // Two 4-by-2 strokes from the bar end form the arrowhead, pointing right at the
                // bar.
                dc.DrawLine(pen, point, new Point(point.X - 4, point.Y - 2));
                dc.DrawLine(pen, point, new Point(point.X - 4, point.Y + 2));
            }
            else
            {
                // Not enough room on the left, so the 20-pixel line runs to the right of the bar
                // and the label starts at its far end.
                point.X = x;
                point.Y = y;
                point2.X = x + 20;
                point2.Y = y;
                pen.EndLineCap = PenLineCap.Triangle;
                dc.DrawLine(pen, point2, point);
                // A low label is again raised by its own height, so it sits above the line.
                if (price == 0)
                {
                    point2.Y = point2.Y - str.Height;
                    dc.DrawText(str, point2);
                }
                else
                    dc.DrawText(str, point2);

                // The arrowhead strokes are mirrored, pointing left at the bar.
                dc.DrawLine(pen, point, new Point(point.X + 4, point.Y - 2));
                dc.DrawLine(pen, point, new Point(point.X + 4, point.Y + 2));
            }
        }



    }

}
