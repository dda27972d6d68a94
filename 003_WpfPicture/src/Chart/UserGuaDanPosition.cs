/*
 * Holds a pending order's price and formats it as a line label, with a Chinese prefix when
 * language is 1.
 */
namespace Chart
{
    /// <summary>
    /// 交易端的挂单
    /// </summary>
    public class UserGuaDanPosition
    {
        public double PosPrice;

        /// <summary>
        /// 挂单线上的文字；language 1 中文，其它英文
        /// </summary>
        public string DataString(int language, string dotFormat)
        {
            return (language == 1 ? "挂单:" : "Order:") + PosPrice.ToString(dotFormat);
        }
    }
}
