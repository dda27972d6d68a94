/*
 * A plain container for one contract's five-level quote, with every price and volume kept as text.
 * Level one uses the fields prefixed with last, and levels two to five use numbered price and
 * volume pairs; nothing here parses or checks the values.
 */
namespace CommonFunction
{
    /// <summary>
    /// 五档行情(报价盘口)，所有值都是文字
    /// </summary>
    public class FiveMarketData
    {
        /// <summary>
        /// 合约名称
        /// </summary>
        public string code;
        /// <summary>
        /// Latest, open, high and low prices of the contract, as text.
        /// </summary>
        public string lastPrice;
        public string lastOpen;
        public string lastHigh;
        public string lastLow;
        /// <summary>
        /// 昨收
        /// </summary>
        public string lastOldClose;
        public string lastNumber;
        public string lastFilledNumber;
        public string lastHoldNumber;
        /// <summary>
        /// 买一、卖一
        /// </summary>
        public string lastBuyPrice;
        public string lastBuyNumber;
        public string lastSalePrice;
        public string lastSaleNumber;
        /// <summary>
        /// Bid levels two to five, each stored as a price field and a volume field.
        /// </summary>
        public string BuyPrice2;
        public string BuyNumber2;
        public string BuyPrice3;
        public string BuyNumber3;
        public string BuyPrice4;
        public string BuyNumber4;
        public string BuyPrice5;
        public string BuyNumber5;
        /// <summary>
        /// Ask levels two to five, in the same price and volume layout as the bids.
        /// </summary>
        public string SalePrice2;
        public string SaleNumber2;
        public string SalePrice3;
        public string SaleNumber3;
        public string SalePrice4;
        public string SaleNumber4;
        public string SalePrice5;
        public string SaleNumber5;
        public string hideBuyPrice;
        public string hideBuyNumber;
        public string hideSalePrice;
        public string hideSaleNumber;
    }
}
