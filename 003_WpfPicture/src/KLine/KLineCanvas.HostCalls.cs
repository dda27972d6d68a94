/*
 * Exposes the canvas to its host: key-driven zooming, scrolling and bar selection, paging, upkeep
 * of an appended market data list and of fill data, hit testing of plotted points, parsing of a
 * '@'-separated settings string, and loading a data window at a chosen index. Nearly all state is
 * shared through self_Value. There, drawDataList holds the full series, and dataIndex,
 * picBeforeData and kPicCount define the slice that GetRange copies into calDrawDataList. The
 * usual sequence is to move dataIndex or picBeforeData, rebuild calDrawDataList, call
 * CalDrawPicParamter or CalOverDrawPicParamter, then invalidate the affected visuals.
 * restoreToSelfParam recreates the six gap lines before InitSelfDrawSet writes into them by
 * position, then parses, rebuilds content and recalculates in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Privolor.UserControl.Component;
using CommonFunction;
using WpfPicture.Help;
using WpfPicture.CommonFunction;
using WpfPicture.Test;

namespace WpfPicture.KLine
{
    /// <summary>
    /// kLineCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class KLineCanvas : UserControl
    {
        /// <summary>
        /// Dispatches on the host's key name, and strings other than the seven handled here are
        /// ignored. The left and right keys do one of two things. When the remembered mouse point
        /// sits near the matching edge of the plot, they scroll the data window by one bar.
        /// Otherwise they step the selected bar and move the drawn cursor and MousePoint onto it.
        /// </summary>
        public void KeyPress(string strKey)
        {
            if (strKey == "up")//向上键-放大
            {
                PicZoom(2);
            }
            else if (strKey == "down")//向下键-缩小
            {
                PicZoom(1);
            }
            else if (strKey == "left")//左方向键
            {
                // Both arrow keys switch on cursor drawing with line type 2 before either
                // scrolling or selecting.
                self_Value.drawTenCursor = true;
                self_Value.drawTenLineType = 2;
                // Scroll zone: the point lies within two bar widths of the plot's left edge.
                // Example: picLeftWidth 50 and kPicWidth 3 give a threshold of 56, so X = 55
                // scrolls and X = 57 moves the selection instead.
                if (self_Value.MousePoint.X <= self_Value.picLeftWidth + 2 * self_Value.kPicWidth)
                {
                    // Earlier bars exist before the window start, so the start can move back one.
                    if (self_Value.dataIndex > 0)
                    {
                        // Leaves the end-pinned state; the right key sets drawLastPic again once
                        // the window reaches the last bar.
                        self_Value.drawLastPic = false;

                        if (self_Value.calDrawDataList.Count > 0)
                        {
                            // The start is re-derived from the position of the window's first
                            // element in drawDataList, so dataIndex matches what is shown before
                            // it steps back one.
                            MarketData drData = self_Value.calDrawDataList[0];

                            self_Value.dataIndex = self_Value.drawDataList.IndexOf(drData);
                            self_Value.dataIndex = self_Value.dataIndex - 1;
                        }
                        else
                        {
                            self_Value.dataIndex = self_Value.dataIndex - 1;
                        }

                        // The window is kPicCount visible bars plus picBeforeData bars in front of
                        // them. length stays 0 only if dataIndex falls below 0.
                        int length = 0;
                        if (self_Value.dataIndex >= 0)
                        {
                            length = self_Value.kPicCount + self_Value.picBeforeData;
                        }
                        self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, length);
                        CalDrawPicParamter();

                        // When the new start index drops below picBeforeData, the host is told
                        // through uInfoEvent with code "3", the same code PgUp raises.
                        if (self_Value.dataIndex < self_Value.picBeforeData)
                        {

                            if (this.uInfoEvent != null)
                            {
                                uInfoEvent(this, new UserControlInfoEvent("3"));
                            }
                        }
                    }
                    else if (self_Value.picBeforeData > 0)
                    {
                        self_Value.drawLastPic = false;

                        // At index 0 with leading bars left, the window keeps its start and drops
                        // one leading bar, so it becomes one element shorter. Example: kPicCount
                        // 67 and picBeforeData 5 give a window of 71 elements after the decrement.
                        self_Value.picBeforeData--;
                        int length = self_Value.kPicCount + self_Value.picBeforeData;
                        self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, length);
                        CalDrawPicParamter();
                    }
                    mouseCanvas.InvalidateVisual();
                }
                else
                {
                    // Selection path: selectIndex is the last bar's index, so the scan below
                    // covers every bar except the last, which gets its own test.
                    int selectIndex = self_Value.drawKLinePicList.Count() - 1;
                    // With no bar selected, the bar is chosen from the mouse X: a bar matches when
                    // X lies strictly within kPicWidth of its picX. Example: picX 100 and
                    // kPicWidth 3 match 97 < X < 103, and the first match wins.
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        for (int i = 0; i < selectIndex; i++)
                        {
                            double selArea = self_Value.drawKLinePicList[i].picX;
                            if (selArea - self_Value.kPicWidth < self_Value.MousePoint.X && selArea + self_Value.kPicWidth > self_Value.MousePoint.X)
                            {
                                self_Value.mouseSelectDataIndex = i;
                                break;
                            }
                        }

                        // The last bar is tested at a point one bar pitch (gap plus two widths) to
                        // its right, and a hit there overrides any match from the loop. Example:
                        // last picX 400, kPicWidth 3 and kPicGap 2 give lastX 408, so 405 < X <
                        // 411 selects the last bar.
                        double lastX = self_Value.drawKLinePicList.Last().picX + (self_Value.kPicGap + 2 * self_Value.kPicWidth);
                        if (lastX - self_Value.kPicWidth < self_Value.MousePoint.X && lastX + self_Value.kPicWidth > self_Value.MousePoint.X)
                        {
                            self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count() - 1;
                        }

                        // If nothing matched and the mouse is right of the last bar, the last bar
                        // is selected.
                        if (self_Value.mouseSelectDataIndex == -1)
                        {
                            if (self_Value.MousePoint.X > self_Value.drawKLinePicList.Last().picX)
                            {
                                self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count() - 1;
                            }
                        }
                    }
                    else
                    {
                        // An existing selection steps one bar left. Stepping past the first bar
                        // leaves -1, which ends the handler below, so the next press rescans from
                        // the mouse point.
                        self_Value.mouseSelectDataIndex--;

                        if (self_Value.mouseSelectDataIndex <= -1)
                        {
                            self_Value.mouseSelectDataIndex = -1;
                        }
                    }
                    if (self_Value.mouseSelectDataIndex < 0)
                    {
                        return;
                    }

                    // The cursor snaps to the selected bar's X and to the Y returned by its
                    // getPriceYValue(3).
                    double selX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                    double selY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);

                    mouseCanvas.MX = selX;
                    mouseCanvas.MY = selY;
                    // MousePoint and MouseDownPoint both move to the bar, so the next key press
                    // measures its edge zones and scans from here. Hiding the system cursor leaves
                    // only the drawn cursor visible.
                    self_Value.MousePoint = new Point(selX, selY);
                    self_Value.MouseDownPoint = new Point(selX, selY);
                    lastPicCanvas.InvalidateVisual();
                    mouseCanvas.Cursor = Cursors.None;

                    mouseCanvas.InvalidateVisual();
                }

            }
            else if (strKey == "right")//右方向键
            {
                // Only the right key sets picKeyDown.
                self_Value.picKeyDown = true;
                self_Value.drawTenCursor = true;
                self_Value.drawTenLineType = 2;

                // Right scroll zone: within four bar widths of where the plot ends before the
                // right-hand areas. Example: ActualWidth 800, picFiveWidth 100, picRigthWidth 60
                // and kPicWidth 3 give X >= 628.
                if (self_Value.MousePoint.X >= this.ActualWidth - self_Value.picFiveWidth - self_Value.picRigthWidth - 4 * self_Value.kPicWidth)
                {
                    // More bars follow the window's visible end, so it can advance; otherwise the
                    // view is pinned to the latest data and fully redrawn.
                    if (self_Value.drawDataList.Count() > self_Value.dataIndex + self_Value.kPicCount)
                    {
                        int length = 0;
                        // CalDataBeforeNumber may raise picBeforeData. The saved value lets an
                        // increase be applied one bar per press without moving dataIndex.
                        int localBefore = self_Value.picBeforeData;

                        CalDataBeforeNumber();
                        if (localBefore < self_Value.picBeforeData)
                        {
                            self_Value.picBeforeData = localBefore + 1;
                            length = self_Value.kPicCount + self_Value.picBeforeData;
                        }
                        else
                        {
                            // Without a leading-bar increase, the start moves one bar right. If
                            // that overruns the list, the start is pinned so the window ends at
                            // the last element, and drawLastPic marks the end. Example: Count 500,
                            // length 110 and a new dataIndex of 391 give 501 > 500, so dataIndex
                            // becomes 390.
                            self_Value.dataIndex = self_Value.dataIndex + 1;
                            length = self_Value.kPicCount + self_Value.picBeforeData;
                            if (self_Value.dataIndex + length > self_Value.drawDataList.Count())
                            {
                                self_Value.dataIndex = self_Value.drawDataList.Count() - length;

                                self_Value.drawLastPic = true;
                            }
                        }

                        // The window is replaced only when it fits inside drawDataList.
                        // Otherwise dataIndex steps back, and is clamped at 0 together with the
                        // old picBeforeData.
                        if (self_Value.dataIndex + length <= self_Value.drawDataList.Count())
                        {
                            self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, length);
                        }
                        else
                        {
                            self_Value.dataIndex = self_Value.dataIndex - 1;
                            if (self_Value.dataIndex < 0)
                            {
                                self_Value.dataIndex = 0;
                                self_Value.picBeforeData = localBefore;
                            }
                        }

                        // Parameters are recalculated and the mouse layer redrawn whether or not
                        // the window was replaced.
                        CalDrawPicParamter();
                        mouseCanvas.InvalidateVisual();

                    }

                    else
                    {
                        self_Value.drawLastPic = true;
                        DrawAllPic();
                    }
                }
                else
                {
                    // Same mouse-X scan as the left key, but here the last bar is matched only by
                    // the mouse lying to the right of its picX.
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        int selectIndex = self_Value.drawKLinePicList.Count() - 1;
                        for (int i = 0; i < selectIndex; i++)
                        {
                            double selArea = self_Value.drawKLinePicList[i].picX;
                            if (selArea - self_Value.kPicWidth < self_Value.MousePoint.X && selArea + self_Value.kPicWidth > self_Value.MousePoint.X)
                            {
                                self_Value.mouseSelectDataIndex = i;
                                break;
                            }
                        }

                        if (self_Value.MousePoint.X > self_Value.drawKLinePicList.Last().picX)
                        {
                            self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count() - 1;
                        }
                    }
                    else
                    {
                        // Stepping right may go one past the last bar, to Count, but no further.
                        // Example: with 50 bars, index 49 steps to 50, and a further press stays
                        // at 50.
                        int number = self_Value.drawKLinePicList.Count() - 1;

                        self_Value.mouseSelectDataIndex++;
                        if (self_Value.mouseSelectDataIndex >= number + 1)
                        {
                            self_Value.mouseSelectDataIndex = number + 1;
                        }
                    }

                    double mX = 0;
                    double mY = 0;
                    // An index equal to Count is the position after the drawn bars, and its point
                    // comes from lastPicCanvas instead of drawKLinePicList.
                    if (self_Value.mouseSelectDataIndex >= self_Value.drawKLinePicList.Count())
                    {
                        mX = lastPicCanvas.LastPicX;
                        mY = lastPicCanvas.LastPicY;
                    }
                    else
                    {
                        // A -1 here means the scan found no bar, so nothing moves.
                        if (self_Value.mouseSelectDataIndex < 0)
                        {
                            return;
                        }

                        mX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                        mY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);
                    }


                    mouseCanvas.MX = mX;
                    mouseCanvas.MY = mY;
                    self_Value.MousePoint = new Point(mX, mY);
                    self_Value.MouseDownPoint = new Point(mX, mY);

                    lastPicCanvas.InvalidateVisual();
                    mouseCanvas.Cursor = Cursors.None;

                    mouseCanvas.InvalidateVisual();
                }
            }
            else if (strKey == "delete")//Del键
            {
                // Delete passes true to DeletePress, the same value DeleteAppendPic forwards by
                // default as its notice flag.
                DeletePress(true);
            }
            else if (strKey == "PgUp")//Page+
            {
                // PgUp moves to the next screen and raises code "3" to the host before the drawing
                // count and parameters are recalculated.
                self_Value.currentScreen += 1;

                if (this.uInfoEvent != null)
                {
                    uInfoEvent(this, new UserControlInfoEvent("3"));
                }

                CalRealDrawPicCount();
                CalDrawPicParamter();
            }
            else if (strKey == "PgDn")//Page-
            {
                // PgDn stops at screen 1. Reaching that floor also recalculates the last-picture
                // parameters before the common recalculation.
                self_Value.currentScreen -= 1;
                if (self_Value.currentScreen < 1)
                {
                    self_Value.currentScreen = 1;

                    CalDrawLastPicParamter();
                }

                CalRealDrawPicCount();
                CalDrawPicParamter();
            }
        }

        public void DrawHoldInfo(int BuySale, int holdNum, double price, double yinKui)
        {
        }

        public void DrawHoldInfo2(int holdNumBuy, double priceBuy, double yinKuiBuy, int holdNumSale, double priceSale, double yinKuiSale)
        {
        }

        /// <summary>
        /// Returns the date of the window's first element; an empty calDrawDataList makes the list
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public string GetFirstDate()
        {
            return self_Value.calDrawDataList[0].dateTime;
        }

        /// <summary>
        /// Adds only when no element with the same dateTime exists, so loading the same bar again
        /// is ignored.
        /// </summary>
        public void InitAppendMarketData(MarketData data)
        {
            if (self_Value.drawAppendDataList.Find(p => p.dateTime == data.dateTime) == null)
            {
                self_Value.drawAppendDataList.Add(data);
            }
        }

        /// <summary>
        /// Same duplicate check by dateTime as InitAppendMarketData, adding at the end.
        /// </summary>
        public void AddAppendMarketData(MarketData data)
        {
            if (self_Value.drawAppendDataList.Find(p => p.dateTime == data.dateTime) == null)
            {
                self_Value.drawAppendDataList.Add(data);
            }
        }


        public void ModifyAppendLastMarketData(MarketData data)
        {
            

            // The last element is overwritten only when the list holds at least two; with zero or
            // one element the call has no effect.
            if (self_Value.drawAppendDataList.Count() > 1)
            {
                int allIndex = self_Value.drawAppendDataList.Count() - 1;
                self_Value.drawAppendDataList[allIndex] = data;

                
            }
        }

        public void InsertAppendData(MarketData data)
        {
            // Earlier data goes to the front, again skipping any dateTime already present.
            if (self_Value.drawAppendDataList.Find(p => p.dateTime == data.dateTime) == null)
            {
                self_Value.drawAppendDataList.Insert(0, data);
            }
        }

        public void ClearAppendPic()
        {
            // After the appended list is emptied, five visuals are redrawn through
            // Dispatcher.Invoke. It runs the action synchronously on the control's thread, so this
            // method can be called from another thread.
            self_Value.drawAppendDataList.Clear();

            this.Dispatcher.Invoke(
                new Action(() =>
                {
                    picCanvas.InvalidateVisual();
                    lastPicCanvas.InvalidateVisual();
                    mouseCanvas.InvalidateVisual();
                    backImage.InvalidateVisual();
                    selfFivePic.InvalidateVisual();
                })
            );
        }

        /// <summary>
        /// 删除叠加商品图形,默认带提示
        /// </summary>
        public void DeleteAppendPic(bool noticeFlag = true)
        {

            if (!self_Value.drawAppend)
            {
                if (noticeFlag)
                {
                    MessageBox.Show("无商品叠加合约,请求确认！");
                }
            }
            else
            {
                self_Value.selectedKLinePic = true;
                self_Value.selectKLineType = 1;
                DeletePress(noticeFlag);
            }
        }

        public void AddFillData(FillData data)
        {
            self_Value.fillDataList.Add(data);
        }

        public void ClearFillData()
        {
            self_Value.fillDataList.Clear();
        }

        public void SetMinMove(double minM)
        {
            // The value is kept locally and forwarded to backImage once it exists; a call made
            // before backImage is created only stores it.
            m_minMove = minM;

            if (backImage != null)
                backImage.SetMinMove(minM);
        }
        /// <summary>
        /// 判断是否鼠标按到某个指标的点，暂上做K线1和均线的点
        /// </summary>
        /// <param name="part"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool mouseOverPicPart(int part, Point p)
        {
            // Panel part's indicator entries are tested first, point by point; after them, for
            // panel 1 only, come the bars of the main and appended series. The first hit returns
            // true, and a bar hit also sets selectedKLinePic and records the series in
            // selectKLineType.
            List<PicPart> iPic = self_Value.picPartDrawContent.FindAll(q => q.pic_Id == part);

            foreach (PicPart pp in iPic)
            {
                foreach (DrawParamter DP in pp.pic_D_Param)
                {
                    // Only List<double> parameters are hit-tested; parameters of other types are
                    // skipped.
                    if (DP.par_value is List<double>)
                    {
                        int index = 1;
                        List<double> ValueData = (List<double>)DP.par_value;
                        double height = 0;
                        List<double> yValue;

                        if (part == 1)
                        {
                            // In panel 1, lines whose drawType is not "2" are skipped when an
                            // appended series is shown or drawMainPicMA is 0. The single |
                            // evaluates both sides but gives the same result as || here.
                            if (pp.pic_drawType != "2")
                            {
                                if (self_Value.drawAppend | self_Value.drawMainPicMA == 0)
                                    continue;
                            }

                            // Each panel's values go to ZdFunction.CalListValue with that panel's
                            // max, min and height plus a top offset. Panel 1 uses the top margin,
                            // and panels 2 to 6 use the Y of gap line part-2, each plus the
                            // caption height.
                            height = self_Value.picTopHeight + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.oneMaxValue,
                                self_Value.oneMinValue,
                                self_Value.oneHeight,
                                height);
                        }
                        else if (part == 2)
                        {
                            height = self_Value.picGapLine[0].GetYValue() + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.twoMaxValue,
                                self_Value.twoMinValue,
                                self_Value.twoHeight,
                                height);
                        }
                        else if (part == 3)
                        {
                            height = self_Value.picGapLine[1].GetYValue() + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.threeMaxValue,
                                self_Value.threeMinValue,
                                self_Value.threeHeight,
                                height);
                        }
                        else if (part == 4)
                        {
                            height = self_Value.picGapLine[2].GetYValue() + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.fourMaxValue,
                                self_Value.fourMinValue,
                                self_Value.fourHeight,
                                height);
                        }

                        else if (part == 5)
                        {
                            height = self_Value.picGapLine[3].GetYValue() + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.fiveMaxValue,
                                self_Value.fiveMinValue,
                                self_Value.fiveHeight,
                                height);
                        }
                        else if (part == 6)
                        {
                            height = self_Value.picGapLine[4].GetYValue() + self_Value.picPartTxtHeight;
                            yValue = ZdFunction.CalListValue(
                                ValueData,
                                self_Value.sixMaxValue,
                                self_Value.sixMinValue,
                                self_Value.sixHeight,
                                height);
                        }
                        else
                        {
                            // Any other panel number returns false at once, without testing the
                            // remaining entries.
                            return false;
                        }

                        // The scan starts after the leading bars and stops before the last value.
                        // index counts visible slots from 1 and also advances on NaN values, so
                        // gaps keep later points aligned with their bars.
                        for (int j = self_Value.picBeforeData; j < yValue.Count() - 1; j++)
                        {
                            if (double.IsNaN(yValue[j]))
                            {
                                index++;
                                continue;
                            }

                            Point p1 = new Point();
                            // Slot centre: pitch times the slot offset, plus the left margin and
                            // one kPicWidth. Example: picLeftWidth 50, kPicWidth 3 and kPicGap 2
                            // give X 53 for slot 1 and X 61 for slot 2.
                            p1.X = (index - 1) * (2 * self_Value.kPicWidth + self_Value.kPicGap) + self_Value.picLeftWidth + self_Value.kPicWidth;
                            p1.Y = yValue[j];

                            // A hit needs both coordinates within 5 pixels, a 10 by 10 box around
                            // the point.
                            if (Math.Abs(p.X - p1.X) < 5)
                            {
                                if (Math.Abs(p.Y - p1.Y) < 5)
                                {
                                    return true;
                                }
                            }
                            index++;
                        }
                    }
                }
            }

            if (part == 1)
            {
                // For mainPicType 1 or 2, each bar spans from getPriceYValue(4) to
                // getPriceYValue(5), reordered so pY is the larger Y. Within 5 pixels
                // horizontally, the mouse hits when it is within 5 pixels of either end or between
                // them.
                if (self_Value.mainPicType == 1 | self_Value.mainPicType == 2)
                {
                    for (int i = 0; i < self_Value.drawKLinePicList.Count; i++)
                    {
                        double pX = self_Value.drawKLinePicList[i].picX;
                        double pY = self_Value.drawKLinePicList[i].getPriceYValue(4);
                        double pY2 = self_Value.drawKLinePicList[i].getPriceYValue(5);

                        if (pY < pY2)
                        {
                            pY = self_Value.drawKLinePicList[i].getPriceYValue(5);
                            pY2 = self_Value.drawKLinePicList[i].getPriceYValue(4);
                        }

                        if (Math.Abs(p.X - pX) < 5)
                        {
                            if (Math.Abs(pY - p.Y) < 5 || Math.Abs(p.Y - pY2) < 5)
                            {
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                            else if (pY > p.Y && p.Y > pY2)
                            {
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                        }
                    }

                    // Appended bars are tested only after all main bars, so the main series wins
                    // where both overlap; a hit here records selectKLineType 1.
                    for (int i = 0; i < self_Value.appendDrawKLinePicList.Count; i++)
                    {
                        double pX = self_Value.appendDrawKLinePicList[i].picX;
                        double pY = self_Value.appendDrawKLinePicList[i].getPriceYValue(4);
                        double pY2 = self_Value.appendDrawKLinePicList[i].getPriceYValue(5);

                        if (pY < pY2)
                        {
                            pY = self_Value.appendDrawKLinePicList[i].getPriceYValue(5);
                            pY2 = self_Value.appendDrawKLinePicList[i].getPriceYValue(4);
                        }

                        if (Math.Abs(p.X - pX) < 5)
                        {
                            if (pY > p.Y && p.Y > pY2)
                            {
                                self_Value.selectKLineType = 1;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                            else if (Math.Abs(pY - p.Y) < 5 || Math.Abs(p.Y - pY2) < 5)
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
                    // Other main picture types test one point per bar: the value getPriceYValue
                    // returns for mainPicType itself.
                    for (int i = 0; i < self_Value.drawKLinePicList.Count; i++)
                    {
                        double pX = self_Value.drawKLinePicList[i].picX;
                        double pY = self_Value.drawKLinePicList[i].getPriceYValue(self_Value.mainPicType);

                        if (Math.Abs(p.X - pX) < 5)
                        {
                            if (Math.Abs(pY - p.Y) < 5)
                            {
                                self_Value.selectKLineType = 0;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                        }
                    }

                    for (int i = 0; i < self_Value.appendDrawKLinePicList.Count; i++)
                    {
                        double pX = self_Value.appendDrawKLinePicList[i].picX;
                        double pY = self_Value.appendDrawKLinePicList[i].getPriceYValue(self_Value.mainPicType);

                        if (Math.Abs(p.X - pX) < 5)
                        {
                            if (Math.Abs(pY - p.Y) < 5)
                            {
                                self_Value.selectKLineType = 1;
                                self_Value.selectedKLinePic = true;

                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 引入自定义图形参数
        /// </summary>
        /// <param name="SelfData"></param>
        public void restoreToSelfParam(string SelfData)
        {
            // Six hidden gap lines are recreated first because InitSelfDrawSet addresses
            // picGapLine by position and shows only lines given a height.
            self_Value.picGapLine = new List<LineObject>();
            for (int i = 0; i < 6; i++)
            {
                LineObject PicLine = new LineObject();
                PicLine.b_draw = false;
                self_Value.picGapLine.Add(PicLine);
            }

            // The main picture type is reset to 1, and none of the keys parsed below changes it.
            self_Value.mainPicType = 1;

            // Both parsers read the same string. The first fills picPartDrawContent from the
            // GlableBegin/GlableEnd block, the second fills lastPicPartDrawContent from every
            // segment, and each is followed by the content setup for its list.
            InitSelfDrawSet(SelfData);
            InitDrawContent();

            InitSelfLastDrawSet(SelfData);
            InitLastDrawContent();

            // Recalculation runs after parsing, so the leading-bar count, the drawing count and
            // both parameter sets reflect the new parts and drawPicPart.
            CalDataBeforeNumber();
            CalRealDrawPicCount();
            CalDrawPicParamter();
            CalDrawLastPicParamter();
        }

        /// <summary>
        /// Parses '@'-separated entries, ignoring everything up to the one that trims to
        /// "GlableBegin;" and stopping at "GlableEnd;", each entry being key=value ending in ';'.
        /// Any exception is logged and swallowed, and whatever was parsed up to that point stays in
        /// place.
        /// </summary>
        private void InitSelfDrawSet(string SelfSetData, bool gapLine = true)
        {
            try
            {
                bool isSet = false;
                self_Value.picPartDrawContent.Clear();
                PicPart MyPart = null;
                if (!string.IsNullOrEmpty(SelfSetData))
                {
                    string[] MyAllSet = SelfSetData.Split('@');
                    for (int i = 0; i < MyAllSet.Length; i++)
                    {
                        string str = MyAllSet[i].Trim();
                        if (!isSet)
                        {
                            if (str == "GlableBegin;")
                            {
                                isSet = true;
                            }
                            continue;
                        }

                        if (str == "GlableEnd;")
                        {
                            break;
                        }

                        // picIndex starts a new part, taking the text between "picIndex=" and the
                        // first ';' as the id; "picIndex=2;" gives id 2. An id of 0 or unparsable
                        // text adds no part, so later picName lines go to the previous part. An
                        // entry without ';' makes Substring throw, which ends parsing through the
                        // catch.
                        if (str.IndexOf("picIndex=") == 0)
                        {
                            int MyNum = str.Trim().IndexOf(";");
                            string MyResult = str.Substring(0, MyNum);
                            MyNum = 0;
                            #region 为自定义指标做修改
                            Int32.TryParse((str.Substring(9, MyResult.Length - 9)), out MyNum);
                            #endregion
                            if (MyNum != 0)
                            {
                                MyPart = new PicPart();
                                MyPart.pic_Id = MyNum;
                                self_Value.picPartDrawContent.Add(MyPart);
                            }
                        }
                        else
                            if (str.IndexOf("picName=") == 0)
                            {
                                // picName names the most recent part. Before any valid picIndex,
                                // MyPart is null, and the resulting exception ends parsing.
                                int MyNum = str.Trim().IndexOf(";");
                                string MyResult = str.Substring(0, MyNum);
                                MyPart.pic_Name = MyResult.Substring(8).Trim();
                            }

                            else
                                if (str.IndexOf("picPart=") == 0)
                                {
                                    int MyNum = str.Trim().IndexOf(";");
                                    string MyResult = str.Substring(0, MyNum);
                                    MyResult = MyResult.Substring(8).Trim();

                                    // TryParse writes 0 into drawPicPart when the text is not a
                                    // number.
                                    Int32.TryParse(MyResult, out self_Value.drawPicPart);
                                }

                                else
                                    if (str.IndexOf("picMA=") == 0)
                                    {
                                        int MyNum = str.Trim().IndexOf(";");
                                        string MyResult = str.Substring(0, MyNum);
                                        MyResult = MyResult.Substring(6).Trim();

                                        // drawMainPicMA follows the same rule and becomes 0 on bad
                                        // input; panel-1 hit testing reads this value.
                                        Int32.TryParse(MyResult, out self_Value.drawMainPicMA);
                                    }

                                    else
                                        if (str.IndexOf("gapLine=") == 0 & gapLine)
                                        {
                                            int MyNum = str.Trim().IndexOf(";");
                                            string MyResult = str.Substring(0, MyNum);
                                            MyResult = MyResult.Substring(8).Trim();
                                            string[] AllLine = MyResult.Split(',');
                                            double LineOne = 0;
                                            Double.TryParse(AllLine[0], out LineOne);
                                            // A NaN total falls back to 508, while text that fails
                                            // to parse gives 0 instead.
                                            if (Double.IsNaN(LineOne))
                                            {
                                                LineOne = 508;
                                            }
                                            for (int j = 1; j < 7; j++)
                                            {
                                                double Temp = 0;
                                                Double.TryParse(AllLine[j], out Temp);

                                                // A NaN fraction becomes 0.5 for the first line,
                                                // which also sets drawPicPart to 3, and 0.75 for the
                                                // others. A NaN in position 4 or later ends the loop
                                                // without placing that line.
                                                if (Double.IsNaN(Temp))
                                                {
                                                    if (j == 1)
                                                    {
                                                        Temp = 0.5;
                                                        self_Value.drawPicPart = 3;
                                                    }
                                                    else
                                                    {
                                                        Temp = 0.75;
                                                    }
                                                    if (j > 3)
                                                    {
                                                        break;
                                                    }

                                                }

                                                if (Temp != 0)
                                                {
                                                    self_Value.picGapLine[j - 1].SetActiveHeight(LineOne);
                                                    Temp = Temp * LineOne;
                                                    self_Value.picGapLine[j - 1].SetYValue(Temp);
                                                    self_Value.picGapLine[j - 1].SetXValue(0, self_Value.picWidth);
                                                    self_Value.picGapLine[j - 1].b_draw = true;
                                                }
                                            }
                                        }

                                        else
                                            if (str.IndexOf("picPro=") == 0)
                                            {
                                                int MyNum = str.Trim().IndexOf(";");
                                                string MyResult = str.Substring(0, MyNum);
                                                MyResult = MyResult.Substring(7).Trim();
                                                // Only the exact value "1" turns drawProtect on; any
                                                // other value turns it off.
                                                if (MyResult == "1")
                                                    self_Value.drawProtect = true;
                                                else
                                                    self_Value.drawProtect = false;
                                            }
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((Int32)LogType.APP, "KLineCanvas|InitDrawSet|" + ex.ToString());
            }
        }
        /// <summary>
        /// 初始化超出图形上限的自定义函数参数解析
        /// </summary>
        /// <param name="SelfSetData"></param>
        private void InitSelfLastDrawSet(string SelfSetData)
        {
            try
            {
                self_Value.lastPicPartDrawContent.Clear();

                PicPart MyPart = null;
                if (!string.IsNullOrEmpty(SelfSetData))
                {
                    string[] MyAllSet = SelfSetData.Split('@');
                    // Unlike InitSelfDrawSet, this pass ignores the GlableBegin/GlableEnd bounds
                    // and skips only the first segment. Each later segment is cut at its first
                    // ';', segments without one are skipped, and only picIndex and picName are
                    // read.
                    for (int i = 1; i < MyAllSet.Length; i++)
                    {
                        string str = MyAllSet[i].Trim();
                        int MyN = str.IndexOf(";");
                        if (MyN == -1)
                        {
                            continue;
                        }
                        str = str.Substring(0, MyN);



                        if (str.IndexOf("picIndex=") == 0)
                        {
                            int MyNum = 0;

                            Int32.TryParse((str.Substring(9, str.Length - 9)), out MyNum);
                            if (MyNum != 0)
                            {
                                MyPart = new PicPart();
                                MyPart.pic_Id = MyNum;
                                self_Value.lastPicPartDrawContent.Add(MyPart);
                            }
                        }
                        else
                        {
                            if (str.IndexOf("picName=") == 0)
                            {
                                // As in the main parser, a picName before any valid picIndex
                                // throws and ends parsing through the catch.
                                MyPart.pic_Name = str.Substring(8).Trim();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((Int32)LogType.APP, "KLineCanvas|InitLastDrawSet|" + ex.ToString());
            }
        }

        /// <summary>
        /// 输入历史行情数据根据dataIndex
        /// </summary>
        /// <param name="dataIndex"></param>
        public void InitOverHistoryMarketData(int dataIndex)
        {
            try
            {
                self_Value.drawLastPic = false;
                self_Value.dataIndex = dataIndex;
                // The visible bar count is the width left after twice picLeftWidth, picRigthWidth
                // and picFiveWidth, divided by the bar pitch and rounded down. Example: 800 - 100
                // - 60 - 100 = 540, divided by 2*3+2 = 8, gives 67.
                self_Value.kPicCount = (int)Math.Floor((this.ActualWidth - self_Value.picLeftWidth - self_Value.picRigthWidth
                    - self_Value.picLeftWidth - self_Value.picFiveWidth) / (2 * self_Value.kPicWidth + self_Value.kPicGap));
                CalDataBeforeNumber();

                int length = 0;
                // The window starts picBeforeData bars before dataIndex, computed before dataIndex
                // is clamped, and both are floored at 0. Example: Count 500, dataIndex 300,
                // picBeforeData 20 and kPicCount 67 give index 280 and length 220, which is cut
                // below to 87.
                int index = self_Value.dataIndex - self_Value.picBeforeData;
                if (self_Value.dataIndex < 0)
                    self_Value.dataIndex = 0;
                if (index < 0)
                    index = 0;
                length = self_Value.drawDataList.Count - index;
                // Once more bars remain than the visible count plus the leading bars, the window
                // is cut to that many.
                if (length > self_Value.kPicCount + self_Value.picBeforeData)
                {
                    length = self_Value.kPicCount + self_Value.picBeforeData;
                }
                // An empty series stops here with no redraw.
                if (self_Value.drawDataList.Count < 1)
                    return;

                // This holds only when index is 0 and the whole series fits, because length never
                // exceeds Count - index. The window then refers to drawDataList itself rather than
                // a copy, so a change to either list shows in both.
                if (self_Value.drawDataList.Count <= length)
                {
                    self_Value.calDrawDataList = self_Value.drawDataList;
                }
                else
                {
                    self_Value.calDrawDataList = self_Value.drawDataList.GetRange(index, length);
                }

                if (self_Value.calDrawDataList.Count < 1)
                    return;

                CalOverDrawPicParamter();
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((Int32)LogType.APP, "KLineCanvas|InitOverMarketData|" + ex.ToString());
            }
        }

        /// <summary>
        /// Recalculates each part's expressions over the current window, then redraws four visuals;
        /// a null or empty window only redraws backImage.
        /// </summary>
        private void CalOverDrawPicParamter()
        {
            try
            {
                if (self_Value.calDrawDataList == null || self_Value.calDrawDataList.Count() == 0)
                {
                    backImage.InvalidateVisual();
                    return;
                }

                ZDMarketExpression MyExpre = new ZDMarketExpression();
                for (int i = 0; i < 6; i++)
                {
                    // Panels 0 through drawPicPart are evaluated, capped at 5 by the loop.
                    // Example: drawPicPart 3 handles ids 0 to 3.
                    if (i > self_Value.drawPicPart)
                    {
                        break;
                    }
                    List<PicPart> iPic = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == i);
                    foreach (PicPart pp in iPic)
                    {
                        // One ZDMarketExpression serves every part. Each part's parameter lists
                        // are handed in and evaluated over calDrawDataList, and the lists it then
                        // exposes are stored back on the part.
                        MyExpre.ParList = pp.pic_Value_Param;
                        MyExpre.DrawParList = pp.pic_D_Param;
                        MyExpre.CalAllExpression(self_Value.calDrawDataList);
                        pp.pic_Value_Param = MyExpre.ParList;
                        pp.pic_D_Param = MyExpre.DrawParList;
                    }
                }

                // Redraws go through Dispatcher.Invoke so this method can run on another thread;
                // lastPicCanvas is not among the visuals invalidated here.
                this.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        mouseCanvas.InvalidateVisual();
                        picCanvas.InvalidateVisual();
                        selfFivePic.InvalidateVisual();
                        backImage.InvalidateVisual();
                    })
                );
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((Int32)LogType.APP, "KLineCanvas|CalDrawPicParamter|" + ex.ToString());
            }
        }

        /// <summary>
        /// zoom = 1 ,缩小; zoom = 2 ,放大
        /// </summary>
        /// <param name="zoom"></param>
        public void PicCurrentZoom(int zoom)
        {
            try
            {
                // Zoom values other than 1 and 2 do nothing. Shrinking lowers picScal by 0.1 and
                // stops if it turns negative, and the enlarge path later resets such a value to 0.
                // Example: oldKLineWidth 4 and picScal 1.0 give 0.9 and a bar width of 3.6.
                if (zoom == 1)
                {
                    picScal -= 0.1f;
                    if (picScal < 0) return;

                    self_Value.kPicWidth = oldKLineWidth * picScal;
                    self_Value.drawKLinePicList.Clear();
                    // The shrink path recomputes kPicCount for the narrower bars before
                    // DrawAllPic(true, true), while the enlarge path calls DrawAllPic() without
                    // recomputing it here.
                    self_Value.kPicCount = (int)Math.Floor((this.ActualWidth - self_Value.picLeftWidth - self_Value.picRigthWidth - self_Value.picLeftWidth - self_Value.picFiveWidth) / (2 * self_Value.kPicWidth + self_Value.kPicGap));
                    
                    DrawAllPic(true, true);
                }
                else if (zoom == 2)
                {
                    if (picScal < 0) picScal = 0;

                    picScal += 0.1f;
                    self_Value.kPicWidth = oldKLineWidth * picScal;
                    self_Value.drawKLinePicList.Clear();

                    DrawAllPic();
                }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picErrorLog.log((Int32)LogType.APP, "KLineCanvas|PicCurrentZoom|" + ex.ToString());
            }
        }
    }
}
