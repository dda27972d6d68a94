/*
 * Draws a market-quote panel along the right edge of a WPF control. The panel has a centred name
 * line, rows for the last sell and buy prices, a block for current price, change, percentage,
 * previous close, open, high and low, a ladder of up to five sell and five buy levels, and a list
 * of recent trades. Callers supply data through MyMarketData, AddTradeData and the setter-only
 * style properties, and OnRender reads all of it again on every render. OnRender moves down the
 * shared top field row by row and returns early once the next row would pass the control's height.
 * While drawing the ladder it stores each level's rectangle in fiveXYList, so MouseSelectXY can
 * map a point back to a level flag and price as of the last render. FiveUpDown chooses between two
 * orders of the same sections, and each render also trims ListTradeData to the rows that fit.
 */
using CommonFunction;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.Test
{
    /// <summary>
    /// All settings live in plain fields. Only the MyMarketData and DrawFivePic setters call
    /// InvalidateVisual, so a new font, colour, RowGap, DotLen, FontName, HeYueName or FiveUpDown
    /// shows up only when something else causes a redraw, for example assigning MyMarketData again.
    /// Most properties are write-only, so a caller cannot read back what it set except for the
    /// colours and flags that have getters.
    /// </summary>
    public class FivePic : UserControl
    {

        /// <summary>
        /// Vertical spacing added after every row and every separator line. It is also the offset
        /// between the ladder's centre line and the first buy row, so changing it moves the whole
        /// buy half and widens the first buy hit rectangle by the same amount.
        /// </summary>
        double rowGap = 2; //行距离
        #region 属性
        /// <summary>
        /// Stores the gap without redrawing. Negative values are accepted and would pull rows up
        /// over each other, because every row advance is a height plus rowGap with no clamp.
        /// </summary>
        public double RowGap
        {
            set
            {
                if (rowGap != value)
                {
                    rowGap = value;
                }
            }
        }

        /// <summary>
        /// titleFontSize is used only for the name line. newValueFontSize is used for the 最新, 涨跌,
        /// 幅度, 昨收, 开盘, 最高 and 最低 rows. buySaleFontSize is used for the 卖出 and 买入 rows.
        /// fivePriceFontSize is used for the ladder and the trade list, and it also sets dyHeight,
        /// the pitch of every ladder row and the unit used to count trade rows.
        /// </summary>
        int titleFontSize;     //合约名称字体大小
        int newValueFontSize; //最新数值字体大小
        int buySaleFontSize;  //买卖数字字体大小
        int fivePriceFontSize;//五档数值字体大小

        /// <summary>
        /// Write-only, with no redraw on change. The new size takes effect at the next render, when
        /// the name text is measured again for centring and for advancing top.
        /// </summary>
        public int TitleFontSize
        {
            set
            {
                if (titleFontSize != value)
                {
                    titleFontSize = value;
                }
            }
        }
        public int NewValueFontSize
        {
            set
            {
                if (newValueFontSize != value)
                {
                    newValueFontSize = value;
                }
            }
        }

        /// <summary>
        /// Affects both the 卖出 and 买入 rows, whose label heights then decide how far top advances
        /// past each of them.
        /// </summary>
        public int BuySaleFontSize
        {
            set
            {
                if (buySaleFontSize != value)
                {
                    buySaleFontSize = value;
                }
            }
        }
        /// <summary>
        /// Changing this changes dyHeight. That changes how many ladder rows fit and where every
        /// hit rectangle in fiveXYList lands at the next render.
        /// </summary>
        public int FivePriceFontSize
        {
            set
            {
                if (fivePriceFontSize != value)
                {
                    fivePriceFontSize = value;
                }
            }
        }

        /// <summary>
        /// A family name that is wrapped in a FontFamily and passed through ToString into every
        /// Typeface, so every text in the panel uses the same family. InitPar sets the default to
        /// "宋体".
        /// </summary>
        string fontName; //字体
        public string FontName
        {
            set
            {
                if (fontName != value)
                {
                    fontName = value;
                }
            }
        }

        /// <summary>
        /// heYueNameColor also colours every fixed label, the quantities in the 卖出 and 买入 rows, and
        /// the 昨收 value. It is not limited to the name line. sellOutColor colours the sell half of
        /// the ladder.
        /// </summary>
        Color heYueNameColor;  //标题颜色
        Color sellOutColor;     //卖出颜色

        /// <summary>
        /// Has a getter, unlike most style properties, so callers can read the colour used for
        /// labels. Setting it does not redraw.
        /// </summary>
        public System.Windows.Media.Color HeYueNameColor
        {
            get { return heYueNameColor; }
            set
            {
                if (heYueNameColor != value)
                {
                    heYueNameColor = value;
                }
            }
        }

        /// <summary>
        /// Also used for the brush of the unseen sample text that is measured for dyHeight. Only
        /// that text's height matters, so this colour has no effect on layout.
        /// </summary>
        public System.Windows.Media.Color SellOutColor
        {
            get { return sellOutColor; }
            set
            {
                if (sellOutColor != value)
                {
                    sellOutColor = value;
                }
            }
        }

        /// <summary>
        /// Write-only. The field it sets is declared below and is used only for the buy half of the
        /// ladder.
        /// </summary>
        public System.Windows.Media.Color BuyInColor
        {
            set
            {
                if (buyInColor != value)
                {
                    buyInColor = value;
                }
            }
        }

        Color buyInColor;    //买入颜色

        /// <summary>
        /// Holds every quote string that OnRender draws. InitPar puts a new instance here, so the
        /// first render has an object to read. If a caller assigns null through MyMarketData, the
        /// first member access throws, and the catch in OnRender logs it.
        /// </summary>
        FiveMarketData myMarketData;

        /// <summary>
        /// The setter replaces the reference without comparing and always invalidates. Reassigning
        /// the same object after changing its fields, for example after ClearFiveData, is therefore
        /// the way to force a redraw. The getter returns the live object, so edits made through it
        /// change what the next render shows.
        /// </summary>
        public FiveMarketData MyMarketData
        {
            get { return myMarketData; }
            set
            {
                myMarketData = value;
                this.InvalidateVisual();
            }
        }


        /// <summary>
        /// Number of decimals used only for the 涨跌 value, through the format "f" + dotLen. With
        /// dotLen 2, a change of 0.5 prints as "0.50". InitPar does not set it, so it starts at 0.
        /// The 幅度 percentage always uses two decimals whatever this holds.
        /// </summary>
        int dotLen;  //小数点位数

        public int DotLen
        {
            set
            {
                if (dotLen != value)
                {
                    dotLen = value;
                }
            }
        }


        /// <summary>
        /// Left x of the text columns, recomputed at the start of every render as ActualWidth -
        /// fivePicWidth + 4. Example: ActualWidth 600 and fivePicWidth 240 give 364. Separator
        /// lines then run from 360 to 604, starting 4 units left of drawLeft.
        /// </summary>
        double drawLeft;   //放置的X坐标

        /// <summary>
        /// Colour for a value that parses strictly greater than lastOldClose. The matching down
        /// colour is used for equal or lower values. In the ladder-first layout's 卖出 and 买入 rows,
        /// the down colour is also used when either string fails to parse.
        /// </summary>
        Color upColor;

        public System.Windows.Media.Color UpColor
        {
            set
            {
                if (upColor != value)
                {
                    upColor = value;
                }
            }
        }

        /// <summary>
        /// Chosen whenever a compared value is not above the previous close, so an unchanged price
        /// is drawn in this colour rather than a neutral one.
        /// </summary>
        Color downColor;

        public System.Windows.Media.Color DownColor
        {
            set
            {
                if (downColor != value)
                {
                    downColor = value;
                }
            }
        }

        /// <summary>
        /// Colour of pLine, the default-thickness pen used for every separator line, including the
        /// centre line between the sell and buy halves of the ladder.
        /// </summary>
        Color lineColor; //线颜色
        public System.Windows.Media.Color LineColor
        {
            set
            {
                if (lineColor != value)
                {
                    lineColor = value;
                }
            }
        }

        /// <summary>
        /// Used for the trade list's three headers and all of its cells. No trade value is coloured
        /// by comparison with the previous close.
        /// </summary>
        Color tradeColor; //成交列表颜色
        public System.Windows.Media.Color TradeColor
        {
            set
            {
                if (tradeColor != value)
                {
                    tradeColor = value;
                }
            }
        }

        /// <summary>
        /// Panel width. Only the double constructor sets it, and nothing else in the class writes
        /// it. A control built with the parameterless constructor keeps 0, which makes drawLeft
        /// equal ActualWidth + 4 and every medSpace 0, so all columns share one x.
        /// </summary>
        double fivePicWidth;  //五档宽度
        /// <summary>
        /// Running y cursor. It is reset to 2 at each render, advanced past every row and line, and
        /// its value at the ladder decides fristLineY and the trade-row count.
        /// </summary>
        double top; //上坐标

        /// <summary>
        /// When false, OnRender returns right after computing drawLeft and top, so none of the
        /// panel is drawn and neither fiveXYList nor ListTradeData is touched.
        /// </summary>
        bool drawFivePic;  //是否绘制五档数据。

        /// <summary>
        /// The only style-like property whose setter redraws, and only when the value actually
        /// changes.
        /// </summary>
        public bool DrawFivePic
        {
            get { return drawFivePic; }
            set
            {
                if (drawFivePic != value)
                {
                    drawFivePic = value;
                    this.InvalidateVisual();
                }
            }
        }
        string heYueName;  //合约名称
        /// <summary>
        /// While the field is null the getter returns the placeholder "合约名称", so the name line
        /// always has text. An empty string is returned as is.
        /// </summary>
        public string HeYueName
        {
            get
            {
                if (heYueName == null)
                    return "合约名称";
                else
                    return heYueName;
            }
            set
            {
                if (value != heYueName)
                {
                    heYueName = value;
                }
            }
        }
        
        int fiveUpDown = 1;
        /// <summary>
        /// With 1, the default, the 卖出/买入 and price-summary rows come first, then the ladder and
        /// trades. Any other value draws the ladder first, then those rows, then trades. The setter
        /// does not redraw.
        /// </summary>
        public int FiveUpDown
        {
            get { return fiveUpDown; }
            set
            {
                if (fiveUpDown != value)
                {
                    fiveUpDown = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Public field. Any non-zero value makes OnRender return right after base.OnRender and the
        /// guideline push, so nothing of the panel is drawn and the trade list is not trimmed.
        /// </summary>
        public int picDraw;

        /// <summary>
        /// Kept newest first, because AddTradeData inserts at index 0. OnRender removes the entries
        /// that do not fit, so rows dropped while the control is short are gone even if it later
        /// grows.
        /// </summary>
        List<TradeData> ListTradeData;  //成交列表

        #region 构造函数
        /// <summary>
        /// Sets picDraw to 0 explicitly. The other constructor relies on the field default, which
        /// is also 0, so both start with drawing enabled.
        /// </summary>
        public FivePic()
        {
            // A transparent Background, unlike a null one, makes the whole control area
            // hit-testable in WPF, so mouse input over empty parts of the panel still reaches the
            // control.
            Background = System.Windows.Media.Brushes.Transparent;
            InitPar();
            picDraw = 0;
        }

        /// <summary>
        /// in_Value becomes the panel width. The panel is placed against the control's right edge,
        /// so a value larger than ActualWidth puts its left edge at negative x.
        /// </summary>
        public FivePic(double in_Value)
        {
            Background = System.Windows.Media.Brushes.Transparent;
            fivePicWidth = in_Value;
            InitPar();
        }

        /// <summary>
        /// Sets every default and builds the hit-test slots. Both constructors call it, and it must
        /// run before any render, because InitFiveDataXY expects its flag to be found in
        /// fiveXYList.
        /// </summary>
        private void InitPar()
        {
            // The list is created here and never replaced, so AddTradeData, OnRender and
            // ClearFiveData all work on this one instance.
            ListTradeData = new List<TradeData>();

            #region 赋值
            fontName = "宋体";
            titleFontSize = 20;
            newValueFontSize = 18;
            buySaleFontSize = 16;
            fivePriceFontSize = 14;
            heYueNameColor = Color.FromArgb((byte)255, (byte)10, (byte)10, (byte)10);
            sellOutColor = Color.FromArgb(255, 255, 20, 20);
            buyInColor = Color.FromArgb(255, 20, 255, 20);
            upColor = Color.FromArgb(255, 255, 255, 20);
            downColor = Color.FromArgb(255, 20, 255, 255);

            // A new FiveMarketData whose strings OnRender checks for null or empty before parsing,
            // so a first render before any data arrives skips the value cells.
            myMarketData = new FiveMarketData();

            lineColor = Color.FromArgb((byte)255, (byte)0, (byte)255, (byte)0);

            drawFivePic = true;
            rowGap = 2;

            tradeColor = Color.FromArgb((byte)255, (byte)255, (byte)153, (byte)0);

            // Creates exactly ten slots, flags 11 to 15 and then 21 to 25. InitFiveDataXY updates
            // them in place by flag and never adds any. MouseSelectXY scans them in this order and
            // takes the first match.
            fiveXYList = new List<FiveSelectXY>();
            for (int i = 1; i < 6; i++)
            {
                FiveSelectXY newFive = new FiveSelectXY();
                newFive.FiveFlag = 10 + i;
                fiveXYList.Add(newFive);
            }
            for (int i = 1; i < 6; i++)
            {
                FiveSelectXY newFive = new FiveSelectXY();
                newFive.FiveFlag = 20 + i;
                fiveXYList.Add(newFive);
            }
            #endregion
        }

        #endregion

        #region Onrender
        /// <summary>
        /// Draws the panel in one pass: the name line, then one of two section orders chosen by
        /// fiveUpDown. Before each section it checks the remaining height and returns when space
        /// runs out. Everything runs inside one try, so an exception, such as double.Parse on a
        /// non-numeric quote, ends the frame at that point. Rows already drawn stay, later rows and
        /// hit rectangles for this frame are skipped, and the exception text is logged.
        /// </summary>
        protected override void OnRender(DrawingContext dc) //绘制委托五档
        {
            try
            {
                //边框颜色和画笔
                Pen p1 = new Pen(Brushes.Black, 1);
                // With a 1-unit pen the half thickness is 0.5. One vertical and one horizontal
                // guideline are pushed at that offset for WPF pixel snapping, and they apply to
                // everything drawn afterwards in this context.
                double p1_x = p1.Thickness / 2;  //画线要加half points
                GuidelineSet gl = new GuidelineSet(new double[] { p1_x }, new double[] { p1_x });
                dc.PushGuidelineSet(gl);
                base.OnRender(dc);
                // Tested after base.OnRender, so the base drawing still happens when the panel
                // itself is suppressed.
                if (picDraw != 0)
                {
                    return;
                }

                // A default Pen has thickness 1. Only its brush is set, so every separator uses
                // lineColor at that width.
                Pen pLine = new Pen();
                Brush foreBrush = new SolidColorBrush(this.lineColor);
                pLine.Brush = foreBrush;

                // Computed before the drawFivePic check, so drawLeft and top are refreshed even on
                // frames that draw nothing else.
                drawLeft = this.ActualWidth - fivePicWidth + 4;
                top = 2;

                if (drawFivePic == false)
                {
                    return;
                }

                //初始化字体
                FontFamily titleFont = new FontFamily(this.fontName);

                Brush heyueNameForeBrush = new SolidColorBrush(heYueNameColor);

                //合约名称
                FormattedText formattedTitleName = new FormattedText(HeYueName,
                    CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    new Typeface(titleFont.ToString()), titleFontSize, heyueNameForeBrush);  //绘制合约名称
                // Centres the name over the panel. Example: drawLeft 364, fivePicWidth 240 and a
                // 100-wide name give x = 364 + 120 - 50 = 434.
                dc.DrawText(formattedTitleName, new System.Windows.Point(drawLeft + fivePicWidth / 2 - formattedTitleName.Width / 2, top)); //绘制合约名称

                // The name's measured height plus rowGap puts the first separator just below it.
                // Text drawn later cannot overlap the name, because every later y is derived from
                // this top.
                top = top + formattedTitleName.Height + rowGap;

                dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                top = top + rowGap;

                // Selects the summary-first order. Both branches produce the same ladder hit
                // slots, so MouseSelectXY gives the same result for the same data whichever order
                // is used.
                if (fiveUpDown == 1)
                {
                    // This layout tests only whether a row's top is above ActualHeight - 2. A row
                    // that starts just above the limit is still drawn even if it extends past the
                    // bottom. The other layout also adds the row height.
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    //五档
                    //卖出
                    double medSpace = fivePicWidth / 3;

                    FormattedText formattedSales = new FormattedText("卖出",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);   //卖出
                    // The label is drawn whether or not a price exists, so an empty quote still
                    // shows the row heading.
                    dc.DrawText(formattedSales, new System.Windows.Point(drawLeft, top));

                    //卖出价格
                    if (myMarketData.lastSalePrice != null && myMarketData.lastSalePrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // The price and quantity are drawn only when both the sale price and
                        // lastOldClose are non-null and non-empty, because the colour needs both.
                        // The quantity is inside this block and is skipped together with the
                        // price.
                        string newValueMac = "";

                        // Only the text after the first '*' is compared, while the full string,
                        // '*' part included, is what gets drawn. Example: "2*10.25" is compared as
                        // 10.25.
                        if (myMarketData.lastSalePrice.IndexOf('*') != -1)
                        {
                            newValueMac = myMarketData.lastSalePrice.Substring(myMarketData.lastSalePrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            newValueMac = myMarketData.lastSalePrice;
                        }

                        // double.Parse with no culture argument uses the current culture, and a
                        // non-numeric string throws into the outer catch, ending the frame.
                        // Example: 10.25 against a close of "10.00" picks upColor; 10.00 picks
                        // downColor.
                        if (double.Parse(newValueMac) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedSalePrice = new FormattedText(myMarketData.lastSalePrice,
                              CultureInfo.InvariantCulture,
                              FlowDirection.LeftToRight,
                              new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedSalePrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }
                        else
                        {
                            FormattedText formattedSalePrice = new FormattedText(myMarketData.lastSalePrice,
                              CultureInfo.InvariantCulture,
                              FlowDirection.LeftToRight,
                              new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedSalePrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }
                        //卖出数量
                        FormattedText formattedSaleNumber = new FormattedText(myMarketData.lastSaleNumber,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);
                        // Centres the quantity on its column. With medSpace 80, a quantity 30
                        // units wide starts at drawLeft + 200 - 15 = drawLeft + 185.
                        dc.DrawText(formattedSaleNumber, new System.Windows.Point(
                            drawLeft + 2.5 * medSpace - formattedSaleNumber.Width / 2, top));
                    }

                    //下一行                 
                    top = top + formattedSales.Height + rowGap;
                    // Separator under the 卖出 row, extended 4 units left of drawLeft like every
                    // other line.
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;
                    // Checked after the line and gap, so the separator may be drawn even when the
                    // 买入 row then does not fit.
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    //买入
                    FormattedText formattedBuys = new FormattedText("买入",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);   //买入
                    dc.DrawText(formattedBuys, new System.Windows.Point(drawLeft, top)); //买入

                    //买入价格
                    if (myMarketData.lastBuyPrice != null && myMarketData.lastBuyPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // Same colouring rule as the 卖出 row, applied to lastBuyPrice. The '*'
                        // prefix is stripped for the comparison only.
                        string newValueMac = "";
                        if (myMarketData.lastBuyPrice.IndexOf('*') != -1)
                        {
                            newValueMac = myMarketData.lastBuyPrice.Substring(myMarketData.lastBuyPrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            newValueMac = myMarketData.lastBuyPrice;
                        }
                        // A buy price equal to the previous close gets downColor, just as an equal
                        // sale price does.
                        if (double.Parse(newValueMac) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedBuyPrice = new FormattedText(myMarketData.lastBuyPrice,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedBuyPrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }
                        else
                        {
                            FormattedText formattedBuyPrice = new FormattedText(myMarketData.lastBuyPrice,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedBuyPrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }

                        //买入数量
                        FormattedText formattedBuyNumber = new FormattedText(myMarketData.lastBuyNumber,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);
                        // Centred in the same way as the sale quantity, so both quantities share
                        // one centre line.
                        dc.DrawText(formattedBuyNumber, new System.Windows.Point(
                            drawLeft + 2.5 * medSpace - formattedBuyNumber.Width / 2, top));
                    }

                    //下一行
                    top = top + formattedBuys.Height + rowGap;
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;

                    // Guards the four-column block. Once it returns, neither the ladder nor the
                    // trade list is drawn this frame, so the hit slots keep their previous
                    // rectangles.
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    // Switches to four columns: label, value, label, value. With a width of 240,
                    // medSpace is 60. The first value starts at 60 - 8 = 52, the second label at
                    // 120 and the second value at 172.
                    medSpace = fivePicWidth / 4;

                    // Pulls both value columns 8 units left of their quarter marks so values sit
                    // closer to their labels.
                    double xIndex = 8;
                    //最新
                    FormattedText formattedNewValue = new FormattedText("最新",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue, new System.Windows.Point(drawLeft, top));

                    // Without a parseable pair the 最新 value is left blank, while its label and the
                    // 涨跌 label are still drawn.
                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // Like the bid and ask rows, the latest price is parsed from the text
                        // after the first '*'.
                        if (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue1 = new FormattedText(myMarketData.lastPrice,
                                 CultureInfo.InvariantCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            // A missing '*' makes IndexOf return -1, so Substring(0) in the
                            // comparison above returns the whole string and plain numbers work
                            // too.
                            dc.DrawText(formattedNewValue1, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue1 = new FormattedText(myMarketData.lastPrice,
                                 CultureInfo.InvariantCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue1, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }
                    //涨跌
                    FormattedText formattedNewValue2 = new FormattedText("涨跌",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue2, new System.Windows.Point(drawLeft + 2 * medSpace, top));


                    // The comparison only picks the colour. Both branches compute the same
                    // difference, price minus close, formatted with dotLen decimals. Example:
                    // lastPrice "10.5", close "10", dotLen 2 gives "0.50" in upColor. A lastPrice
                    // of "9.8" gives "-0.20" in downColor.
                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        if (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) > double.Parse(myMarketData.lastOldClose))
                        {
                            string newValueMac = "";

                            if (myMarketData.lastPrice.IndexOf('*') != -1)
                            {
                                newValueMac = myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1);
                            }
                            else
                            {
                                newValueMac = myMarketData.lastPrice;
                            }
                            string newValue3 = "";
                            // When the close parses to 0 the change text stays empty, and an empty
                            // string is drawn in that cell.
                            if (double.Parse(myMarketData.lastOldClose) != 0)
                            {
                                newValue3 = (double.Parse(newValueMac) - double.Parse(myMarketData.lastOldClose)).ToString("f" + dotLen.ToString());
                            }
                            FormattedText formattedNewValue13 = new FormattedText(newValue3,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            // Right-hand value column of the four-column grid, 3 * medSpace - 8
                            // from drawLeft.
                            dc.DrawText(formattedNewValue13, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                        else
                        {
                            string newValue3 = "";
                            if (double.Parse(myMarketData.lastOldClose) != 0)
                            {
                                newValue3 = (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) - double.Parse(myMarketData.lastOldClose)).ToString("f" + dotLen.ToString());

                            }
                            FormattedText formattedNewValue13 = new FormattedText(newValue3,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue13, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                    }

                    //下一行
                    top = top + formattedNewValue2.Height + rowGap;

                    // Advanced by the 涨跌 label's height. All labels in this block use
                    // newValueFontSize, so any of them gives the same row pitch.
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    //幅度“”昨收
                    FormattedText formattedNewValue3 = new FormattedText("幅度",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue3, new System.Windows.Point(drawLeft, top));

                    // 幅度 is the change as a percentage of the close, always with two decimals and
                    // a trailing "%". Example: (10.5 - 10) / 10 * 100 gives "5.00%", and 9.8 gives
                    // "-2.00%". Both branches compute the same string and differ only in brush.
                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        string newValueMac = "";
                        if (myMarketData.lastPrice.IndexOf('*') != -1)
                        {
                            newValueMac = myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            newValueMac = myMarketData.lastPrice;
                        }
                        if (double.Parse(newValueMac) > double.Parse(myMarketData.lastOldClose))
                        {
                            string newValue4 = ((double.Parse(newValueMac) - double.Parse(myMarketData.lastOldClose)) /
                                double.Parse(myMarketData.lastOldClose) * 100).ToString("f2") + "%";
                            FormattedText formattedNewValue4 = new FormattedText(newValue4,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue4, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            string newValue4 = ((double.Parse(newValueMac) - double.Parse(myMarketData.lastOldClose)) /
                                double.Parse(myMarketData.lastOldClose) * 100).ToString("f2") + "%";

                            FormattedText formattedNewValue4 = new FormattedText(newValue4,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue4, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }

                    }


                    FormattedText formattedNewValue5 = new FormattedText("昨收",
                         CultureInfo.InvariantCulture,
                         FlowDirection.LeftToRight,
                         new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue5, new System.Windows.Point(drawLeft + 2 * medSpace, top));

                    // Checks only for null. The previous close is drawn as is, without parsing, so
                    // this cell cannot throw and an empty string draws nothing.
                    if (myMarketData.lastOldClose != null)
                    {
                        FormattedText formattedNewValue53 = new FormattedText(myMarketData.lastOldClose,
                             CultureInfo.InvariantCulture,
                             FlowDirection.LeftToRight,
                             new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                        dc.DrawText(formattedNewValue53, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                    }

                    // Moves to the 开盘/最高 row using the same row height as the previous advance.
                    top = top + formattedNewValue2.Height + rowGap;


                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    //开盘“”最高
                    FormattedText formattedNewValue6 = new FormattedText("开盘",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue6, new System.Windows.Point(drawLeft, top));

                    // lastOpen is parsed whole, with no '*' stripping, unlike the prices above.
                    // The same holds for lastHigh and lastLow below.
                    if (myMarketData.lastOpen != null && myMarketData.lastOpen != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // The open is coloured by the same rule as prices: strictly above the
                        // previous close gets upColor.
                        if (double.Parse(myMarketData.lastOpen) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue7 = new FormattedText(myMarketData.lastOpen,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue7, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue7 = new FormattedText(myMarketData.lastOpen,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue7, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }

                    FormattedText formattedNewValue8 = new FormattedText("最高",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue8, new System.Windows.Point(drawLeft + 2 * medSpace, top));

                    if (myMarketData.lastHigh != null && myMarketData.lastHigh != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // The high uses the same rule, so a high equal to the close is drawn in
                        // downColor.
                        if (double.Parse(myMarketData.lastHigh) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue9 = new FormattedText(myMarketData.lastHigh,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue9, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue9 = new FormattedText(myMarketData.lastHigh,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue9, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                    }

                    top = top + formattedNewValue8.Height + rowGap;
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    //最低
                    FormattedText formattedNewValue10 = new FormattedText("最低",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue10, new System.Windows.Point(drawLeft, top));

                    if (myMarketData.lastLow != null && myMarketData.lastLow != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // The low is compared with the previous close, not with the open or the
                        // high, so a low still above the close is drawn in upColor.
                        if (double.Parse(myMarketData.lastLow) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue11 = new FormattedText(myMarketData.lastLow,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue11, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue11 = new FormattedText(myMarketData.lastLow,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue11, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }
                    // This row has only one pair, so the right half stays empty before the
                    // separator that closes the price block.
                    top = top + formattedNewValue10.Height + rowGap;

                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;

                    if (top > ActualHeight - 2)
                    {
                        return;
                    }

                    // Back to three columns for the ladder: level label, price at medSpace,
                    // quantity at 2 * medSpace. Ladder quantities are left-aligned, not centred as
                    // in the 卖出 and 买入 rows.
                    medSpace = fivePicWidth / 3;
                    //上面为标准五档的数据，下面为行情五档
                    //卖五档“”买五档
                    #region
                    FormattedText formattedSale = new FormattedText("测试",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(sellOutColor));
                    // The sample text is never drawn. It is measured only so dyHeight reflects
                    // fivePriceFontSize, and dyHeight + 2 becomes the pitch of every ladder row.
                    int dy0 = 0;
                    double dyHeight = formattedSale.Height;
                    // The extra decrement in the else branch makes the loop try 10, 8, 6, 4 and
                    // then 2 rows, taking the first count whose block ends strictly above
                    // ActualHeight - 2. If none fits, dy0 stays 0. Example with dyHeight 16 and
                    // top 200: ActualHeight 400 gives 380 < 398, so 10. ActualHeight 340 rejects
                    // 10 (380) and 8 (344), then accepts 6 (308).
                    for (int i = 10; i > 0; i--)
                    {
                        if ((dyHeight + 2) * i + top < ActualHeight - 2)
                        {
                            dy0 = i;
                            break;
                        }
                        else
                        {
                            i--;
                        }
                    }
                    Brush saleForeBrush = new SolidColorBrush(sellOutColor);
                    Brush buyForeBrush = new SolidColorBrush(buyInColor);
                    //线的Y坐标位置                
                    double fristLineY = top + (dyHeight + 2) * dy0 / 2;
                    // The centre line is drawn only when at least one pair of rows fits.
                    if (dy0 > 0)
                    {
                        dc.DrawLine(pLine, new Point(drawLeft - 4, fristLineY), new Point(drawLeft + fivePicWidth, fristLineY));
                    }
                    // Integer halving gives the number of levels per side: 10 becomes 5, 6 becomes
                    // 3, 0 stays 0. Deeper levels are not drawn and their fiveXYList slots keep
                    // whatever they last held.
                    dy0 /= 2;
                    if (dy0 >= 1)
                    {
                        //卖一
                        FormattedText formattedSale1 = new FormattedText("卖①",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        // Sell level k starts at fristLineY - k * (dyHeight + 2), so the ladder
                        // grows upward from the line. With 290 and dyHeight 16, levels 1 to 5
                        // start at 272, 254, 236, 218 and 200, and level 5 lands on top.
                        dc.DrawText(formattedSale1, new System.Windows.Point(drawLeft, fristLineY - (dyHeight + 2)));
                        // Ladder cells check only for null or empty. They draw the raw strings
                        // with no parsing, so no ladder cell can throw.
                        if (myMarketData.lastSalePrice != null && myMarketData.lastSalePrice != "")
                        {
                            FormattedText formattedSaleValue31 = new FormattedText(myMarketData.lastSalePrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue31, new System.Windows.Point(drawLeft + medSpace, fristLineY - (dyHeight + 2)));
                        }
                        if (myMarketData.lastSaleNumber != null && myMarketData.lastSaleNumber != "")
                        {
                            FormattedText formattedSaleValue31 = new FormattedText(myMarketData.lastSaleNumber,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue31, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - (dyHeight + 2)));
                        }

                        // Slot 21 gets the first sell level's strings and the band from its row
                        // top to the centre line, 272 to 290 in the example. The right edge passed
                        // is this.Width, the layout Width property rather than ActualWidth.
                        InitFiveDataXY(21, myMarketData.lastSalePrice, myMarketData.lastSaleNumber, drawLeft,
                            this.Width, fristLineY - (dyHeight + 2), fristLineY);

                        //买一                
                        FormattedText formattedBuy1 = new FormattedText("买①",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        // Buy rows start rowGap below the line: buy level 1 at 292 in the example,
                        // and level k at 292 + (k - 1) * 18, so level 5 is at 364.
                        dc.DrawText(formattedBuy1, new System.Windows.Point(drawLeft, fristLineY + rowGap));

                        if (myMarketData.lastBuyPrice != null && myMarketData.lastBuyPrice != "")
                        {
                            FormattedText formattedBuyValue31 = new FormattedText(myMarketData.lastBuyPrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue31, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap));
                        }

                        if (myMarketData.lastBuyNumber != null && myMarketData.lastBuyNumber != "")
                        {
                            FormattedText formattedBuyValue31 = new FormattedText(myMarketData.lastBuyNumber,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue31, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap));
                        }
                        // Slot 11's band runs from the centre line to one pitch plus rowGap below
                        // it, 290 to 310 in the example. It is rowGap taller than the sell bands,
                        // and each deeper buy band, such as 310 to 328, starts where the previous
                        // one ends.
                        InitFiveDataXY(11, myMarketData.lastBuyPrice, myMarketData.lastBuyNumber, drawLeft,
                                                this.Width, fristLineY, fristLineY + rowGap + (dyHeight + 2));
                    }
                    // Level 2 repeats level 1 one pitch further from the line: SalePrice2 and
                    // SaleNumber2 with slot 22 above, BuyPrice2 and BuyNumber2 with slot 12 below.
                    if (dy0 >= 2)
                    {
                        //卖二
                        FormattedText formattedSalese2 = new FormattedText("卖②",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSalese2, new System.Windows.Point(drawLeft, fristLineY - 2 * (dyHeight + 2)));

                        if (myMarketData.SalePrice2 != null && myMarketData.SalePrice2 != "")
                        {
                            FormattedText formattedSaleValue4 = new FormattedText(myMarketData.SalePrice2,
                                     CultureInfo.InvariantCulture,
                                     FlowDirection.LeftToRight,
                                     new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue4, new System.Windows.Point(drawLeft + medSpace, fristLineY - 2 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber2 != null && myMarketData.SaleNumber2 != "")
                        {
                            FormattedText formattedSaleValue42 = new FormattedText(myMarketData.SaleNumber2,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue42, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 2 * (dyHeight + 2)));
                        }
                        InitFiveDataXY(22, myMarketData.SalePrice2, myMarketData.SaleNumber2, drawLeft,
                                                this.Width, fristLineY - 2 * (dyHeight + 2), fristLineY - (dyHeight + 2));


                        //买二                        
                        FormattedText formattedBuy2 = new FormattedText("买②",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuy2, new System.Windows.Point(drawLeft, fristLineY + rowGap + (dyHeight + 2)));
                        if (myMarketData.BuyPrice2 != null && myMarketData.BuyPrice2 != "")
                        {
                            FormattedText formattedBuyValue4 = new FormattedText(myMarketData.BuyPrice2,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue4, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber2 != null && myMarketData.BuyNumber2 != "")
                        {
                            FormattedText formattedBuyValue4 = new FormattedText(myMarketData.BuyNumber2,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue4, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + (dyHeight + 2)));
                        }
                        InitFiveDataXY(12, myMarketData.BuyPrice2, myMarketData.BuyNumber2, drawLeft,
                                                this.Width, fristLineY + rowGap + (dyHeight + 2), fristLineY + rowGap + 2 * (dyHeight + 2));
                    }
                    // Level 3 uses SalePrice3/SaleNumber3 with slot 23 and BuyPrice3/BuyNumber3
                    // with slot 13, offset by two pitches from level 1.
                    if (dy0 >= 3)
                    {
                        //卖三 
                        FormattedText formattedSales3 = new FormattedText("卖③",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSales3, new System.Windows.Point(drawLeft, fristLineY - 3 * (dyHeight + 2)));
                        if (myMarketData.SalePrice3 != null && myMarketData.SalePrice3 != "")
                        {
                            FormattedText formattedSaleValue5 = new FormattedText(myMarketData.SalePrice3,
                                     CultureInfo.InvariantCulture,
                                     FlowDirection.LeftToRight,
                                     new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue5, new System.Windows.Point(drawLeft + medSpace, fristLineY - 3 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber3 != null && myMarketData.SaleNumber3 != "")
                        {
                            FormattedText formattedSaleValue53 = new FormattedText(myMarketData.SaleNumber3,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue53, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 3 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(23, myMarketData.SalePrice3, myMarketData.SaleNumber3, drawLeft,
                                                this.Width, fristLineY - 3 * (dyHeight + 2), fristLineY - 2 * (dyHeight + 2));


                        //买三
                        FormattedText formattedBuys3 = new FormattedText("买③",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys3, new System.Windows.Point(drawLeft, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice3 != null && myMarketData.BuyPrice3 != "")
                        {
                            FormattedText formattedBuyValue5 = new FormattedText(myMarketData.BuyPrice3,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue5, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber3 != null && myMarketData.BuyNumber3 != "")
                        {
                            FormattedText formattedBuyValue6 = new FormattedText(myMarketData.BuyNumber3,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue6, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(13, myMarketData.BuyPrice3, myMarketData.BuyNumber3, drawLeft,
                                                this.Width, fristLineY + rowGap + 2 * (dyHeight + 2), fristLineY + rowGap + 3 * (dyHeight + 2));
                    }

                    // Level 4 is drawn only when all ten rows fit, because halving an even count
                    // of 8 gives 4. It uses slots 24 and 14.
                    if (dy0 >= 4)
                    {
                        //卖四                                            
                        FormattedText formattedSale4 = new FormattedText("卖④",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSale4, new System.Windows.Point(drawLeft, fristLineY - 4 * (dyHeight + 2)));
                        if (myMarketData.SalePrice4 != null && myMarketData.SalePrice4 != "")
                        {
                            FormattedText formattedSaleValue6 = new FormattedText(myMarketData.SalePrice4,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue6, new System.Windows.Point(drawLeft + medSpace, fristLineY - 4 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber4 != null && myMarketData.SaleNumber4 != "")
                        {
                            FormattedText formattedSaleValue64 = new FormattedText(myMarketData.SaleNumber4,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue64, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 4 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(24, myMarketData.SalePrice4, myMarketData.SaleNumber4, drawLeft,
                                                this.Width, fristLineY - 4 * (dyHeight + 2), fristLineY - 3 * (dyHeight + 2));

                        //买四
                        FormattedText formattedBuys4 = new FormattedText("买④",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys4, new System.Windows.Point(drawLeft, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice4 != null && myMarketData.BuyPrice4 != "")
                        {
                            FormattedText formattedBuyValue6 = new FormattedText(myMarketData.BuyPrice4,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue6, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber4 != null && myMarketData.BuyNumber4 != "")
                        {
                            FormattedText formattedBuyValue64 = new FormattedText(myMarketData.BuyNumber4,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue64, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(14, myMarketData.BuyPrice4, myMarketData.BuyNumber4, drawLeft,
                                                this.Width, fristLineY + rowGap + 3 * (dyHeight + 2), fristLineY + rowGap + 4 * (dyHeight + 2));
                    }
                    // Level 5 puts the top sell row exactly at top and the last buy row four
                    // pitches below buy level 1, using slots 25 and 15.
                    if (dy0 >= 5)
                    {
                        //卖五                                            
                        FormattedText formattedSale5 = new FormattedText("卖⑤",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSale5, new System.Windows.Point(drawLeft, fristLineY - 5 * (dyHeight + 2)));

                        if (myMarketData.SalePrice5 != null && myMarketData.SalePrice5 != "")
                        {
                            FormattedText formattedSaleValue7 = new FormattedText(myMarketData.SalePrice5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue7, new System.Windows.Point(drawLeft + medSpace, fristLineY - 5 * (dyHeight + 2)));
                        }
                        if (myMarketData.SaleNumber5 != null && myMarketData.SaleNumber5 != "")
                        {
                            FormattedText formattedSaleValue75 = new FormattedText(myMarketData.SaleNumber5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue75, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 5 * (dyHeight + 2)));
                        }
                        InitFiveDataXY(25, myMarketData.SalePrice5, myMarketData.SaleNumber5, drawLeft,
                                                this.Width, fristLineY - 5 * (dyHeight + 2), fristLineY - 4 * (dyHeight + 2));


                        //买五                    
                        FormattedText formattedBuys5 = new FormattedText("买⑤",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys5, new System.Windows.Point(drawLeft, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice5 != null && myMarketData.BuyPrice5 != "")
                        {
                            FormattedText formattedBuyValue7 = new FormattedText(myMarketData.BuyPrice5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue7, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber5 != null && myMarketData.BuyNumber5 != "")
                        {
                            FormattedText formattedBuyValue75 = new FormattedText(myMarketData.BuyNumber5,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue75, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(15, myMarketData.BuyPrice5, myMarketData.BuyNumber5, drawLeft,
                                                this.Width, fristLineY + rowGap + 4 * (dyHeight + 2), fristLineY + rowGap + 5 * (dyHeight + 2));
                    }

                    // Whenever any level was drawn, top is set to buy level 5's row top, even if
                    // fewer levels fit. Then one newValueFontSize row height plus rowGap is added.
                    // With no levels, top stays where the ladder would have started.
                    if (dy0 != 0)
                    {
                        top = fristLineY + rowGap + 4 * (dyHeight + 2);
                    }
                    top = top + formattedNewValue10.Height + rowGap;
                    //线
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    // top now marks the header row of the trade list, whose labels are drawn at
                    // this y.
                    top = top + rowGap;
                    // Counts rows of dyHeight + 2 until the next one would pass ActualHeight - 2,
                    // then steps back one. This gives the largest n with top + n * (dyHeight + 2)
                    // <= ActualHeight - 2. Example: top 300, ActualHeight 400, dyHeight 16: n = 5
                    // reaches 390 and n = 6 reaches 408, so tradeLen is 5. If top already exceeds
                    // the limit, tradeLen ends at -1.
                    int tradeLen = 0;
                    //确定能放的行数
                    while (true)
                    {
                        if ((dyHeight + 2) * tradeLen + top > ActualHeight - 2)
                        {
                            tradeLen--;
                            break;
                        }
                        tradeLen++;
                    }

                    // Same three-column split as the ladder, so time, price and quantity line up
                    // under the level label, price and quantity columns.
                    medSpace = fivePicWidth / 3;
                    //时间
                    FormattedText formattedTime = new FormattedText("时间",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedTime, new System.Windows.Point(drawLeft, top));
                    //价格
                    FormattedText formattedPrice = new FormattedText("价格",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedPrice, new System.Windows.Point(drawLeft + medSpace, top));
                    //现手
                    FormattedText formattedHand = new FormattedText("现手",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedHand, new System.Windows.Point(drawLeft + 2 * medSpace, top));


                    //成交面板
                    for (int i = 0; i < ListTradeData.Count(); i++)
                    {
                        // Indices above tradeLen are removed from the list itself, not just left
                        // undrawn, so indices 0 to tradeLen are kept, which is tradeLen + 1 rows.
                        // With tradeLen -1 the first iteration clears the whole list.
                        if (i > tradeLen)
                        {
                            int clearNum = ListTradeData.Count() - i;
                            ListTradeData.RemoveRange(i, clearNum);
                            break;
                        }

                        FormattedText formattedTime1 = new FormattedText(ListTradeData[i].timeValue,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                        // Trade rows are spaced by the 最低 label height plus rowGap, while tradeLen
                        // was counted with dyHeight + 2. Row i sits at top + (that pitch) * (i +
                        // 1), one pitch below the headers for i = 0.
                        dc.DrawText(formattedTime1, new System.Windows.Point(drawLeft, top + (formattedNewValue10.Height + rowGap) * (i + 1)));

                        FormattedText formattedPrice1 = new FormattedText(ListTradeData[i].priceValue,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                        dc.DrawText(formattedPrice1, new System.Windows.Point(drawLeft + medSpace, top + (formattedNewValue10.Height + rowGap) * (i + 1)));

                        // Only the quantity is checked for null. The time and price cells are
                        // drawn directly from their strings.
                        if (ListTradeData[i].numValue != null)
                        {
                            FormattedText formattedHand1 = new FormattedText(ListTradeData[i].numValue,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                            dc.DrawText(formattedHand1, new System.Windows.Point(drawLeft + 2 * medSpace, top + (formattedNewValue10.Height + rowGap) * (i + 1)));
                        }
                    }
                    #endregion
                }
                else//绘制现在的
                {
                    // Ladder-first order: the ladder starts right under the name line, then come
                    // the 卖出/买入 rows, the four-column block and the trade list. Its height checks
                    // add the next row's height to top, so no row is started that would cross
                    // ActualHeight - 2.
                    double medSpace = fivePicWidth / 3;

                    if (top > ActualHeight - 2)
                    {
                        return;
                    }

                    medSpace = fivePicWidth / 3;
                    //卖五档“”买五档
                    #region
                    FormattedText formattedSale = new FormattedText("测试",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(sellOutColor));
                    int dy0 = 0;
                    double dyHeight = formattedSale.Height;
                    // Same even-count search as the first layout. Here top is only the name line
                    // plus two gaps, so more ladder rows usually fit.
                    for (int i = 10; i > 0; i--)
                    {
                        if ((dyHeight + 2) * i + top < ActualHeight - 2)
                        {
                            dy0 = i;
                            break;
                        }
                        else
                        {
                            i--;
                        }
                    }
                    Brush saleForeBrush = new SolidColorBrush(sellOutColor);
                    Brush buyForeBrush = new SolidColorBrush(buyInColor);
                    //线的Y坐标位置                
                    double fristLineY = top + (dyHeight + 2) * dy0 / 2;
                    if (dy0 > 0)
                    {
                        dc.DrawLine(pLine, new Point(drawLeft - 4, fristLineY), new Point(drawLeft + fivePicWidth, fristLineY));
                    }
                    dy0 /= 2;
                    // Same level drawing and the same slot flags as the first layout, so
                    // hit-testing is unchanged between layouts.
                    if (dy0 >= 1)
                    {
                        //卖一
                        FormattedText formattedSale1 = new FormattedText("卖①",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSale1, new System.Windows.Point(drawLeft, fristLineY - (dyHeight + 2)));
                        if (myMarketData.lastSalePrice != null && myMarketData.lastSalePrice != "")
                        {
                            FormattedText formattedSaleValue31 = new FormattedText(myMarketData.lastSalePrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue31, new System.Windows.Point(drawLeft + medSpace, fristLineY - (dyHeight + 2)));
                        }
                        if (myMarketData.lastSaleNumber != null && myMarketData.lastSaleNumber != "")
                        {
                            FormattedText formattedSaleValue31 = new FormattedText(myMarketData.lastSaleNumber,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue31, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - (dyHeight + 2)));
                        }

                        InitFiveDataXY(21, myMarketData.lastSalePrice, myMarketData.lastSaleNumber, drawLeft,
                            this.Width, fristLineY - (dyHeight + 2), fristLineY);

                        //买一                
                        FormattedText formattedBuy1 = new FormattedText("买①",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuy1, new System.Windows.Point(drawLeft, fristLineY + rowGap));

                        if (myMarketData.lastBuyPrice != null && myMarketData.lastBuyPrice != "")
                        {
                            FormattedText formattedBuyValue31 = new FormattedText(myMarketData.lastBuyPrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue31, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap));
                        }

                        if (myMarketData.lastBuyNumber != null && myMarketData.lastBuyNumber != "")
                        {
                            FormattedText formattedBuyValue31 = new FormattedText(myMarketData.lastBuyNumber,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue31, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap));
                        }
                        InitFiveDataXY(11, myMarketData.lastBuyPrice, myMarketData.lastBuyNumber, drawLeft,
                                                this.Width, fristLineY, fristLineY + rowGap + (dyHeight + 2));
                    }
                    if (dy0 >= 2)
                    {
                        //卖二
                        FormattedText formattedSalese2 = new FormattedText("卖②",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSalese2, new System.Windows.Point(drawLeft, fristLineY - 2 * (dyHeight + 2)));

                        if (myMarketData.SalePrice2 != null && myMarketData.SalePrice2 != "")
                        {
                            FormattedText formattedSaleValue4 = new FormattedText(myMarketData.SalePrice2,
                                     CultureInfo.InvariantCulture,
                                     FlowDirection.LeftToRight,
                                     new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue4, new System.Windows.Point(drawLeft + medSpace, fristLineY - 2 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber2 != null && myMarketData.SaleNumber2 != "")
                        {
                            FormattedText formattedSaleValue42 = new FormattedText(myMarketData.SaleNumber2,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue42, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 2 * (dyHeight + 2)));
                        }
                        InitFiveDataXY(22, myMarketData.SalePrice2, myMarketData.SaleNumber2, drawLeft,
                                                this.Width, fristLineY - 2 * (dyHeight + 2), fristLineY - (dyHeight + 2));


                        //买二                        
                        FormattedText formattedBuy2 = new FormattedText("买②",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuy2, new System.Windows.Point(drawLeft, fristLineY + rowGap + (dyHeight + 2)));
                        if (myMarketData.BuyPrice2 != null && myMarketData.BuyPrice2 != "")
                        {
                            FormattedText formattedBuyValue4 = new FormattedText(myMarketData.BuyPrice2,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue4, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber2 != null && myMarketData.BuyNumber2 != "")
                        {
                            FormattedText formattedBuyValue4 = new FormattedText(myMarketData.BuyNumber2,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue4, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + (dyHeight + 2)));
                        }
                        InitFiveDataXY(12, myMarketData.BuyPrice2, myMarketData.BuyNumber2, drawLeft,
                                                this.Width, fristLineY + rowGap + (dyHeight + 2), fristLineY + rowGap + 2 * (dyHeight + 2));
                    }
                    if (dy0 >= 3)
                    {
                        //卖三 
                        FormattedText formattedSales3 = new FormattedText("卖③",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSales3, new System.Windows.Point(drawLeft, fristLineY - 3 * (dyHeight + 2)));
                        if (myMarketData.SalePrice3 != null && myMarketData.SalePrice3 != "")
                        {
                            FormattedText formattedSaleValue5 = new FormattedText(myMarketData.SalePrice3,
                                     CultureInfo.InvariantCulture,
                                     FlowDirection.LeftToRight,
                                     new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue5, new System.Windows.Point(drawLeft + medSpace, fristLineY - 3 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber3 != null && myMarketData.SaleNumber3 != "")
                        {
                            FormattedText formattedSaleValue53 = new FormattedText(myMarketData.SaleNumber3,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue53, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 3 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(23, myMarketData.SalePrice3, myMarketData.SaleNumber3, drawLeft,
                                                this.Width, fristLineY - 3 * (dyHeight + 2), fristLineY - 2 * (dyHeight + 2));


                        //买三
                        FormattedText formattedBuys3 = new FormattedText("买③",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys3, new System.Windows.Point(drawLeft, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice3 != null && myMarketData.BuyPrice3 != "")
                        {
                            FormattedText formattedBuyValue5 = new FormattedText(myMarketData.BuyPrice3,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue5, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber3 != null && myMarketData.BuyNumber3 != "")
                        {
                            FormattedText formattedBuyValue6 = new FormattedText(myMarketData.BuyNumber3,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue6, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 2 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(13, myMarketData.BuyPrice3, myMarketData.BuyNumber3, drawLeft,
                                                this.Width, fristLineY + rowGap + 2 * (dyHeight + 2), fristLineY + rowGap + 3 * (dyHeight + 2));
                    }

                    if (dy0 >= 4)
                    {
                        //卖四                                            
                        FormattedText formattedSale4 = new FormattedText("卖④",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSale4, new System.Windows.Point(drawLeft, fristLineY - 4 * (dyHeight + 2)));
                        if (myMarketData.SalePrice4 != null && myMarketData.SalePrice4 != "")
                        {
                            FormattedText formattedSaleValue6 = new FormattedText(myMarketData.SalePrice4,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue6, new System.Windows.Point(drawLeft + medSpace, fristLineY - 4 * (dyHeight + 2)));
                        }

                        if (myMarketData.SaleNumber4 != null && myMarketData.SaleNumber4 != "")
                        {
                            FormattedText formattedSaleValue64 = new FormattedText(myMarketData.SaleNumber4,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue64, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 4 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(24, myMarketData.SalePrice4, myMarketData.SaleNumber4, drawLeft,
                                                this.Width, fristLineY - 4 * (dyHeight + 2), fristLineY - 3 * (dyHeight + 2));

                        //买四
                        FormattedText formattedBuys4 = new FormattedText("买④",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys4, new System.Windows.Point(drawLeft, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice4 != null && myMarketData.BuyPrice4 != "")
                        {
                            FormattedText formattedBuyValue6 = new FormattedText(myMarketData.BuyPrice4,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue6, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber4 != null && myMarketData.BuyNumber4 != "")
                        {
                            FormattedText formattedBuyValue64 = new FormattedText(myMarketData.BuyNumber4,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue64, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 3 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(14, myMarketData.BuyPrice4, myMarketData.BuyNumber4, drawLeft,
                                                this.Width, fristLineY + rowGap + 3 * (dyHeight + 2), fristLineY + rowGap + 4 * (dyHeight + 2));
                    }
                    if (dy0 >= 5)
                    {
                        //卖五                                            
                        FormattedText formattedSale5 = new FormattedText("卖⑤",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                        dc.DrawText(formattedSale5, new System.Windows.Point(drawLeft, fristLineY - 5 * (dyHeight + 2)));

                        if (myMarketData.SalePrice5 != null && myMarketData.SalePrice5 != "")
                        {
                            FormattedText formattedSaleValue7 = new FormattedText(myMarketData.SalePrice5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue7, new System.Windows.Point(drawLeft + medSpace, fristLineY - 5 * (dyHeight + 2)));
                        }
                        if (myMarketData.SaleNumber5 != null && myMarketData.SaleNumber5 != "")
                        {
                            FormattedText formattedSaleValue75 = new FormattedText(myMarketData.SaleNumber5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, saleForeBrush);
                            dc.DrawText(formattedSaleValue75, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY - 5 * (dyHeight + 2)));
                        }
                        InitFiveDataXY(25, myMarketData.SalePrice5, myMarketData.SaleNumber5, drawLeft,
                                                this.Width, fristLineY - 5 * (dyHeight + 2), fristLineY - 4 * (dyHeight + 2));


                        //买五                    
                        FormattedText formattedBuys5 = new FormattedText("买⑤",
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                        dc.DrawText(formattedBuys5, new System.Windows.Point(drawLeft, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        if (myMarketData.BuyPrice5 != null && myMarketData.BuyPrice5 != "")
                        {
                            FormattedText formattedBuyValue7 = new FormattedText(myMarketData.BuyPrice5,
                                    CultureInfo.InvariantCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue7, new System.Windows.Point(drawLeft + medSpace, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        }
                        if (myMarketData.BuyNumber5 != null && myMarketData.BuyNumber5 != "")
                        {
                            FormattedText formattedBuyValue75 = new FormattedText(myMarketData.BuyNumber5,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), fivePriceFontSize, buyForeBrush);
                            dc.DrawText(formattedBuyValue75, new System.Windows.Point(drawLeft + 2 * medSpace, fristLineY + rowGap + 4 * (dyHeight + 2)));
                        }

                        InitFiveDataXY(15, myMarketData.BuyPrice5, myMarketData.BuyNumber5, drawLeft,
                                                this.Width, fristLineY + rowGap + 4 * (dyHeight + 2), fristLineY + rowGap + 5 * (dyHeight + 2));
                    }

                    //卖出   “” 买入
                    FormattedText formattedSales1 = new FormattedText("卖出",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);   //卖出
                    // Jumps below where buy level 5 would end, fristLineY + rowGap + 5 * (dyHeight
                    // + 2), whatever the number of levels drawn. In the example that is 290 + 2 +
                    // 90 = 382. With dy0 0, fristLineY equals top, so this still skips five
                    // pitches.
                    top = fristLineY + rowGap + 5 * (dyHeight + 2);
                    // Returns before drawing the separator if the 卖出 row would not fit completely,
                    // so the panel ends cleanly at the ladder.
                    if (top + formattedSales1.Height > ActualHeight - 2)
                    {
                        return;
                    }
                    //线
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;
                    dc.DrawText(formattedSales1, new System.Windows.Point(drawLeft, top)); //卖出
                    //卖出价格
                    if (myMarketData.lastSalePrice != null && myMarketData.lastSalePrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        string newValueMac = "";
                        if (myMarketData.lastSalePrice.IndexOf('*') != -1)
                        {
                            newValueMac = myMarketData.lastSalePrice.Substring(myMarketData.lastSalePrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            newValueMac = myMarketData.lastSalePrice;
                        }
                        // TryParse is used here instead of Parse. Unparseable text falls through
                        // to the downColor branch below instead of ending the frame.
                        double checkdd = 0;
                        double checkdd2 = 0;
                        if (double.TryParse(newValueMac, out checkdd) && double.TryParse(myMarketData.lastOldClose, out checkdd2))
                        {
                            if (checkdd > checkdd2)
                            {
                                FormattedText formattedSalePrice = new FormattedText(myMarketData.lastSalePrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(upColor));
                                dc.DrawText(formattedSalePrice, new System.Windows.Point(drawLeft + medSpace, top));
                            }
                            else
                            {
                                FormattedText formattedSalePrice = new FormattedText(myMarketData.lastSalePrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                                dc.DrawText(formattedSalePrice, new System.Windows.Point(drawLeft + medSpace, top));
                            }
                        }
                        else
                        {
                            FormattedText formattedSalePrice = new FormattedText(myMarketData.lastSalePrice,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedSalePrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }

                        //卖出数量
                        FormattedText formattedSaleNumber = new FormattedText(myMarketData.lastSaleNumber,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);
                        // Same centring rule as in the other layout: the quantity is centred on
                        // drawLeft + 2.5 * medSpace.
                        dc.DrawText(formattedSaleNumber, new System.Windows.Point(
                            drawLeft + 2.5 * medSpace - formattedSaleNumber.Width / 2, top));
                    }

                    //下一行
                    top = top + formattedSales1.Height + rowGap;
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;

                    // The 买入 row's fit test reuses the 卖出 label's height. Both labels use
                    // buySaleFontSize, so they measure the same.
                    if (top + formattedSales1.Height > ActualHeight - 2)
                    {
                        return;
                    }
                    //买入
                    FormattedText formattedBuys1 = new FormattedText("买入",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);   //买入                
                    dc.DrawText(formattedBuys1, new System.Windows.Point(drawLeft, top)); //买入
                    //买入价格
                    if (myMarketData.lastBuyPrice != null && myMarketData.lastBuyPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        string newValueMac = "";

                        if (myMarketData.lastBuyPrice.IndexOf('*') != -1)
                        {
                            newValueMac = myMarketData.lastBuyPrice.Substring(myMarketData.lastBuyPrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            newValueMac = myMarketData.lastBuyPrice;
                        }
                        double checkValue = 0;
                        double checkValue2 = 0;
                        // As with 卖出, either string failing to parse gives downColor and the frame
                        // continues.
                        if (double.TryParse(newValueMac, out checkValue) && double.TryParse(myMarketData.lastOldClose, out checkValue2))
                        {
                            if (checkValue > checkValue2)
                            {
                                FormattedText formattedBuyPrice = new FormattedText(myMarketData.lastBuyPrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(upColor));
                                dc.DrawText(formattedBuyPrice, new System.Windows.Point(drawLeft + medSpace, top));
                            }
                            else
                            {
                                FormattedText formattedBuyPrice = new FormattedText(myMarketData.lastBuyPrice,
                                   CultureInfo.InvariantCulture,
                                   FlowDirection.LeftToRight,
                                   new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                                dc.DrawText(formattedBuyPrice, new System.Windows.Point(drawLeft + medSpace, top));
                            }
                        }
                        else
                        {
                            FormattedText formattedBuyPrice = new FormattedText(myMarketData.lastBuyPrice,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), buySaleFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedBuyPrice, new System.Windows.Point(drawLeft + medSpace, top));
                        }

                        //买入数量
                        FormattedText formattedBuyNumber = new FormattedText(myMarketData.lastBuyNumber,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), buySaleFontSize, heyueNameForeBrush);
                        dc.DrawText(formattedBuyNumber, new System.Windows.Point(
                            drawLeft + 2.5 * medSpace - formattedBuyNumber.Width / 2, top));
                    }

                    //下一行
                    top = top + formattedBuys1.Height + rowGap;
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;


                    //最新“”涨跌
                    FormattedText formattedNewValue16 = new FormattedText("最新",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    // The label is measured first so its height can be tested before anything of
                    // the row is drawn, and medSpace switches to quarters only after that check.
                    if (top + formattedNewValue16.Height > ActualHeight - 2)
                    {
                        return;
                    }

                    medSpace = fivePicWidth / 4;
                    double xIndex = 8;
                    dc.DrawText(formattedNewValue16, new System.Windows.Point(drawLeft, top));

                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // This comparison still uses double.Parse, so unlike the 卖出 and 买入 rows of
                        // this layout, a non-numeric lastPrice ends the frame through the catch.
                        if (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue17 = new FormattedText(myMarketData.lastPrice,
                                 CultureInfo.InvariantCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue17, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue17 = new FormattedText(myMarketData.lastPrice,
                                 CultureInfo.InvariantCulture,
                                 FlowDirection.LeftToRight,
                                 new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue17, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }
                    //涨跌
                    FormattedText formattedNewValue18 = new FormattedText("涨跌",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue18, new System.Windows.Point(drawLeft + 2 * medSpace, top));

                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // Like the first layout, this compares lastPrice after stripping a '*'
                        // prefix, as does the subtraction that follows.
                        if (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) > double.Parse(myMarketData.lastOldClose))
                        {
                            string lastPrice = "";
                            if (myMarketData.lastPrice.IndexOf('*') != -1)
                            {
                                lastPrice = myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1);
                            }
                            else
                            {
                                lastPrice = myMarketData.lastPrice;
                            }

                            string newValue8 = "";
                            // A close that parses to 0 leaves the change text empty, as in the
                            // first layout.
                            if (double.Parse(myMarketData.lastOldClose) != 0)
                            {
                                newValue8 = (double.Parse(lastPrice) -
                                double.Parse(myMarketData.lastOldClose)).ToString("f" + dotLen.ToString());
                            }

                            FormattedText formattedNewValue19 = new FormattedText(newValue8,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue19, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                        else
                        {
                            string newValue8 = "";
                            if (double.Parse(myMarketData.lastOldClose) != 0)
                            {
                                newValue8 = (double.Parse(myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1)) -
                                double.Parse(myMarketData.lastOldClose)).ToString("f" + dotLen.ToString());
                            }

                            FormattedText formattedNewValue19 = new FormattedText(newValue8,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue19, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }

                    }
                    //下一行        
                    top = top + formattedNewValue18.Height + rowGap;

                    if (top + formattedNewValue16.Height > ActualHeight - 2)
                    {
                        return;
                    }
                    //幅度“”昨收
                    FormattedText formattedNewValue20 = new FormattedText("幅度",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue20, new System.Windows.Point(drawLeft, top));

                    if (myMarketData.lastPrice != null && myMarketData.lastPrice != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        string lastPrice = "";
                        if (myMarketData.lastPrice.IndexOf('*') != -1)
                        {
                            lastPrice = myMarketData.lastPrice.Substring(myMarketData.lastPrice.IndexOf('*') + 1);
                        }
                        else
                        {
                            lastPrice = myMarketData.lastPrice;
                        }

                        // Here the comparison and both branches use the stripped value.
                        if (double.Parse(lastPrice) > double.Parse(myMarketData.lastOldClose))
                        {
                            string newValue21 = ((double.Parse(lastPrice) - double.Parse(myMarketData.lastOldClose)) /
                                double.Parse(myMarketData.lastOldClose) * 100).ToString("f2") + "%";
                            FormattedText formattedNewValue21 = new FormattedText(newValue21,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue21, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            string newValue21 = ((double.Parse(lastPrice) - double.Parse(myMarketData.lastOldClose)) /
                                double.Parse(myMarketData.lastOldClose) * 100).ToString("f2") + "%";
                            FormattedText formattedNewValue21 = new FormattedText(newValue21,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue21, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }

                    }
                    //昨收
                    FormattedText formattedNewValue22 = new FormattedText("昨收",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue22, new System.Windows.Point(drawLeft + 2 * medSpace, top));

                    // Only null is excluded here. The close string is drawn without parsing.
                    if (myMarketData.lastOldClose != null)
                    {
                        FormattedText formattedNewValue23 = new FormattedText(myMarketData.lastOldClose,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                        dc.DrawText(formattedNewValue23, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                    }
                    //下一行        
                    top = top + formattedNewValue18.Height + rowGap;

                    if (top + formattedNewValue16.Height > ActualHeight - 2)
                    {
                        return;
                    }
                    //开盘“”最高
                    FormattedText formattedNewValue24 = new FormattedText("开盘",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue24, new System.Windows.Point(drawLeft, top));

                    if (myMarketData.lastOpen != null && myMarketData.lastOpen != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        // lastOpen, lastHigh and lastLow are parsed whole here too, so a '*' in
                        // any of them throws.
                        if (double.Parse(myMarketData.lastOpen) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue25 = new FormattedText(myMarketData.lastOpen,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue25, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue25 = new FormattedText(myMarketData.lastOpen,
                                CultureInfo.InvariantCulture,
                                FlowDirection.LeftToRight,
                                new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue25, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }

                    FormattedText formattedNewValue26 = new FormattedText("最高",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue26, new System.Windows.Point(drawLeft + 2 * medSpace, top));

                    if (myMarketData.lastHigh != null && myMarketData.lastHigh != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        if (double.Parse(myMarketData.lastHigh) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue27 = new FormattedText(myMarketData.lastHigh,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue27, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue27 = new FormattedText(myMarketData.lastHigh,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue27, new System.Windows.Point(drawLeft + 3 * medSpace - xIndex, top));
                        }
                    }

                    top = top + formattedNewValue26.Height + rowGap;
                    if (top + formattedNewValue16.Height > ActualHeight - 2)
                    {
                        return;
                    }
                    //最低
                    FormattedText formattedNewValue28 = new FormattedText("最低",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), newValueFontSize, heyueNameForeBrush);
                    dc.DrawText(formattedNewValue28, new System.Windows.Point(drawLeft, top));

                    if (myMarketData.lastLow != null && myMarketData.lastLow != "" &&
                        myMarketData.lastOldClose != null && myMarketData.lastOldClose != "")
                    {
                        if (double.Parse(myMarketData.lastLow) > double.Parse(myMarketData.lastOldClose))
                        {
                            FormattedText formattedNewValue29 = new FormattedText(myMarketData.lastLow,
                               CultureInfo.InvariantCulture,
                               FlowDirection.LeftToRight,
                               new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(upColor));
                            dc.DrawText(formattedNewValue29, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                        else
                        {
                            FormattedText formattedNewValue29 = new FormattedText(myMarketData.lastLow,
                              CultureInfo.InvariantCulture,
                              FlowDirection.LeftToRight,
                              new Typeface(titleFont.ToString()), newValueFontSize, new SolidColorBrush(downColor));
                            dc.DrawText(formattedNewValue29, new System.Windows.Point(drawLeft + medSpace - xIndex, top));
                        }
                    }

                    top = top + formattedNewValue28.Height + rowGap;
                    // After the 最低 row this layout tests only top, like the first layout, before
                    // drawing the closing separator.
                    if (top > ActualHeight - 2)
                    {
                        return;
                    }
                    dc.DrawLine(pLine, new Point(drawLeft - 4, top), new Point(drawLeft + fivePicWidth, top));
                    top = top + rowGap;
                    // Same counting as the first layout, but the limit is lowered by one more
                    // dyHeight, leaving space for a full last row. Example: top 300, ActualHeight
                    // 400, dyHeight 16 gives a limit of 382. n = 4 reaches 372 and n = 5 reaches
                    // 390, so tradeLen is 4, one less than the first layout.
                    int tradeLen = 0;
                    //确定能放的行数
                    while (true)
                    {
                        if ((dyHeight + 2) * tradeLen + top > ActualHeight - dyHeight - 2)
                        {
                            tradeLen--;
                            break;
                        }
                        tradeLen++;
                    }

                    medSpace = fivePicWidth / 3;
                    //时间
                    FormattedText formattedTime = new FormattedText("时间",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedTime, new System.Windows.Point(drawLeft, top));
                    //价格
                    FormattedText formattedPrice = new FormattedText("价格",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedPrice, new System.Windows.Point(drawLeft + medSpace, top));
                    //现手
                    FormattedText formattedHand = new FormattedText("现手",
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                    dc.DrawText(formattedHand, new System.Windows.Point(drawLeft + 2 * medSpace, top));


                    //成交面板
                    for (int i = 0; i < ListTradeData.Count(); i++)
                    {
                        // Trims the list the same way. Drawing is limited to tradeLen + 1 rows and
                        // everything beyond is removed for good.
                        if (i > tradeLen)
                        {
                            int clearNum = ListTradeData.Count() - i;
                            ListTradeData.RemoveRange(i, clearNum);
                            break;
                        }

                        FormattedText formattedTime1 = new FormattedText(ListTradeData[i].timeValue,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                        // Rows use the 最低 label height plus rowGap as pitch, matching how the
                        // first layout spaces its trade rows.
                        dc.DrawText(formattedTime1, new System.Windows.Point(drawLeft, top + (formattedNewValue28.Height + rowGap) * (i + 1)));

                        FormattedText formattedPrice1 = new FormattedText(ListTradeData[i].priceValue,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                        dc.DrawText(formattedPrice1, new System.Windows.Point(drawLeft + medSpace, top + (formattedNewValue28.Height + rowGap) * (i + 1)));

                        if (ListTradeData[i].numValue != null)
                        {
                            FormattedText formattedHand1 = new FormattedText(ListTradeData[i].numValue,
                            CultureInfo.InvariantCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(titleFont.ToString()), fivePriceFontSize, new SolidColorBrush(tradeColor));
                            dc.DrawText(formattedHand1, new System.Windows.Point(drawLeft + 2 * medSpace, top + (formattedNewValue28.Height + rowGap) * (i + 1)));
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only logs, with a "FivePic|OnRender|" prefix and the full exception text. The
                // next render starts again from top = 2, so one bad quote string blocks the rows
                // after it until the data changes.
                PicErrLogFile.picErrorLog.log(5, "FivePic|OnRender|" + ex.ToString());
            }
        }
        #endregion

        #region 成交面板数据
        /// <summary>
        /// Drops the first 10 characters of strTime and keeps the rest as the shown time. A
        /// 19-character string keeps its last 9, exactly 10 characters leaves "", and fewer than 10
        /// makes Substring throw ArgumentOutOfRangeException before the list changes. The list has
        /// no cap here. It grows until the next render trims it to what fits.
        /// </summary>
        public void AddTradeData(string strTime, string strPrice, string strNum)
        {
            TradeData newTradeData = new TradeData();
            newTradeData.timeValue = strTime.Substring(10);
            newTradeData.priceValue = strPrice;
            newTradeData.numValue = strNum;
            // Inserting at index 0 keeps the newest trade first, so the trim in OnRender, which
            // removes from the end, discards the oldest entries.
            ListTradeData.Insert(0, newTradeData);
            this.InvalidateVisual();
        }
        #endregion

        #region 横线坐标，确定哪一个五档线被选中了
        List<FiveSelectXY> fiveXYList;

        /// <summary>
        /// Finds the slot for fiveFlag with List.Find, which returns null for an unknown flag.
        /// Every flag OnRender passes, 11 to 15 and 21 to 25, is one that InitPar created. The
        /// price and quantity strings are stored alongside the band so MouseSelectXY can return
        /// what was on screen at the last render.
        /// </summary>
        private void InitFiveDataXY(int fiveFlag, string priceValue, string num,
            double leftX, double rightX, double topY, double bottomY)
        {
            FiveSelectXY fiveData = fiveXYList.Find(p => p.FiveFlag == fiveFlag);
            fiveData.PriceValue = priceValue;
            fiveData.NumValue = num;
            fiveData.LeftX = leftX;
            fiveData.RightX = rightX;
            fiveData.TopY = topY;
            fiveData.BottomY = bottomY;
        }
        #endregion

        /// <summary>
        /// Empties the trade list and blanks the quote strings. Empty strings make every parsing
        /// guard in OnRender skip its block, so a render of cleared data cannot hit a parse error.
        /// No redraw is requested here, and fiveXYList keeps the old prices until the next render
        /// refreshes the drawn levels.
        /// </summary>
        public void ClearFiveData()
        {
            ListTradeData.Clear();
            // The name line is drawn from HeYueName, not from code, so this does not change the
            // visible title.
            myMarketData.code = "合约名称";
            myMarketData.lastNumber = "";
            myMarketData.lastPrice = "";
            myMarketData.lastBuyPrice = "";
            myMarketData.lastSalePrice = "";
            myMarketData.lastBuyNumber = "";
            myMarketData.lastSaleNumber = "";
            myMarketData.lastHigh = "";
            myMarketData.lastLow = "";
            myMarketData.lastOpen = "";
            myMarketData.lastFilledNumber = "";
            myMarketData.lastHoldNumber = "";
            // lastOldClose is the only field given a non-empty value here.
            myMarketData.lastOldClose = "1";
            myMarketData.BuyPrice2 = "";
            myMarketData.BuyNumber2 = "";
            myMarketData.SalePrice2 = "";
            myMarketData.SaleNumber2 = "";
            myMarketData.BuyPrice3 = "";
            myMarketData.BuyNumber3 = "";
            myMarketData.SalePrice3 = "";
            myMarketData.SaleNumber3 = "";
            myMarketData.BuyPrice4 = "";
            myMarketData.BuyNumber4 = "";
            myMarketData.SalePrice4 = "";
            myMarketData.SaleNumber4 = "";
            myMarketData.BuyPrice5 = "";
            myMarketData.BuyNumber5 = "";
            myMarketData.SalePrice5 = "";
            myMarketData.SaleNumber5 = "";
            myMarketData.hideBuyPrice = "";
            myMarketData.hideBuyNumber = "";
            myMarketData.hideSalePrice = "";
            myMarketData.hideSaleNumber = "";
        }

        /// <summary>
        /// Takes coordinates in the control's own space, the same space OnRender drew in. A slot
        /// matches when x &gt; LeftX and TopY &lt; y &lt; BottomY. RightX is not read, so any x
        /// right of drawLeft can match. Example with the bands above: y 300 falls in slot 11 and
        /// returns "11@" plus that level's price. y 290 lies exactly on the centre line, matches
        /// neither neighbouring band, and yields "".
        /// </summary>
        public string MouseSelectXY(double x, double y)
        {
            string s = "";

            for (int i = 0; i < fiveXYList.Count; i++)
            {
                if (fiveXYList[i].LeftX < x && fiveXYList[i].TopY < y && y < fiveXYList[i].BottomY)
                {
                    // A null PriceValue concatenates as empty, giving "11@". Only the flag and
                    // price are returned. The stored quantity is not included.
                    s = fiveXYList[i].FiveFlag.ToString() + "@" + fiveXYList[i].PriceValue;
                    break;
                }

            }
            return s;
        }
    }
}
