namespace CommonFunction
{
    /// <summary>
    /// 一根K线的行情数据
    /// </summary>
    public class MarketData
    {
        /// <summary>
        /// 时间，格式 "yyyyMMdd HH:mm:ss"
        /// </summary>
        public string dateTime;
        public double openPrice;
        public double highPrice;
        public double lowPrice;
        public double closePrice;
        /// <summary>
        /// 成交量
        /// </summary>
        public double tradeVol;
        /// <summary>
        /// 持仓量
        /// </summary>
        public double holdVol;
    }
}
