/*
 * Static helpers for the chart drawing code. They fall into four groups: range scans,
 * value-to-pixel mapping, hit tests, and small lookups. The range scans find the minimum and
 * maximum of plain value lists and of market-data bars, either the four prices or the volume. The
 * mapping converts values to y pixels, as a linear range or around a centre line. The hit tests
 * are point-to-line distance, point-in-polygon and point-near-vertex, and the lookups are palette
 * brushes and the slot in xIndex nearest an x coordinate. twoGetMaxMinValue locates a visible
 * slice inside the full bar list and then hands the matching range to the price scan. No member
 * keeps state between calls except the two public static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// Every member is static, so xIndex and kPerLineBrush are shared by all callers.
    /// </summary>
    public class ZdFunction
    {
        /// <summary>
        /// 与设计器约定好的X轴图表
        /// </summary>
        public static int[] xIndex = new int[] 
        { 
            1, 2, 3, 4, 5, 6, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36,
            38, 40, 42, 44, 46, 48, 50, 51, 52, 53, 54, 56, 58, 120, 122, 124, 126, 128
        };

        //标识颜色
        public static List<Color> kPerLineBrush = new List<Color>();

        #region 计算位图值的方法
        /// <summary>
        /// 获取非NaN的最大值和最小值
        /// </summary>
        /// <param name="l"></param>
        /// <param name="max"></param>
        /// <param name="min"></param>
        /// <returns>bool=存在非NaN值</returns>
        public static bool getMaxtMinValue(List<double> l, out double max, out double min)
        {
            // NaN and infinite entries are skipped, and the first finite entry seeds both bounds.
            // For [NaN, 3, -1, Infinity] the result is max 3, min -1 and true. An empty or all
            // non-finite list returns false with both bounds at 0.
            bool b = false;
            max = 0;
            min = 0;
            bool first = true;
            for (int i = 0; i < l.Count(); i++)
            {
                if (double.IsNaN(l[i]) || double.IsInfinity(l[i]))
                {
                    continue;
                }
                if (first)
                {
                    first = false;
                    max = l[i];
                    min = l[i];
                    b = true;
                    continue;
                }

                if (l[i] > max)
                {
                    b = true;
                    max = l[i];
                }
                if (l[i] < min)
                {
                    b = true;
                    min = l[i];
                }
            }
            return b;
        }

        /// <summary>
        /// 获取非NaN的最大值和最小值
        /// </summary>
        /// <param name="l"></param>
        /// <param name="max"></param>
        /// <param name="min"></param>
        public static void getMaxtMinValue(List<double> l, out double max, out double min, int first = 0)
        {
            // Scans from index first onward with the same skipping rule, but returns nothing, so
            // an all non-finite range gives 0 and 0 just like real zeros. A call with only three
            // arguments binds to the bool overload above, because C# prefers the candidate that
            // needs no default values filled in.
            max = 0;
            min = 0;
            bool firstFlag = true;
            for (int i = first; i < l.Count(); i++)
            {
                if (double.IsNaN(l[i]) || double.IsInfinity(l[i]))
                {
                    continue;
                }
                if (firstFlag)
                {
                    firstFlag = false;
                    max = l[i];
                    min = l[i];
                    continue;
                }
                if (l[i] > max)
                {
                    max = l[i];
                }
                if (l[i] < min)
                {
                    min = l[i];
                }
            }
        }
        /// <summary>
        /// K线行情的最大值最小值  sp
        /// </summary>
        /// <param name="l"></param>
        /// <param name="max"></param>
        /// <param name="min"></param>
        public static void getMaxtMinValue(List<global::CommonFunction.MarketData> l, out double max, out double min, int first = 0)
        {
            // A negative first is clamped to 0. If first is at or past the end, the loop never
            // runs and both bounds stay 0.
            max = 0;
            min = 0;

            if (first <= 0)
            {
                first = 0;
            }
            for (int i = first; i < l.Count(); i++)
            {
                // The first bar seeds max from highPrice and min from lowPrice, then widens both
                // with close and open. For high 10, low 8, open 9, close 11 this gives max 11 and
                // min 8. Later bars are tested on all four prices.
                if (i == first)
                {
                    max = l[i].highPrice;
                    min = l[i].lowPrice;
                    if (max < l[i].closePrice)
                    {
                        max = l[i].closePrice;
                    }
                    if (min > l[i].closePrice)
                    {
                        min = l[i].closePrice;
                    }
                    if (max < l[i].openPrice)
                    {
                        max = l[i].openPrice;
                    }
                    if (min > l[i].openPrice)
                    {
                        min = l[i].openPrice;
                    }
                }
                else
                {

                    if (l[i].highPrice > max)
                    {
                        max = l[i].highPrice;
                    }
                    if (l[i].lowPrice < min)
                    {
                        min = l[i].lowPrice;
                    }
                    if (l[i].openPrice > max)
                    {
                        max = l[i].openPrice;
                    }
                    if (l[i].openPrice < min)
                    {
                        min = l[i].openPrice;
                    }
                    if (l[i].closePrice > max)
                    {
                        max = l[i].closePrice;
                    }
                    if (l[i].closePrice < min)
                    {
                        min = l[i].closePrice;
                    }
                }
            }
        }
        /// <summary>
        /// Same scan over tradeVol only, with the same clamping of first and the same 0 and 0
        /// result when nothing is scanned.
        /// </summary>
        public static void getMaxMinVolValue(List<global::CommonFunction.MarketData> l, out double max, out double min, int first = 0)
        {
            max = 0;
            min = 0;

            if (first <= 0)
            {
                first = 0;
            }
            for (int i = first; i < l.Count(); i++)
            {
                if (i == first)
                {
                    max = l[i].tradeVol;
                    min = l[i].tradeVol;
                }
                else
                {
                    if (l[i].tradeVol > max)
                    {
                        max = l[i].tradeVol;
                    }
                    if (l[i].tradeVol < min)
                    {
                        min = l[i].tradeVol;
                    }
                }
            }
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// 把位图的关闭按钮提出来
        /// </summary>
        public static void DrawWindowsColseItem(UserControl f, DrawingContext dc, string drawType, Color backColor, double picWidth = 0, int CloseSize = 10)
        {
            // When picWidth is 0 the control's ActualWidth is used as the right edge. Each glyph
            // then steps left from that edge by CloseSize + 2.
            double xx = 0;
            if (picWidth == 0)
            {
                xx = f.ActualWidth;
            }
            else
            {
                xx = picWidth;
            }

            double yy = 1;
            Pen pen = new Pen();
            pen.Thickness = 0.8;
            Brush ybrush = new SolidColorBrush(backColor);
            pen.Brush = ybrush;

            

            // drawType is read as five flags at positions 0 to 4, so it needs at least five
            // characters. Each "1" draws one CloseSize square glyph. The glyphs pack from right to
            // left in flag order, so with width 200, size 10 and "11000" the first glyph sits at x
            // 188 and the second at x 176.
            if (drawType.Substring(0, 1) == "1")
            {
                // Only this glyph moves yy down by one more pixel. If flag 0 is off, the remaining
                // glyphs stay at y 1.
                xx = xx - CloseSize - 2; yy = yy + 1;
                Rect rect = new Rect(xx, yy, CloseSize, CloseSize);
                dc.DrawRectangle(null, pen, rect);
                dc.DrawLine(pen, new Point(xx, yy), new Point(xx + CloseSize, yy + CloseSize));
                dc.DrawLine(pen, new Point(xx, yy + CloseSize), new Point(xx + CloseSize, yy));
            }
            if (drawType.Substring(1, 1) == "1")
            {
                xx = xx - CloseSize - 2;
                Rect rect = new Rect(xx, yy, CloseSize, CloseSize);
                dc.DrawRectangle(null, pen, rect);
                Rect rect2 = new Rect(xx + 3, yy + 3, CloseSize - 6, CloseSize - 6);
                dc.DrawRectangle(null, pen, rect2);
            }
            if (drawType.Substring(2, 1) == "1")
            {
                xx = xx - CloseSize - 2;
                Rect rect = new Rect(xx, yy, CloseSize, CloseSize);
                dc.DrawRectangle(null, pen, rect);
                dc.DrawLine(pen, new Point(xx + CloseSize * 2 / 3, yy), new Point(xx + CloseSize * 2 / 3, yy + CloseSize));
            }
            if (drawType.Substring(3, 1) == "1")
            {
                xx = xx - CloseSize - 2;
                Rect rect = new Rect(xx, yy, CloseSize, CloseSize);
                dc.DrawRectangle(null, pen, rect);
                // A horizontal bar with its arrowhead at the left end. CloseSize / 2 is an
                // integer, so size 10 places the bar 5 pixels down.
                dc.DrawLine(pen, new Point(xx + 2, yy + CloseSize / 2), new Point(xx + CloseSize - 4, yy + CloseSize / 2));
                dc.DrawLine(pen, new Point(xx + 2, yy + CloseSize / 2), new Point(xx + 2 + 3, yy + CloseSize / 2 - 3));
                dc.DrawLine(pen, new Point(xx + 2, yy + CloseSize / 2), new Point(xx + 2 + 3, yy + CloseSize / 2 + 3));
            }
            if (drawType.Substring(4, 1) == "1")
            {
                xx = xx - CloseSize - 2;
                Rect rect = new Rect(xx, yy, CloseSize, CloseSize);
                dc.DrawRectangle(null, pen, rect);
                // The mirror of the previous glyph, with the arrowhead at the right end.
                dc.DrawLine(pen, new Point(xx + 2, yy + CloseSize / 2), new Point(xx + CloseSize - 4, yy + CloseSize / 2));
                dc.DrawLine(pen, new Point(xx + CloseSize - 2, yy + CloseSize / 2), new Point(xx + CloseSize - 2 - 3, yy + CloseSize / 2 - 3));
                dc.DrawLine(pen, new Point(xx + CloseSize - 2, yy + CloseSize / 2), new Point(xx + CloseSize - 2 - 3, yy + CloseSize / 2 + 3));
            }
        }

        #region 里面方法，先把所有的均线计算出来，放到图表上，最后返回
        /// <summary>
        /// 计算大盘位线，以屏幕最大值为参考，依次计算每个点的y坐标
        /// </summary>
        /// <param name="l"></param>
        /// <param name="screenMaxValue"></param>
        /// <param name="screenMinValue"></param>
        /// <param name="screenHeight"></param>
        /// <returns></returns>
        public static List<double> CalListValue(List<double> l, double screenMaxValue, double screenMinValue, double screenHeight, double picTopY)
        {
            List<double> r = new List<double>();
            // space is pixels per value unit. y = (max − v) · space + top, so the maximum maps to
            // picTopY and the minimum to picTopY + screenHeight. With max 110, min 100, height 200
            // and top 10, a value of 105 maps to 5 · 20 + 10 = 110.
            double space = screenHeight / (screenMaxValue - screenMinValue);
            for (int i = 0; i < l.Count(); i++)
            {
                double mdate = l[i];
                if (double.IsNaN(mdate))
                {
                    // NaN stays NaN so that the output keeps the same indices as the input, but
                    // infinities are not filtered.
                    r.Add(double.NaN);
                    continue;
                }
                double ytmp = (screenMaxValue - l[i]) * space + picTopY;
                r.Add(ytmp);
            }
            return r;
        }

        /// <summary>
        /// 计算时间点的y值
        /// </summary>
        public static double CallYValue(double l, double screenMaxValue, double screenMinValue, double screenHeight, double picTopY)
        {
            // The same mapping as CalListValue for one value. A NaN input simply comes out as NaN.
            double space = screenHeight / (screenMaxValue - screenMinValue);
            double ytmp = (screenMaxValue - l) * space + picTopY;
            return ytmp;
        }

        /// <summary>
        /// 计算大盘位线，以图区中线为零点依次计算每个点的y坐标，MACD专用
        /// </summary>
        /// <param name="l"></param>
        /// <param name="screenMaxValue"></param>
        /// <param name="screenHeight"></param>
        /// <returns></returns>
        public static List<double> CalListMACD(List<double> l, double screenMaxValue, double screenHeight, double picTopY)
        {
            List<double> r = new List<double>();
            // The range is taken as ±screenMaxValue around the vertical centre, so positive values
            // plot above the centre line and negative ones below. With max 2, height 100 and top
            // 0, space is 25: a value of 1 maps to 25 and −2 maps to 100.
            double space = screenHeight / (2.0 * screenMaxValue);
            for (int i = 0; i < l.Count(); i++)
            {
                double mdate = l[i];

                if (double.IsNaN(mdate))
                {
                    r.Add(double.NaN);
                    continue;
                }

                double ytmp = 0;
                // A zero takes the y of the previous raw value, and a leading zero sits on the
                // centre line. The previous value is not checked for NaN here.
                if (l[i] == 0)
                {
                    if (i != 0)
                    {
                        ytmp = (float)-l[i - 1] * space + picTopY + screenHeight / 2;
                    }
                    else
                    {
                        ytmp =  picTopY + screenHeight / 2;
                    }
                }
                else
                {
                    // The value is cast to float before scaling, which limits its precision to
                    // single precision.
                    ytmp = (float)-l[i] * space + picTopY + screenHeight / 2;
                }

                r.Add(ytmp);
            }
            return r;
        }

        /// <summary>
        /// 计算点到线的距离
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <returns></returns>
        public static double GetMinDistance(Point pt1, Point pt2, Point pt3)
        {
            double distance = 0;

            // Returns the distance to the infinite line through pt1 and pt2, not to the segment
            // between them. Equal pt1 and pt2 also take this vertical branch.
            if (pt1.X == pt2.X)//分母为0的情况：直线平行Y轴
            {
                distance = (float)Math.Abs(pt3.X - pt1.X);
            }
            else
            {
                double k = (pt2.Y - pt1.Y) / (pt2.X - pt1.X);//计算LineK的斜率
                double b = (pt2.X * pt1.Y - pt1.X * pt2.Y) / (pt2.X - pt1.X);//计算LineK的b

                // Uses the line y = kx + b in the form kx − y + b = 0. For pt1 (0,0), pt2 (2,2)
                // and pt3 (0,2), k is 1 and b is 0, so the distance is |0 − 2| / √2 ≈ 1.414.
                distance = Math.Abs(k * pt3.X - pt3.Y + b) / Math.Sqrt(k * k + 1);
            }

            return distance;
        }

        /// <summary>
        /// 计算两点间直线长度
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double GetTwoPointDistance(Point pt1, Point pt2)
        {
            // Plain Euclidean distance between the two points.
            return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }

        /// <summary>
        /// 判断该点是否在四边形内
        /// </summary>
        /// <param name="input"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static bool PointInRect(Point input, Point[] points)
        {
            // Compares the polygon's shoelace area with the sum of the triangles made by the input
            // and each edge. The two match only when the point lies inside or on the border of a
            // convex polygon, and any vertex count works. For the square (0,0), (2,0), (2,2),
            // (0,2), the point (1,1) gives four triangles of area 1 that total 4 and returns true,
            // while (3,1) gives a larger sum and returns false.
            bool inFlag = false;
            double smaRange = 0;
            double bigRange = 0;

            int count = points.GetLength(0);
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                //计算出四边形的面积
                smaRange += points[i].X * points[j].Y - points[j].X * points[i].Y;

                //四边形划分为三角形，计算出三个三角形面积之和
                bigRange += Math.Abs(input.X * points[i].Y - input.X * points[j].Y - points[i].X * input.Y + points[i].X
                             * points[j].Y + points[j].X * input.Y - points[j].X * points[i].Y);

            }

            // Both sums hold doubled areas until they are halved here. The polygon sum is signed,
            // so its absolute value removes the dependence on vertex winding.
            bigRange *= 0.5;
            smaRange = Math.Abs(smaRange * 0.5);
            // The tolerance is absolute. An empty array makes both sums 0 and returns true.
            if (Math.Abs(bigRange - smaRange) < 0.0000001) inFlag = true;
            return inFlag;
        }

        /// <summary>
        /// 判断该点是否在该点组成的线上
        /// </summary>
        /// <param name="input"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public static bool PointInLines(Point input, Point[] points)
        {
            // Only the distance to each vertex is tested, not to the segments between vertices. A
            // point counts as a hit when it lies strictly closer than 3 units to any vertex, and
            // an empty array returns false.
            for (int i = 0; i < points.Count(); i++)
            {
                double distance = Math.Sqrt((points[i].X - input.X) * (points[i].X - input.X) + (points[i].Y - input.Y) * (points[i].Y - input.Y));
                if (distance < 3)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据序号获得分割线的颜色对象
        /// </summary>
        /// <param name="brushIndex"></param>
        /// <returns></returns>
        public static Brush GetFengGeDefaultBrush(int brushIndex, int fengGe = 0)
        {
            // fengGe 0 selects the vertical-divider palette and any other value the horizontal
            // one. Indices 0 to 10 have fixed colours, and every other index, negative included,
            // gets the default. The results are the shared, frozen Brushes instances.
            if (fengGe == 0)//竖线分割专用颜色
            {
                switch (brushIndex)
                {
                    case 0: return System.Windows.Media.Brushes.OrangeRed;
                    case 1: return System.Windows.Media.Brushes.OliveDrab;
                    case 2: return System.Windows.Media.Brushes.NavajoWhite;
                    case 3: return System.Windows.Media.Brushes.MidnightBlue;
                    case 4: return System.Windows.Media.Brushes.MediumSpringGreen;
                    case 5: return System.Windows.Media.Brushes.MediumOrchid;
                    case 6: return System.Windows.Media.Brushes.LightYellow;
                    case 7: return System.Windows.Media.Brushes.LightSeaGreen;
                    case 8: return System.Windows.Media.Brushes.Gainsboro;
                    case 9: return System.Windows.Media.Brushes.DeepPink;
                    case 10: return System.Windows.Media.Brushes.Green;
                    default: return System.Windows.Media.Brushes.Peru;
                }
            }
            else//横线分割专用颜色
            {
                switch (brushIndex)
                {
                    case 0: return System.Windows.Media.Brushes.PaleVioletRed;
                    case 1: return System.Windows.Media.Brushes.AliceBlue;
                    case 2: return System.Windows.Media.Brushes.Beige;
                    case 3: return System.Windows.Media.Brushes.BlanchedAlmond;
                    case 4: return System.Windows.Media.Brushes.Brown;
                    case 5: return System.Windows.Media.Brushes.Chartreuse;
                    case 6: return System.Windows.Media.Brushes.CornflowerBlue;
                    case 7: return System.Windows.Media.Brushes.Cyan;
                    case 8: return System.Windows.Media.Brushes.DarkGoldenrod;
                    case 9: return System.Windows.Media.Brushes.DarkKhaki;
                    case 10: return System.Windows.Media.Brushes.Green;
                    default: return System.Windows.Media.Brushes.DarkOrange;
                }
            }
        }

        /// <summary>
        /// 根据实际的坐标，换算位图区的坐标
        /// </summary>
        /// <param name="unit">计量单位（为1表示不变）</param>
        /// <param name="tenPrice">实际价格</param>
        /// <param name="dotLen">小数位数</param>
        /// <returns>坐标对象</returns>
        public static double getPictureLineValue(int unit, double tenPrice, int dotLen)
        {
            try
            {
                // unit is divided by 10 to the power of dotLen in double arithmetic. With unit 32
                // and dotLen 2, tempUnit is 0.32.
                double tempUnit = unit / Math.Pow(10, dotLen);
                // Only the fractional part is rescaled. With tempUnit 0.32, a price of 5.5 becomes
                // 5 + 0.5 · 0.32 = 5.16, while unit 100 with dotLen 2 gives 1 and leaves the price
                // unchanged.
                if (tempUnit != 1 && unit != 0)
                {
                    // The cast truncates toward zero, so −5.5 splits into −5 and −0.5.
                    int int1 = (int)tenPrice;
                    double convertM = tempUnit * (tenPrice - int1);
                    return int1 + convertM;
                }
                else
                {
                    return tenPrice;
                }
            }
            catch
            {
                return tenPrice;
            }
        }

        /// <summary>
        /// 计算鼠标点击的x坐标是第几根线上的点
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static int getMouseMoveX(double x)
        {
            // Returns the index of the xIndex entry nearest to x. An exact match returns at once;
            // otherwise the first entry greater than x is found and compared with its left
            // neighbour.
            int xlen = xIndex.Count();

            int rxx = xlen - 1;
            // The last entry is never compared, so an x at or beyond it keeps rxx at the last
            // index.
            for (int i = 0; i < xlen - 1; i++)
            {
                if (xIndex[i] > x)
                {
                    rxx = i;
                    break;
                }
                else if (xIndex[i] == x)
                {
                    return i;
                }
            }

            //此情况点击在最左边
            if (rxx <= 1)
            {
                // An x below the second entry returns index 1. Index 0 comes back only on an exact
                // match with the first entry.
                return 1;
            }

            // The midpoint is computed in integer arithmetic. For x = 14.5 between entries 14 and
            // 16, the midpoint is 15 and index 6 (entry 14) is returned. For x = 15.2 the midpoint
            // is not greater than x, so index 7 (entry 16) is returned.
            double mid = (xIndex[rxx - 1] + xIndex[rxx]) / 2;
            if (mid > x)
            {
                return rxx - 1;
            }
            else
            {
                return rxx;
            }
        }

        /// <summary>
        /// 获取所长最大图最大值和最小值,按照P6的大图模式
        /// </summary>
        /// <param name="l">R对象List(List<MarketData>对象)</param>
        /// <param name="lk">全部K线List（拥有的总K线数据）</param>
        /// <param name="max">最大值</param>
        /// <param name="min">最小值</param>
        /// <param name="first"之前的数据判断>符合点(第一个点)</param>
        public static void twoGetMaxMinValue(List<global::CommonFunction.MarketData> l, List<global::CommonFunction.MarketData> lk, out double max, out double min, int first)
        {
            max = 0;
            min = 0;

            // l is the slice to be scaled and lk is the full bar list. An empty l or an empty lk
            // leaves both bounds at 0.
            if (null == l || l.Count() == 0 || lk.Count() == 0) { return; }

            int isTen = 0;
            for (int i = 0; i < l.Count(); i++)
            {
                // Each dateTime in l must have at least 15 characters. If any of them has
                // something other than "00" at positions 13 and 14, isTen is set, and first is
                // reset below.
                if (l[i].dateTime.Substring(13, 2) != "00")
                {
                    isTen = 1;
                    break;
                }
            }
            int indexFirst = 0;
            int downFirst = -1;
            // Walks l from the front until one of its dateTime values exists in lk, and records
            // that bar's index in lk as downFirst.
            while (downFirst == -1 && indexFirst < l.Count)
            {
                global::CommonFunction.MarketData fData = lk.FirstOrDefault(p => p.dateTime == l[indexFirst].dateTime);
                downFirst = lk.FindIndex(s => s == fData);
                indexFirst++;
            }
            int downLast = -1;
            indexFirst = l.Count - 1;
            // Walks l from the back in the same way to find downLast.
            while (downLast == -1 && indexFirst >= 0)
            {
                global::CommonFunction.MarketData lData = lk.FirstOrDefault(p => p.dateTime == l[indexFirst].dateTime);
                downLast = lk.FindIndex(s => s == lData);
                indexFirst--;
            }

            // If no dateTime of l is found in lk, the whole of lk is scanned from first instead.
            if (downLast == -1 || downFirst == -1)
            {
                getMaxtMinValue(lk, out max, out min, first);
                return;
            }
            // gLen is the inclusive span. For matches at indices 40 and 59, gLen is 20 and l1 is
            // lk[40..59]. A reversed pair takes everything from downFirst to the end of lk.
            int gLen = downLast - downFirst + 1;
            if (gLen <= 0)
            {
                gLen = lk.Count() - downFirst;
            }
            List<global::CommonFunction.MarketData> l1 = lk.GetRange(downFirst, gLen);
            if (isTen == 1)
            {
                first = 0;
            }
            // Here first is an offset into l1, not into lk.
            getMaxtMinValue(l1, out max, out min, first);
        }
        #endregion

        #endregion
    }
}
