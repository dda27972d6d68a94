/*
 * Holds the Chinese words for long, short and lot used on chart position labels.
 */
namespace Chart
{
    /// <summary>
    /// 图上持仓标签的文字
    /// </summary>
    public class TimeText
    {
        public string Text_Position_Long = "多";
        public string Text_Position_Short = "空";
        public string Text_Position_Unit = "手";
    }
}
