/*
 * Draws the data layer of the tick chart: a price line, an average line, one vertical volume bar
 * per tick and time labels along the bottom. It depends on values that the background panel's
 * render stores in the shared TickLineValue, such as the price range, price area height, volume
 * maximum, volume area height and divider position. It hands these to each tick before reading
 * that tick's screen Y values. The three paths are rebuilt into reused StreamGeometry fields on
 * each render and drawn once the loop has closed them.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using WpfPicture.CommonFunction;

namespace WpfPicture.Tick
{
    /// <summary>
    ///  LineChar图形面板  界面模块化 2013年8月22日 添加
    /// </summary>
    public class TickPictureCanvas : System.Windows.Controls.UserControl
    {
        private TickLineValue self_Value;
        /// <summary>
        /// Geometries kept between renders and cleared at the start of each draw: one for the price
        /// line, one for the average line and one for the volume bars.
        /// </summary>
        private StreamGeometry _cueGeometry = new StreamGeometry();
        private StreamGeometry _perGeometry = new StreamGeometry();
        private StreamGeometry _volGeometry = new StreamGeometry();

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public TickPictureCanvas()
        {
            this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
        }

        /// <summary>
        /// 一参构造函数
        /// </summary>
        /// <param name="in_Value"></param>
        public TickPictureCanvas(TickLineValue in_Value)
        {
            this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            self_Value = in_Value;
            // Aliased edges keep 1-pixel lines and bars sharp instead of anti-aliased.
            this.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);//设置控件的边界CLEARTYPE
            
        }

        /// <summary>
        /// 绘图函数
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);
                if (self_Value == null)
                    return;
                // Nothing is drawn until beginDraw is set.
                if (self_Value.beginDraw)
                {
                    DrawPicTick(dc);
                }
                
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|OnRender|" + ex.ToString());
            }
        }

        //根据绘制闪电图
        void DrawPicTick(DrawingContext dc)
        {
            try
            {
                FontFamily timeFontFamily = new FontFamily(self_Value.timeFontName);
                //绘画顶部Y值
                double topY = self_Value.picTopHeight + self_Value.perPicTxtHeight;
                double txtWidth = 0;

                Pen p = new Pen();
                p.Thickness = 1;//画笔选择
                Brush cuebs = new SolidColorBrush(self_Value.tickLineColor);//
                p.Brush = cuebs;

                // 分时图平滑曲线画笔
                Pen perPen = new Pen();
                perPen.Thickness = 1;
                Brush perbs = new SolidColorBrush(self_Value.perLineColor);
                perPen.Brush = perbs;

                //交易量图画笔
                Pen tickVolPen = new Pen();
                Brush volbs = new SolidColorBrush(self_Value.tickVolColor);
                tickVolPen.Brush = volbs;


                string oldtime = "";
                string MSdateTime = "";
                //绘制时间的起始位置
                double timeX = 0;

                //时间字符色
                Brush timeTxtBrush = new SolidColorBrush(this.self_Value.timeColor);
                //时间绘制Y坐标
                double picTxtY = this.ActualHeight - self_Value.timeHeight;
                // Time labels start 2 px below the top of the time strip, which is also where
                // every volume bar ends.
                double timeTopY = picTxtY + 2;

                // Clearing first drops the previous render's figures, since the same geometry
                // objects are refilled each time.
                _cueGeometry.Clear();
                _perGeometry.Clear();
                _volGeometry.Clear();

                // The contexts must be closed, by leaving these using blocks, before the
                // geometries are drawn below, because a StreamGeometry takes its content only when
                // its context is closed.
                using (StreamGeometryContext cueCxt = _cueGeometry.Open())
                {
                    using (StreamGeometryContext perCxt = _perGeometry.Open())
                    {
                        using (StreamGeometryContext volCxt = _volGeometry.Open())
                        {
                            for (int i = 0; i < self_Value.drawTickData.Count(); i++)
                            {
                                //获取该报价信息所画出的位置
                                self_Value.drawTickData[i].picTopY = topY;
                                // Each tick is given the current price and volume scales,
                                // including the volume top just below the divider, before its Y
                                // positions are read below.
                                self_Value.drawTickData[i].PriceMax = self_Value.tickMaxValue;
                                self_Value.drawTickData[i].PriceMin = self_Value.tickMinValue;
                                self_Value.drawTickData[i].ScreenTickHeight = self_Value.tickHeight;

                                self_Value.drawTickData[i].VolMax = self_Value.volMaxValue;
                                self_Value.drawTickData[i].picVolTopY = self_Value.lineObject.GetYValue() + self_Value.perPicTxtHeight;
                                self_Value.drawTickData[i].ScreenVolHeight = self_Value.volHeight;

                                //计算报价X轴上的位置

                                txtWidth = self_Value.picLeftWidth + i * self_Value.picWidth;
                                // Ticks are placed picWidth apart starting at the left border:
                                // picLeftWidth 50 and picWidth 2 put ticks 0, 1 and 2 at x 50, 52
                                // and 54.
                                Point cuePoint = new Point();
                                cuePoint.X = txtWidth;
                                cuePoint.Y = self_Value.drawTickData[i].newPriceY;
                                // The first tick starts the price figure and each later one
                                // extends it, giving one connected line; the average line below is
                                // built the same way.
                                if (i == 0)
                                {
                                    cueCxt.BeginFigure(cuePoint, true, false);
                                }
                                else
                                {
                                    cueCxt.LineTo(cuePoint, true, true); 
                                }
                                // 更新价格点到Y值
                                cuePoint.Y = self_Value.drawTickData[i].perPriceY;
                                if (i == 0)
                                {
                                    perCxt.BeginFigure(cuePoint, true, false);
                                  }
                                else
                                {
                                    perCxt.LineTo(cuePoint, true, true);
                                   
                                }


                                // 更新交易量点的X,Y坐标
                                cuePoint.Y = self_Value.drawTickData[i].tradeVolY;
                                // Each volume bar is its own figure, a vertical line from the
                                // tick's tradeVolY down to the top of the time strip.
                                Point volPoint = new Point();
                                volPoint.X = txtWidth;
                                volPoint.Y = picTxtY;
                                  volCxt.BeginFigure(cuePoint , true, false);
                                 volCxt.LineTo(volPoint, true, true);

                           

                                //时间信息
                                MSdateTime = self_Value.drawTickData[i].dateTime;
                                // Only some ticks get a time label; an empty result skips to the
                                // next tick.
                                MSdateTime = dealTimeString(MSdateTime, oldtime);
                                if (MSdateTime == "")
                                {
                                    continue;
                                }
                                // oldtime is updated even when the label below is not drawn, so
                                // the same text is not offered twice in a row.
                                oldtime = MSdateTime;
                                FormattedText showValue = new FormattedText(MSdateTime, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(timeFontFamily.ToString()), self_Value.timeFontSize, timeTxtBrush);
                                // A label is drawn only if its x is past the right end of the last
                                // drawn label, so labels never overlap; cuePoint is reused here as
                                // the text position.
                                if (timeX < cuePoint.X)
                                {
                                    cuePoint.Y = timeTopY;
                                    dc.DrawText(showValue, cuePoint);
                                    timeX = cuePoint.X + showValue.Width;
                                }
                     
                            }
                        }
                    }
                }

                dc.DrawGeometry(null, p, _cueGeometry);
                dc.DrawGeometry(null, perPen, _perGeometry);
                dc.DrawGeometry(null, tickVolPen, _volGeometry);
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|DrawPicTick|" + ex.ToString());
            }
        }

        //处理显示时间的字符串
        string dealTimeString(string inPut, string oldTime)
        {
            string outPut = "";
            try
            {

                 // Takes the 5 characters from index 9 of the tick's time string; a shorter string
                 // throws, and the catch returns an empty result.
                 outPut = inPut.Substring(9, 5);

                    // Keeps the text only when its last character is 0 and it differs from the
                    // previous label, so a run of ticks with the same text is labelled once.
                    if (outPut.Substring(4, 1).Trim() == "0")
                    {
                        if (outPut != oldTime)
                            return outPut;
                        else
                            return "";
                    }
                    else
                    {
                        return "";
                    }
            }
            catch (Exception ex)
            {
                PicErrLogFile.picTicketErrorLog.log(5, "TickPictureCanvas|dealTimeString|" + ex.ToString());
                return "";
            }
        }

    }
}
