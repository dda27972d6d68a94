using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 图表的通用接口
    /// </summary>
    public interface InPicture
    {
        /// <summary>
        /// 设置是选中状态
        /// </summary>
        /// <param name="b">选中状态</param>
        void SetSelected(bool b);

        /// <summary>
        /// 返回是否是选中状态
        /// </summary>
        /// <returns>真选中，否未选中</returns>
        bool getSelected();

        /// <summary>
        /// 画图操作
        /// </summary>
        /// <param name="dc">作图对象</param>
        void DrawPaint(DrawingContext dc);

        /// <summary>
        /// 指定图表上移动指定距离
        /// </summary>
        /// <param name="mX">X轴方向上移动</param>
        /// <param name="mY">Y轴方向上移动</param>
        void MovePaint(DrawingContext dc, double mX, double mY);

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="mX">当前X坐标</param>
        /// <param name="mY">当前Y坐标</param>
        void MoveOver(double mX, double mY);

        /// <summary>
        /// 判断当前点是否选中线段
        /// </summary>
        /// <param name="p">当前坐标</param>
        /// <returns>假未选中，真选中</returns>
        bool SelectPic(Point p);

        /// <summary>
        /// 判断当前区域选中
        /// </summary>
        /// <param name="rec">当前选中区域</param>
        /// <returns>假未选中，真选中</returns>
        bool SelectPic(Rect rec);

        /// <summary>
        /// 把图表数据保存到文本中
        /// </summary>
        void SavePicToTxt();

        /// <summary>
        /// 获取当前图表的类型
        /// </summary>
        /// <returns></returns>
        int GetPicType();
    }
}
