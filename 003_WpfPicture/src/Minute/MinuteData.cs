/*
 * Holds one minute of price, volume and position values and maps the price and volume onto screen
 * Y coordinates. Each scale setter stores a new bound or height and, only when it differs from the
 * stored one, recomputes newPriceY and perPriceY or tradeVolY. So newPrice, perPrice and tradeVol
 * should be set before the scale. Changing priceTop or tradeVolTop, or the prices afterwards,
 * recomputes nothing.
 */
using WpfPicture.CommonFunction;

namespace WpfPicture.Minute
{
    public class MinuteData
    {
        private double priceMaxValue;
        private double priceMinValue;
        private double priceScreenHeight;
        public double priceTop;
        private double tradeVolMax;
        private double tradeVolScreenHeight;
        public double tradeVolTop;

        public string dateTime { get; set; }
        public double newPrice { get; set; }
        public double newPriceY { get; set; }
        public double tradeVol { get; set; }
        public double tradeVolY { get; set; }
        public double holdVol { get; set; }
        public double yesDayPrice { get; set; }
        public int dayNum { get; set; }
        public double perPrice { get; set; }
        public double perPriceY { get; set; }
        public string tradeDay;

        public double PriceMaxValue
        {
            set
            {
                if (priceMaxValue != value)
                {
                    priceMaxValue = value;
                    newPriceY = CalPriceY(newPrice);
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }

        public double PriceMinValue
        {
            set
            {
                if (priceMinValue != value)
                {
                    priceMinValue = value;
                    newPriceY = CalPriceY(newPrice);
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }

        public double PriceScreenHeight
        {
            set
            {
                if (priceScreenHeight != value)
                {
                    priceScreenHeight = value;
                    newPriceY = CalPriceY(newPrice);
                    perPriceY = CalPriceY(perPrice);
                }
            }
        }
        public double TradeVolMax
        {
            set
            {
                if (tradeVolMax != value)
                {
                    tradeVolMax = value;
                    tradeVolY = CalVolY(tradeVol);
                }
            }
        }

        public double TradeVolScreenHeight
        {
            get
            {
                return tradeVolScreenHeight;
            }
            set
            {
                if (tradeVolScreenHeight != value)
                {
                    tradeVolScreenHeight = value;
                    tradeVolY = CalVolY(tradeVol);
                }
            }
        }

        /// <summary>
        /// Maps a price into the band starting at priceTop, with higher prices giving smaller Y.
        /// With max 110, min 90, height 200 and top 10, a price of 100 gives (110 - 100) * 10 + 10
        /// = 110. Returns 0 while the height is still 0.
        /// </summary>
        public double CalPriceY(double yValue)
        {
            if (priceScreenHeight == 0) return 0;
            double yMulValue = priceScreenHeight / (priceMaxValue - priceMinValue);
            yValue = (priceMaxValue - yValue) * yMulValue + priceTop;
            return yValue;

        }

        /// <summary>
        /// Scales volume from zero up to tradeVolMax into the band below tradeVolTop. With max
        /// 1000, height 100 and top 300, a volume of 250 gives 750 * 0.1 + 300 = 375, and zero
        /// volume lands at the band's bottom, top + height.
        /// </summary>
        public double CalVolY(double yValue)
        {
            if (tradeVolScreenHeight == 0) return 0;
            double yMulValue = tradeVolScreenHeight / tradeVolMax;
            yValue = (tradeVolMax - yValue) * yMulValue + tradeVolTop;
            return yValue;
        }
    }
}
