namespace CommonFunction
{
    /// <summary>
    /// 指标参数：类型 "1" 为数值参数，类型 "2" 为公式，由 ZDMarketExpression.CalAllExpression 计算
    /// </summary>
    public class Paramter
    {
        public string par_Name;
        public string par_Type;
        /// <summary>
        /// 公式文字，例如 "MA(CLOSE,N)"
        /// </summary>
        public string par_CalStr;
        /// <summary>
        /// 数值参数的文字，或公式的计算结果(List&lt;double&gt;)
        /// </summary>
        public object par_Value;
    }
}
