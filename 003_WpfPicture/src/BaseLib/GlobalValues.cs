using System.Collections.Generic;

namespace BaseLib
{
    /// <summary>
    /// 客户端的全局数据，由客户端(宿主)填入
    /// </summary>
    public static class GlobalValues
    {
        /// <summary>
        /// 所有指标定义，按指标名(PicPart.pic_Name)
        /// </summary>
        public static Dictionary<string, StrategyInfo> strategyAllDic = new Dictionary<string, StrategyInfo>();

        /// <summary>
        /// 所有合约信息，按合约代码
        /// </summary>
        public static Dictionary<string, StockInfo> stockInfoDic = new Dictionary<string, StockInfo>();

        /// <summary>
        /// 系统颜色配置
        /// </summary>
        public static SystemColorConfigInfo SystemColorConfig = new SystemColorConfigInfo();
    }
}
