namespace BaseLib
{
    /// <summary>
    /// 一个指标的定义
    /// </summary>
    public class StrategyInfo
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        public string DrawName;
        /// <summary>
        /// 画图位置："1" 主图(替换主图内容)、"2" 叠加在主图、"3" 副图
        /// </summary>
        public string DrawPos;
        /// <summary>
        /// 参数，每行 "名称:=默认值,最小值,最大值;"
        /// </summary>
        public string Pars;
        /// <summary>
        /// 公式，每行 "名称:=公式;" (中间值) 或 "名称:公式;" (画线)
        /// </summary>
        public string Argos;
    }
}
