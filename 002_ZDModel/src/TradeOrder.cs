/*
 * Declares the quick-trade mode choices and a small bindable holder pairing the chosen mode with
 * the trade source type. Each setter stores its value and raises PropertyChanged under a literal
 * name, without checking for change.
 */
namespace ZDModel
{
    /// <summary>
    /// Explicit values 0 to 2; the number is the mode's identity if it is stored or compared as an
    /// integer.
    /// </summary>
    public enum ModeType
    {
        /// <summary>
        /// 双击买卖
        /// </summary>
        LTwoKey = 0,
        /// <summary>
        /// 双击买卖 价格递增
        /// </summary>
        LThreeKey = 1,
        /// <summary>
        /// 2	双击买卖，弹出交易窗口
        /// </summary>
        CTwoKey = 2,
    }
    public class TradeOrder : AbstractBaseInfo
    {
        /// <summary>
        /// 快捷交易方式
        /// </summary>
        public ModeType EModeType
        {
            get
            {
                return eModeType; 
            }
            set { eModeType = value;
            NotifyPropertyChanged("EModeType");
            }
        }

        /// <summary>
        /// Both fields start at their enums' zero value, LTwoKey and Futures, until they are set.
        /// </summary>
        private ModeType eModeType;
        private TradeSourceType eTradeType;

        public TradeSourceType ETradeType
        {
            get { return eTradeType; }
            set
            {
                eTradeType = value;
                NotifyPropertyChanged("ETradeType");
            }
        }
    }
}
