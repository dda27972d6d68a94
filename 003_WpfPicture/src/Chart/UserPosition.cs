namespace Chart
{
    /// <summary>
    /// 交易端的持仓
    /// </summary>
    public class UserPosition
    {
        /// <summary>
        /// true 多头，false 空头
        /// </summary>
        public bool LongShort;
        public int PosVol;
        public double PosAvgPrice;
        /// <summary>
        /// 持仓盈亏
        /// </summary>
        public double PosProfit;
        public double PosSetProfitPrice;
        public double PosSetProfitDot;
        public double PosSetStoplossPrice;
        public double PosSetStoplossDot;
    }
}
