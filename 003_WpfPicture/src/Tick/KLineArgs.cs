/*
 * Holds the texts and per-tick data for the lightning chart. TickText carries the captions that
 * the mouse overlay draws, with built-in defaults. TickData keeps one tick's price, average price,
 * volume and hold values, and caches each one's screen Y coordinate. Its scale setters (PriceMax,
 * PriceMin, ScreenTickHeight, VolMax, ScreenVolHeight) recompute those Y values when the scale
 * changes. The prices and the top offsets picTopY and picVolTopY therefore have to be set before
 * the scales for the cached Y values to be right.
 */
namespace WpfPicture.Tick
{
    public class Args
    {
        public Args()
        {

        }
    }

    /// <summary>
    /// 闪电图显示的文本
    /// </summary>
    public class TickText
    {
        /// <summary>
        /// 主图标题
        /// </summary>
        public string Title_Main = "闪电图";
        /// <summary>
        /// 均线标题
        /// </summary>
        public string Title_AgvLine = "均线";

        /// <summary>
        /// 成交量(图表左上方)
        /// </summary>
        public string Title_TradedVol = "成交量";

        /// <summary>
        /// 鼠标十字线右侧时间
        /// </summary>
        public string Text_CrossBox_Time = "时 间";

        /// <summary>
        /// 鼠标十字线右侧价位
        /// </summary>
        public string Text_CrossBox_Price = "价 位";

        /// <summary>
        /// 鼠标十字线右侧涨跌
        /// </summary>
        public string Text_CrossBox_Updown = "涨 跌";

        /// <summary>
        /// 鼠标十字线右侧幅度
        /// </summary>
        public string Text_CrossBox_UpdownRatio = "幅 度";

        /// <summary>
        /// 鼠标十字线右侧成交量
        /// </summary>
        public string Text_CrossBox_TradedVol = "成交量";

        /// <summary>
        /// 鼠标十字线右侧均价
        /// </summary>
        public string Text_CrossBox_AvgPrice = "均 价";

        /// <summary>
        /// 鼠标十字线右侧持仓
        /// </summary>
        public string Text_CrossBox_Hold = "持 仓";
    }

    /// <summary>
    /// The scale fields are write-only from outside and are read only by the two Y calculations
    /// below.
    /// </summary>
    public class TickData
    {
        private double priceMax = 0;
        /// <summary>
        /// 获取或设置交易时间
        /// </summary>
        public string dateTime
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置最新价
        /// </summary>
        public double newPrice
        {
            get;
            set;
        }

        /// <summary>
        /// The cached screen Y of newPrice; assigning newPrice alone does not update it, only a
        /// scale setter does.
        /// </summary>
        public double newPriceY
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置交易量
        /// </summary>
        public double tradeVol
        {
            get;
            set;
        }

        /// <summary>
        /// 交易量的Y坐标值
        /// </summary>
        public double tradeVolY
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置持仓量
        /// </summary>
        public double holdVol
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置昨收
        /// </summary>
        public double yesDayPrice { get; set; }

        /// <summary>
        /// The tick's average price, shown in the overlay's average-price row; perPriceY is its
        /// cached screen Y.
        /// </summary>
        public double perPrice { get; set; }

        public double perPriceY { get; set; }

        /// <summary>
        /// 最高价
        /// </summary>
        public double PriceMax
        {
            set
            {
                // Recalculation runs only when the value really changes, so setting the same
                // maximum again leaves Y values stale after a price has changed.
                if (priceMax != value)
                {
                    priceMax = value;
                    perPriceY = CalPriceYValue(perPrice);
                    newPriceY = CalPriceYValue(newPrice);
                }
            }
        }

        private double priceMin = 0;
        public double PriceMin
        {
            set
            {
                if (priceMin != value)
                {
                    priceMin = value;
                    perPriceY = CalPriceYValue(perPrice);
                    newPriceY = CalPriceYValue(newPrice);
                }
            }
        }

        /// <summary>
        /// Top of the price area in screen coordinates; it is read during recalculation, but
        /// setting it does not trigger one.
        /// </summary>
        public double picTopY { get; set; }

        private double screenTickHeight = 0;
        public double ScreenTickHeight
        {
            set
            {
                if (screenTickHeight != value)
                {
                    screenTickHeight = value;
                    perPriceY = CalPriceYValue(perPrice);
                    newPriceY = CalPriceYValue(newPrice);
                }
            }
        }

        private double volMax = 0;
        public double VolMax
        {
            set
            {
                if (volMax != value)
                {
                    volMax = value;
                    tradeVolY = CalVolYValue(tradeVol);
                }
            }
        }
        
        /// <summary>
        /// Top of the volume area; like picTopY, setting it recomputes nothing.
        /// </summary>
        public double picVolTopY { get; set; }

        private double screenVolHeight = 0;
        public double ScreenVolHeight
        {
            set
            {
                if (screenVolHeight != value)
                {
                    screenVolHeight = value;
                    tradeVolY = CalVolYValue(tradeVol);
                }
            }
        }

        /// <summary>
        /// 计算价格的Y轴坐标值
        /// </summary>
        /// <param name="yValue"></param>
        /// <returns></returns>
        private double CalPriceYValue(double yValue)
        {
            // Linear map from price to screen Y, with priceMax at the top: max 110, min 90, height
            // 200 and picTopY 10 give 10 px per unit, so price 100 maps to (110-100)*10+10 = 110.
            // While both bounds are equal, as they are at their initial 0, the double division
            // yields infinity or NaN instead of throwing.
            double fValue = screenTickHeight / (priceMax - priceMin);
            yValue = (priceMax - yValue) * fValue + this.picTopY;
            return yValue;
        }

        /// <summary>
        /// 计算交易量得y轴坐标
        /// </summary>
        /// <param name="yValue"></param>
        /// <returns></returns>
        private double CalVolYValue(double yValue)
        {
            // Volume grows upward from the area's bottom: volMax 1000, height 100 and picVolTopY
            // 300 give 0.1 px per unit, so volume 250 maps to 375 and volume 0 to 400, the bottom
            // edge.
            double fValue = screenVolHeight / volMax;
            yValue = (volMax - yValue) * fValue + this.picVolTopY;
            return yValue;
        }
    }


}
