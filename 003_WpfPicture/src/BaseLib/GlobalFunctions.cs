/*
 * Lookup helpers for chart code: contract info by code from GlobalValues.stockInfoDic, a price
 * returned unchanged, and lenient decimal parsing.
 */
namespace BaseLib
{
    public static class GlobalFunctions
    {
        /// <summary>
        /// 按合约代码取合约信息，没有时返回 null
        /// </summary>
        public static StockInfo GetStockInfo(string code, TradeType type)
        {
            StockInfo info;
            // The type argument is not used; checking for null first stops the dictionary lookup
            // from throwing on a null key.
            return code != null && GlobalValues.stockInfoDic.TryGetValue(code, out info) ? info : null;
        }

        /// <summary>
        /// 把价格换算成图上的价格；十进制报价的合约两者相同
        /// </summary>
        public static double getRealPrice(StockInfo info, double price)
        {
            return price;
        }

        /// <summary>
        /// 把文字转换成 decimal，不是数字时返回 0
        /// </summary>
        public static decimal PaseDecimal(string s)
        {
            decimal value;
            // Text that is not a number, such as "abc", gives 0, the same as a real "0".
            return decimal.TryParse(s, out value) ? value : 0;
        }
    }
}
