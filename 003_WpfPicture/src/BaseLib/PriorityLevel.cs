namespace BaseLib
{
    /// <summary>
    /// 日志优先级，传给 WritePicLog.log (值越小，优先级越高)
    /// </summary>
    public enum PriorityLevel
    {
        WARN = 5,
    }
}
