/*
 * Static holder, shared across the process, for three picture log writers and the last mouse X and
 * Y; the logs stay null until assigned.
 */
using BaseLib;

namespace WpfPicture.CommonFunction
{
    public class PicErrLogFile
    {
        public static WritePicLog picTicketErrorLog;    //报单失败日志
        public static WritePicLog picMinuteErrorLog;    //开平仓日志
        public static WritePicLog picErrorLog;          //错误日志
        public static double XPoint;      //鼠标点位
        public static double YPoint;
    }
}
