/*
 * Hit-tests mouse points against indicator curves and K-line bars, maps a y-coordinate to one of
 * six stacked panes, recomputes indicator values through ZDMarketExpression and invalidates the
 * chart visuals. Two sets of indicator parts are kept in self_Value: picPartDrawContent is
 * computed over calDrawDataList, and lastPicPartDrawContent over calLastDataList, which holds a
 * short trailing slice of drawDataList. Bars enter drawDataList through InsertMarketData,
 * AddMarketData, InitMarketData or ModifyLastMarketData. The Insert and Init paths need their
 * matching ...OverMarketData call before anything is recalculated. DrawAllPic runs the full chain:
 * CalRealDrawPicCount, the trailing-slice values, the visible values, then a render-priority
 * invalidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfPicture.CommonFunction;
using CommonFunction;
using System.Windows.Media;
using System.Windows.Input;
using System.Timers;
using WpfPicture.Test;
using BaseLib.ChartOperater;
using System.Windows.Threading;


namespace WpfPicture.KLine
{
    /// <summary>
    /// KLineCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class KLineCanvas : UserControl
    {
        #region 字段及属性

        /// <summary>
        /// 选中了一个部分
        /// </summary>
        /// <param name="part"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool selectedPicPart(int part, Point p)
        {
            // Only parts whose pic_Id equals the pane number are searched; CalSelectPicPart yields
            // pane numbers 1 to 6 from the mouse y.
            List<WpfPicture.CommonFunction.PicPart> pics = self_Value.picPartDrawContent.FindAll(q => q.pic_Id == part);
            foreach (PicPart oneP in pics)
            {
                foreach (DrawParamter dp in oneP.pic_D_Param)
                {
                    // Only draw parameters whose value is a List<double> are treated as curves;
                    // any other value type is skipped.
                    if (dp.par_value is List<double>)
                    {
                        // k is the 1-based screen column. It advances for every index from
                        // picBeforeData on, NaN gaps included, so x stays aligned with the bar
                        // under it.
                        int k = 1;
                        List<double> lstValue = (List<double>)dp.par_value;
                        List<double> lstDraw;
                        double height;
                        // Each pane maps values to y with its own max, min and height. Pane 1
                        // starts below picTopHeight plus the title text height. Panes 2 to 6 start
                        // below gap line part-2 plus the same text height.
                        if (part == 1)
                        {
                            //一区重叠
                            if (oneP.pic_drawType != "2")
                            {
                                // In pane 1, parameters of parts whose drawType is not "2" are
                                // skipped when drawAppend is set or drawMainPicMA is 0, so they
                                // can never be selected in that state.
                                if (self_Value.drawAppend || self_Value.drawMainPicMA == 0)
                                {
                                    continue;
                                }
                            }

                            height = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.oneMaxValue, self_Value.oneMinValue, self_Value.oneHeight, height);
                        }
                        else if (part == 2)
                        {
                            height = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.twoMaxValue, self_Value.twoMinValue, self_Value.twoHeight, height);
                        }
                        else if (part == 3)
                        {
                            height = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.threeMaxValue, self_Value.threeMinValue, self_Value.threeHeight, height);
                        }
                        else if (part == 4)
                        {
                            height = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.fourMaxValue, self_Value.fourMinValue, self_Value.fourHeight, height);
                        }
                        else if (part == 5)
                        {
                            height = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.fiveMaxValue, self_Value.fiveMinValue, self_Value.fiveHeight, height);
                        }
                        else if (part == 6)
                        {
                            height = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;
                            lstDraw = ZdFunction.CalListValue(lstValue, self_Value.sixMaxValue, self_Value.sixMinValue, self_Value.sixHeight, height);
                        }
                        else
                        {
                            // A pane number outside 1 to 6 ends the search at once with no
                            // selection.
                            return false;
                        }
                        // Indices below picBeforeData are not on screen. The loop stops one short
                        // of Count, so the last value of each list is never hit-tested.
                        for (int i = self_Value.picBeforeData; i < lstDraw.Count()-1; i++)
                        {
                            if (double.IsNaN(lstDraw[i]))
                            {
                                k++;
                                continue;
                            }

                            Point temp = new Point();
                            // Each column spans 2*kPicWidth+kPicGap, and the point sits at the
                            // column's centre. With kPicWidth=3, kPicGap=2 and picLeftWidth=50,
                            // column k=1 gives x=53 and k=2 gives x=61.
                            temp.X = (k - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;

                            temp.Y = lstDraw[i];
                            // The hit box is 5 pixels each way. The first matching point marks its
                            // part as selected and returns, so at most one part is flagged per
                            // call.
                            if (Math.Abs(p.X - temp.X) < 5)
                            {
                                if (Math.Abs(p.Y - temp.Y) < 5)
                                {
                                    oneP.pic_Selected = true;
                                    return true;
                                }
                            }

                            k++;
                        }
                    }

                }

            }
            // When no indicator curve in pane 1 was hit, the K-line bars themselves are tested.
            if (part == 1)
            {
                // For mainPicType 1 or 2 each bar spans the y of getPriceYValue(4) and
                // getPriceYValue(5). The swap makes firstY the larger, lower-on-screen value. A
                // hit is within 5 px of either end or strictly between them. With firstY=200,
                // lastY=180: p.Y=190 hits inside, and p.Y=203 hits the lower end.
                if (self_Value.mainPicType == 1 || self_Value.mainPicType == 2)
                {

                    for (int i = 0; i < self_Value.drawKLinePicList.Count(); i++)
                    {
                        double XValue = self_Value.drawKLinePicList[i].picX;
                        double firstY = self_Value.drawKLinePicList[i].getPriceYValue(4);
                        double lastY = self_Value.drawKLinePicList[i].getPriceYValue(5);
                        if (firstY < lastY)
                        {
                            firstY = self_Value.drawKLinePicList[i].getPriceYValue(5);
                            lastY = self_Value.drawKLinePicList[i].getPriceYValue(4);
                        }
                        if (Math.Abs(p.X - XValue) < 5)
                        {
                            if (Math.Abs(firstY - p.Y) < 5 || Math.Abs(p.Y - lastY) < 5)
                            {
                                // selectKLineType 0 marks a bar from drawKLinePicList; the
                                // appended list below uses 1.
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                            else if(firstY> p.Y && p.Y>lastY)
                            {
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;
                                return true;
                            }
                        }

                    }
                    // Bars of appendDrawKLinePicList are tested with the same span rule, only in
                    // the opposite check order, which gives the same result.
                    for (int i = 0; i < self_Value.appendDrawKLinePicList.Count(); i++)
                    {
                        double XValue = self_Value.appendDrawKLinePicList[i].picX;
                        double firstY = self_Value.appendDrawKLinePicList[i].getPriceYValue(4);
                        double lastY = self_Value.appendDrawKLinePicList[i].getPriceYValue(5);
                        if (firstY < lastY)
                        {
                            firstY = self_Value.appendDrawKLinePicList[i].getPriceYValue(5);
                            lastY = self_Value.appendDrawKLinePicList[i].getPriceYValue(4);
                        }
                        if (Math.Abs(p.X - XValue) < 5)
                        {
                            if (firstY > p.Y && p.Y > lastY)
                            {
                                self_Value.selectKLineType = 1;
                                self_Value.selectedKLinePic = true;
                                return true;
                            }
                            else if (Math.Abs(firstY - p.Y) < 5 || Math.Abs(p.Y - lastY) < 5)
                            {
                                self_Value.selectKLineType = 1;
                                self_Value.selectedKLinePic = true;
                                return true;
                            }
                        }

                    }
                }
                else
                {
                    // For any other mainPicType a bar is a single point at
                    // getPriceYValue(mainPicType), hit within 5 px on both axes.
                    for (int i = 0; i < self_Value.drawKLinePicList.Count(); i++)
                    {
                        double XValue = self_Value.drawKLinePicList[i].picX;
                        double selectValue = self_Value.drawKLinePicList[i].getPriceYValue(self_Value.mainPicType);
                        if (Math.Abs(p.X - XValue) < 5)
                        {
                            if (Math.Abs(selectValue - p.Y) < 5)
                            {
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;
                                return true;
                            }
                        }

                    }
                    for (int i = 0; i < self_Value.appendDrawKLinePicList.Count(); i++)
                    {
                        double XValue = self_Value.appendDrawKLinePicList[i].picX;
                        double selectValue = self_Value.appendDrawKLinePicList[i].getPriceYValue(self_Value.mainPicType);
                        if (Math.Abs(p.X - XValue) < 5)
                        {
                            if (Math.Abs(selectValue - p.Y) < 5)
                            {
                                self_Value.selectKLineType = 1;
                                self_Value.selectedKLinePic = true;
                                return true;
                            }
                        }

                    }
                }
            }
            // Nothing was hit. Flags set earlier are not cleared here; selecteBefore does that.
            return false;
        }
        /// <summary>
        /// 清除选中
        /// </summary>
        /// <returns></returns>
        private bool selecteBefore()
        {
            // Clears pic_Selected on every part of picPartDrawContent and clears selectedKLinePic.
            // The result is true if any of them had been set. Parts in lastPicPartDrawContent are
            // not touched.
            bool result = false;
            foreach (PicPart p in self_Value.picPartDrawContent)
            {
                if (p.pic_Selected)
                {
                    result = true;
                }
                p.pic_Selected = false;

            }
            if (self_Value.selectedKLinePic)
            {
                result = true;
            }
            self_Value.selectedKLinePic = false;
            return result;
        }
        /// <summary>
        /// 计算当前鼠标是图片的哪个部分
        /// </summary>
        /// <param name="yValue"></param>
        /// <returns></returns>
        private int CalSelectPicPart(double yValue)
        {
            if (yValue <= self_Value.picGapLine[0].GetYValue() || !self_Value.picGapLine[0].b_draw)
            {
                return 1;
            }
            else if (yValue > self_Value.picGapLine[0].GetYValue() && (yValue <= self_Value.picGapLine[1].GetYValue() || !self_Value.picGapLine[1].b_draw))
            {
                return 2;
            }
            else if (yValue > self_Value.picGapLine[1].GetYValue() && (yValue <= self_Value.picGapLine[2].GetYValue() || !self_Value.picGapLine[2].b_draw))
            {
                return 3;
            }
            else if (yValue > self_Value.picGapLine[2].GetYValue() && (yValue <= self_Value.picGapLine[3].GetYValue() || !self_Value.picGapLine[3].b_draw))
            {
                return 4;
            }
            else if (yValue > self_Value.picGapLine[3].GetYValue() && (yValue <= self_Value.picGapLine[4].GetYValue() || !self_Value.picGapLine[4].b_draw))
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }
        /// <summary>
        /// 计算需要画的所有数据
        /// </summary>
        private void CalDrawPicParamter()
        {
            try
            {
            
                // With no visible data only the background is redrawn, and no indicator is
                // calculated.
                if (self_Value.calDrawDataList == null||self_Value.calDrawDataList.Count()==0)
                {
                    backImage.InvalidateVisual();
                    return;
                }
                // One expression object is reused for every part. Each part's parameter lists are
                // handed in, calculated over calDrawDataList, then written back to the same part.
                ZDMarketExpression expression = new ZDMarketExpression();
                //计算MA
                for (int i = 0; i < 6; i++)
                {
                    // i runs from 0, so pic_Id 0 is also calculated. Panes above drawPicPart are
                    // skipped; with drawPicPart=2, ids 0, 1 and 2 are computed.
                    if (i > self_Value.drawPicPart)
                    {
                        break;
                    }
                    List<WpfPicture.CommonFunction.PicPart> pics = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == i);
                    foreach (PicPart p in pics)
                    {
                        expression.ParList = p.pic_Value_Param;
                        expression.DrawParList = p.pic_D_Param;
                        expression.CalAllExpression(self_Value.calDrawDataList);
                        p.pic_Value_Param = expression.ParList;
                        p.pic_D_Param = expression.DrawParList;
                    }
                }
                // The invalidations run on the control's dispatcher thread through a blocking
                // Invoke. This includes selfFivePic, which DrawAllPic's own invalidate leaves out.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    mouseCanvas.InvalidateVisual();
                    lastPicCanvas.InvalidateVisual();
                    picCanvas.InvalidateVisual();
                    selfFivePic.InvalidateVisual();
                    backImage.InvalidateVisual();
                }));


            }
            catch (Exception ex)
            {
                // Errors are logged at level 5 and swallowed. Parts calculated before the failure
                // keep their new values, and nothing is invalidated.
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalDrawPicParamter|" + ex.ToString());
            }
        }
        /// <summary>
        /// 计算最后一个数据的参数
        /// </summary>
        private void CalDrawLastPicParamter()
        {
            try
            {
                // The trailing slice is recalculated only when the visible window reaches the end
                // of the data. With dataIndex=100, kPicCount=50 and picBeforeData=20 the sum is
                // 171, so nothing is done while drawDataList holds more than 171 bars. In that
                // case calLastDataList keeps its old contents.
                if (self_Value.dataIndex + self_Value.kPicCount + self_Value.picBeforeData + 1 < self_Value.drawDataList.Count())
                {
                    return;
                }
                else
                {
                    // The slice is the last picBeforeData+2 bars. With Count=200 and
                    // picBeforeData=20, begin=178 and the slice is indices 178 to 199, which is 22
                    // bars.
                    int begin = self_Value.drawDataList.Count() - self_Value.picBeforeData - 2;
                    if (self_Value.picBeforeData == 0)
                    {
                        // When picBeforeData is 0, GetRange copies the whole list instead of a
                        // two-bar slice.
                        self_Value.calLastDataList = self_Value.drawDataList.GetRange(0, self_Value.drawDataList.Count());
                    }
                    else
                    {
                        // begin goes below 0 when there are fewer than picBeforeData+2 bars; it is
                        // clamped to 0.
                        if (begin < 0)
                            begin = 0;
                        if (begin > self_Value.drawDataList.Count)
                        {
                            self_Value.calLastDataList = self_Value.drawDataList;
                        }
                        else if (begin + self_Value.picBeforeData + 2 > self_Value.drawDataList.Count)
                        {
                            self_Value.calLastDataList = self_Value.drawDataList.GetRange(begin, self_Value.drawDataList.Count());
                        }
                        else
                        {
                            // This is the normal case: exactly picBeforeData+2 trailing bars.
                            self_Value.calLastDataList = self_Value.drawDataList.GetRange(begin, self_Value.picBeforeData + 2);
                        }
                    }
                }
              
                if (self_Value.calLastDataList == null||self_Value.calLastDataList.Count()==0)
                {
                    return;
                }
                // The same calculate-and-write-back pattern runs on lastPicPartDrawContent over
                // the trailing slice, limited to panes up to drawPicPart.
                ZDMarketExpression expression = new ZDMarketExpression();
                for (int i = 0; i < 6; i++)
                {
                    if (i > self_Value.drawPicPart)
                    {
                        break;
                    }
                    List<WpfPicture.CommonFunction.PicPart> pics = self_Value.lastPicPartDrawContent.FindAll(p => p.pic_Id == i);
                    foreach (PicPart p in pics)
                    {
                        expression.ParList = p.pic_Value_Param;
                        expression.DrawParList = p.pic_D_Param;
                        expression.CalAllExpression(self_Value.calLastDataList);
                        p.pic_Value_Param = expression.ParList;
                        p.pic_D_Param = expression.DrawParList;
                    }
                }
                // Unlike CalDrawPicParamter, these invalidations are not marshalled through the
                // Dispatcher.
                lastPicCanvas.InvalidateVisual();
            
            
            


                // mouseCanvas is redrawn with the new last values only while drawTenCursor is set.
                if (self_Value.drawTenCursor)
                {
                    mouseCanvas.InvalidateVisual();
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalDrawLastPicParamter|" + ex.ToString());
            }
        }
        /// <summary>
        /// 计算某一个部分的指标值
        /// </summary>
        /// <param name="p"></param>
        private void CalOnePicParamter(PicPart p)
        {
            try
            {

                // Calculates one part over calDrawDataList. ReReadDrawContent uses it for a part
                // just read, before the part joins picPartDrawContent.
                ZDMarketExpression expression = new ZDMarketExpression();
                expression.ParList = p.pic_Value_Param;
                expression.DrawParList = p.pic_D_Param;
                expression.CalAllExpression(self_Value.calDrawDataList);
                p.pic_Value_Param = expression.ParList;
                p.pic_D_Param = expression.DrawParList;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalOnePicParamter|" + ex.ToString());
            }

        }
        /// <summary>
        /// 计算一个部分的值
        /// </summary>
        /// <param name="p"></param>
        private void CalOneLastPicParamter(PicPart p)
        {
            try
            {
                // Same as CalOnePicParamter, but over the trailing slice calLastDataList, for
                // parts bound for lastPicPartDrawContent.
                ZDMarketExpression expression = new ZDMarketExpression();
                expression.ParList = p.pic_Value_Param;
                expression.DrawParList = p.pic_D_Param;
                expression.CalAllExpression(self_Value.calLastDataList);
                p.pic_Value_Param = expression.ParList;
                p.pic_D_Param = expression.DrawParList;
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalOneLastPicParamter|" + ex.ToString());
            }

        }
        /// <summary>
        /// 画出所有画面
        /// </summary>
        /// <param name="needReCal">true-重新计算,需要计算指标;false-不需要计算指标</param>
        private void DrawAllPic(bool needReCal = true, bool drawLastPic = true)
        {
            try
            {
                // CalRealDrawPicCount runs first with both flags, then the trailing-slice values
                // are calculated, then the visible ones.
                CalRealDrawPicCount(needReCal, drawLastPic);
               
                CalDrawLastPicParamter();
               
                CalDrawPicParamter();
       
                // No invalidation is queued while the dispatcher is missing or shutting down.
                if (this.Dispatcher == null || this.Dispatcher.HasShutdownStarted || this.Dispatcher.HasShutdownFinished)
                {
                    return;
                }
                // The invalidations run at Render priority, and only when the control and both
                // chart canvases are loaded. selfFivePic is not invalidated here.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (this.IsLoaded && lastPicCanvas.IsLoaded && picCanvas.IsLoaded)
                    {
                        lastPicCanvas.InvalidateVisual();
                        picCanvas.InvalidateVisual();
                        mouseCanvas.InvalidateVisual();
                        backImage.InvalidateVisual();
                    }
                }), DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
              
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|DrawAllPic|" + ex.ToString());
            }
        }
        #endregion
     
        #region 事件及方法
        /// <summary>
        /// 控件尺寸改变的相应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // The side panel is hidden when the control is at most picFiveWidth+120 wide or
                // narrower than 370. Hiding sets picFiveWidth to 0, so the next resize checks
                // against 120, and in practice only the 370 limit applies.
                if (this.ActualWidth <= self_Value.picFiveWidth + 120 || this.ActualWidth < 370)
                {
                    //不画五档
                    selfFivePic.DrawFivePic = false;
                    self_Value.picFiveWidth = 0;
                    CreateFivePic = false;
                }
                else
                {
                    //重新制定五档
                    selfFivePic.DrawFivePic = true;

                    //075标志五档挡分成五档和二档
                    if (selfFivePic.picDraw == 0)
                    {
                        // The width is set to 250 only when picDraw is 0. Otherwise picFiveWidth
                        // keeps its current value.
                        self_Value.picFiveWidth = 250;
                    }

                    CreateFivePic = true;
                }
                // This is the chart width left for bars. For example, 1000 - 250 - 50 = 700 with
                // the panel shown and a 50-pixel left margin.
                self_Value.picWidth = this.ActualWidth - self_Value.picFiveWidth - self_Value.picLeftWidth;
                // Only drawn gap lines get the new height and horizontal extent.
                foreach (LineObject l in self_Value.picGapLine)
                {
                    if (l.b_draw == false)
                        continue;
                    l.SetActiveHeight(this.ActualHeight);
                    l.SetXValue(0, self_Value.picWidth);
                }
                DrawAllPic(needReCal:true);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|UserControl_SizeChanged|" + ex.ToString());
            }
        }
        /// <summary>
        /// 鼠标离开时重新画线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                mouseCanvas.DrawMouseLeavePicture();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|UserControl_MouseLeave|" + ex.ToString());
            }
        }
        /// <summary>
        /// 插入行情数据
        /// </summary>
        /// <param name="data"></param>
        public void InsertMarketData(MarketData data)
        {
            try
            {
                // Inserting at index 0 prepends an older bar. Nothing is recalculated until
                // InsertOverMarketData is called after the batch.
                self_Value.drawDataList.Insert(0, data);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InsertMarketData|" + ex.ToString());
            }
        }
        /// <summary>
        /// 插入完成
        /// </summary>
        public void InsertOverMarketData()
        {
            try
            {
                // Only the visible indicator values are recalculated. The window size and the
                // trailing slice are left as they were.
                CalDrawPicParamter();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InsertOverMarketData|" + ex.ToString());
            }
        }
        /// <summary>
        /// 添加行情数据
        /// </summary>
        /// <param name="data"></param>
        public void AddMarketData(MarketData data)
        {
            try
            {
                // Duplicates are detected by dateTime. A new time is appended. A time already
                // present overwrites the last bar, whatever index the match had.
                if (self_Value.drawDataList.Find(p => p.dateTime ==data.dateTime) == null)
                {
                    self_Value.drawDataList.Add(data);
                }
                else
                {
                    // A match was found, so the list is not empty and last-1 is a valid index.
                    int last = self_Value.drawDataList.Count;
                    self_Value.drawDataList[last - 1]=data;
                }
                // When drawLastPic is false the bar is stored, but nothing is recalculated or
                // redrawn.
                if (self_Value.drawLastPic)
                {
                    // While the last bar is shown, the window moves on to the new bar and is
                    // recomputed and redrawn.
                    DrawAllPic(true, true);
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|AddMarketData|" + ex.ToString());
            }

        }

        /// <summary>
        /// Keeps drawDataList ordered by ascending dateTime, on the assumption that it is already
        /// sorted. An existing time is replaced in place. A new time goes before the first later
        /// bar, or at the end. Example: with 9:00 and 9:02 present, 9:01 is inserted at index 1 and
        /// 9:03 is appended. No recalculation happens until InitOverMarketData.
        /// </summary>
        public void InitMarketData(MarketData data)
        {
            try
            {
                int index = self_Value.drawDataList.FindIndex(x => x.dateTime == data.dateTime);
                if (index < 0) //新增
                {
                    //找大于data的数据
                    var posItem = self_Value.drawDataList.FirstOrDefault(x => x?.dateTime.CompareTo(data.dateTime) > 0);
                    if (posItem is null)  //同向排序,说明新来的是最后的数据
                    {
                        self_Value.drawDataList.Add(data);
                    }
                    else //在posItem的前面插入
                    {
                        self_Value.drawDataList.Insert(self_Value.drawDataList.IndexOf(posItem), data);
                    }
                }
                else //修改
                {
                    self_Value.drawDataList[index] = data;
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitMarketData|" + ex.ToString());
            }

        }
        /// <summary>
        /// 初始化完成
        /// </summary>
        public void InitOverMarketData()
        {
            try
            {
               
                // Drawing is enabled and lastMaxMin is reset. Then the same three steps as
                // DrawAllPic run, relying on the invalidations those steps perform themselves.
                self_Value.beginDraw = true;
                //绘画最后的MA值准备
                self_Value.lastMaxMin = false;
                CalRealDrawPicCount(true, true);
                CalDrawLastPicParamter();
                CalDrawPicParamter();
              
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitOverMarketData|" + ex.ToString());
            }
        }
        /// <summary>
        /// 修改最后一个行情数据
        /// </summary>
        /// <param name="data"></param>
        public void ModifyLastMarketData(MarketData data)
        {
            try
            {
                // An empty list has no last bar to replace, so the call does nothing.
                int lastIndex = self_Value.drawDataList.Count()-1;
                if (lastIndex < 0)
                    return;
                self_Value.drawDataList[lastIndex] = data;

                // Live recalculation happens only on the first screen with the last bar shown;
                // otherwise the new data is stored silently. The canvases are invalidated only
                // when CalLastValueAndMaxMin returns true, and its result is kept in lastMaxMin.
                if (self_Value.currentScreen == 1 && self_Value.drawLastPic)
                {
                  
                    CalDrawLastPicParamter();
                    self_Value.lastMaxMin = CalLastValueAndMaxMin();
                    if (self_Value.lastMaxMin)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            picCanvas.InvalidateVisual();
                            lastPicCanvas.InvalidateVisual();
                            backImage.InvalidateVisual();
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|ModifyLastMarketData|" + ex.ToString());
            }
        }

        /// <summary>
        /// 设置画那个线类型
        /// </summary>
        /// <param name="picType"></param>
        public void SetDrawSelfPic(int picType)
        {
            try
            {
                mouseCanvas.SetDrawSelfPic(picType);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|SetDrawSelfPic|" + ex.ToString());
            }
        }
        /// <summary>
        /// 清除画面所有数据
        /// </summary>
        public void ClearPic()
        {
            try
            {
                // Resets every data list, the cached pane ranges and the screen position to their
                // empty state, so a new series can be loaded with InitMarketData. drawDataList and
                // drawAppendDataList are cleared without a null check; the other lists are checked
                // first.
                self_Value.holdDraw = new List<HoldData>();
                self_Value.holdDraw2 = new HoldData();
                self_Value.holdDraw2.holdNum = 0;
                self_Value.beginDraw = false;
                self_Value.drawDataList.Clear();
                self_Value.drawAppendDataList.Clear();
                if(self_Value.calDrawDataList!=null)
                {
                    self_Value.calDrawDataList.Clear();
                }
                if (self_Value.calLastDataList != null)
                {
                    self_Value.calLastDataList.Clear();
                }
                if (self_Value.drawKLinePicList != null)
                {
                    self_Value.drawKLinePicList.Clear();
                }
                if (self_Value.drawKRectPicList != null)
                {
                    self_Value.drawKRectPicList.Clear();
                }
                // All six pane ranges go back to 0. They are the max and min that selectedPicPart
                // uses to map values to y.
                self_Value.oneMaxValue = 0;
                self_Value.oneMinValue = 0;
                self_Value.twoMaxValue = 0;
                self_Value.twoMinValue = 0;
                self_Value.threeMaxValue = 0;
                self_Value.threeMinValue = 0;
                self_Value.fourMaxValue = 0;
                self_Value.fourMinValue = 0;
                self_Value.fiveMaxValue = 0;
                self_Value.fiveMinValue = 0;
                self_Value.sixMaxValue = 0;
                self_Value.sixMinValue = 0;

                // currentScreen is back to 1, which ModifyLastMarketData requires before it
                // recalculates.
                self_Value.currentScreen = 1;

                // The first six entries by list position are cleared, not by pic_Id. Value
                // parameters are nulled only when par_Type is "2", while every draw parameter
                // value is nulled.
                for (int i = 0; i < 6; i++)
                {
                    if (i >= self_Value.picPartDrawContent.Count)
                    {
                        break;
                    }
                    int len = self_Value.picPartDrawContent[i].pic_Value_Param.Count();
                    for(int j=0;j<len;j++)
                    {
                        if (self_Value.picPartDrawContent[i].pic_Value_Param[j].par_Type == "2")
                        {
                            self_Value.picPartDrawContent[i].pic_Value_Param[j].par_Value = null;
                        }
                    }
                    len = self_Value.picPartDrawContent[i].pic_D_Param.Count();
                    for (int j = 0; j < len; j++)
                    {
                        self_Value.picPartDrawContent[i].pic_D_Param[j].par_value = null;
                    }
                }

                //清除最后一个指标
                for (int i = 0; i < 6; i++)
                {
                    if (i >= self_Value.lastPicPartDrawContent.Count)
                    {
                        break;
                    }
                    int len = self_Value.lastPicPartDrawContent[i].pic_Value_Param.Count();
                    for (int j = 0; j < len; j++)
                    {
                        if (self_Value.lastPicPartDrawContent[i].pic_Value_Param[j].par_Type == "2")
                        {
                            self_Value.lastPicPartDrawContent[i].pic_Value_Param[j].par_Value = null;
                        }
                    }
                    len = self_Value.lastPicPartDrawContent[i].pic_D_Param.Count();
                    for (int j = 0; j < len; j++)
                    {
                        self_Value.lastPicPartDrawContent[i].pic_D_Param[j].par_value = null;
                    }
                }
                if (selfFivePic != null)
                    selfFivePic.ClearFiveData();


                // All five visuals are invalidated on the dispatcher thread so the cleared state
                // is shown.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    picCanvas.InvalidateVisual();
                    lastPicCanvas.InvalidateVisual();
                    mouseCanvas.InvalidateVisual();
                    backImage.InvalidateVisual();
                    selfFivePic.InvalidateVisual();
                }));

            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|ClearPic|" + ex.ToString());
            }
        }
        /// <summary>
        /// 委托画线设置
        /// </summary>
        public void SetOrderDrawLine(string redfOrder, int oderDirection,decimal price,uint vol,int priceType,int goOnOption ,int priceFloat)
        {
            // The order settings are kept in fields, and each call also appends a new entry to
            // guadanDrawList. OrderRef is not checked, so repeating an OrderRef adds a second
            // entry.
            string refOrder = redfOrder;
            direction = oderDirection;
            this.vol = vol;
            this.priceType = priceType;
            this.goOnOption = goOnOption;
            this.priceFloat = priceFloat;

            WpfPicture.CommonFunction.OrderDrawLine oneOrder = new WpfPicture.CommonFunction.OrderDrawLine
            {
                OrderRef = refOrder,
                Direction = oderDirection,
                Vol = (uint)vol,
                PriceType = priceType,
                GoOnOption = goOnOption,
                PriceFloat = priceFloat,
                Price = price,
            };
            self_Value.guadanDrawList.Add(oneOrder);
        }
        /// <summary>
        /// 读取委托单
        /// </summary>
        public List<OrderDrawLine> GuadanList
        {
            get
            {
                // Returns the list held in self_Value itself, so changes made by a caller affect
                // that list.
                return self_Value.guadanDrawList;
            }

        }
        /// <summary>
        /// 画线颜色
        /// </summary>
        public System.Windows.Media.Color DrawLineColor
        {
            get
            {
                return self_Value.picTopFontColor;
            }
            set
            {
                m_drawLineColor = value;
            }
        }
        /// <summary>
        /// 清除自绘图
        /// </summary>
        public void ClearSelfDrawPic()
        {
            // Only mouseCanvas is invalidated after the drawings are removed.
            self_Value.selfDrawPicList.Clear();
            mouseCanvas.InvalidateVisual();
        }
       
        /// <summary>
        /// Loads an indicator by name into both collections. p2 is calculated over the trailing
        /// slice, p3 over the visible data. A name already in lastPicPartDrawContent makes the call
        /// do nothing; picPartDrawContent is not checked.
        /// </summary>
        public void ReReadDrawContent(string picName)
        {
           if(self_Value.lastPicPartDrawContent.Find(p=>p.pic_Name==picName)!=null)
            {
                return;
            }
            PicPart p2 = new PicPart();
            p2.pic_Name = picName;
            // ReadOneDrawContent must fill p2 first: the calculation and the pane choice below
            // both depend on what it sets, including pic_drawType.
            ReadOneDrawContent(p2);
            CalOneLastPicParamter(p2);
            // Draw types "1" and "2" always go to pane 1. Other types go to the pane under the
            // mouse.
            if (p2.pic_drawType == "1" || p2.pic_drawType == "2")
            {
                p2.pic_Id = 1;
            }
            else
            {
                if (self_Value.mouseSelectPart == 1)
                {
                    // A non-main indicator cannot go into pane 1. After the message the method
                    // returns before either collection is changed, and the calculated p2 is
                    // dropped.
                    MessageBox.Show(MsgContent1);
                    return;
                }
                p2.pic_Id = self_Value.mouseSelectPart;
            }

            // Type "1" replaces every pane-1 part. Types "3" and "" replace the parts of the
            // selected pane. Type "2" is added next to the existing parts, so it overlays them.
            if (p2.pic_drawType == "1" || p2.pic_drawType == "3"|| p2.pic_drawType == "")
            {
                if (p2.pic_drawType == "1")
                {
                    self_Value.lastPicPartDrawContent.RemoveAll(p => p.pic_Id == 1);
                }
                else
                {
                    self_Value.lastPicPartDrawContent.RemoveAll(p => p.pic_Id == self_Value.mouseSelectPart);
                }

            }
          
            self_Value.lastPicPartDrawContent.Add(p2);

            //第二种类型
            PicPart p3 = new PicPart();
            // pic_Id is set before reading, then overwritten by the same pane rule as p2 once the
            // draw type is known.
            p3.pic_Id = self_Value.mouseSelectPart;
            p3.pic_Name = picName;
            ReadOneDrawContent(p3);
            CalOnePicParamter(p3);

            if (p3.pic_drawType == "1" || p3.pic_drawType == "2")
            {
                p3.pic_Id = 1;
            }
            else
            {
                p3.pic_Id = self_Value.mouseSelectPart;
            }
            if (p3.pic_drawType == "1" || p3.pic_drawType == "3" || p2.pic_drawType == "")
            {
                if (p3.pic_drawType == "1")
                {
                    self_Value.picPartDrawContent.RemoveAll(p => p.pic_Id == 1);
                }
                else
                {
                    self_Value.picPartDrawContent.RemoveAll(p => p.pic_Id == self_Value.mouseSelectPart);
                }

            }
           
            // picCanvas, lastPicCanvas and backImage are invalidated; mouseCanvas is not.
            self_Value.picPartDrawContent.Add(p3);
            picCanvas.InvalidateVisual();
            lastPicCanvas.InvalidateVisual();
            backImage.InvalidateVisual();
        }

        #endregion
    }
}
