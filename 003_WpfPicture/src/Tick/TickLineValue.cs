/*
 * Holds the colors, fonts, sizes, data lists, view indexes and mouse state of a tick chart as
 * public mutable fields with no logic of its own; any code holding the instance reads and writes
 * them directly, and each value stays until overwritten.
 */
using System.Collections.Generic;
using WpfPicture.CommonFunction;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace WpfPicture.Tick
{
    public class TickLineValue
    {
        /// <summary>
        /// Color is a struct, so any color field left unset is all-zero, which is fully transparent
        /// black.
        /// </summary>
        public Color tickLineBackColor;
        public Color gridColor;
        public string gridTxtFontName;
        //图形上方高度和文字大小
        public double picTopHeight;
        public double picTopTxtSize;
        public Color picTopTxtColor;
        public string picTopTxtFontName;
        //图形左右边框宽度
        public double picLeftWidth;
        public double picRightWidth;
        //图形下方价格曲线高度、文字大小、文字颜色
        public double perPicTxtHeight;
        public double perPicTxtSize;
        public Color perPicTxtColor;
        public string perPicTxtFontName;
        //左上角、左下角昨日文字的颜色
        public Color hYesterDayColor;
        public Color lYesterDayColor;
        //左右文字大小
        public double leftRightFontSize;

        public Color perLineColor;
        public Color tickLineColor;
        public Color tickVolColor;

        public Color timeColor;
        public double timeHeight;
        public string timeFontName;
        public double timeFontSize;

        /// <summary>
        /// Starts null, as do both lists below, so it must be assigned before any member is
        /// accessed.
        /// </summary>
        public TickText tickText = null;
        //合约名称
        public string heYueName;
        //昨持仓颜色
        public Color pYesterdayColor;
        //分钟图整个图形的高度
        public double tickHeight;
        //分钟图最大值
        public double tickMaxValue;

        /// <summary>
        /// Nothing in this class keeps this value at or below tickMaxValue.
        /// </summary>
        public double tickMinValue;
        //当前合约的最大成交量
        public double volHeight;
        //分钟最大量
        public double volMaxValue;
        //所有的分钟图数据
        public List<TickData> allTickData = null;
        //绘制的数据变量，包括绘制的数据索引总数；从第几个索引开始
        public List<TickData> drawTickData = null;
        /// <summary>
        /// Nothing in this class ties these to allTickData, so whoever sets them must keep the
        /// start index plus the count within the list.
        /// </summary>
        public int drawDataIndex;
        public int drawDataCount;
        public double picWidth;
        /// <summary>
        /// Defaults to 0, which is itself a valid index, so no value here marks an empty selection.
        /// </summary>
        public int mouseSelectDataIndex;
        public Color tenCursorTextColor;
        public Color tenCursorRectColor;
        public bool drawTenCursor;
        public Color tenCursor;
        public Color mouseSelectDataRectColor;
        public Color mouseSelectDataTxtColor;
        public Color gapLineColor;
        public double mouseSelectDataFontSize;
        //小数点
        public string marketDotLen;
        public double tenFontSize;//十字光标字体大小
        public LineObject lineObject;
        /// <summary>
        /// Defaults to (0,0) until it is set.
        /// </summary>
        public Point MousePoint;
        //绘制最后一张图
        public bool drawLastPic;
        //当前屏幕号
        public int currentScreen;
        //控制屏幕绘制
        public bool beginDraw;
        //左轴价格坐标
        public double yPrice;
        //分时图宽度 tick
        public double tickPicWidth;
        //五档盘口的宽度
        public double picFiveWidth;
        //秒级tick 整跳还是三跳数据，从平台传入
        public int comUnit;
        //数据小数点
        public int dotLen;
        //副图
        public string formButton;
    }
}
