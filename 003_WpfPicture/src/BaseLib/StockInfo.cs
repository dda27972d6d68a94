using System;

namespace BaseLib
{
    /// <summary>
    /// 价格修正方向
    /// </summary>
    public enum ChangeDirection
    {
        /// <summary>
        /// 取最近的有效价格
        /// </summary>
        Null,
    }

    /// <summary>
    /// 交易品种类型
    /// </summary>
    public enum TradeType
    {
        期权,
    }

    /// <summary>
    /// 合约信息
    /// </summary>
    public class StockInfo
    {
        /// <summary>
        /// 合约代码
        /// </summary>
        public string code;
        /// <summary>
        /// 最小变动价位
        /// </summary>
        public decimal priceTick;
        /// <summary>
        /// 最新价的文字，"—" 表示没有价格
        /// </summary>
        public string currPrice;

        /// <summary>
        /// 把价格修正为最小变动价位的整数倍
        /// </summary>
        public decimal CorrectPrice(decimal price, ChangeDirection direction)
        {
            if (priceTick <= 0)
            {
                return price;
            }
            return Math.Round(price / priceTick, MidpointRounding.AwayFromZero) * priceTick;
        }
    }
}
