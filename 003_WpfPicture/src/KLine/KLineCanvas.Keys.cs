/*
 * Turns keyboard input on the K-line control into chart actions: arrow keys zoom, scroll the
 * visible data window or step the crosshair from candle to candle, Delete removes a selected
 * drawing, chart part or appended K-line, and other keys go to listeners through uInfoEvent as
 * coded strings. doKeyDown is the shared dispatcher, and kLine_OnKeyDown, kLine_OnKeyUp,
 * UserControl_KeyUp and receiveKeyDown all route into it. moveToLeft and moveToRight repeat its
 * Left and Right logic for held keys. Every path reads and writes the shared state in self_Value,
 * chiefly dataIndex, picBeforeData, calDrawDataList and mouseSelectDataIndex, then invalidates the
 * canvases so the new state is redrawn. SetPosition, SetGuaDanPosition and ClearPosition fill the
 * hold and GuaDan data kept in self_Value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfPicture.CommonFunction;
using Chart;
using System.Linq; 

namespace WpfPicture.KLine
{
    public partial class KLineCanvas : UserControl
    {
        /// <summary>
        /// 处理键盘按键
        /// </summary>
        /// <returns></returns>
        public bool doKeyDown(Key key)
        {
            // Returns true when the key was acted on, so callers can mark the event handled. Any
            // exception is logged at level 5 with the method name and reported as false.
            try
            {
                // PicErrLogFile.XPoint and YPoint are treated as a screen position and converted
                // into this control's coordinates.
                Point p = PointFromScreen(new Point(PicErrLogFile.XPoint, PicErrLogFile.YPoint));
                // The chart area runs from 0 to ActualWidth minus picFiveWidth across and from 0
                // to ActualHeight down. If the pointer is outside it, the system cursor is first
                // moved to the centre of that area. Example: ActualWidth 1000, picFiveWidth 200
                // and ActualHeight 601 give a centre of (400, 301) after Math.Ceiling.
                if (p.Y > ActualHeight || p.Y <= 0 || p.X <= 0 || p.X > ActualWidth - self_Value.picFiveWidth)
                {
                    Point centerP = new Point(Math.Ceiling((ActualWidth - self_Value.picFiveWidth) / 2), Math.Ceiling(ActualHeight / 2));
                    // 获得相对于Screen左上角的位置
                    Point newP = this.PointToScreen(centerP);
                    // SetCursorPos takes whole screen pixels, so the converted point is truncated.
                    SetCursorPos((int)newP.X, (int)newP.Y); 
                }
                // Up and Down both zoom through PicZoom, passing 2 and 1, and tell listeners with
                // the codes 10001 and 10002.
                if (key == Key.Up)
                {
                    PicZoom(2);
                    if (uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("10001"));
                    }
                    return true;
                }
                else if (key == Key.Down)
                {
                    PicZoom(1);
                    if (uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("10002"));
                    }
                    return true;
                }
                else if (key == Key.Left)
                {
                    // Turns on the drawn crosshair with line type 2 before the window or the
                    // selection moves.
                    self_Value.drawTenCursor = true;
                    self_Value.drawTenLineType = 2;
  
                    int dataC = (int)(self_Value.kPicGap + 2 * self_Value.kPicWidth);
                    // Near the left edge, within two candle widths of picLeftWidth, Left scrolls
                    // the data window one step back. Elsewhere it moves the crosshair one candle
                    // to the left.
                    if (self_Value.MousePoint.X <= self_Value.picLeftWidth + 2 * self_Value.kPicWidth)
                    {
                        if (self_Value.dataIndex > 0)
                        {
                            self_Value.drawLastPic = false;
                            if (self_Value.calDrawDataList.Count > 0)
                            {
                                global::CommonFunction.MarketData mData = self_Value.calDrawDataList[0];
                                self_Value.dataIndex = self_Value.drawDataList.IndexOf(mData);
                                self_Value.dataIndex = self_Value.dataIndex - 1;
                            }
                            else
                            {
                                self_Value.dataIndex = self_Value.dataIndex - 1;
                            }
                            // count stays 0 only if dataIndex falls below 0.
                            int count = 0;
                            if (self_Value.dataIndex >= 0)
                            {
                                count = self_Value.kPicCount + self_Value.picBeforeData;
                            }
                            // The window holds kPicCount plus picBeforeData items starting at
                            // dataIndex. For example, kPicCount 100 and picBeforeData 20 take 120
                            // items.
                            self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                            CalDrawPicParamter();
                            // Listeners receive code 3 once dataIndex drops below picBeforeData.
                            if (self_Value.dataIndex < self_Value.picBeforeData)
                            {
                                if (uInfoEvent != null)
                                {
                                    uInfoEvent(this, new UserControlInfoEvent("3"));
                                }
                            }
                        }
                        else
                        {
                            // At dataIndex 0 the start cannot move, so picBeforeData is cut by one
                            // and the range from 0 is rebuilt one item shorter. When picBeforeData
                            // is already 0, code 16 is raised instead.
                            if (self_Value.picBeforeData > 0)
                            {
                                self_Value.drawLastPic = false;
                                self_Value.picBeforeData = self_Value.picBeforeData - 1;
                                int count = self_Value.kPicCount + self_Value.picBeforeData;
                                self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                                CalDrawPicParamter();
                            }
                            else
                            {
                                // 到最左侧了 
                                uInfoEvent(this,new UserControlInfoEvent("16"));
                            }
                        }
                        // Redraws the crosshair layer after the window change.
                        mouseCanvas.InvalidateVisual();
                    }
                    else
                    {

                        // selectDataC is the last index, so the search loop skips the last candle;
                        // the checks after the loop handle that candle.
                        int selectDataC = self_Value.drawKLinePicList.Count() - 1;
                        // -1 means no candle is selected yet. The first press snaps to the candle
                        // whose picX is within kPicWidth of the pointer, without stepping; later
                        // presses step one candle left.
                        if (self_Value.mouseSelectDataIndex == -1)
                        {
                            for (int ii = 0; ii < selectDataC; ii++)
                            {
                                double assistXX = self_Value.drawKLinePicList[ii].picX;
                                if (assistXX - self_Value.kPicWidth < self_Value.MousePoint.X && (assistXX + self_Value.kPicWidth > self_Value.MousePoint.X))
                                {
                                    self_Value.mouseSelectDataIndex = ii;
                                    break;
                                }
                            }
                            // assistCurID is where one more candle would sit after the last one:
                            // the last picX plus kPicGap plus two widths. A pointer near that
                            // spot, or anywhere right of the last candle, selects the last candle.
                            double assistCurID = self_Value.drawKLinePicList.Last().picX + (self_Value.kPicGap + 2 * self_Value.kPicWidth);
                            if (assistCurID - self_Value.kPicWidth < self_Value.MousePoint.X && (assistCurID + self_Value.kPicWidth > self_Value.MousePoint.X))
                            {
                                self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count() - 1;
                            }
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
                            // Stepping left from 0 gives -1, which stays -1 and leaves the
                            // crosshair where it was.
                            self_Value.mouseSelectDataIndex = self_Value.mouseSelectDataIndex - 1;
                            if (!(self_Value.mouseSelectDataIndex > -1))
                            {
                                self_Value.mouseSelectDataIndex = -1;
                            }
                        }
                        // Nothing was matched or the first candle was passed, so the key counts as
                        // handled and nothing moves.
                        if (self_Value.mouseSelectDataIndex < 0)
                        {
                            return true;
                        }
                        // The crosshair goes to the candle's picX and to the y from
                        // getPriceYValue(3). MousePoint and MouseDownPoint are set too, so the
                        // next key press tests the edge zones from the new spot.
                        double newMX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                        double newMY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);
                        mouseCanvas.MX = newMX;
                        mouseCanvas.MY = newMY;
                        self_Value.MousePoint = new Point(newMX, newMY);
                        self_Value.MouseDownPoint = new Point(newMX, newMY);
                        lastPicCanvas.InvalidateVisual();
                        // 刷新十字光标 
                        mouseCanvas.Cursor = Cursors.None;
                        mouseCanvas.InvalidateVisual();
                    }
                    return true;
                }
                else if (key == Key.Right)
                {
                    // Right sets picKeyDown and turns on the crosshair in the same way as Left.
                    self_Value.picKeyDown = true;
                    self_Value.drawTenCursor = true;
                    self_Value.drawTenLineType = 2;
                    // The right-edge zone starts at ActualWidth minus picFiveWidth, picRigthWidth,
                    // picLeftWidth and four candle widths. Inside it Right scrolls the window
                    // forward; elsewhere it steps the crosshair.
                    if (self_Value.MousePoint.X >= (this.ActualWidth - self_Value.picFiveWidth - self_Value.picRigthWidth - self_Value.picLeftWidth - 4 * self_Value.kPicWidth))
                    {
                        // Scrolling happens only while drawDataList has more than dataIndex plus
                        // kPicCount items. Otherwise the last page is flagged and redrawn with
                        // DrawAllPic, and false is returned.
                        if (self_Value.drawDataList.Count() > self_Value.dataIndex + self_Value.kPicCount)
                        {
                            int count = 0;
                            // CalDataBeforeNumber may raise picBeforeData. If it does, the window
                            // grows by only one item per press from the old value and its start
                            // stays put.
                            int picBeforeNumber = self_Value.picBeforeData;
                            CalDataBeforeNumber();
                            if (picBeforeNumber < self_Value.picBeforeData)
                            {
                                self_Value.picBeforeData = picBeforeNumber + 1;
                                count = self_Value.kPicCount + self_Value.picBeforeData;
                            }
                            else
                            {
                                // Otherwise the start advances by one and is clamped so the window
                                // ends at the list end, which marks the last page. Example: 500
                                // items, dataIndex 395, kPicCount 100 and picBeforeData 5 give 396
                                // + 105 = 501, so dataIndex goes back to 395 and the window covers
                                // items 395 to 499.
                                self_Value.dataIndex = self_Value.dataIndex + 1;
                                count = self_Value.kPicCount + self_Value.picBeforeData;
                                if (self_Value.dataIndex + count > self_Value.drawDataList.Count())
                                {
                                    self_Value.dataIndex = self_Value.drawDataList.Count() - count;
                                    self_Value.drawLastPic = true;
                                }
                            }
                            // If the window still overruns the list, the range is not rebuilt.
                            // dataIndex is stepped back; if it falls below 0, it is held at 0 and
                            // picBeforeData is restored to its value before this press.
                            if (!(self_Value.dataIndex + count > self_Value.drawDataList.Count()))
                            {
                                self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                            }
                            else
                            {
                                self_Value.dataIndex = self_Value.dataIndex - 1;
                                if (self_Value.dataIndex < 0)
                                {
                                    self_Value.dataIndex = 0;
                                    self_Value.picBeforeData = picBeforeNumber;
                                }
                            }
                            // CalDrawPicParamter runs on both paths, so it works from whatever
                            // calDrawDataList now holds.
                            CalDrawPicParamter();
                            mouseCanvas.InvalidateVisual();
                        }
                        else
                        {
                            self_Value.drawLastPic = true;
                            DrawAllPic(true, true);
                            return false;
                        }
                    }
                    else
                    {
                        // Uses the same snapping rule as Left: a first press finds the candle
                        // under the pointer, or the last candle when the pointer is right of it.
                        if (self_Value.mouseSelectDataIndex == -1)
                        {
                            int dataC = self_Value.drawKLinePicList.Count() - 1;
                            for (int ii = 0; ii < dataC; ii++)
                            {
                                double assistXX = self_Value.drawKLinePicList[ii].picX;
                                if (assistXX - self_Value.kPicWidth < self_Value.MousePoint.X && (assistXX + self_Value.kPicWidth > self_Value.MousePoint.X))
                                {
                                    self_Value.mouseSelectDataIndex = ii;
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
                            int dataC = self_Value.drawKLinePicList.Count() - 1;
                            // The index can reach Count, one past the last candle. That slot has
                            // no entry in drawKLinePicList and uses the point kept by
                            // lastPicCanvas instead. Example: with 80 candles the index stops at
                            // 80.
                            self_Value.mouseSelectDataIndex = self_Value.mouseSelectDataIndex + 1;
                            // 如果是最后一个图形那么让self_Value.mouseSelectDataIndex为最后一个节点的位置+1
                            if (!(self_Value.mouseSelectDataIndex < dataC + 1))
                            {
                                self_Value.mouseSelectDataIndex = dataC + 1;
                            }
                        }
                        double newX = 0;
                        double newY = 0;
                        if (!(self_Value.mouseSelectDataIndex < self_Value.drawKLinePicList.Count()))
                        {
                            newX = lastPicCanvas.LastPicX;
                            newY = lastPicCanvas.LastPicY;
                        }
                        else
                        {
                            // An index still at -1 means no candle was found under the pointer, so
                            // nothing moves.
                            if (self_Value.mouseSelectDataIndex < 0)
                            {
                                return true;
                            }
                            newX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                            newY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);
                        }
                        mouseCanvas.MX = newX;
                        mouseCanvas.MY = newY;
                        self_Value.MousePoint = new Point(newX, newY);
                        self_Value.MouseDownPoint = new Point(newX, newY);
                        lastPicCanvas.InvalidateVisual();
                        // 刷新十字光标
                        mouseCanvas.Cursor = Cursors.None;
                        mouseCanvas.InvalidateVisual();
                    }
                    return true;
                }
                else if (key == Key.Delete)
                {
                    // 删除选中的画线图形
                    int selectedPosition = -1;
                    // Delete works through three kinds of selection in order: a user drawing in
                    // selfDrawPicList, then a chart part in picPartDrawContent, then an appended
                    // K-line. Each one asks the MsgContent2 and MsgTitle1 Yes/No question first.
                    // Only the first selected item in each list is considered.
                    for (int idd = 0; idd < self_Value.selfDrawPicList.Count(); idd++)
                    {
                        if (self_Value.selfDrawPicList[idd].getSelected())
                        {
                            MessageBoxResult dResult = MessageBox.Show(MsgContent2, MsgTitle1, MessageBoxButton.YesNo);
                            // Answering No ends the key with true and leaves everything in place.
                            if (dResult == MessageBoxResult.No)
                            {
                                return true;
                            }
                            selectedPosition = idd;
                            break;
                        }
                    }
                    // A removed drawing ends the key here, so a chart part or appended K-line is
                    // not touched on the same press.
                    if (!(selectedPosition == -1))
                    {
                        if (self_Value.selfDrawPicList[selectedPosition].getSelected())
                        {
                            self_Value.selfDrawPicList.RemoveAt(selectedPosition);
                            mouseCanvas.InvalidateVisual();
                            return true;
                        }
                    }

                    selectedPosition = -1;
                    for (int idd = 0; idd < self_Value.picPartDrawContent.Count(); idd++)
                    {
                        if (self_Value.picPartDrawContent[idd].pic_Selected)
                        {
                            MessageBoxResult dResult = MessageBox.Show(MsgContent2, MsgTitle1, MessageBoxButton.YesNo);
                            if (dResult == MessageBoxResult.No)
                            {
                                return true;
                            }
                            selectedPosition = idd;
                            break;
                        }
                    }
                    if (!(selectedPosition == -1))
                    {
                        int idName = 0;
                        if (self_Value.picPartDrawContent[selectedPosition].pic_Selected)
                        {
                            // The part named KLine is never removed; deleting it only sets
                            // drawMainPicMA to 0.
                            if (self_Value.picPartDrawContent[selectedPosition].pic_Name == "KLine")
                            {
                                self_Value.drawMainPicMA = 0;
                            }
                            else
                            {
                                idName = self_Value.picPartDrawContent[selectedPosition].pic_Id;
                                // picPartDrawContent and lastPicPartDrawContent are removed at the
                                // same index, so the two lists stay aligned entry for entry.
                                self_Value.picPartDrawContent.RemoveAt(selectedPosition);
                                self_Value.lastPicPartDrawContent.RemoveAt(selectedPosition);
                                // Removing a part whose pic_Id is not 1 lowers drawPicPart.
                                // Removing id 1 only redraws and returns, skipping the renumbering
                                // and SaveInitDraw below.
                                if (!(idName == 1))
                                {
                                    self_Value.drawPicPart = self_Value.drawPicPart - 1;
                                }
                                else
                                {
                                    picCanvas.InvalidateVisual();
                                    backImage.InvalidateVisual();
                                    lastPicCanvas.InvalidateVisual();
                                    return true;
                                }
                            }
                        }
                        // Closes the gap in pic_Id: each later part with a higher id takes the
                        // next free id in list order. Example: deleting id 2 from ids 0, 1, 2, 3,
                        // 4 turns 3 and 4 into 2 and 3. In the KLine case idName stays 0, so no
                        // ids change.
                        for (int idd = 0; idd < self_Value.picPartDrawContent.Count(); idd++)
                        {
                            // 当删除的不是主图时
                            if (idName != 0)
                            {
                                // id有变更
                                if (self_Value.picPartDrawContent[idd].pic_Id > idName)
                                {
                                    self_Value.picPartDrawContent[idd].pic_Id = idName;
                                    self_Value.lastPicPartDrawContent[idd].pic_Id = idName;
                                    idName++;
                                }
                            }
                        }
                        if (!(selectedPosition == -1))
                        {
                            SaveInitDraw();
                        }
                    }
 
                    // An appended K-line selected with selectKLineType 1 is deleted after its own
                    // prompt. Listeners get code 7, and the appended data and picture lists are
                    // cleared. This step also runs after a chart part was removed on the same
                    // press, and here No returns false rather than true.
                    if (self_Value.selectedKLinePic && self_Value.selectKLineType == 1)
                    {
                        MessageBoxResult dResult = MessageBox.Show(MsgContent2, MsgTitle1, MessageBoxButton.YesNo);
                        if (dResult == MessageBoxResult.No)
                        {
                            return false;
                        }
                        if (uInfoEvent != null)
                        {
                            uInfoEvent(this, new UserControlInfoEvent("7"));
                        }
                        self_Value.selectedKLinePic = false;
                        self_Value.selectKLineType = 0;
                        self_Value.drawAppendDataList.Clear();
                        self_Value.appendDrawKLinePicList.Clear();
                        self_Value.drawAppend = false;
                    }
                    // Redraws the three layers. Delete returns true unless this last prompt was
                    // refused, including when nothing was selected.
                    lastPicCanvas.InvalidateVisual();
                    picCanvas.InvalidateVisual();
                    backImage.InvalidateVisual();
                    return true;
                }
                else if (key == Key.PageUp)
                {
                    // isCan lets PageUp or PageDown raise code 100 or 101 only once, until isCan
                    // is set true again as receiveKeyDown does. Both keys then fall through to
                    // return false.
                    if (uInfoEvent != null && isCan == true)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("100"));
                        isCan = false;
                    }
                }
                else if (key == Key.PageDown)
                {
                    if (uInfoEvent != null && isCan == true)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("101"));
                        isCan = false;
                    }
                }
                else
                {
                    if (uInfoEvent != null)
                    {
                        // With Control held the key is left unhandled. Any other key goes to
                        // listeners as "key@" plus the Key name, for example "key@A", but only
                        // when uInfoEvent has a subscriber.
                        if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                        {
                            return false;
                        }
                        else
                        {
                            string tStr = key.ToString();
                            uInfoEvent(this, new UserControlInfoEvent("key@" + tStr));
                        }
                    }
                }
                return false;
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|doKeyDown|" + err.ToString());
                return false;
            }
        }

        /// <summary>
        /// 设置持仓数据  持仓数据没有初始化的时候传null进来
        /// </summary>
        /// <param name="poList"></param>
        public void SetPosition(List<UserPosition> poList)
        {
            // Null or empty input replaces holdDraw with a new empty list.
            if (poList == null || poList.Count <= 0)
            {
                if(self_Value!=null)
                    self_Value.holdDraw = new List<HoldData>();
                return;
            }
            // Existing entries are cleared first, then each UserPosition is copied field by field
            // into a new HoldData.
            self_Value.holdDraw.Clear();
            foreach (UserPosition holdData in poList)
            {
                HoldData d = new HoldData();
                d.holdPrice = holdData.PosAvgPrice;
                d.holdNum = holdData.PosVol;
                // Direction is 1 when LongShort is true and -1 otherwise.
                d.holdDire = holdData.LongShort == true ? 1 : -1;
                d.holdMoney = holdData.PosProfit;
                d.PosSetProfitPric = holdData.PosSetProfitPrice;
                d.PosSetProfitDot = holdData.PosSetProfitDot;
                d.PosSetStoplossPrice = holdData.PosSetStoplossPrice;
                d.PosSetStoplossDot = holdData.PosSetStoplossDot;
                self_Value.holdDraw.Add(d);
            }
        }

        /// <summary>
        /// 设置挂单数据 持仓数据没有初始化的时候传null进来
        /// </summary>
        /// <param name="guaDanData"></param>
        public void SetGuaDanPosition(UserGuaDanPosition[] guaDanData)
        {
            // Null or empty input leaves GuaDanDrawArray as an empty array, not null.
            if (guaDanData == null || guaDanData.Length == 0)
            {
                if (self_Value != null)
                    self_Value.GuaDanDrawArray = new UserGuaDanPosition[0];
                return;
            }
            // The caller's array itself is stored, so later changes to its elements are seen
            // through GuaDanDrawArray.
            self_Value.GuaDanDrawArray = guaDanData;
        }

        /// <summary>
        /// 删除持仓数据
        /// </summary>
        public void ClearPosition()
        {
            // Assigns a new empty list rather than clearing the old one, so any other reference to
            // the old list keeps its items.
            if (self_Value != null)
                self_Value.holdDraw = new List<HoldData>();
        }

        /// <summary>
        /// Notifies OneMoreEvent with its own name, runs the key through doKeyDown and marks the
        /// event handled when doKeyDown returns true.
        /// </summary>
        public void kLine_OnKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (OneMoreEvent != null)
                {
                    OneMoreEvent("kLine_OnKeyUp");
                }
                if (doKeyDown(e.Key))
                {
                    e.Handled = true;
                }
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|kLine_OnKeyUp|" + err.ToString());
            }

        }

        /// <summary>
        /// 按住左移
        /// </summary>
        public void moveToLeft()
        {
            // Held-key version of the Left branch of doKeyDown, with the same edge test and
            // crosshair stepping. It returns nothing, raises no code 16 at the far left, and caps
            // count so the range ends at the end of the list.
            try
                {
                    self_Value.drawTenCursor = true;
                    self_Value.drawTenLineType = 2;

                    int dataC = (int)(self_Value.kPicGap + 2 * self_Value.kPicWidth);
                    if (self_Value.MousePoint.X <= self_Value.picLeftWidth + 2 * self_Value.kPicWidth)
                    {
                        if (self_Value.dataIndex > 0)
                        {
                            self_Value.drawLastPic = false;

                            if (self_Value.calDrawDataList.Count > 0)
                            {
                                global::CommonFunction.MarketData mData = self_Value.calDrawDataList[0];
                                self_Value.dataIndex = self_Value.drawDataList.IndexOf(mData);
                                self_Value.dataIndex = self_Value.dataIndex - 1;
                            }
                            else
                            {
                                self_Value.dataIndex = self_Value.dataIndex - 1;
                            }

                            int count = 0;
                            if (self_Value.dataIndex >= 0)
                            {
                                count = self_Value.kPicCount + self_Value.picBeforeData;
                            }
                            // dataindex小于100的时候参数count超出实际范围
                            if (count - self_Value.dataIndex > self_Value.drawDataList.Count)
                            {
                                count = self_Value.drawDataList.Count - self_Value.dataIndex;
                            }
                            self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                            CalDrawPicParamter();
                            if (self_Value.dataIndex < self_Value.picBeforeData)
                            {
                                if (uInfoEvent != null)
                                {
                                    uInfoEvent(this, new UserControlInfoEvent("3"));
                                }
                            }
                        }
                        else
                        {
                            // At the start of the list only picBeforeData shrinks. When both
                            // values are 0, the press only redraws.
                            if (self_Value.picBeforeData > 0)
                            {
                                self_Value.drawLastPic = false;
                                self_Value.picBeforeData -= 1;
                                int count = self_Value.kPicCount + self_Value.picBeforeData;
                                self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                                CalDrawPicParamter();
                            }
                        }
                        mouseCanvas.InvalidateVisual();
                    }
                    else
                    {

                        int selectDataC = self_Value.drawKLinePicList.Count() - 1;
                        if (self_Value.mouseSelectDataIndex == -1)
                        {
                            for (int ii = 0; ii < selectDataC; ii++)
                            {
                                double assistXX = self_Value.drawKLinePicList[ii].picX;
                                if (assistXX - self_Value.kPicWidth < self_Value.MousePoint.X && (assistXX + self_Value.kPicWidth > self_Value.MousePoint.X))
                                {
                                    self_Value.mouseSelectDataIndex = ii;
                                    break;
                                }
                            }
                            double assistCurID = self_Value.drawKLinePicList.Last().picX + (self_Value.kPicGap + 2 * self_Value.kPicWidth);
                            if (assistCurID - self_Value.kPicWidth < self_Value.MousePoint.X && (assistCurID + self_Value.kPicWidth > self_Value.MousePoint.X))
                            {
                                self_Value.mouseSelectDataIndex = self_Value.drawKLinePicList.Count() - 1;
                            }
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
                            self_Value.mouseSelectDataIndex = self_Value.mouseSelectDataIndex - 1;
                            if (!(self_Value.mouseSelectDataIndex > -1))
                            {
                                self_Value.mouseSelectDataIndex = -1;
                            }
                        }
                        // No candle is selected, or the first one was passed, so the crosshair
                        // stays where it is.
                        if (self_Value.mouseSelectDataIndex < 0)
                        {
                            return;
                        }
                        double newMX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                        double newMY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);
                        mouseCanvas.MX = newMX;
                        mouseCanvas.MY = newMY;
                        self_Value.MousePoint = new Point(newMX, newMY);
                        self_Value.MouseDownPoint = new Point(newMX, newMY);
                        lastPicCanvas.InvalidateVisual();
                        // 刷新十字光标 
                        mouseCanvas.Cursor = Cursors.None;
                        mouseCanvas.InvalidateVisual();
                    }
                }
                catch (Exception err)
                {
                    PicErrLogFile.picErrorLog.log(5, "KLineCanvas|moveToLeft|" + err.ToString());
                }
            }

        /// <summary>
        /// 按住右移
        /// </summary>
        /// <param name="e"></param>
        public void moveToRight(KeyEventArgs e)
        {
            // Held-key version of the Right branch of doKeyDown. It marks e handled after
            // scrolling and on the crosshair path, but not when the end of data is reached and the
            // last page is redrawn.
            try
            {
                self_Value.picKeyDown = true;
                self_Value.drawTenCursor = true;
                self_Value.drawTenLineType = 2;
                // This edge test leaves out picLeftWidth, so the scroll zone starts picLeftWidth
                // further right than in doKeyDown.
                if (self_Value.MousePoint.X >= (this.ActualWidth - self_Value.picFiveWidth - self_Value.picRigthWidth - 4 * self_Value.kPicWidth))
                {
                    if (self_Value.drawDataList.Count() > self_Value.dataIndex + self_Value.kPicCount)
                    {
                        int count = 0;
                        int picBeforeNumber = self_Value.picBeforeData;
                        CalDataBeforeNumber();
                        // As in doKeyDown, a rise in picBeforeData from CalDataBeforeNumber grows
                        // the window by one item instead of moving its start.
                        if (picBeforeNumber < self_Value.picBeforeData)
                        {
                            self_Value.picBeforeData = picBeforeNumber + 1;
                            count = self_Value.kPicCount + self_Value.picBeforeData;
                        }
                        else
                        {
                            self_Value.dataIndex = self_Value.dataIndex + 1;
                            count = self_Value.kPicCount + self_Value.picBeforeData;
                            if (self_Value.dataIndex + count > self_Value.drawDataList.Count())
                            {
                                self_Value.dataIndex = self_Value.drawDataList.Count() - count;
                                self_Value.drawLastPic = true;
                            }
                        }
                        // GetRange runs only when the window fits inside drawDataList.
                        // Otherwise dataIndex is stepped back as in doKeyDown.
                        if (self_Value.dataIndex + count <= self_Value.drawDataList.Count())
                        {
                            self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                        }
                        else
                        {
                            self_Value.dataIndex = self_Value.dataIndex - 1;
                            if (self_Value.dataIndex < 0)
                            {
                                self_Value.dataIndex = 0;
                                self_Value.picBeforeData = picBeforeNumber;
                            }
                        }
                        CalDrawPicParamter();
                        mouseCanvas.InvalidateVisual();
                    }
                    else
                    {
                        self_Value.drawLastPic = true;
                        DrawAllPic(true, true);
                        return;
                    }
                }
                else
                {
                    if (self_Value.mouseSelectDataIndex == -1)
                    {
                        int dataC = self_Value.drawKLinePicList.Count() - 1;
                        for (int ii = 0; ii < dataC; ii++)
                        {
                            double assistXX = self_Value.drawKLinePicList[ii].picX;
                            if (assistXX - self_Value.kPicWidth < self_Value.MousePoint.X && (assistXX + self_Value.kPicWidth > self_Value.MousePoint.X))
                            {
                                self_Value.mouseSelectDataIndex = ii;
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
                        int dataC = self_Value.drawKLinePicList.Count() - 1;
                        self_Value.mouseSelectDataIndex = self_Value.mouseSelectDataIndex + 1;
                        // Capped at Count, one past the last candle; that slot maps to the point
                        // held by lastPicCanvas below.
                        if (!(self_Value.mouseSelectDataIndex < dataC + 1))
                        {
                            self_Value.mouseSelectDataIndex = dataC + 1;
                        }
                    }
                    double newX = 0;
                    double newY = 0;
                    if (!(self_Value.mouseSelectDataIndex < self_Value.drawKLinePicList.Count()))
                    {
                        newX = lastPicCanvas.LastPicX;
                        newY = lastPicCanvas.LastPicY;
                    }
                    else
                    {
                        if (self_Value.mouseSelectDataIndex < 0)
                        {
                            e.Handled = true;
                            return;
                        }
                        newX = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].picX;
                        newY = self_Value.drawKLinePicList[self_Value.mouseSelectDataIndex].getPriceYValue(3);
                    }
                    mouseCanvas.MX = newX;
                    mouseCanvas.MY = newY;
                    self_Value.MousePoint = new Point(newX, newY);
                    self_Value.MouseDownPoint = new Point(newX, newY);
                    lastPicCanvas.InvalidateVisual();
                    // 刷新十字光标
                    mouseCanvas.Cursor = Cursors.None;
                    mouseCanvas.InvalidateVisual();
                }
                e.Handled = true;
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|moveToRight|" + err.ToString());
            }
        
        }

        /// <summary>
        /// Routes the key the same way as kLine_OnKeyUp, but a handled Delete is not marked
        /// handled, so the event continues its route. The error log also records
        /// mouseSelectDataIndex.
        /// </summary>
        void kLine_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (OneMoreEvent != null)
                {
                    OneMoreEvent("kLine_OnKeyDown");
                }
                if (doKeyDown(e.Key))
                {
                    if (e.Key != Key.Delete)
                    e.Handled = true;
                }
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|kLine_OnKeyDown|" + err.ToString() + self_Value.mouseSelectDataIndex.ToString());
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // keyUpCount lets one key-up through to kLine_OnKeyDown each time it is set true, and
            // is then cleared.
            if (keyUpCount)
            {
                kLine_OnKeyDown(sender, e);
                keyUpCount = false;
            }
        }

        private void fr_fInfoEvent(object sender, PicInfoEventHandler e)
        {

        }

        /// <summary>
        /// Sets isCan so that a PageUp or PageDown in this call can reach listeners. The result of
        /// doKeyDown is ignored because there is no event here to mark handled.
        /// </summary>
        public void receiveKeyDown(Key key)
        {
            if (OneMoreEvent != null)
            {
                OneMoreEvent("receiveKeyDown");
            }
            isCan = true;
            if (doKeyDown(key))
            {
            }
        }
    }
}
