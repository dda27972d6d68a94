/*
 * Draws three full-height vertical lines whose X positions come from two stored points: one at
 * each point and a third that repeats their spacing past the second point. Only the X coordinates
 * matter, since every line runs from drawTop to drawMaxHeight. DrawPaint draws from the stored
 * points, MovePaint draws a shifted preview through the same Draw, and MoveOver adds the shift to
 * both points. SelectPic sets the selected flag on a near click, and DrawSelected then marks both
 * ends of each drawn line.
 */
using System;
using System.Media;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 主图手动初始合同的垂直线
    /// </summary>
    public class DrawCycleLinePic : InPicture
    {
        private System.Windows.Media.Color drawColor;
        /// <summary>
        /// Write-only; Draw and DrawString read the field for the lines and the text.
        /// </summary>
        public System.Windows.Media.Color DrawColor
        {
            set
            {
                if (this.drawColor != value)
                {
                    this.drawColor = value;
                }
            }
        }

        /// 画图的第一个位置 
        public System.Windows.Point drawPointF
        {
            get; set;
        }

        /// 画图的第二个位置
        public System.Windows.Point drawPointS
        {
            get; set;
        }


        /// 选择状态
        private bool selected;

        /// 是否有背景色
        private bool isFill;
        public bool IsFill
        {
            set
            {
                if (this.isFill != value)
                {
                    this.isFill = value;
                }
            }
        }

        /// <summary>
        /// Colour of the selection squares, seeded with the line colour by the constructor.
        /// </summary>
        private System.Windows.Media.Color fillColor;
        public System.Windows.Media.Color FillColor
        {
            set
            {
                if (this.fillColor != value)
                {
                    this.fillColor = value;
                }
            }
        }
        /// 线的宽度
        private double width;
        public double Width
        {
            set
            {
                if (this.width != value)
                {
                    this.width = value;
                }
            }
        }

        /// 图片的类型，用于存储判断是哪个类
        private int PicType;

        //绝对最大的高宽
        public double drawMaxWidth { get; set; }
        /// <summary>
        /// drawMaxHeight is the Y where every line ends; drawMaxWidth decides whether the first and
        /// third lines are drawn.
        /// </summary>
        public double drawMaxHeight { get; set; }
        //绝对最小的高宽
        double drawTop;
        /// <summary>
        /// drawTop is the Y where every line starts.
        /// </summary>
        double drawLeft;

        //字体的高宽
        private string fontFamilyName = "Arial";
        /// <summary>
        /// Read by DrawString: the family name builds the typeface and fontSize is the em size.
        /// </summary>
        private int fontSize = 9;
        /// <summary>
        /// 构造函数
        /// </summary>
        public DrawCycleLinePic(System.Windows.Media.Color dColor, double dWidth, int picType,//相关设置参数
                          double sWidth, double sHeight, double top, double left)//系统参数
        {
            this.drawColor = dColor;
            this.width = dWidth;
            this.PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;
            this.drawTop = top;
            this.drawLeft = left;
            this.fillColor = dColor;
            fontFamilyName = "Arial";
            fontSize = 9;
        }
        /// <summary>
        /// Draws at the stored points; MovePaint calls the same Draw with shifted copies.
        /// </summary>
        public void DrawPaint(System.Windows.Media.DrawingContext dc)
        {
            this.Draw(dc, this.drawPointF, this.drawPointS);
        }

        /// <summary>
        /// 开始画
        /// </summary> 
        /// <param name="dc">DrawingContext</param>
        /// <param name="f1">要画图的一个开始位置</param>
        /// <param name="s1">要画图结束的位置</param>
        private void Draw(System.Windows.Media.DrawingContext dc,
                               System.Windows.Point f1,
                               System.Windows.Point s1)
        {
            //画笔的状态
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen();
            ////画笔的厚度
            pen.Thickness = this.width;
            ////画笔的画刷
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(drawColor);
            pen.Brush = brush;
            // startP and endP are reused for all three lines; only X changes between them, while Y
            // always spans drawTop to drawMaxHeight.
            System.Windows.Point startP = new System.Windows.Point();
            System.Windows.Point endP = new System.Windows.Point();
            startP.X = f1.X;
            startP.Y = drawTop;
            endP.X = f1.X;
            endP.Y = drawMaxHeight;
            // The first line is skipped when its X lies beyond drawMaxWidth, while the line at s1
            // below is drawn with no such check.
            if (startP.X <= drawMaxWidth)
            {
                dc.DrawLine(pen, startP, endP);
                this.DrawSelected(dc, startP, endP);
            }
            startP.X = s1.X;
            startP.Y = drawTop;
            endP.X = s1.X;
            endP.Y = drawMaxHeight;

            dc.DrawLine(pen, startP, endP);
            this.DrawSelected(dc, startP, endP);

            // Both branches compute 2*s1.X - f1.X, the mirror of f1 about s1: f1.X 100 and s1.X
            // 160 give 220, and f1.X 160 and s1.X 100 give 40.
            if (s1.X > f1.X)
            {
                startP.X = s1.X + (s1.X - f1.X);
                endP.X = s1.X + (s1.X - f1.X);
            }
            else
            {
                startP.X = s1.X - (f1.X - s1.X);
                endP.X = s1.X - (f1.X - s1.X);
            }
            startP.Y = drawTop;
            endP.Y = drawMaxHeight;
            // The third line gets the same width check as the first: X 220 with drawMaxWidth 200
            // is not drawn.
            if (startP.X <= drawMaxWidth)
            {
                dc.DrawLine(pen, startP, endP);
                this.DrawSelected(dc, startP, endP);
            }
        }


        /// <summary>
        /// 画字符串
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="f">起始位置</param>
        private void DrawString(System.Windows.Media.DrawingContext dc,
                              System.Windows.Point f, string input)
        {
            // Builds FormattedText at fontSize in a drawColor brush with invariant culture and
            // left-to-right flow; DrawText puts the text's top-left corner at f.
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(drawColor);
            System.Windows.Media.FontFamily fontfd = new System.Windows.Media.FontFamily(fontFamilyName);
            FormattedText text = new System.Windows.Media.FormattedText(
                input,
                System.Globalization.CultureInfo.InvariantCulture,
                System.Windows.FlowDirection.LeftToRight,
                new Typeface(fontfd.ToString()),
                fontSize,
                brush);
            dc.DrawText(text, f);
        }

        /// <summary>
        /// 画选择的标记
        /// </summary>
        /// <param name="dc"></param>
        private void DrawSelected(System.Windows.Media.DrawingContext dc,
            System.Windows.Point f, System.Windows.Point s)
        {
            // Markers appear only while selected is true.
            if (!this.selected)
                return;
            //画笔的状态
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen();
            ////画笔的厚度
            pen.Thickness = this.width;
            ////画笔的画刷
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(this.fillColor);
            pen.Brush = brush;
            // Each square is 4 wide and offset by 2, so it is centred on a line end: an end at
            // (100,0) gives a square covering 98 to 102 and -2 to 2.
            float seWidth = 4;
            System.Windows.Rect rect = new System.Windows.Rect(f.X - 2, f.Y - 2, seWidth, seWidth);
            dc.DrawRectangle(brush, pen, rect);
            System.Windows.Rect rect2 = new System.Windows.Rect(s.X - 2, s.Y - 2, seWidth, seWidth);
            dc.DrawRectangle(brush, pen, rect2);
        }

        /// <summary>
        /// 画移动的重画
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="mX">转移的X坐标</param>
        /// <param name="mY">转移的Y坐标</param>
        public void MovePaint(System.Windows.Media.DrawingContext dc, double mX, double mY)
        {
            // Shifts copies of both points; since Draw reads only X, mY has no visible effect on
            // the preview.
            System.Windows.Point startP = new System.Windows.Point();
            startP.X = this.drawPointF.X + mX;
            startP.Y = this.drawPointF.Y + mY;
            System.Windows.Point endP = new System.Windows.Point();
            endP.X = this.drawPointS.X + mX;
            endP.Y = this.drawPointS.Y + mY;
            this.Draw(dc, startP, endP);
        }

        /// <summary>
        /// 移动画在按键弹起后
        /// </summary>
        /// <param name="mX">移动的X坐标</param>
        /// <param name="mY">移动的Y坐标</param>
        public void MoveOver(double mX, double mY)
        {
            // Commits the drag into both stored points; Point is a struct returned by value, so
            // each is rebuilt and assigned back.
            Point newStartPoint, newSecPoint;
            newStartPoint = new Point();
            newStartPoint.X = drawPointF.X + mX;
            newStartPoint.Y = drawPointF.Y + mY;
            this.drawPointF = newStartPoint;

            newSecPoint = new Point();
            newSecPoint.X = drawPointS.X + mX;
            newSecPoint.Y = drawPointS.Y + mY;
            this.drawPointS = newSecPoint;
        }
        /// <summary>
        /// 设置为选择的是否
        /// </summary>
        /// <param name="b">选择状态</param>
        public void SetSelected(bool b)
        {
            this.selected = b;
        }
        /// <summary>
        /// 得到该图片是否是选择的
        /// </summary>
        /// <returns>返回选择值</returns>
        public bool getSelected()
        {
            return this.selected;
        }

        /// <summary>
        /// 选择的
        /// </summary>
        /// <param name="p">选择的坐标</param>
        /// <returns></returns>
        public bool SelectPic(System.Windows.Point p)
        {
            // A click hits when its X is within 2 of either point's X, at any height; the mirrored
            // third line has no test. A hit also sets selected, so the next draw shows markers.
            if (Math.Abs(this.drawPointF.X - p.X) < 2)
            {
                selected = true;
                return true;
            }
            else if (Math.Abs(this.drawPointS.X - p.X) < 2)
            {
                selected = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Rectangle selection always reports no hit.
        /// </summary>
        public bool SelectPic(System.Windows.Rect rec)
        {
            return false;
        }
        public void SavePicToTxt()
        {
        }
        /// <summary>
        /// Returns the type code passed to the constructor.
        /// </summary>
        public int GetPicType()
        {
            return this.PicType;
        }
    }
}
