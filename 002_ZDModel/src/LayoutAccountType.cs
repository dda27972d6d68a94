using ZDUtility.Attributes;

namespace ZDModel
{
    /// <summary>
    /// 账户类型，标题叫法按照排版要求
    /// </summary>
    public enum LayoutAccountType
    {
        /// <summary>
        /// 全部账户
        /// </summary>
        AllAccountLayout,
        /// <summary>
        /// 期货账户
        /// </summary>
        FuturesAccountLayout,
        /// <summary>
        /// 股票账户
        /// </summary>
        StockAccountLayout,
    }
}
