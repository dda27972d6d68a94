namespace CommonFunction
{
    /// <summary>
    /// 指标画线：名称、公式和计算结果
    /// </summary>
    public class DrawParamter
    {
        public string par_Name;
        public string par_CalStr;
        /// <summary>
        /// 计算结果(List&lt;double&gt;)
        /// </summary>
        public object par_value;
    }
}
