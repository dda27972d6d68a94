/*
 * Keeps the open, high, low and close of one bar together with their screen Y values, and draws
 * the bar either as a filled or hollow candle or as a bar with side ticks. Each price setter maps
 * its price to Y at once through calKLineYValue, using the top, height and value range from the
 * screen properties, so those must be set before the prices. When any screen property changes,
 * cal_YValue makes the next price setters recompute Y even for an unchanged price; drawing clears
 * the flag. Drawing records the bar's centre X in picX, which DrawProtected uses to place its
 * markers.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    public class KLinePicDraw
    {

        #region 字段
        public string dateTime
        {
            get;
            set;
        }

        /// <summary>
        /// True after a screen property changed and until the next draw; forces the price setters
        /// to redo the Y mapping.
        /// </summary>
        private bool cal_YValue;
        private double picTopY;
        public double PicTopY
        {
            set { if (picTopY != value) { picTopY = value; cal_YValue = true; } }
        }
        private double screenHeight;
        public double ScreenHeight
        {
            set { if (screenHeight != value) { screenHeight = value; cal_YValue = true; } }
        }
        private double screenMaxValue;
        public double ScreenMaxValue
        {
            set { if (screenMaxValue != value) { screenMaxValue = value; cal_YValue = true; } }
        }
        private double screenMinValue;
        public double ScreenMinValue
        {
            set { if (screenMinValue != value) { screenMinValue = value; cal_YValue = true; } }
        }

        private double highPrice;
        public double HighPrice
        {
            get
            {
                return highPrice;
            }
            set
            {
                if (highPrice != value)
                {
                    highPrice = value;
                    // A changed price is always remapped; an unchanged one only when the screen
                    // settings moved since the last draw. A price that is not set again after a
                    // screen change keeps its old Y.
                    hightPriceY = calKLineYValue(highPrice);
                }
                else if (cal_YValue)
                {
                    hightPriceY = calKLineYValue(highPrice);
                }
            }
        }
        /// <summary>
        /// Screen Y of the high, valid only after HighPrice has been set with the screen properties
        /// in place.
        /// </summary>
        private double hightPriceY;
        public double HightPriceY
        {
            get
            {
                return hightPriceY;
            }
        }
        private double openPrice;
        public double OpenPrice
        {
            get
            {
                return openPrice;
            }
            set
            {
                if (openPrice != value)
                {
                    openPrice = value;
                    openPriceY = calKLineYValue(openPrice);
                }
                else if (cal_YValue)
                {
                    openPriceY = calKLineYValue(openPrice);
                }
            }
        }
        private double openPriceY;

        private double closePrice;
        public double ClosePrice
        {
            get
            {
                return closePrice;
            }
            set
            {
                if (closePrice != value)
                {
                    closePrice = value;
                    closePriceY = calKLineYValue(closePrice);
                }
                else if (cal_YValue)
                {
                    closePriceY = calKLineYValue(closePrice);
                }
            }
        }
        private double closePriceY;
        private double lowPrice;
        public double LowPrice
        {
            get
            {
                return lowPrice;
            }
            set
            {
                if (lowPrice != value)
                {
                    lowPrice = value;
                    lowPriceY = calKLineYValue(lowPrice);
                }
                else if (cal_YValue)
                {
                    lowPriceY = calKLineYValue(lowPrice);
                }
            }
        }
        private double lowPriceY;
        public double LowPriceY
        {
            get
            {
                return lowPriceY;
            }
        }

        public int drawType { get; set; }

        public int DrawTag { get; set; }

        /// <summary>
        /// Centre X of the bar from the latest draw call; zero until DrawPic has run with picType 1
        /// or 2.
        /// </summary>
        public double picX;
        #endregion

        #region 方法

        public KLinePicDraw()
        {
            cal_YValue = false;
            drawType = 0;
        }

        private double calKLineYValue(double price)
        {
            // An empty range would divide by zero, so every price then maps to the top of the
            // area.
            if (screenMaxValue == screenMinValue)
            {
                return picTopY;
            }
            // Prices map linearly, with higher prices at smaller Y. Example: picTopY 50,
            // screenHeight 200, range 100 to 110, price 105: scale 20, Y = (110-105)*20+50 = 150.
            // The maximum maps to 50 and the minimum to 250.
            double screenYValue = screenHeight / (screenMaxValue - screenMinValue); //计算出的画面Y轴最大值与最小值的比例
            double tempY = (screenMaxValue - price) * screenYValue + picTopY;
            return tempY;
        }

        /// <summary>
        /// 绘制K线图
        /// </summary>
        public void DrawPic(int picType, DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft, Color upColor, Color dowColor, Color udColor)
        {
            // picType 1 draws a candle and 2 draws a bar with open and close ticks; any other
            // value draws nothing and leaves picX unchanged.
            if (picType == 1)
            {
                DrawKLinePic(dc, index, kLineWidth, picGap, drawLeft, upColor, dowColor, udColor);
            }
            else if (picType == 2)
            {
                DrawPaintUS(dc, index, kLineWidth, picGap, drawLeft, upColor, dowColor, udColor);
            }
        }

        private void DrawKLinePic(DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft, Color upColor, Color dowColor, Color udColor)
        {
            cal_YValue = false;
            // Each slot is 2*kLineWidth wide plus picGap, and tempX is its centre. Example: index
            // 3, kLineWidth 4, picGap 2, drawLeft 10 gives 3*10+10+4 = 44.
            double tempX = index * (2 * kLineWidth + picGap) + drawLeft + kLineWidth;
            picX = tempX;

            // A falling bar has open as the higher price, so openPriceY lies above closePriceY.
            // The body runs from openPriceY down to closePriceY, filled with dowColor.
            if (openPrice > closePrice)
            {
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(dowColor);
                myPen.Brush = myBrush;
                myPen.Thickness = 1.0;

                // Wicks are drawn only when they have length, so a bar whose high equals its open
                // gets no upper wick.
                if (hightPriceY < openPriceY)
                {
                    dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, openPriceY));
                }

                System.Windows.Rect cRect;
                if (kLineWidth > 0 && (closePriceY - openPriceY) > 0)
                {
                    cRect = new Rect(tempX - kLineWidth, openPriceY, 2 * kLineWidth, closePriceY - openPriceY);
                }
                else
                {
                    // A zero-height body or a non-positive width is replaced by a 1 by 1 rectangle
                    // so a mark still appears.
                    cRect = new Rect(tempX - kLineWidth, openPriceY, 1, 1);
                }
                dc.DrawRectangle(myBrush, myPen, cRect);

                if (lowPriceY > closePriceY)
                {
                    dc.DrawLine(myPen, new Point(tempX, closePriceY), new Point(tempX, lowPriceY));
                }

            }
            else if (openPrice == closePrice)
            {
                // Equal open and close draw a cross: the full high-low line plus a horizontal line
                // across the body width at the open.
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(udColor);
                myPen.Brush = myBrush;
                myPen.Thickness = 1.0;

                dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, lowPriceY));
                dc.DrawLine(myPen, new Point(tempX - kLineWidth, openPriceY), new Point(tempX + kLineWidth, openPriceY));

            }
            else
            {
                // A rising bar uses upColor with a hollow body (null fill), with the body's top at
                // closePriceY.
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(upColor);
                myPen.Brush = myBrush;
                myPen.Thickness = 1.0;

                if (hightPriceY < closePriceY)
                {
                    dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, closePriceY));
                }
                System.Windows.Rect aRect;
                if (kLineWidth > 0 && (openPriceY - closePriceY) > 0)
                {
                    aRect = new Rect(tempX - kLineWidth, closePriceY, 2 * kLineWidth, openPriceY - closePriceY);
                }
                else
                {
                    aRect = new Rect(tempX - kLineWidth, closePriceY, 1, 1);
                }
                dc.DrawRectangle(null, myPen, aRect);

                if (lowPriceY > openPriceY)
                {
                    dc.DrawLine(myPen, new Point(tempX, openPriceY), new Point(tempX, lowPriceY));
                }
            }
        }

        /// <summary>
        /// Bar form: one high-low line, the open as a tick to the left of centre and the close as a
        /// tick to the right, drawn with a slightly thicker 1.2 pen.
        /// </summary>
        private void DrawPaintUS(DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft, Color upColor, Color dowColor, Color udColor)
        {
            try
            {
                cal_YValue = false;
                double tempX = index * (2 * kLineWidth + picGap) + drawLeft + kLineWidth;
                picX = tempX;
                if (openPrice > closePrice)
                {
                    Pen myPen = new Pen();
                    Brush myBrush = new SolidColorBrush(dowColor);
                    myPen.Brush = myBrush;
                    myPen.Thickness = 1.2;

                    dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, lowPriceY));
                    dc.DrawLine(myPen, new Point(tempX - kLineWidth, openPriceY), new Point(tempX, openPriceY));
                    dc.DrawLine(myPen, new Point(tempX + kLineWidth, closePriceY), new Point(tempX, closePriceY));
                }
                else if (openPrice == closePrice)
                {
                    Pen myPen = new Pen();
                    myPen.Thickness = 1.2;
                    Brush myBrush = new SolidColorBrush(udColor);
                    myPen.Brush = myBrush;
                    dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, lowPriceY));
                    // With equal prices the two ticks merge into one horizontal line across the
                    // full width.
                    dc.DrawLine(myPen, new Point(tempX - kLineWidth, openPriceY), new Point(tempX + kLineWidth, closePriceY));
                }
                else
                {
                    Pen myPen = new Pen();
                    myPen.Thickness = 1.2;
                    Brush myBrush = new SolidColorBrush(upColor);
                    myPen.Brush = myBrush;

                    dc.DrawLine(myPen, new Point(tempX, hightPriceY), new Point(tempX, lowPriceY));
                    dc.DrawLine(myPen, new Point(tempX - kLineWidth, openPriceY), new Point(tempX, openPriceY));
                    dc.DrawLine(myPen, new Point(tempX + kLineWidth, closePriceY), new Point(tempX, closePriceY));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 3 returns the close Y, 4 the high Y, and any other code the low Y; the open Y has no
        /// accessor.
        /// </summary>
        public double getPriceYValue(int intType)
        {
            if (intType == 3)
            {
                return closePriceY;
            }
            else if (intType == 4)
            {
                return hightPriceY;
            }
            else
            {
                return lowPriceY;
            }
        }
        #endregion

        /// <summary>
        /// Draws filled circles of radius kLineWidth-1 beyond the wick ends: Tag 1 below the low in
        /// udColor, Tag 2 above the high in upColor, any other value both. Each centre is
        /// kLineWidth+2 past the wick, and X comes from picX, so the bar must have been drawn
        /// first. Tag is also stored in DrawTag.
        /// </summary>
        public void DrawProtected(DrawingContext dc, double kLineWidth, Color upColor, Color udColor, int Tag)
        {
            DrawTag = Tag;
            if (Tag == 1)
            {
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(udColor);
                myPen.Brush = myBrush;

                dc.DrawEllipse(myBrush, myPen, new Point(picX, lowPriceY + (kLineWidth + 2)), kLineWidth - 1, kLineWidth - 1);
            }
            else if (Tag == 2)
            {
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(upColor);
                myPen.Brush = myBrush;
                dc.DrawEllipse(myBrush, myPen, new Point(picX, hightPriceY - (kLineWidth + 2)), kLineWidth - 1, kLineWidth - 1);
            }
            else
            {
                Pen myPen = new Pen();
                Brush myBrush = new SolidColorBrush(udColor);
                myPen.Brush = myBrush;
                dc.DrawEllipse(myBrush, myPen, new Point(picX, lowPriceY + (kLineWidth + 2)), kLineWidth - 1, kLineWidth - 1);

                Pen mPen = new Pen();
                Brush mBrush = new SolidColorBrush(upColor);
                mPen.Brush = mBrush;
                dc.DrawEllipse(mBrush, mPen, new Point(picX, hightPriceY - (kLineWidth + 2)), kLineWidth - 1, kLineWidth - 1);
            }
            return;
        }
    }
}
