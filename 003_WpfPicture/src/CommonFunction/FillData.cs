/*
 * Plain data record for one executed trade: the time kept as a string, the price, the filled
 * quantity and an integer direction code. It has no behaviour and checks none of its values.
 */
namespace WpfPicture.CommonFunction
{
    public class FillData
    {
        /// <summary>
        /// 交易时间
        /// </summary>
        public string dateTime
        {
            get;
            set;
        }
        /// <summary>
        /// 交易点位
        /// </summary>
        public double newPrice
        {
            get;
            set;
        }
        /// <summary>
        /// 交易量
        /// </summary>           
        public int fillNUm
        {
            get;
            set;
        }
        /// <summary>
        /// 交易方向
        /// </summary>
        public int fillDir
        {
            get;
            set;
        }
    }
}
