/*
 * Draws one volume bar whose top comes from the traded volume and whose colour comes from
 * comparing open and close. Open and close are stored only for that colour choice. TradeVol is
 * mapped to Y at once, with the same linear scale and cal_YValue rule as the price bars, so the
 * screen properties must be set before TradeVol.
 */
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    public class KRectDraw
    {
       
        #region 字段
        public string dateTime
        {
            get;
            set;
        }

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

        private double openPrice;
        public double OpenPrice
        {           
            set {
                if (openPrice != value)
                {
                    openPrice = value; 
                 }             
            }
        }      
        private double closePrice;
        public double ClosePrice
        {
            set
            {
                if (closePrice != value)
                {
                    closePrice = value;              
                }              
            }
        }

        private double tradeVol;
        public double TradeVol
        {
            set
            {
                if (tradeVol != value)
                {
                    tradeVol = value;
                    tradeVolY = calKLineYValue(tradeVol);
                }
                else if (cal_YValue)
                {
                    tradeVolY = calKLineYValue(tradeVol);
                }
            }
        }
        private double tradeVolY;

        #endregion

        #region 方法

        public KRectDraw()
        {
            cal_YValue = false;
        }

        /// <summary>
        /// Maps a volume to Y, with higher volumes nearer picTopY.
        /// </summary>
        private double calKLineYValue(double price)
        {
            double screenYValue = screenHeight / (screenMaxValue - screenMinValue); //计算出的画面Y轴最大值与最小值的比例
            double tempY = (screenMaxValue - price) * screenYValue + picTopY;
            return tempY;
        }


        public void DrawRectPic(DrawingContext dc, int index, double kLineWidth, double picGap, double drawLeft, Color upColor, Color dowColor, Color udColor)
        {
            // Clears the flag so an unchanged TradeVol is not remapped unless a screen property
            // changes again.
            cal_YValue = false;
            double tempX = index * (2 * kLineWidth + picGap) + drawLeft + kLineWidth;

            Pen myPen = new Pen();
            Brush myBrush;
            // Falling bars use dowColor, equal ones udColor and rising ones upColor, for both fill
            // and outline.
            if (openPrice > closePrice)
            {
                myBrush = new SolidColorBrush(dowColor);
                myPen.Brush = myBrush;
            }
            else if (openPrice == closePrice)
            {
                myBrush = new SolidColorBrush(udColor);
                myPen.Brush = myBrush;
            }
            else
            {
                myBrush = new SolidColorBrush(upColor);
                myPen.Brush = myBrush;
            }
            System.Windows.Rect cRect;
            // The bar runs from tradeVolY down to the bottom of the area at picTopY +
            // screenHeight. Example: picTopY 300, screenHeight 100, range 0 to 1000, volume 250: Y
            // = 300+75 = 375 and height = 100-75 = 25, ending at 400.
            if (kLineWidth > 0 && (screenHeight - (tradeVolY - picTopY)) > 0)
            {
                cRect = new Rect(tempX - kLineWidth, tradeVolY, 2 * kLineWidth, screenHeight - (tradeVolY - picTopY));
            }
            else
            {
                // A volume at or below the range minimum, or a non-positive width, gives a 1 by 1
                // rectangle at tradeVolY.
                cRect = new Rect(tempX - kLineWidth, tradeVolY, 1, 1);
            }

            if (cRect.Width > 0 && cRect.Height > 0)
            {
                dc.DrawRectangle(myBrush, myPen, cRect);
            }
        }
        #endregion
    }
}
