/*
 * Declares three enums for the search UI. LanType and TradeSourceType are plain numbered choices.
 * SearchTabType gives each tab one bit and a set of display labels. Each SearchTabType member
 * carries three LanguageAttribute entries, numbered 0 to 2 like LanType, plus a ShowHideAttribute
 * set to true.
 */
using ZDUtility.Attributes;

namespace ZDModel
{
    public enum LanType
    {
        CN = 0,
        EN = 1,
        TC = 2,
    }
    /// <summary>
    /// Sequential values 0 to 3, not bit flags.
    /// </summary>
    public enum TradeSourceType
    {
        Futures = 0,
        Stock = 1,
        FuturesInner = 2,
        Options = 3,
    }
    /// <summary>
    /// Values after All are single bits: Futures is 2, FuturesCN 4, Stock 8 and Option 16. Bit 1 is
    /// skipped. Two tabs can be packed into one number, for example Futures | Stock is 10. All is
    /// 0, so it holds no bit, and masking any value with All gives 0.
    /// </summary>
    public enum SearchTabType
    {
        /// <summary>
        /// 全部
        /// </summary>
        [LanguageAttribute(0,"全部")
        , LanguageAttribute(1,"All")
        , LanguageAttribute(2,"全部")
        , ShowHideAttribute(true)]
        All = 0,
        /// <summary>
        /// 期货
        /// </summary>
        [LanguageAttribute(0,"期货")
        , LanguageAttribute(1,"Futures")
        , LanguageAttribute(2,"期貨")
        , ShowHideAttribute(true)]
        Futures = 1 << 1,
        /// <summary>
        /// 国内期货
        /// </summary>
        [LanguageAttribute(0,"国内期货")
        , LanguageAttribute(1,"FuturesCN")
        , LanguageAttribute(2,"國內期貨")
        , ShowHideAttribute(true)]
        FuturesCN = 1 << 2,
        /// <summary>
        /// 股票
        /// </summary>
        [LanguageAttribute(0,"股票")
        , LanguageAttribute(1,"Stock")
        , LanguageAttribute(2,"股票")
        , ShowHideAttribute(true)]
        Stock = 1 << 3,
        /// <summary>
        /// 期权
        /// </summary>
        [LanguageAttribute(0,"期权")
        , LanguageAttribute(1,"Option")
        , LanguageAttribute(2,"期權")
        , ShowHideAttribute(true)]
        Option = 1 << 4,
    }
}
