namespace CommonFunction.Draw
{
    /// <summary>
    /// 日志优先级，传给 WritePicLog.log (值越小，优先级越高)
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// 一般信息，低于错误(4、5)，在配置优先级 11 下仍会写入
        /// </summary>
        public const int infoSearch = 10;
    }
}
