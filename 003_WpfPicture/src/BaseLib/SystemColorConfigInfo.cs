using System.Windows.Media;

namespace BaseLib
{
    /// <summary>
    /// 系统颜色配置
    /// </summary>
    public class SystemColorConfigInfo
    {
        public ChartColorConfig ChartConfig = new ChartColorConfig();
    }

    /// <summary>
    /// 图表颜色配置
    /// </summary>
    public class ChartColorConfig
    {
        /// <summary>
        /// 坐标轴上价格标签的背景色
        /// </summary>
        public Color CoverBackColor = Colors.Black;
        /// <summary>
        /// 最新价线的颜色
        /// </summary>
        public Color LatestPriceLineColor = Colors.Yellow;
    }
}
