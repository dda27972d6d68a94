/*
 * Handles mouse input for the K-line chart control. A double-click toggles the crosshair, or
 * collapses and restores the sub-chart panes. Mouse moves update the cursor, the trade list in the
 * side panel and the horizontal drag-scroll of the visible data window. A button press starts
 * drawing tools, picks a pane divider line and hits the header buttons and menus, and a release
 * finishes drawings and clamps the divider. All handlers share the chart state in self_Value (pane
 * lists, divider lines, dataIndex, picBeforeData, calDrawDataList), then ask the canvases to
 * redraw and send string codes outward through uInfoEvent. A drag needs
 * gridContainer_MouseLeftButtonDown to set startPoint first, OnMouseMove to advance it after each
 * scroll step, and the button-up handler to clear the direction lock flags.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;
using WpfPicture.CommonFunction;
using System.Collections.Generic;
using System.Diagnostics;
using WpfPicture.Test;
using System.Linq;
using global::CommonFunction;
using System.Windows.Controls.Primitives;

namespace WpfPicture.KLine
{
    /// <summary>
    /// K线行情图表
    /// </summary>
    public partial class KLineCanvas : UserControl
    {
        #region 本地的挂单操作委托和时间

        /// <summary>
        /// A double-click left of the side panel (picFiveWidth wide, with a 4-pixel allowance) acts
        /// on the chart; anywhere else it becomes a fill-order request. On the main pane
        /// (mouseSelectPart 1) it only toggles the crosshair. On a sub pane it either collapses the
        /// chart to the main pane plus the clicked pane, or restores the layout saved in
        /// oldDrawPicPart.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            try
            {
                if (e.GetPosition(this).X < this.ActualWidth - self_Value.picFiveWidth + 4)
                {
                    //最上部多显示一个价格线上加一条切线
                    if (self_Value.mouseSelectPart == 1)
                    {
                        self_Value.drawTenCursor = !self_Value.drawTenCursor;
                    }
                    else
                    {
                        // Collapse path: with more than two panes showing, only pane id 1 and the
                        // clicked pane survive. The clicked pane's id is remembered in picPartSave
                        // so the restore path can give its name back.
                        if (self_Value.drawPicPart > 2)
                        {
                            //保存原来
                            SaveInitDraw();
                            //对退出一个图型
                            self_Value.drawPicPart = 2;
                            //去掉系统不存在的图型
                            for (int i = 0; i < self_Value.picPartDrawContent.Count(); i++)
                            {
                                // The main pane is never removed or renumbered.
                                if (self_Value.picPartDrawContent[i].pic_Id == 1)
                                {
                                    continue;
                                }
                                if (self_Value.picPartDrawContent[i].pic_Id == self_Value.mouseSelectPart)
                                {
                                    picPartSave = self_Value.mouseSelectPart;
                                    continue;
                                }
                                // Both lists are removed at the same index, so picPartDrawContent
                                // and lastPicPartDrawContent must stay aligned position by
                                // position, and i-- re-checks the item that shifted into slot i.
                                // Example: ids [1,2,3,4] with pane 3 clicked leaves [1,3].
                                self_Value.picPartDrawContent.RemoveAt(i);
                                self_Value.lastPicPartDrawContent.RemoveAt(i);
                                i--;
                            }
                            //目前状态都显示主图
                            for (int i = 0; i < self_Value.picPartDrawContent.Count(); i++)
                            {
                                if (self_Value.picPartDrawContent[i].pic_Id == 1)
                                {
                                    continue;
                                }
                                // The surviving sub pane is renumbered to 2 in both lists so it
                                // draws in the second slot.
                                self_Value.picPartDrawContent[i].pic_Id = 2;
                                self_Value.lastPicPartDrawContent[i].pic_Id = 2;
                            }
                            for (int i = 1; i < 6; i++)
                            {
                                self_Value.picGapLine[i].b_draw = false;
                            }
                            //刷新整个界面
                            DrawAllPic(true, true);
                        }
                        else if (self_Value.drawPicPart == 2 && self_Value.drawPicPart != oldDrawPicPart)
                        {
                            // Restore path: runs only when two panes are showing and the saved
                            // layout had a different count. The name of the pane now at id 2 is
                            // captured before the lists are cleared, so an indicator picked while
                            // collapsed is carried back.
                            string tmp = "";
                            PicPart part = self_Value.picPartDrawContent.Find(p => p.pic_Id == 2);
                            if (part != null) tmp = part.pic_Name;
                            //删除原来的副图
                            self_Value.picPartDrawContent.Clear();
                            self_Value.lastPicPartDrawContent.Clear();
                            for (int i = 0; i < 6; i++)
                            {
                                // A divider line with a Y above 0 is treated as in use and shown
                                // again; one at 0 or less stays hidden.
                                if (self_Value.picGapLine[i].GetYValue() > 0)
                                {
                                    self_Value.picGapLine[i].b_draw = true;
                                }
                            }
                            //将显示状态堪称
                            self_Value.drawPicPart = oldDrawPicPart;
                            //初始化原来的那些图型
                            InitDrawSet(false);
                            // Both lists are rebuilt together so they stay index-aligned, as the
                            // collapse loop requires.
                            InitLastDrawSet();
                            //主图部分重新显示
                            if (picPartSave != 0)
                            {
                                // The pane clicked before collapsing gets back its original id,
                                // and its name in both lists is replaced by the captured one when
                                // it differs.
                                PicPart tmpPart = self_Value.picPartDrawContent.Find(p => p.pic_Id == picPartSave);
                                if (tmpPart.pic_Name != tmp)
                                {
                                    tmpPart.pic_Name = tmp;
                                    PicPart tmpPart2 = self_Value.lastPicPartDrawContent.Find(p => p.pic_Id == picPartSave);
                                    tmpPart2.pic_Name = tmp;
                                }
                                // Resetting picPartSave means a later restore without a fresh
                                // collapse skips the rename step.
                                picPartSave = 0;
                            }
                            // Pane contents are re-initialised after the layout is rebuilt, then
                            // everything is redrawn.
                            InitDrawContent();
                            InitLastDrawContent();

                            DrawAllPic(true, true);
                        }
                    }
                }
                else
                {
                    //当鼠标点击到小于10挡的时候需要组合 并发送信息
                    string type = selfFivePic.MouseSelectXY(e.GetPosition(this).X, e.GetPosition(this).Y);
                    // MouseSelectXY returns an empty string when nothing in the side panel was
                    // hit. A hit is wrapped as "FillOrder@" + hit + "@" + HeYuCode and sent only
                    // if someone listens.
                    if (type != "")
                    {
                        if (uInfoEvent != null)
                        {
                            type = "FillOrder@" + type+"@"+HeYuCode;
                            uInfoEvent(this, new UserControlInfoEvent(type));       //向外发送信息
                        }
                    }
                }

            }
            catch (Exception e0)
            {
                // Errors are logged with the class and handler name and not rethrown, so a failed
                // double-click leaves the control running.
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "KLineCanvas|OnMouseDoubleClick|" + e0.ToString());
            }
        }


        /// <summary>
        /// Drops every order line; does nothing when self_Value is null.
        /// </summary>
        public void DeleteAllOrderDrawLine()
        {
            if (self_Value != null)
                self_Value.guadanDrawList.Clear();
        }

        /// <summary>
        /// Removes the first order line whose price equals the price under the mouse cursor.
        /// Nothing is removed when m_IsOrderDrawLine is true or no price matches.
        /// </summary>
        public void DeleteOrderDraw()
        {
            bool b_isDeleteFlag = false;
            OrderDrawLine deleteOrderDrawLine = null;
            foreach (OrderDrawLine orderDrawLine in self_Value.guadanDrawList)
            {
                // Prices are compared as decimals, so the mouse price must match an order price
                // exactly.
                decimal dPriceDock = Convert.ToDecimal(orderDrawLine.Price);
                // 如果点击的价格与某个挂单的价格一致
                if (Convert.ToDecimal(mouseCanvas.GetMouseYValue()) == dPriceDock && m_IsOrderDrawLine == false)
                {
                    b_isDeleteFlag = true;
                    deleteOrderDrawLine = orderDrawLine;
                    break;
                }
            }
            // The match is removed after the loop, because removing from a List during foreach
            // throws on the next iteration.
            if (b_isDeleteFlag == true &&
                deleteOrderDrawLine != null)
            {
                self_Value.guadanDrawList.Remove(deleteOrderDrawLine);
            }

        }

        /// <summary>
        /// Last mouse Y in control coordinates, written by OnMouseMove on every move.
        /// </summary>
        public double MOVE_Y_Value
        {
            get { return m_move_y_value; }
            set { m_move_y_value = value; }
        }

        #endregion

        //鼠标移动 准备数据 绘制十字光标 图形的缩放
        #region 绘制图型
        /// <summary>
        /// 鼠标移动的时候得一些动作
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                // The control-relative point drives all chart logic; the screen point only feeds
                // the error log position and m_mouseStartPosition.
                self_Value.MousePoint = e.GetPosition(this);
                Point point = this.PointToScreen(self_Value.MousePoint);
                PicErrLogFile.XPoint = point.X;
                PicErrLogFile.YPoint = point.Y;
                m_mouseStartPosition.X = point.X;
                m_mouseStartPosition.Y = point.Y;

                // marketDotLen is used as the numeric format string for the debug trace.
                System.Diagnostics.Debug.WriteLine("Klinacas: " + ((Point)self_Value.MousePoint).Y.ToString(self_Value.marketDotLen));
                m_move_y_value = ((Point)self_Value.MousePoint).Y;
                //绘制光标
                if (e.LeftButton != MouseButtonState.Pressed && self_Value.drawTenCursor)
                {
                    // With the crosshair on and no drag, only the top canvas repaints so the
                    // crosshair follows the mouse.
                    lastPicCanvas.InvalidateVisual();
                }
                //实现光标
                if (!self_Value.drawTenCursor && self_Value.MousePoint.X < self_Value.picWidth)
                {
                    //画图型的分割线
                    if (self_Value.picDrawType > 0)
                    {
                    }
                    else
                    {
                        // With the crosshair off and the mouse inside the plot width, the cursor
                        // shows vertical resize over a divider line; while a drawing type is
                        // active (picDrawType > 0) the cursor is left alone.
                        if (backImage.SelectPicGapLine(e, self_Value.selectedGapLineIndex))
                        {
                            this.Cursor = System.Windows.Input.Cursors.SizeNS;
                        }
                        else
                        {
                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                        }
                    }
                }

                //上右边成交部分
                if (self_Value.fillDataList.Count() > 0 && self_Value.drawTenCursor)
                {
                    //查找当前日期
                    MarketData tmpMarket;
                    // Finds the bar under the mouse so its trades can be listed. The index into
                    // calDrawDataList is offset by picBeforeData. The last bar is read from
                    // calLastDataList instead, and an unset selection (-1) or out-of-range index
                    // falls back to the last bar. Example: picBeforeData 10 and
                    // mouseSelectDataIndex 5 give item 15.
                    int index = 0;
                    int selectIndex = self_Value.picBeforeData + self_Value.mouseSelectDataIndex;
                    if ((self_Value.mouseSelectDataIndex - 1) >= 0) index = self_Value.mouseSelectDataIndex - 1;
                    if (self_Value.mouseSelectDataIndex != -1 && (selectIndex) < self_Value.calDrawDataList.Count())
                    {
                        tmpMarket = self_Value.calDrawDataList[selectIndex];
                        if (selectIndex == (self_Value.calDrawDataList.Count() - 1)) tmpMarket = self_Value.calLastDataList.Last();
                    }
                    else
                    {
                        tmpMarket = self_Value.calDrawDataList.Last();
                    }
                    //筛选 
                    List<FillData> newList = self_Value.fillDataList.FindAll(ap => ap.dateTime == tmpMarket.dateTime);
                    if (newList.Count() > 0)
                    {
                        selfFivePic.ClearFiveData();
                        foreach (FillData tmp in newList)
                        {
                            // Dashes are inserted after the fourth and sixth characters of
                            // dateTime; a string shorter than six characters throws and is caught
                            // below.
                            string time = tmp.dateTime.Substring(0, 4) + "-" + tmp.dateTime.Substring(4, 2) + "-" + tmp.dateTime.Substring(6);
                            string number = tmp.fillNUm.ToString();
                            // fillDir 1 is shown as buy, any other value as sell.
                            if (tmp.fillDir == 1)
                            {
                                number += "/ 买";
                            }
                            else
                            {
                                number += "/ 卖";
                            }
                            AddTradeData(time, tmp.newPrice.ToString(), number);
                        }
                    }
                    else
                    {
                        // With no fills for this bar, the side panel is emptied and repainted so
                        // old trades don't linger.
                        selfFivePic.ClearFiveData();
                        selfFivePic.InvalidateVisual();
                    }
                }

                //下边如果没有鼠标左按键按下不做任何动作  如果鼠标左按键按下需要做 图型移动动作
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // A left-drag that starts on a divider line does not scroll the chart.
                    if (mouseCanvas.SelectPicGapLine(this.PointToScreen(this.self_Value.MousePoint), self_Value.selectedGapLineIndex))
                    {
                    }
                    else
                    {
                        //只有在下正常网k线挪动 我把代码锁住了
                        if (!this.IsCanGoing)
                        {
                            // IsCanGoing false blocks all drag scrolling.
                            return;
                        }
                        // Once vertical movement has locked the drag (m_ShangXia), scrolling stays
                        // off until button-up clears the flags.
                        if (m_ShangXia == true && m_ZuoYou == false)
                        {
                            Mouse.SetCursor(Cursors.SizeNS);
                            return;
                        }
                        //超过5个像素就
                        if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) > 5 && startPoint.Y > self_Value.MousePoint.Y && m_ZuoYou == false)
                        {
                            Mouse.SetCursor(Cursors.SizeNS);
                            m_ShangXia = true;
                            return;
                        }
                        else if (Math.Abs(startPoint.Y - self_Value.MousePoint.Y) > 5 && startPoint.Y < self_Value.MousePoint.Y && m_ZuoYou == false)
                        {
                            Mouse.SetCursor(Cursors.SizeNS);
                            m_ShangXia = true;
                            return;
                        }
                        else if (Math.Abs(startPoint.X - self_Value.MousePoint.X) > 5)
                        {
                            Mouse.SetCursor(Cursors.SizeWE);
                            m_ZuoYou = true;
                        }

                        // 当向左或向右滑动时， 指针显示为：向左 / 向右 箭头
                        if (m_ZuoYou == true)
                        {
                            Mouse.SetCursor(Cursors.SizeWE);
                        }

                        //超过5个像素就算入操作 按理说应该是10像素,因为会有拉伸
                        if (Math.Abs(startPoint.X - self_Value.MousePoint.X) < self_Value.kPicGap + self_Value.kPicWidth)
                        {
                            return;
                        }
                        else
                        {
                            //把一些必要的参数都找到确保不出错
                            if (startPoint.X < self_Value.MousePoint.X)
                            {
                                if (self_Value.dataIndex > 0)
                                {
                                    self_Value.drawLastPic = false;
                                    //根据实际情况调整开始绘制的数据段 空值后面绘制
                                    if (self_Value.calDrawDataList.Count > 0)
                                    {
                                        MarketData tmp = self_Value.calDrawDataList[0];
                                        //第一个日k线数据 集合里面第几个
                                        self_Value.dataIndex = self_Value.drawDataList.IndexOf(tmp);
                                        if (picScal >= 1)
                                        {
                                            self_Value.dataIndex = self_Value.dataIndex - 5;
                                        }
                                        else
                                        {
                                            self_Value.dataIndex = self_Value.dataIndex - 15;
                                        }
                                        if (self_Value.dataIndex < 0) self_Value.dataIndex = 0;
                                    }
                                    else
                                    {
                                        self_Value.dataIndex = self_Value.dataIndex - 1;
                                        if (self_Value.dataIndex < 0) self_Value.dataIndex = 0;
                                    }

                                    // The window holds kPicCount visible bars plus picBeforeData
                                    // leading bars; GetRange throws if that runs past the end, and
                                    // the catch below logs it.
                                    int totalCount = 0;
                                    if (self_Value.dataIndex >= 0)
                                    {
                                        totalCount = self_Value.kPicCount + self_Value.picBeforeData;
                                    }
                                    //图形绘制 火把图
                                    self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, totalCount);
                                    CalDrawPicParamter();
                                    //通知底层程序 
                                    if (self_Value.dataIndex < self_Value.picBeforeData)
                                    {
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("3"));
                                        }
                                    }
                                    if (self_Value.dataIndex == 0)
                                    {
                                        if (uInfoEvent != null)
                                        {
                                            uInfoEvent(this, new UserControlInfoEvent("16"));
                                        }
                                    }
                                }
                                else if (self_Value.picBeforeData > 0)
                                {
                                    // With dataIndex already at 0, the leading picBeforeData count
                                    // shrinks by one per step instead, which moves the visible
                                    // bars right.
                                    self_Value.drawLastPic = false;
                                    self_Value.picBeforeData--;
                                    int m_totalCount = self_Value.kPicCount + self_Value.picBeforeData;
                                    self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, m_totalCount);
                                    CalDrawPicParamter();
                                }
                                else
                                {
                                    // Nothing older is left: "16" is sent and startPoint is not
                                    // advanced.
                                    if (uInfoEvent != null)
                                    {
                                        uInfoEvent(this, new UserControlInfoEvent("16"));
                                    }
                                    return;       //左边已经没有数据了
                                }
                            }
                            else if (startPoint.X > self_Value.MousePoint.X)
                            {
                                //操作右边的数据
                                if (self_Value.drawDataList.Count() > (self_Value.dataIndex + self_Value.kPicCount))
                                {
                                    //还有数据可以看
                                    int totalCount = 0;
                                    // The old picBeforeData is kept so the growth from
                                    // CalDataBeforeNumber can be detected. If it grew, the leading
                                    // count grows by 5 or 15 from its old value instead of moving
                                    // dataIndex.
                                    int drawBeforePic = self_Value.picBeforeData;
                                    //计算如果超出了会影响那些数据
                                    CalDataBeforeNumber();
                                    if (drawBeforePic < self_Value.picBeforeData)
                                    {
                                        if (picScal >= 1)
                                        {
                                            self_Value.picBeforeData = drawBeforePic + 5;
                                        }
                                        else
                                        {
                                            self_Value.picBeforeData = drawBeforePic + 15;
                                        }
                                        totalCount = self_Value.kPicCount + self_Value.picBeforeData;
                                    }
                                    else
                                    {
                                        if (picScal >= 1)
                                        {
                                            self_Value.dataIndex = self_Value.dataIndex + 5;
                                        }
                                        else
                                        {
                                            self_Value.dataIndex = self_Value.dataIndex + 15;
                                        }
                                        totalCount = self_Value.kPicCount + self_Value.picBeforeData;
                                        //如果计算下来已经超出了最右边
                                        if ((self_Value.dataIndex + totalCount) > self_Value.drawDataList.Count())
                                        {
                                            self_Value.dataIndex = self_Value.drawDataList.Count() - totalCount;
                                            self_Value.drawLastPic = true;
                                        }
                                    }
                                    //判断是否是往右边动
                                    if (!((self_Value.dataIndex + totalCount) > self_Value.drawDataList.Count()))
                                    {
                                        self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, totalCount);
                                    }
                                    else
                                    {
                                        self_Value.dataIndex = self_Value.dataIndex - 1;
                                        if (self_Value.dataIndex < 0)
                                        {
                                            self_Value.dataIndex = 0;
                                            self_Value.picBeforeData = drawBeforePic;
                                        }
                                    }
                                    CalDrawPicParamter();
                                    mouseCanvas.InvalidateVisual();
                                }
                                else
                                {
                                    // At the right end, every user drawing shifts left by one bar
                                    // slot and the whole chart is redrawn.
                                    self_Value.drawLastPic = true;
                                    for (int i = 0; i < self_Value.selfDrawPicList.Count(); i++)
                                    {
                                        double startX = -(self_Value.kPicGap + self_Value.kPicWidth);
                                        double startY = 0;
                                        self_Value.selfDrawPicList[i].MoveOver(startX, startY);
                                    }
                                    DrawAllPic(true, true);
                                }
                            }
                            // startPoint advances after each step so the next step needs another
                            // full bar slot of movement.
                            startPoint = self_Value.MousePoint;
                            m_prePoint = point;
                        }
                    }
                }

                // The pane under the mouse is recomputed on every move; the cursor becomes a hand
                // over a pane's clickable area.
                self_Value.mouseSelectPart = CalSelectPicPart(e.GetPosition(this).Y);
                if (mouseOverPicPart(self_Value.mouseSelectPart, e.GetPosition(this))) Mouse.SetCursor(Cursors.Hand);
            }
            catch (Exception e0)
            {
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "KLineCanvas|OnMouseMove|" + e0.ToString());
            }
        }

        /// <summary>
        /// Left-button release ends drags and drawing. When scrolling is allowed, both direction
        /// locks are cleared so the next drag can pick a new direction.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    //释放左鼠标的时候把图型退出更改状态
                    Point mousePoint = e.GetPosition(this);
                    if (this.IsCanGoing == true)
                    {
                        m_ShangXia = false;
                        m_ZuoYou = false;
                    }
                    // A pending rectangle selection (rectOneX set, nothing being drawn) takes over
                    // the release. A range clears the corners, a zero-width click leaves them, and
                    // the rest of the handler is skipped either way.
                    if (self_Value.rectOneX != 0 && self_Value.drawPicing == 0)
                    {
                        double m_width = Math.Abs(self_Value.rectTwoX - self_Value.rectOneX);
                        //这是一个单击 不是一个范围 直接退出
                        if (m_width == 0)
                        {
                        }
                        else
                        {
                            self_Value.rectOneX = 0;
                            self_Value.rectOneY = 0;
                            self_Value.rectTwoX = 0;
                            self_Value.rectTwoY = 0;
                        }
                        return;
                    }
                    // 当鼠标点击分割线的时候
                    if (backImage.SetPicGapLine(e.GetPosition(this)))
                    {
                        //调整位置
                        if (self_Value.selectedGapLineIndex != -1)
                        {
                            // The dragged divider is clamped between its neighbours, then the
                            // selection index is reset to -1.
                            SetGapLineIndexYValue(self_Value.selectedGapLineIndex);
                            self_Value.selectedGapLineIndex = -1;
                        }
                        DrawAllPic(true, true);
                    }
                    //释放选择鼠标设置鼠标选择状态 并绘制
                    if (self_Value.drawPicing == 0)
                    {
                        // Each selected drawing is moved by the offset from MouseDownPoint to the
                        // release point, then deselected.
                        for (int i = 0; i < self_Value.selfDrawPicList.Count(); i++)
                        {
                            if (self_Value.selfDrawPicList[i].getSelected())
                            {
                                double startX = self_Value.MousePoint.X - self_Value.MouseDownPoint.X;
                                double startY = self_Value.MousePoint.Y - self_Value.MouseDownPoint.Y;
                                self_Value.selfDrawPicList[i].MoveOver(startX, startY);
                                self_Value.selfDrawPicList[i].SetSelected(false);
                            }
                        }
                        mouseCanvas.InvalidateVisual();
                    }
                }
            }
            catch (Exception e0)
            {
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "KLineCanvas|UserControl_MouseLeftButtonUp|" + e0.ToString());
            }
        }

        /// <summary>
        /// Returns the index of the first visible divider line whose hit test contains p, clearing
        /// its Selected flag, or -1 when none is hit.
        /// </summary>
        int selectGapLineIndex(Point p)
        {
            for (int i = 0; i < self_Value.picGapLine.Count(); i++)
            {
                if (!self_Value.picGapLine[i].b_draw)
                {
                    continue;
                }
                if (self_Value.picGapLine[i].SelectPoint(p))
                {
                    self_Value.picGapLine[i].Selected = false;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Clamps a divider's Y between the line above, or the top of the first pane below the
        /// header text, and the line below, or the bottom margin. Example: top 100, bottom 300 and
        /// Y 320 give 300; a Y already in range is left unchanged.
        /// </summary>
        void SetGapLineIndexYValue(int selectIndex)
        {
            double top = 0;
            double bottom = 0;

            if (selectIndex == 0)
            {
                top = self_Value.picTopHeight + self_Value.picPartTxtHeight;
            }
            else
            {
                top = self_Value.picGapLine[selectIndex - 1].GetYValue();
            }

            // Short-circuit evaluation keeps index 4 from reading picGapLine[5]; a hidden next
            // line also means the bottom margin applies.
            if (selectIndex == 4 || !self_Value.picGapLine[selectIndex + 1].b_draw)
            {
                bottom = this.ActualHeight - self_Value.picBottomHeight;
            }
            else
            {
                bottom = self_Value.picGapLine[selectIndex + 1].GetYValue();
            }

            if (self_Value.picGapLine[selectIndex].GetYValue() < top)
            {
                self_Value.picGapLine[selectIndex].SetYValue(top);
                return;
            }
            if (self_Value.picGapLine[selectIndex].GetYValue() > bottom)
            {
                self_Value.picGapLine[selectIndex].SetYValue(bottom);
                return;
            }
        }

        /// <summary>
        /// 鼠标点击画图
        /// </summary>
        private void gridContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The press records the pane and startPoint that OnMouseMove measures drags from.
                self_Value.mouseSelectPart = CalSelectPicPart(e.GetPosition(this).Y);
                self_Value.MousePoint = e.GetPosition(this);
                startPoint = self_Value.MousePoint;
                // The earlier selection state is read before the new pane hit test changes it, so
                // a deselection still triggers a repaint.
                bool m_SelectOne = selecteBefore();
                //先判断副图
                if (selectedPicPart(self_Value.mouseSelectPart, self_Value.MousePoint))
                {
                    picCanvas.InvalidateVisual();
                }
                else
                {
                    //如果之前的图型对点击选择过一次 那么就重绘图形
                    if (m_SelectOne)
                    {
                        picCanvas.InvalidateVisual();
                    }
                } 
                //操作图型
                if (self_Value.DrawPicType != 0)
                {
                    //选择那一块 自己点击的位置按下不松开 还是点击一次那么动一次
                    self_Value.MouseDownPoint = self_Value.MousePoint;
                    if (this.ActualWidth - self_Value.picFiveWidth > self_Value.MouseDownPoint.X)
                    {
                        bool MouseDownOne = mouseCanvas.selfDrawMouseDown(self_Value.MousePoint, ref self_Value.DrawPicType, ref self_Value.MouseDownCount);
                        //当画那种图的时候是不是点击一次就OK 例如：线段 一个点就OK 但是实现点需要两个点
                        if (!MouseDownOne)
                        {
                            self_Value.drawPicing = 1;
                            mouseCanvas.InvalidateVisual();
                        }
                        else
                        {
                            self_Value.drawPicing = 0;
                            mouseCanvas.InvalidateVisual();
                        }
                    }
                }

                //选择分割线
                self_Value.selectedGapLineIndex = selectGapLineIndex(e.GetPosition(this));
                //点击关闭
                int tmp = backImage.CloseWindows(self_Value.MousePoint, 14);
                if (tmp == 1 || tmp == 2)
                {
                    if (uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent(tmp.ToString()));        //更换图型或者切换到日线操作主图 
                    }
                }
                else if (tmp == 3)
                {
                    this.self_Value.currentScreen++;
                    if (uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent(tmp.ToString()));        //放大主图
                    }
                    // Changing currentScreen changes how many bars fit, so the count and drawing
                    // parameters are recomputed.
                    CalRealDrawPicCount(true, true);
                    CalDrawPicParamter();
                }
                else if (tmp == 4)
                {
                    this.self_Value.currentScreen--;
                    if (self_Value.currentScreen < 1)
                    {
                        self_Value.currentScreen = 1;
                        CalDrawLastPicParamter();
                    }
                    CalRealDrawPicCount(true, true);
                    CalDrawPicParamter();
                }
                else if (tmp == 7)
                {
                    // The side panel toggle is ignored unless CreateFivePic is set.
                    if (CreateFivePic == false)
                    {
                        return;
                    }
                    //点击是否出现五档
                    bool selectFivePic = !(this.selfFivePic.DrawFivePic);
                    this.selfFivePic.DrawFivePic = selectFivePic;
                    if (selectFivePic)
                    {
                        // The side panel is 250 wide when shown and 0 when hidden; the plot width
                        // is what remains after it and the left margin. Example: 1200 wide with a
                        // 60 margin and the panel shown gives 890.
                        self_Value.picFiveWidth = 250;
                        self_Value.picWidth = this.ActualWidth - self_Value.picFiveWidth - self_Value.picLeftWidth;
                    }
                    else
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.picWidth = this.ActualWidth - self_Value.picFiveWidth - self_Value.picLeftWidth;
                    }
                    // Visible divider lines are stretched to the new plot width before the redraw.
                    for (int i = 0; i < self_Value.picGapLine.Count; i++)
                    {
                        if (self_Value.picGapLine[i].b_draw)
                        {
                            self_Value.picGapLine[i].SetXValue(0, self_Value.picWidth);
                        }
                    }
                    DrawAllPic(true, true);
                }
                else if (this.ClickMenu(self_Value.MousePoint, 14))
                {
                    if (this.uInfoEvent != null)
                    {
                        this.uInfoEvent.Invoke(this, new UserControlInfoEvent(KLineTypeMenu.ToString()));  // 应用上传菜单
                    }
                }
                else if (this.ClickIndexMenu(self_Value.MousePoint, 14))
                {
                    if (this.uInfoEvent != null)
                    {
                        // The main pane opens the main-index menu; any sub pane opens the
                        // sub-index menu.
                        if (self_Value.mouseSelectPart == 1)
                            this.uInfoEvent.Invoke(this, new UserControlInfoEvent(KLine_MainIndex_Menu.ToString()));  // 应用上传菜单
                        else
                            this.uInfoEvent.Invoke(this, new UserControlInfoEvent(KLine_SubIndex_Menu.ToString()));  // 应用上传菜单
                    }
                }
                else
                {
                    // Any other press sends "15".
                    if (uInfoEvent != null)
                    {
                        uInfoEvent(this, new UserControlInfoEvent("15"));      //关闭工具菜单
                    }
                }

            }
            catch (Exception e0)
            {
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "KLineCanvas|gridContainer_MouseLeftButtonDown|" + e0.ToString());
            }
        }

        /// <summary>
        /// Hit-tests the chart-type menu box, menuWidth wide ending at backImage.menuLeft, from y 1
        /// to 1 + CloseSize. On a hit, MenuPosition is set to a screen point for the popup.
        /// </summary>
        private bool ClickMenu(Point e, int CloseSize = 10)
        {
            try
            {

                double m_left = self_Value.picWidth - CloseSize - 2d;
                double m_top = 1d;
                //菜单图型
                if (e.X > backImage.menuLeft - backImage.menuWidth && e.X < backImage.menuLeft && e.Y > m_top && e.Y < m_top + CloseSize)
                {
                    MenuPosition = this.PointToScreen(new Point(backImage.menuLeft - 5, 15));
                    return true;
                }
            }
            catch (Exception e0)
            {
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "PicBack|CloseWindows|" + e0.ToString());
            }
            return false;
        }

        /// <summary>
        /// Hit-tests the index menu box placed just right of the selected pane's title rect. On a
        /// hit, MenuPosition is set to its lower right corner (less 5 pixels) in screen
        /// coordinates.
        /// </summary>
        private bool ClickIndexMenu(Point e, int CloseSize = 10)
        {
            try
            {

                Rect rect = mouseCanvas.GetSelectRect();
                //菜单图型
                if (e.X > rect.Right && e.X < (rect.Right + backImage.menuWidth) && e.Y > rect.Top && e.Y < rect.Top + CloseSize)
                {
                    MenuPosition = this.PointToScreen(new Point(rect.Right + backImage.menuWidth - 5, rect.Top + CloseSize));
                    return true;
                }
            }
            catch (Exception e0)
            {
                PicErrLogFile.picErrorLog.log(WpfPicErrSeverity.PIC_ERR_SEVERITY_ERROR, "PicBack|CloseWindows|" + e0.ToString());
            }
            return false;
        }
                
        #endregion

    }
}
