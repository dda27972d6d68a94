/*
 * Carries the layout, colours, scaling bounds and drawing state of a minute chart, and works out
 * trading time from the market's open, its close and its list of breaks. Breaks are held as two
 * lists read pairwise by index, stopBeginList[i] with stopEndList[i], whose DateValue strings go
 * through NormalizeDate before DateTime.Parse. setDataCountOneDay turns these into a per-day
 * minute count padded to whole screens of timeMinutes. The TimeIsStop overloads test a time window
 * or a single time against the breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfPicture.CommonFunction;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.Minute
{
    public class MinuteLineValue
    {
        public bool drawTenCursor;
        public string formButton;
        public string heYueName;
        public double picTopHeight;
        public Color picTopTxtFontColor;
        public double picTopTxtSize;
        public string picTopTxtFontName;
        public double perPicHeight;
        public double perPicTxtSize;
        public double picLeftWidth;
        public double picRightWidth;
        public string picGridFontName;
        public double picGridFontSize;
        public double yesterdayPrice;
        public Color upYesPriceColor;
        public Color downYesPriceColor;
        public double minuteHeight;
        public double tradeVolHeight;
        public double maxMinutePrice;
        public double minMinutePrice;
        public double maxTradeVol;
        public Point MousePoint;
        public double timeHeight;
        public string marketDotLen;
        public DateTime marketBeginTime;
        public DateTime marketEndTime;
        public List<MinuteData> allDrawData;
        public MinuteData drawLastData;
        public double todayTotalPrice;
        public double todayTotalVol;
        public double otherTotalPrice;
        public double otherTotalVol;
        public int drawDataIndex;                       //用来画的数据下标
        public int mouseSelectDataIndex;
        public int drawDataDay;                         //用来记录当前数据下标中天数
        public int dataCountOneDay;                     //每天的数据计数
        public LineObject lineObject;                  //横竖线的画线对象
        public Color backGridColor;
        public Color gapLineColor;
        public int screenDrawCount;                     //每屏分时图时间长度
        public double picWidth;
        public double timeTxtFontSize;
        public string timeTxtFontName;
        public Color timeTxtFontColor;
        public Color otherdayFilleColor;
        public Color otherdayGapColor;
        public bool beginDraw;
        public Color minuteLineColor;
        public Color perLineColor;
        public string perPicTopFontName;
        public Color volLineColor;
        public double tenFontSize;
        public Color tenCursorTextColor;
        public Color tenCursorRectColor;
        public Color mouseSelectDataRectColor;
        public Color mouseSelectDataTxtColor;
        public double mouseSelectDataFontSize;
        public Color tenCursorColor;
        public Color yesterPriceColor;
        public double minutePicWidth;
        public double picFiveWidth;
        public HoldData holdDraw;                         //时间同步的持仓图
        public HoldData holdDraw2;
        public int comUnit = 0;
        public int dotLen = 0;
        /// <summary>
        /// Must hold at least as many entries as stopBeginList, since every loop indexes both lists
        /// by the same i up to stopBeginList.Count().
        /// </summary>
        public List<MinuteTimeDate> stopBeginList;
        public List<MinuteTimeDate> stopEndList;
        /// <summary>
        /// Minutes shown per screen. setDataCountOneDay pads the day length to a multiple of it,
        /// and the window overload of TimeIsStop reports it as the count of a window that is not
        /// inside any break.
        /// </summary>
        public int timeMinutes = 180;                //每屏的时间长度
        /// <summary>
        /// A 17-character value gets dashes after the year and month so DateTime.Parse accepts
        /// it; other lengths are returned as they are.
        /// </summary>
        internal static string NormalizeDate(string value)
        {
            if (value.Length == 17)
            {
                value = value.Substring(0, 4) + "-" + value.Substring(4, 2) + "-" + value.Substring(6, 2) + value.Substring(8);
            }
            return value;
        }
        public void setDataCountOneDay()
        {
            try
            {
                int dataCountOneDayTemp = 0;
                // Duration() makes the span positive whichever of begin and end is later; a 9:00
                // to 15:00 session gives 360 minutes.
                TimeSpan tsDuration = marketEndTime.Subtract(marketBeginTime).Duration();
                dataCountOneDayTemp = (int)(tsDuration.TotalMinutes);
                int stopCountTotal = 0;
                // Subtracts the length of each break; a break from 11:30 to 13:00 takes 90 minutes
                // off, leaving 270.
                for (int i = 0; i < stopBeginList.Count(); i++)
                {
                    
                    
                    string end = stopEndList[i].DateValue;
                    string begin = stopBeginList[i].DateValue;
                    DateTime ss = DateTime.Parse(NormalizeDate(end));
                    DateTime sb = DateTime.Parse(NormalizeDate(begin));
                    TimeSpan ts = ss.Subtract(sb);
                    stopCountTotal += (int)(ts.TotalMinutes);
                }
                dataCountOneDay = dataCountOneDayTemp - stopCountTotal;

                // Rounds up to whole screens: 270 % 180 is 90, so 90 is added and the count
                // becomes 360. A count that is already a multiple of timeMinutes is left as it is.
                if (dataCountOneDay % timeMinutes != 0)
                {
                    dataCountOneDay += timeMinutes - (dataCountOneDay % timeMinutes);
                }
                    
            }
            catch (System.Exception ex)
            {
                // A break string that DateTime.Parse rejects, or a stopEndList shorter than
                // stopBeginList, ends the method here with only the stack trace logged, and
                // dataCountOneDay keeps its earlier value.
                PicErrLogFile.picMinuteErrorLog.log(4, "setDataCountOneDay:" + ex.StackTrace);
            }
        }
        /// <summary>
        /// If the window lies wholly inside a break, it is widened to that break and drawCount
        /// becomes 0.
        /// </summary>
        public bool TimeIsStop(ref DateTime drawTimeBegin,ref DateTime drawTimeEnd ,out int drawCount)
        {
            // Starts as a full screen. Unlike setDataCountOneDay, this overload does not catch a
            // failed Parse, so the exception reaches the caller.
            drawCount = timeMinutes;
            bool isStop = false;
            for (int i = 0; i < stopBeginList.Count(); i++)
            {
                string end = stopEndList[i].DateValue;
                string begin = stopBeginList[i].DateValue;
                DateTime ss = DateTime.Parse(NormalizeDate(end));
                DateTime sb = DateTime.Parse(NormalizeDate(begin));
                TimeSpan ts1 = sb.Subtract(drawTimeBegin);
                TimeSpan ts2 = ss.Subtract(drawTimeEnd);
                TimeSpan ts = ss.Subtract(sb);        //两时间日期的差值
                // Both bounds are inclusive, so a window exactly equal to a break matches; the
                // first matching break wins and ends the loop. Windows that overlap a break only
                // in part, or miss it, fall to the branches below, which both keep drawCount at
                // timeMinutes.
                if (System.DateTime.Compare(drawTimeBegin, sb) >= 0 && System.DateTime.Compare(drawTimeEnd,ss)<= 0)
                {
                    drawCount = 0;
                    drawTimeBegin = sb;
                    drawTimeEnd = ss;
                    isStop = true;
                    break;
                }
               else if ((System.DateTime.Compare(drawTimeEnd , sb) <= 0) && ( System.DateTime.Compare(drawTimeBegin, ss)<0))
               {
                   drawCount = timeMinutes;
               }
                else 
               {
                   drawCount = timeMinutes;
               }
               
            }
            return isStop;
        }

        /// <summary>
        /// A time counts as stopped if it is after a break's start and up to its end inclusive,
        /// or after marketEndTime.
        /// </summary>
        public bool TimeIsStop(DateTime drawTime, out int drawCount)
        {
            // 1 marks a tradable minute and 0 a stopped one. The start of a break is itself not
            // stopped, because the comparison with sb is strict.
            drawCount = 1;
            bool isStop = false;
            for (int i = 0; i < stopBeginList.Count(); i++)
            {
                string end = stopEndList[i].DateValue;
                string begin = stopBeginList[i].DateValue;
                DateTime ss = DateTime.Parse(NormalizeDate(end));
                DateTime sb = DateTime.Parse(NormalizeDate(begin));
                // The marketEndTime test sits inside the loop, so with no breaks listed it is
                // never made and every time counts as tradable.
                if ((System.DateTime.Compare(drawTime, sb) > 0) && (System.DateTime.Compare(drawTime, ss) <= 0) || System.DateTime.Compare(drawTime, marketEndTime) > 0)
                {
                    drawCount = 0;
                    isStop = true;
                    break;
                }
            }
            return isStop;
        }
    }
}
