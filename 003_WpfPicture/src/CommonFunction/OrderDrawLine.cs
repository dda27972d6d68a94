/*
 * Holds one order for drawing on the chart: instrument, order reference, side, price, volume,
 * price-type and validity codes, a trigger offset and the Y position of its line, plus a short
 * text label.
 */
namespace WpfPicture.CommonFunction
{
    public class OrderDrawLine
    {
        /// <summary>
        /// 合约Id
        /// </summary>
        public string Ins
        {
            get;
            set;
        }
        /// <summary>
        /// 报单编号
        /// </summary>
        public string OrderRef
        {
            get;
            set;
        }
        /// <summary>
        /// 买卖
        /// </summary>
        public int Direction
        {
            get;
            set;
        }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price
        {
            // Price is a decimal and prints with its own scale, so 10.50 stays 10.50 in the label.
            get;
            set;
        }
        /// <summary>
        /// 数量
        /// </summary>
        public uint Vol
        {
            get;
            set;
        }
        /// <summary>
        /// 价格类型
        /// </summary>
        public int PriceType
        {
            get;
            set;
        }
        /// <summary>
        /// 有效类型
        /// </summary>
        public int GoOnOption
        {
            get;
            set;
        }
        /// <summary>
        /// 条件成交点位信息
        /// </summary>
        public int PriceFloat
        {
            get;
            set;
        }
        /// <summary>
        /// 该条记录所在的Y轴位置
        /// </summary>
        public double YValue
        {
            get;
            set;
        }
        /// <summary>
        /// 返回所需表现的数据字符串
        /// </summary>
        /// <returns></returns>
        public string DataString(int language)
        {
            // Direction 1 to 4 picks buy, sell, close or reverse, and language 1 gives Chinese
            // while -1 gives English; any other pair returns an empty string. Example: Direction
            // 2, language -1, Vol 3, Price 10.5 gives "SellShort:3Shares10.5", with no space
            // between the parts.
            if (Direction == 1 && language == 1)
                return "买:" + Vol.ToString() + "手" + Price.ToString();
            else if (Direction == 1 && language == -1)
                return "Buy:" + Vol.ToString() + "Shares" + Price.ToString();
            else if (Direction == 2 && language == 1)
                return "卖:" + Vol.ToString() + "手" + Price.ToString();
            else if (Direction == 2 && language == -1)
                return "SellShort:" + Vol.ToString() + "Shares" + Price.ToString();
            else if (Direction == 3 && language == 1)
                return "平仓:" + Vol.ToString() + "手" + Price.ToString();
            else if (Direction == 3 && language == -1)
                return "Close:" + Vol.ToString() + "Shares" + Price.ToString();
            else if (Direction == 4 && language == 1)
                return "反手:" + Vol.ToString() + "手" + Price.ToString();
            else if (Direction == 4 && language == -1)
                return "Reserve:" + Vol.ToString() + "Shares" + Price.ToString();
            else
                return "";
        }

    }
}
