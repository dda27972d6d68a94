namespace Update
{
    /// <summary>
    /// 日志优先级(值越小，优先级越高)，传给 WritePicLog.log
    /// </summary>
    public static class LogLevel
    {
        /// <summary>
        /// 系统错误，最高优先级
        /// </summary>
        public const int SYSTEMERROR = 1;
    }
}
