/*
 * Holds the label strings for the chart's floating tip box as public fields initialized inline, so
 * a caller can replace any label after construction.
 */
using System.Windows;
using System.Windows.Controls;

using static WpfPicture.KLine.KLineChart;
using static WpfPicture.KLine.Tools;
using System.Windows.Controls.Primitives;

namespace WpfPicture.KLine
{
    public class KLineText
    {
        //浮动层提示框
        public string Text_CrossBox_Time = "时 间";
        /// <summary>
        /// Two-character labels put a space between the characters, while three-character labels do
        /// not, which keeps the label widths close.
        /// </summary>
        public string Text_CrossBox_Open = "开 盘";
        public string Text_CrossBox_High = "最 高";
        public string Text_CrossBox_Low = "最 低";
        public string Text_CrossBox_Close = "收盘价";
        public string Text_CrossBox_TradedVol = "成交量";
        public string Text_CrossBox_Hold = "持仓量";
        public string Text_CrossBox_UpdownRatio = "幅 度";
        public string Text_CrossBox_RiseFall = "涨 跌";

        public KLineText()
        {
        }
    }
}
