namespace CommonFunction
{
    /// <summary>
    /// 表达式中单词的类型
    /// </summary>
    public enum LetterType
    {
        /// <summary>
        /// 数字
        /// </summary>
        Number,
        /// <summary>
        /// 运算符 + - * / ^
        /// </summary>
        SimpleOp,
        /// <summary>
        /// 比较运算符 &gt; &lt; ! = &gt;= &lt;= != ==
        /// </summary>
        ANDOrLetter,
        LeftBrace,
        RightBrace,
        /// <summary>
        /// 行情数据 close/high/low/vol/amount/open
        /// </summary>
        MarketData,
        /// <summary>
        /// 参数列表中的名称
        /// </summary>
        MarketParamter,
        /// <summary>
        /// 函数
        /// </summary>
        Function,
    }
}
