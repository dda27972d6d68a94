/*
 * Draws a solid vertical base line at a stored X and a run of dashed vertical lines to its right,
 * placed at Fibonacci multiples of a fixed step and each labelled with its multiple. DrawPaint
 * draws from the stored first point, MovePaint draws a shifted preview through the same Draw, and
 * MoveOver adds the shift to both stored points. SelectPic sets the selected flag when a click
 * lands near the base line, after which DrawSelected marks the top and bottom ends of each drawn
 * line.
 */
using System;
using System.Media;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 副图中的菲波那系列线
    /// </summary>
    public class DrawFeiBonaCyclePic : InPicture
    {
        private System.Windows.Media.Color drawColor;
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

        /// sPoint是空的，不提供它画图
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
        /// drawMaxHeight is the Y where each line ends; drawMaxWidth is the X at which the series
        /// stops.
        /// </summary>
        public double drawMaxHeight { get; set; }
        //绝对最小的高宽
        double drawTop;
        /// <summary>
        /// drawTop is where each line starts and, plus 10, the Y of every label.
        /// </summary>
        double drawLeft;

        //字体的高宽
        private string fontFamilyName = "Arial";
        /// <summary>
        /// Read by DrawString for the labels.
        /// </summary>
        private int fontSize = 9;

        /// <summary>
        /// 构造函数 
        /// </summary>
        public DrawFeiBonaCyclePic(System.Windows.Media.Color dColor, double dWidth, int picType,//相关设置参数
                          double sWidth, double sHeight, double top, double left,  //系统参数
                          double picWidth)//自定义参数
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
            this.PicWidth = picWidth;
        }
        public void DrawPaint(System.Windows.Media.DrawingContext dc)
        {
            this.Draw(dc, this.drawPointF);
        }

        /// <summary>
        /// Step between series lines: each sits at f1.X plus a Fibonacci number times this value,
        /// and zero or less turns the series off.
        /// </summary>
        double PicWidth;
        /// <summary>
        /// 开始画
        /// </summary> 
        /// <param name="dc">DrawingContext</param>
        /// <param name="f1">要画图的一个开始位置</param>
        private void Draw(System.Windows.Media.DrawingContext dc,
                               System.Windows.Point f1)
        {
            // A first point of (0,0), the default Point value, draws nothing, markers included.
            if (f1.X == 0 && f1.Y == 0)
            {
                return;
            }
            //画笔的状态
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen();
            ////画笔的厚度
            pen.Thickness = this.width;
            ////画笔的画刷
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(drawColor);
            pen.Brush = brush;
            System.Windows.Point startP = new System.Windows.Point();
            System.Windows.Point endP = new System.Windows.Point();
            System.Windows.Point strP = new System.Windows.Point();
            startP.X = f1.X;
            startP.Y = drawTop;
            endP.X = f1.X;
            endP.Y = drawMaxHeight;
            // Strict less-than here: a base line exactly at drawMaxWidth is skipped, though its
            // "0" label below is still drawn.
            if (startP.X < drawMaxWidth)
            {
                dc.DrawLine(pen, startP, endP);
                this.DrawSelected(dc, startP, endP);
            }
            // Labels sit 1.5 right of their line and 10 below drawTop.
            strP.X = startP.X + 1.5;
            strP.Y = drawTop + 10;
            DrawString(dc, strP, "0");
            // i and tem hold the last two Fibonacci numbers and temP their sum, so temP runs 1, 2,
            // 3, 5, 8, 13 across passes.
            int i = 0;
            int tem = 1;
            int temP = 0;
            // Series lines use a dash-dot pen with flat caps in the same brush, which sets them
            // apart from the solid base line.
            System.Windows.Media.Pen pen2 = new System.Windows.Media.Pen();
            ////画笔的厚度
            pen2.Thickness = this.width;
            pen2.DashStyle = System.Windows.Media.DashStyles.DashDot;
            pen2.StartLineCap = PenLineCap.Flat;
            pen2.EndLineCap = PenLineCap.Flat;
            pen2.DashCap = PenLineCap.Flat;
            pen2.Brush = brush;
            // The loop ends once the newest X reaches drawMaxWidth; the PicWidth check is needed
            // because with a zero or negative step X would never get there. With f1.X 50, step 10
            // and drawMaxWidth 200, lines go at 60, 70, 80, 100, 130 and 180, labelled 1, 2, 3, 5,
            // 8 and 13, then 260 is computed and the loop stops.
            while (startP.X < drawMaxWidth && this.PicWidth > 0)
            {
                temP = i + tem;
                startP.X = f1.X + temP * this.PicWidth;
                endP.X = f1.X + temP * this.PicWidth;
                // The last computed X can pass drawMaxWidth, so it is checked again before
                // drawing.
                if (startP.X < drawMaxWidth)
                {
                    dc.DrawLine(pen2, startP, endP);
                    strP.X = f1.X + temP * this.PicWidth + 1.5;
                    DrawString(dc, strP, temP.ToString());
                    this.DrawSelected(dc, startP, endP);
                }
                i = tem;
                tem = temP;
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
            // (60,0) gives a square covering 58 to 62 and -2 to 2.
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
            // Only the first point is shifted, because Draw reads nothing else; mY changes only
            // the (0,0) test, since every line spans drawTop to drawMaxHeight.
            System.Windows.Point startP = new System.Windows.Point();
            startP.X = this.drawPointF.X + mX;
            startP.Y = this.drawPointF.Y + mY;
            this.Draw(dc, startP);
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
        /// 选择的
        /// </summary>
        /// <param name="p">选择的坐标</param>
        /// <returns></returns>
        public bool SelectPic(System.Windows.Point p)
        {
            // A click hits when its X is within 2 of the base line, at any height; series lines
            // are not tested. A hit also sets selected.
            if (Math.Abs(this.drawPointF.X - p.X) < 2)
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
        public void SetSelected(bool b)
        {
            this.selected = b;
        }
        public bool getSelected()
        {
            return this.selected;
        }
        public int GetPicType()
        {
            return this.PicType;
        }
    }
}
