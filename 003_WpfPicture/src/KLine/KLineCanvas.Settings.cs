/*
 * Implements part of a chart canvas control. It parses the script text of each stored strategy
 * into the draw content of the matching pane, writes the control's layout settings into a block of
 * the settings file, and exposes many setters that mostly store values into the shared self_Value
 * state. It also works out which slice of the market data list is visible for the current screen,
 * and zooms that view by rescaling the bar width. CalRealDrawPicCount, CalDataBeforeNumber and
 * PicZoom all read and change the same self_Value fields (kPicCount, picBeforeData, dataIndex,
 * calDrawDataList), so the order in which they run matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfPicture.CommonFunction;
using WpfPicture.Test;
using CommonFunction;
using System.Linq;
using BaseLib;
namespace WpfPicture.KLine
{
    /// <summary>
    /// KLineCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class KLineCanvas : UserControl
    {
        ///初始化脚本绘制内容
        private void InitLastDrawContent()
        {
            // For each entry in self_Value.lastPicPartDrawContent whose name is a key of
            // GlobalValues.strategyAllDic, copies that strategy's DrawName and DrawPos onto the
            // entry. It then appends the parsed Pars text as type "1" Paramter items and the
            // parsed Argos text as type "2" Paramter, DrawColor and DrawParamter items. Items are
            // only ever added and never cleared, so a second run on the same entries appends
            // duplicates.
            try
            {
                // Declared outside every loop, so a ColorBegin marker with no matching ColorEnd
                // keeps color mode switched on for later lines and for later panes too.
                bool dataBlock = false;

                PicPart picLast = null;

                // Nothing is parsed when either the strategy dictionary or the pane list is empty.
                if (GlobalValues.strategyAllDic.Count == 0)  return;
                if (self_Value.lastPicPartDrawContent.Count == 0)  return;

                // Find returns the first entry with the current name, so if two entries share a
                // name, the first one is filled once for each of them and the later one is left
                // untouched.
                for (int i = 0; i < self_Value.lastPicPartDrawContent.Count; i++)
                {
                    //指定指标
                    picLast = self_Value.lastPicPartDrawContent.Find(p => p.pic_Name.Equals(self_Value.lastPicPartDrawContent[i].pic_Name));

                    // Entries whose name has no strategy behind them keep their current draw
                    // settings and get no parameters.
                    if (!GlobalValues.strategyAllDic.ContainsKey(picLast.pic_Name)) continue;

                    picLast.pic_drawName = GlobalValues.strategyAllDic[picLast.pic_Name].DrawName;
                    picLast.pic_drawType = GlobalValues.strategyAllDic[picLast.pic_Name].DrawPos;

                    //变量参数
                    if (!string.IsNullOrEmpty(GlobalValues.strategyAllDic[picLast.pic_Name].Pars))
                    {
                        // Lines are split on '\r' first. If that yields a single piece, the text
                        // is split again on '\n', so text using either line ending works.
                        string[] parLine = GlobalValues.strategyAllDic[picLast.pic_Name].Pars.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parLine.Length == 1) parLine = GlobalValues.strategyAllDic[picLast.pic_Name].Pars.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int j = 0; j < parLine.Length; j++)
                        {
                            // Each line may hold several ';'-separated definitions. Empty pieces
                            // and pieces without ":=" are skipped.
                            string[] par = parLine[j].Split(new char[] { ';' });

                            for (int k = 0; k < par.Count(); k++)
                            {
                                if (string.IsNullOrEmpty(par[k].Trim()))  continue;

                                int index = par[k].IndexOf(":=");
                                if (index < 0) continue;
                                Paramter value = new Paramter();
                                value.par_Name = par[k].Substring(0, index).Trim();
                                value.par_Type = "1";
                                // Only the first comma field after ":=" becomes the value. For
                                // example "N:=20,1,100" gives par_Name "N" and par_Value "20", and
                                // the remaining fields are dropped.
                                par[k] = par[k].Substring(index + 2, par[k].Length - (index + 2));

                                string[] ll = par[k].Split(new char[] { ',' });
                                value.par_Value = ll[0].Trim();
                                picLast.pic_Value_Param.Add(value);
                            }
                        }
                    }

                    //解析绘图命令
                    if (!string.IsNullOrEmpty(GlobalValues.strategyAllDic[picLast.pic_Name].Argos))
                    {
                        // Uses the same split as Pars: '\r' first, then '\n' when '\r' gives only
                        // one piece.
                        string[] strLine = GlobalValues.strategyAllDic[picLast.pic_Name].Argos.Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strLine.Length == 1) strLine = GlobalValues.strategyAllDic[picLast.pic_Name].Argos.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                        for (int j = 0; j < strLine.Length; j++)
                        {
                            //初始化脚本
                            string[] str = strLine[j].Split(new char[] { ';' });

                            for (int i2 = 0; i2 < str.Count(); i2++)
                            {
                                if (str[i2].Trim() != "")
                                {
                                    // After the line split above there is normally no '\r' left
                                    // inside a piece, so ss usually holds just the trimmed piece.
                                    string[] ss = str[i2].Trim().Split(new char[] { '\r' });
                                    for (int k = 0; k < ss.Count(); k++)
                                    {
                                        int index = -1;
                                        // The markers are matched against the start of the whole
                                        // trimmed piece. Any text after ColorBegin in the same
                                        // piece is still parsed as a color in this same pass.
                                        if (str[i2].Trim().IndexOf("ColorBegin") == 0)
                                        {
                                            dataBlock = true;
                                        }
                                        if (str[i2].Trim().IndexOf("ColorEnd") == 0)
                                        {
                                            dataBlock = false;
                                        }

                                        // ":=" is tested before ":", so "A:=B" becomes a variable
                                        // or color definition and never a draw command.
                                        if (ss[k].IndexOf(":=") != -1)
                                        {
                                            if (dataBlock)
                                            {
                                                //获取变量颜色
                                                DrawColor color = new DrawColor();
                                                // The color branch takes name and value from the
                                                // whole piece str[i2], not from ss[k]. Text after
                                                // the name is split on commas.
                                                index = str[i2].IndexOf(":=");
                                                color.par_Name = str[i2].Substring(0, index).Trim();
                                                str[i2] = str[i2].Substring(index + 2, str[i2].Length - (index + 2));
                                                string[] s = str[i2].Split(new char[] { ',' });
                                                // Four fields are read as A,R,G,B and three as
                                                // R,G,B. With any other count the DrawColor keeps
                                                // its default color but is still added. A field
                                                // outside 0..255 or not a number makes byte.Parse
                                                // throw, which is caught below and ends all
                                                // remaining parsing.
                                                if (s.Count() == 4)
                                                {
                                                    color.par_Color = Color.FromArgb(byte.Parse(s[0].Trim()), byte.Parse(s[1].Trim()), byte.Parse(s[2].Trim()), byte.Parse(s[3].Trim()));
                                                }
                                                else if (s.Count() == 3)
                                                {
                                                    color.par_Color = Color.FromRgb(byte.Parse(s[0].Trim()), byte.Parse(s[1].Trim()), byte.Parse(s[2].Trim()));
                                                }
                                                picLast.pic_Color_Param.Add(color);
                                            }
                                            else
                                            {
                                                //获取变量参数
                                                index = ss[k].IndexOf(":=");
                                                // A ":=" outside a color block becomes a type "2"
                                                // Paramter whose par_CalStr holds the trimmed
                                                // expression right of ":=", for example
                                                // "MA5:=MA(C,5)" gives name "MA5" and par_CalStr
                                                // "MA(C,5)".
                                                Paramter value = new Paramter();
                                                value.par_Name = ss[k].Substring(0, index).Trim();
                                                value.par_Type = "2";
                                                ss[k] = ss[k].Substring(index + 2, ss[k].Length - (index + 2));
                                                value.par_CalStr = ss[k].Trim();
                                                picLast.pic_Value_Param.Add(value);
                                            }
                                        }
                                        else if (ss[k].IndexOf(":") != -1)
                                        {
                                            //获取DRAW命令
                                            index = ss[k].IndexOf(":");
                                            if (index < 0) continue;

                                            // A piece with a single ":" becomes a DrawParamter.
                                            // The text before the first ':' is the name and the
                                            // trimmed remainder is par_CalStr.
                                            DrawParamter paramter = new DrawParamter();
                                            paramter.par_Name = ss[k].Substring(0, index).Trim();
                                            ss[k] = ss[k].Substring(index + 1, ss[k].Length - (index + 1));
                                            paramter.par_CalStr = ss[k].Trim();
                                            picLast.pic_D_Param.Add(paramter);
                                          }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The catch sits outside every loop, so one bad definition stops parsing of all
                // later lines and panes. Panes handled before the error keep what was added to
                // them.
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|InitLastDrawContent|" + err.ToString());
            }
        }
        /// <summary>
        /// Rewrites the settings file at picSetFileName. Every line before the first line starting
        /// with "GlableBegin;" is kept, and a fresh GlableBegin/GlableEnd block holding the current
        /// layout is appended after it. Exceptions are not caught here and go to the caller.
        /// </summary>
        public void SaveInitDraw()
        {
            bool b1=true;
            List<string> list = new List<string>();
            // FileMode.Open throws when the file is missing. The whole file is read and closed
            // before it is deleted below.
            using(Stream stream = new FileStream(picSetFileName, FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("GB2312")))
                {
                   // Splitting on '\n' alone leaves any '\r' at the end of each kept line, and the
                   // lines are written back as they are.
                   string[]  strs=reader.ReadToEnd().Split(new char[]{'\n'},StringSplitOptions.RemoveEmptyEntries);
                   for (int k = 0; k < strs.Length; k++)
                   {
                       // Once the marker is seen, b1 never goes back to true. Every line from the
                       // marker to the end of the file is dropped, including anything after the
                       // old GlableEnd.
                       if (strs[k].Trim().IndexOf("GlableBegin;") == 0)
                       {
                           b1 = false;
                       }
                       if (b1)
                       {
                           list.Add(strs[k]);
                       }
                   }
                }
                              
            };
            // The old file is deleted, so CreateNew on the next line does not fail because the
            // file already exists.
            if (File.Exists(picSetFileName))
            {
                File.Delete(picSetFileName);
            }
            Stream s=new FileStream(picSetFileName, FileMode.CreateNew);
            StreamWriter writer = new StreamWriter(s, Encoding.GetEncoding("GB2312"));

            foreach (var item in list)
            {
                writer.WriteLine(item);
            }
            // The block always has this order: picPart, picMA, one picIndex/picName pair per pane
            // content, gapLine, picPro, then the end marker.
            writer.WriteLine("GlableBegin;");

            writer.WriteLine("picPart=" + self_Value.drawPicPart.ToString() + ";");

            writer.WriteLine("picMA=" + self_Value.drawMainPicMA.ToString() + ";");

            // Pane ids are written from 1 to drawPicPart in ascending order. Content whose pic_Id
            // falls outside that range is not saved.
            for (int i = 1; i <= self_Value.drawPicPart; i++)
            {
                List<PicPart> list1 = self_Value.picPartDrawContent.FindAll(p => p.pic_Id == i);

                foreach (PicPart item in list1)
                {
                    writer.WriteLine("picIndex=" + item.pic_Id.ToString() + ";");
                    writer.WriteLine("picName=" + item.pic_Name + ";");
                }
            }

            // gapLine starts with the current height, followed by each divider's Y as a fraction
            // of that height, with two decimals. At height 600 with dividers at 300 and 450, the
            // line written is "gapLine=600,0.50,0.75;".
            string str = this.ActualHeight.ToString();
            for (int j = 0; j < self_Value.picGapLine.Count; j++)
            {
                str = str + "," + (self_Value.picGapLine[j].GetYValue() / this.ActualHeight).ToString("f2");
            }
            writer.WriteLine("gapLine=" + str + ";");

            if (self_Value.drawProtect) writer.WriteLine("picPro=1;");
            else writer.WriteLine("picPro=0;");

            writer.WriteLine("GlableEnd;");
           
            // Closing the writer flushes the buffered text and closes the underlying stream s as
            // well.
            writer.Close();
            
        }
        public event UserControlInfoEvent.UserControlInfoHandler uInfoEvent;
        /// <summary>
        /// Only the "reDraw" message is handled. It invalidates the three drawing layers so that
        /// each is rendered again, and other messages are ignored.
        /// </summary>
        private void backImage_uInfoEvent(UserControl sender, UserControlInfoEvent e)
        {
            if (e.EventArg == "reDraw")
            {
                //重绘
                this.lastPicCanvas.InvalidateVisual();
                this.picCanvas.InvalidateVisual();
                this.backImage.InvalidateVisual();
            }
        }

        /// <summary>
        /// 图形绘制配置表
        /// </summary>
        public string PicDrawFileName
        {
            get
            {
                return this.picDrawFileName;
            }
            set
            {
                if (picDrawFileName != value)
                {
                    picDrawFileName = value;
                }
            }
        }

        /// <summary>
        ///图形配置文件
        /// </summary>
        public string PicSetFileName
        {
            get
            {
                return picSetFileName;
            }
            // SaveInitDraw reads and rewrites this path, so it must name an existing file before
            // SaveInitDraw is called.
            set
            {
                if (picSetFileName != value)
                {
                    picSetFileName = value;
                }
            }
        }

        //背景色
        public Color BackBrushColor
        {
            get
            {
                return this.drawBackColor;
            }
            // On a change, a new SolidColorBrush is stored under the "Control_BackColor" resource
            // key and the control is invalidated, so elements that use that resource pick up the
            // new color.
            set
            {
                if (this.drawBackColor != value)
                {
                    drawBackColor = value;
                    BrushConverter bc = new BrushConverter();
                    Brush brush = new SolidColorBrush(value);
                    this.Resources["Control_BackColor"] = brush;
                    this.InvalidateVisual();
                }
            }
        }
        /// <summary>
        /// Also passes the name to the quote panel when one exists. The name is only stored when it
        /// differs from the current one.
        /// </summary>
        public string HeYuName
        {
            set
            {
                if (self_Value.heYueName!=value)
                {
                    self_Value.heYueName = value;
                    if (selfFivePic != null)
                    {
                        selfFivePic.HeYueName = value;
                    }
                }
            }
        }
        /// <summary>
        /// Like most setters below, this only stores the value in self_Value when it changes and
        /// does not start a redraw by itself.
        /// </summary>
        public Color GridLineColor
        {
            set
            {
                if (this.self_Value.gridColor != value)
                {
                    this.self_Value.gridColor = value;
                }
            }
        }
        public bool MainPicAttach
        {
            set
            {
                if (self_Value.drawAppend != value)
                {
                    self_Value.drawAppend = value;
                }
            }
        }
        public float BackPenThickness
        {
            set
            {
                if (this.backPenThickness != value)
                {
                    backPenThickness = value;
                   
                }
            }
        }
        
        
        public float PicTop
        {
            set
            {
                if (this.picTop != value)
                {
                    picTop = value;
                }
            }
        }


        public float TimeHeight
        {
            set
            {
                if (this.timeHeight != value)
                {
                    timeHeight = value;
                }
            }
        }
        public float GridLeftWidth
        {
            set
            {
                if (this.gridLeftWidth != value)
                {
                    gridLeftWidth = value;
                }
            }
        }
        //绘制多少区域
        public int DrawPicPart
        {
            get
            {
                return self_Value.drawPicPart;
            }
            // Changing the pane count resets the first six gap lines to hidden at Y 0 and redraws
            // everything. picGapLine must hold at least six entries, or indexing throws.
            set
            {
                if (self_Value.drawPicPart != value)
                {
                    self_Value.drawPicPart = value;
                    oldDrawPicPart = value;
                    for (int i = 0; i < 6; i++)
                    {
                        self_Value.picGapLine[i].b_draw = false;
                        self_Value.picGapLine[i].SetYValue(0);

                    }
                    this.DrawAllPic(true, true);
                }
            }
        }
        //字体颜色
        public Color CanvasFontColor
        {
            set
            {
                if (self_Value.picTopFontColor != value)
                {
                    self_Value.picTopFontColor = value;
                }
            }
        }



        //字体名称
        public string FontFamilyName
        {
            set
            {
                if (self_Value.picTopFontName != value)
                {
                    self_Value.picTopFontName = value;
                }
            }
        }

        //绘图指标名称
        public string PicPartFontName
        {
            set
            {
                if (self_Value.picPartFontName != value)
                {
                    self_Value.picPartFontName = value;                   
                }
            }
        }

        //时间坐标
        public string TimeFontName
        {
            set
            {
                if (self_Value.timeFontName != value)
                {
                    self_Value.timeFontName = value;
                }
            }
        }
        //天标
        public string TenFontName
        {
            set
            {
                if (self_Value.tenFontName != value)
                {
                    self_Value.tenFontName = value;
                }
            }
        }

        public string GridTxtFontName
        {
            set
            {
                if (self_Value.gridTxtFontName != value)
                {
                    self_Value.gridTxtFontName = value;
                }
            }
        }
        public string SelectDataFontName
        {
            set
            {
                if (self_Value.mouseSelectDataFontName != value)
                {
                    self_Value.mouseSelectDataFontName = value;
                }
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int CanvasFontSize
        {
            set
            {
                if (self_Value.picTopFontSize != value)
                {
                    self_Value.picTopFontSize = value;
                }
            }
        }

        //图例类
        public int PicPartFontSize
        {
            set
            {
                if (self_Value.picPartFontSize != value)
                {
                    self_Value.picPartFontSize = value;

                }
            }
        }

        //坐标轴
        public int TimeFontSize
        {
            set
            {
                if (self_Value.timeFontSize != value)
                {
                    self_Value.timeFontSize = value;
                }
            }
        }

        //天标
        public int TenFontSize
        {
            set
            {
                if (self_Value.tenFontSize != value)
                {
                    self_Value.tenFontSize = value;
                }
            }
        }

        //格子文本
        public int GridTxtFontSize
        {
            set
            {
                if (self_Value.gridTxtFontSize != value)
                {
                    self_Value.gridTxtFontSize = value;
                }
            }
        }

        //背部数据
        public int SelectDataFontSize
        {
            set
            {
                if (self_Value.mouseSelectDataFontSize != value)
                {
                    self_Value.mouseSelectDataFontSize = value;
                }
            }
        }

        //阳线颜色

        public Color KLineColor
        {
            set
            {
                if (self_Value.upColor != value)
                {
                    self_Value.upColor = value;
                }
            }
        }
        //阴线颜色
        public Color KLineCloseColor
        {
            set
            {
                if (self_Value.downColor != value)
                {
                    self_Value.downColor = value;
                }
            }
        }

        //持平颜色
        public Color NoChangeColor
        {
            set
            {
                if (self_Value.udColor != value)
                {
                    self_Value.udColor = value;
                }
            }
        }
        //指针颜色
        public Color TenCursorColor
        {
            set
            {
                if (self_Value.tenCursor != value)
                {
                    self_Value.tenCursor = value;
                }
            }
        }

        //选中控件颜色
        public Color SelectedDataColor
        {
            set
            {
                if (self_Value.mouseSelectDataTxtColor != value)
                {
                    self_Value.mouseSelectDataTxtColor = value;
                }
            }
        }

        //选中控件范围
        public Color SelectDataRectColor
        {
            set
            {
                if (self_Value.mouseSelectDataRectColor != value)
                {
                    self_Value.mouseSelectDataRectColor = value;
                }
            }
        }
        //标签颜色
        public Color LogoColor
        {
            set
            {
                if (self_Value.logoColor != value)
                {
                    self_Value.logoColor = value;
                }
            }
        }

        //指针颜色
        public Color CursorColor
        {
            set
            {
                if (self_Value.tenCursorTextColor != value)
                {
                    self_Value.tenCursorTextColor = value;
                }
            }
        }

        //指针颜色
        public Color CursorRectColor
        {
            set
            {
                if (self_Value.tenCursorRectColor != value)
                {
                    self_Value.tenCursorRectColor = value;
                }
            }
        }

        //图框横竖颜色
        public Color GirdTxtFontColor
        {
            set
            {
                if (self_Value.gridTxtFontColor != value)
                {
                    self_Value.gridTxtFontColor = value;
                }
            }
        }

        //时间字体颜色
        public Color TimeFontColor
        {
            set
            {
                if (self_Value.timeTxtFontColor != value)
                {
                    self_Value.timeTxtFontColor = value;
                }
            }
        }

        //屏幕显示集合个数
        public int DrawScreenCount
        {
            // Read-only value last computed by CalRealDrawPicCount or PicZoom from the width and
            // bar size.
            get
            {
                return self_Value.kPicCount;
            }
        }

        //屏幕第一个数据
        public MarketData ScreenFirstData
        {
            // Throws when drawDataList is empty, because index 0 does not exist.
            get
            {
                return self_Value.drawDataList[0];
            }
        }

        //最后一个数据
        public MarketData LastData
        {
            // Last() throws on an empty list, so callers should check DataCount first.
            get
            {
                return self_Value.drawDataList.Last();
            }
        }

        ///数据个数
        public int DataCount
        {
            // Returns -1 when no list is attached and 0 for an empty list, so the two cases can be
            // told apart.
            get
            {
                if (self_Value.drawDataList == null) return -1;
                else return self_Value.drawDataList.Count();
            }
        }
        public int DotLen
        {
            // Builds a numeric format string from the value. Values under 3 get one extra digit,
            // so 0 gives "f1", 2 gives "f3", 3 also gives "f3" and 4 gives "f4". dotLen always
            // keeps the raw value.
            set
            {
                if (value < 3)
                {
                    string strFig = "f" + (value + 1).ToString();
                    if (strFig != self_Value.marketDotLen)
                    {
                        self_Value.marketDotLen = strFig;
                    }
                }
                else
                {
                    string strFig = "f" + value.ToString();
                    if (strFig != self_Value.marketDotLen)
                    {
                        self_Value.marketDotLen = strFig;
                    }
                }

                self_Value.dotLen = value;
            }
        }
        public int AppDotLen
        {
            set
            {
                self_Value.appDotLen = value;
            }
       }

        public int ComUnit
        {
            get
            {
                return self_Value.comUnit;
            }
            set 
            {
                if (self_Value.comUnit != value)
                {
                    self_Value.comUnit = value;
                }
            }
        }
       
        //是否绘制十字光标
        public bool PDrawTenCursor
        {
            get
            {
                return self_Value.drawTenCursor;
            }
            set
            {
                if (self_Value.drawTenCursor != value)
                {
                    self_Value.drawTenCursor = value;
                }
            }
        }

        public Color SelfDColor
        {
            set
            {
                if (self_Value.selfDColor != value)
                {
                    self_Value.selfDColor = value;
                }
            }
        }

        ///主图形绘制名称
        public string TimeName
        {
            set
            {
                if (self_Value.picName != value)
                {
                    self_Value.picName = value;
                }
            }
        }

        ///主图形绘制类型
        public int TimeType
        {
            set
            {
                if (self_Value.picTimeType != value)
                {
                    self_Value.picTimeType = value;
                }
            }
        }
        ///绘制主图形的均线
        public bool KLineMA
        {
            // Runs on every assignment, even when the value is unchanged. true stores 1, false
            // stores 0, and InitOverMarketData is called once picCanvas exists.
            set
            {
                // True sets drawMainPicMA to 1 and false sets it to 0.
                if (value)
                {
                    self_Value.drawMainPicMA = 1;
                    if (picCanvas != null)
                    {
                        InitOverMarketData();
                    }
                }
                else
                {
                    self_Value.drawMainPicMA = 0;
                    if (picCanvas != null)
                    {
                        InitOverMarketData();
                    }
                }
            }
        }

        ///主图形绘制类型
        public int MainDrawType
        {
            // A new main chart type triggers a full redraw straight away.
            set
            {
                if (self_Value.mainPicType != value)
                {
                    self_Value.mainPicType = value;
                    this.DrawAllPic(true, true);
                }
            }
        }

        ///鼠标选择区域
        public int MouseSelectPart
        {
            get
            {
                return self_Value.mouseSelectPart;
            }
        }
        ///每行的绘制颜色
        public List<Color> PerLineColor
        {
            // kPerLineBrush is a static field on ZdFunction, so this value is shared by every user
            // of that field. The check compares list references, not contents.
            set
            {
                if (ZdFunction.kPerLineBrush != value)
                {
                    ZdFunction.kPerLineBrush = value;
                }
            }
        }
        ///字段颜色
        public Color HotColor
        {
            set
            {
                if (self_Value.hotColor != value)
                {
                    self_Value.hotColor = value;
                }
            }
        }

        ///主图附图合约
        public string AppendHeYue
        {
            set
            {
                if (self_Value.appendHeYue != value)
                {
                    self_Value.appendHeYue = value;
                }
            }
            get
            {
                return self_Value.appendHeYue;
            }
        }

        ///主图附图比例
        public double AppendScal
        {
            set
            {
                if (self_Value.appendScal != value)
                {
                    self_Value.appendScal = value;
                }
            }
            get
            {
                return self_Value.appendScal;
            }
        }

        ///图形展示前提条件需多少个数
        public int PicFillData
        {
            set
            {
                if (self_Value.picFillData != value)
                {
                    self_Value.picFillData = value;
                }
            }
            get
            {
                return self_Value.picFillData;
            }
        }

        ///区分绘图是画面还是系统画缠论
        public bool DrawTaoLi
        {
            // Setting true also forces mainPicType to 3 without a redraw. Setting false leaves
            // mainPicType as it was.
            set
            {
                self_Value.drawTaoLi = value;
                if (self_Value.drawTaoLi)
                {
                    self_Value.mainPicType = 3;
                }
            }
            get
            {
                return self_Value.drawTaoLi;
            }
        }
        /// <summary>
        /// Returns the largest GetParamterMaxValue over all pane contents, but never less than 300.
        /// For example, parts reporting 120 and 500 give 500, and parts reporting only 120 give
        /// 300.
        /// </summary>
        public int DrawDataMinCount()
        {
            int nn = 300;
            int count = 0;
            if (self_Value.picPartDrawContent != null)
            {

                for (int i = 0; i < self_Value.picPartDrawContent.Count; i++)
                {
                    count = self_Value.picPartDrawContent[i].GetParamterMaxValue();
                    if (count > nn)
                    {
                        nn = count;
                    }
                }
            }
            return nn;
        }
        //错误日志
        public string KLineErrorLogName
        {
            // An empty name is ignored. Otherwise any open log is closed and replaced by a new
            // WritePicLog. This static log is what every catch block in this class writes to, so
            // it must be set before those blocks run, or the logging call itself throws.
            set
            {
                if(value!="")
                {
                    if (PicErrLogFile.picErrorLog == null)
                    {
                        PicErrLogFile.picErrorLog = new WritePicLog(value, 11, true);
                    }
                    else
                    {
                        PicErrLogFile.picErrorLog.close();
                        PicErrLogFile.picErrorLog = new WritePicLog(value, 11, true);
                    }
                }
            }
        }
        public int FiveUpDown
        {
            // Forwards the value to selfFivePic without a null check, so the quote panel must
            // already exist.
            set
            {
                if (fiveUpDown != value)
                {
                    fiveUpDown = value;
                    selfFivePic.FiveUpDown = fiveUpDown;
                }
            }
        }

        public bool DrawProtect
        {
            get
            {
                return self_Value.drawProtect;
            }
            // Only a real change is stored. It rebuilds the overlay data through
            // InitOverMarketData once picCanvas exists.
            set
            {
                if (self_Value.drawProtect != value)
                {
                    self_Value.drawProtect = value;
                    if (picCanvas != null)
                    {
                        InitOverMarketData();
                    }
                }
            }
        }

        ///5档行情
        public int FiveTitleFontSize
        {
            // This setter and the Five* setters below pass the value straight to selfFivePic on
            // every assignment. They throw if the panel has not been created yet.
            set
            {
                selfFivePic.TitleFontSize = value;
            }
        }
        public int FiveNewValueFontSize
        {
            set
            {
                selfFivePic.NewValueFontSize = value;
            }
        }

        public int FiveBuySaleFontSize
        {
            set
            {
                selfFivePic.BuySaleFontSize = value;
            }
        }
        public int FivePriceFontSize
        {
            set
            {
                selfFivePic.FivePriceFontSize = value;
            }
        }

        public string FiveFontName
        {
            set
            {
                selfFivePic.FontName = value;
            }
        }

        public Color FiveHeYueNameColor
        {
            set {
                selfFivePic.HeYueNameColor = value;
            }
        }

        public Color FiveSellOutColor
        {
            set {
                selfFivePic.SellOutColor = value;
            }
        }

        public Color FiveBuyInColor
        {
            set {
                selfFivePic.BuyInColor = value;
            }
        }

        public int FiveDotLen
        {
            set {
                selfFivePic.DotLen = value;
            }
        }

        public Color FiveUpColor
        {
            set {
                selfFivePic.UpColor = value;
            }
        }

        public Color FiveDownColor
        {
            set {
                selfFivePic.DownColor = value;
            }                               
        }
       
        public Color FiveLineColor
        {
            set {
                selfFivePic.LineColor = value;
            }
        }

        public double FiveRowGap
        {
            set {
                selfFivePic.RowGap = value;
            }
        }

        public int FivePicSee
        {
            set {
                // Only a change to a nonzero value resizes the layout. The quote panel width is
                // set to 0, the chart width becomes ActualWidth minus the left margin, and
                // everything is redrawn. Setting 0 only stores the value.
                if (selfFivePic.picDraw != value)
                {
                    selfFivePic.picDraw = value;
                    if (value != 0)
                    {
                        self_Value.picFiveWidth = 0;
                        self_Value.picWidth = this.ActualWidth - self_Value.picFiveWidth - self_Value.picLeftWidth;
                        this.DrawAllPic(true, true);
                    }
                }
            }
        }
           
        public string FormButton
        {
            set
            {
                self_Value.formButton = value;
            }
        }

         //计算真正需要绘制的集合


        //计算绑定数据数据结合与点数

        private void CalRealDrawPicCount(bool needReCal = true, bool drawLastPic = true)
        {
            // Picks the slice of drawDataList to draw into calDrawDataList. Screen 1 is anchored
            // to the newest data, and screen n ends (n-1)*kPicCount bars earlier. picBeforeData
            // extra bars are included in front of the visible bars. With needReCal false the
            // stored kPicCount is kept, and on screen 1 the stored dataIndex is kept too.
            try
            {
                if (needReCal) CalDataBeforeNumber();
                this.oldBefore = self_Value.picBeforeData;
                // The left margin is subtracted twice and each bar takes 2*kPicWidth plus the gap.
                // With width 1000, left 50, right 50, quote panel 0, kPicWidth 4 and gap 2, this
                // gives floor(850/10) = 85 bars.
                if (needReCal) self_Value.kPicCount = (int)Math.Floor((this.ActualWidth - self_Value.picLeftWidth - self_Value.picRigthWidth - self_Value.picLeftWidth - self_Value.picFiveWidth) / (2 * self_Value.kPicWidth + self_Value.kPicGap));
                // A negative result, for example when the control has no width yet, falls back to
                // 100 bars.
                if (self_Value.kPicCount < 0)
                {
                    self_Value.kPicCount = 100;
                }

                // Screen 1 shows the newest bars and records drawLastPic as passed in. Earlier
                // screens always clear that flag.
                if (self_Value.currentScreen == 1)
                {
                    //当前索引(起始索引)
                    if(needReCal) self_Value.dataIndex = self_Value.drawDataList.Count() - this.self_Value.currentScreen * this.self_Value.kPicCount - self_Value.picBeforeData;

                    self_Value.drawLastPic = drawLastPic;

                    int count = 0;

                    // With 100 bars, kPicCount 85 and picBeforeData 20, dataIndex is -5.
                    // picBeforeData drops to 15 and the whole list of 100 is taken. With only 60
                    // bars, 20-45 is below zero, so picBeforeData becomes 0 and all 60 are taken.
                    if (self_Value.dataIndex < 0)    //数据达到左边
                    {
                        //需要绘制多少个
                        if (self_Value.picBeforeData + self_Value.dataIndex < 0)
                        {
                            self_Value.picBeforeData = 0;
                             
                        }
                        else
                        {
                            self_Value.picBeforeData = self_Value.picBeforeData + self_Value.dataIndex;
                        }
                        self_Value.dataIndex = 0;
                        self_Value.dataLast = self_Value.drawDataList.Count();
                        count = self_Value.dataLast - self_Value.dataIndex;
                    }
                    else
                    {
                        // When the start index was just recomputed, start plus this count equals
                        // the list length, so the slice ends at the newest bar. With 500 bars,
                        // kPicCount 85 and picBeforeData 20, it is bars 395 to 499.
                        count = self_Value.kPicCount + self_Value.picBeforeData ;
                    }

                    //显示绘制集合

                    if (self_Value.calDrawDataList != null)
                    {
                        // The previous slice is cleared in place before being replaced, so any
                        // code still holding that list sees it empty.
                        self_Value.calDrawDataList.Clear();
                    }
                    // With no data the slice becomes null rather than an empty list, and drawing
                    // code must handle that.
                    if (count < 1)
                    {
                        self_Value.calDrawDataList = null;
                    }
                    else
                    {
                        self_Value.calDrawDataList=self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                    }
                }
                else
                {
                    self_Value.drawLastPic = false;

                    self_Value.dataIndex = self_Value.drawDataList.Count() - this.self_Value.currentScreen * this.self_Value.kPicCount - self_Value.picBeforeData;
                    // When the window has moved more than a full screen past the oldest bar, the
                    // screen number is lowered by one. dataIndex is not recomputed here, so the
                    // slice below still uses the old value.
                    if (this.self_Value.dataIndex <= 0)
                    {
                        if (Math.Abs(self_Value.dataIndex) > self_Value.kPicCount)
                        {
                            self_Value.currentScreen--;
                        }
                    }

                    int count = 0;

                    // For 300 bars, kPicCount 85, picBeforeData 20 and screen 4, dataIndex is -60.
                    // picBeforeData becomes -40 and is reset to 0, so the first 85 bars are drawn.
                    // For screen 3, dataIndex is 25 and bars 25 to 129 are drawn.
                    if (self_Value.dataIndex < 0)    //数据达到左边
                    {
                        self_Value.picBeforeData=self_Value.picBeforeData + self_Value.dataIndex;
                        if (self_Value.picBeforeData <= 0)
                        {
                            self_Value.dataIndex = 0;
                            self_Value.dataLast = self_Value.kPicCount ;
                            self_Value.picBeforeData = 0;
                        }
                        else
                        {
                            self_Value.dataIndex = 0;
                            self_Value.dataLast = self_Value.kPicCount + self_Value.picBeforeData;
                        }
                        count = self_Value.dataLast - self_Value.dataIndex;
                    }
                    else
                    {
                        count = self_Value.kPicCount + self_Value.picBeforeData;
                    }

                    // The count is capped at the list length, so a short list is drawn whole
                    // instead of GetRange throwing.
                    if (count > self_Value.drawDataList.Count())
                    {
                        self_Value.dataLast = self_Value.drawDataList.Count();
                        count = self_Value.drawDataList.Count();
                    }

                    //显示绘制集合
                    if (self_Value.calDrawDataList != null)
                    {
                        self_Value.calDrawDataList.Clear();
                    }
                    self_Value.calDrawDataList = self_Value.drawDataList.GetRange(self_Value.dataIndex, count);
                }
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalRealDrawPicCount|"+err.ToString());
            }
        }

        /// <summary>
        /// Raises picBeforeData to the largest integer value among all type "1" parameters, with a
        /// floor of 10 once at least one pane exists. It never lowers picBeforeData, so an earlier
        /// larger value stays. A value that does not parse counts as 0 and changes nothing.
        /// </summary>
        private void CalDataBeforeNumber()
        {
            try
            {
                //重新计算图形前部需显示多少个数据
                for (int i = 0; i < self_Value.picPartDrawContent.Count(); i++)
                {
                    List<Paramter> ls = self_Value.picPartDrawContent[i].pic_Value_Param;

                    for (int j = 0; j < ls.Count(); j++)
                    {
                        Paramter v = ls[j];

                        if (v.par_Type == "1")//复制类型
                        {
                            int value = 0;
                            int.TryParse(v.par_Value.ToString(), out value);
                            if (self_Value.picBeforeData < value)
                            {
                                self_Value.picBeforeData = value;
                            }
                        }
                    }
                    if(self_Value.picBeforeData<10) self_Value.picBeforeData=10;
                }
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|CalDataBeforeNumber|"+err.ToString());
            }
        }

        /// <summary>
        /// Scrolling down (negative delta) zooms out and scrolling up zooms in. A delta of 0 does
        /// nothing.
        /// </summary>
        private void kLine_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if (e.Delta < 0)
                {
                    PicZoom(1);  //缩小
                }

                if (e.Delta > 0)
                {
                    PicZoom(2);    //叠大
                }
               
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|kLine_OnMouseWheel|"+err.ToString());
            }
        }

        /// <summary>
        /// Zoom codes: 1 shrinks the bars by 0.1 of the base width, 2 grows them by 0.1, 3 restores
        /// the base width, and 4 reapplies the current scale. Any other code does nothing. Every
        /// mode except 3 clears the cached bar drawings before redrawing.
        /// </summary>
        public void PicZoom(int zoom)
        {
            try
            {
                if (zoom == 1)
                {
                    //缩小
                    if (picScal - 0.1 <= 0.2)
                    {
                        // The scale is set to 0.2 before the 0.1 step below, so at the low end it
                        // settles at 0.1 and stays there on further shrinks.
                        picScal = 0.20f;
                    }
                    picScal = picScal - 0.1f;
                    self_Value.kPicWidth = oldKLineWidth * picScal;
                    self_Value.drawKLinePicList.Clear();
                    // Uses the same bar-count formula as CalRealDrawPicCount, so the check below
                    // can tell whether the loaded data fills the wider view.
                    self_Value.kPicCount = (int)Math.Floor((this.ActualWidth - self_Value.picLeftWidth - self_Value.picRigthWidth - self_Value.picLeftWidth - self_Value.picFiveWidth) / (2 * self_Value.kPicWidth + self_Value.kPicGap));

                    // When enough bars are loaded, the view just redraws.
                    if (self_Value.drawDataList.Count() > self_Value.kPicCount)
                    {
                        this.DrawAllPic(true, true);
                    }
                    else
                    {
                        //放大时没有数据的情况下需重新获取数据
                        if (uInfoEvent != null)
                        {
                            // Asks the listener for more data with message "3" and then redraws.
                            // With no subscriber, neither the request nor the redraw happens, and
                            // the new bar width shows only on the next draw.
                            uInfoEvent(this, new UserControlInfoEvent("3"));
                            this.DrawAllPic(true, true);
                        }
                    }
                }
                else if (zoom == 2)
                {
                    //放大
                    if (picScal + 0.1 >= 3)
                    {
                        // At the top end the scale is set to 3 before adding 0.1, so it settles at
                        // 3.1 and stays there on further enlarges.
                        picScal = 3;
                    }
                    picScal = picScal + 0.1f;
                    if (picScal < 0) picScal = 0;
                    self_Value.kPicWidth = oldKLineWidth * picScal;
                    self_Value.drawKLinePicList.Clear();
                    this.DrawAllPic(true, true);
                }
                else if (zoom == 3)
                {
                    //还原
                    picScal = 1;
                    // Reset restores the base bar width without clearing the cached bar drawings,
                    // unlike the other zoom codes.
                    self_Value.kPicWidth = oldKLineWidth;
                    this.DrawAllPic(true, true);
                }
                else if (zoom == 4)
                {
                    //宽度变大，需重新绘制
                    self_Value.kPicWidth = oldKLineWidth * picScal;
                    // Mode 4 keeps the current scale and rebuilds the bar width from
                    // oldKLineWidth. It is meant for when that base width has changed.
                    self_Value.drawKLinePicList.Clear();
                    this.DrawAllPic(true, true);
                }
            }
            catch (Exception err)
            {
                PicErrLogFile.picErrorLog.log(5, "KLineCanvas|PicZoom|"+err.ToString());
            }
        }
    }
}
