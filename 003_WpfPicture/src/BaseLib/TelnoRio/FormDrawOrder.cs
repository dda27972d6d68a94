/*
 * One shared object holds the draw-to-order settings the chart reads on mouse order actions.
 * Action is -1 when nothing is pending, and CleanAction puts it back to -1 so a later click places
 * no order.
 */
namespace BaseLib.TelnoRio.Forms
{
    /// <summary>
    /// 画线下单的设置：用户在下单窗口中选好，图上用鼠标下单、改单、撤单时读取
    /// </summary>
    public class FormDrawOrder
    {
        /// <summary>
        /// Created once when the type loads and never replaced, so every caller reads and writes
        /// the same settings.
        /// </summary>
        private static readonly FormDrawOrder instance = new FormDrawOrder();

        public static FormDrawOrder Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// -1 没有动作，0 改单，其它为新单的买卖方向
        /// </summary>
        public int Action { get; set; } = -1;
        public uint Vol { get; set; }
        public int PriceType { get; set; }
        public int GoOnOption { get; set; }
        public int PriceFloat { get; set; }
        /// <summary>
        /// 是否分时图改单
        /// </summary>
        public bool ISFENSHIMODIFYORDER { get; set; }

        /// <summary>
        /// 下单后清除动作，下一次点击不会再下单
        /// </summary>
        public void CleanAction()
        {
            Action = -1;
        }
    }
}
