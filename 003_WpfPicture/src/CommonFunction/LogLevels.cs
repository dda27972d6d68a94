namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 日志优先级，传给 WritePicLog.log (值越小，优先级越高)
    /// </summary>
    public static class WpfPicErrSeverity
    {
        public const int PIC_ERR_SEVERITY_ERROR = 4;
    }

    /// <summary>
    /// 自画图形的类型，与 InPicture.GetPicType 比较
    /// </summary>
    public enum PictureType
    {
        /// <summary>
        /// 水平线(DrawLinePic，画图类型 4)，其 Y 随价格坐标重算
        /// </summary>
        DrawLine = 4,
    }
}

namespace Privolor.UserControl.Component
{
    /// <summary>
    /// 日志类型，转成 int 传给 WritePicLog.log
    /// </summary>
    public enum LogType
    {
        APP = 5,
    }
}
