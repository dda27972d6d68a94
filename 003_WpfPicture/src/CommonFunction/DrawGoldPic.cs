/*
 * Draws golden-section levels across the whole width of the drawing area. It draws two solid
 * horizontal lines at the Y of the start and end points, and three dash-dot lines at 38.2%, 50%
 * and 61.8% of the vertical distance between them, each labelled with its percentage. Only the Y
 * values of the two points affect drawing and picking. DrawPaint draws from the stored points,
 * MovePaint draws a shifted copy during a drag, and MoveOver stores the shift. SelectPic tests
 * only the two solid lines, and the selected flag adds square markers at the horizontal middle of
 * each drawn line.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.CommonFunction
{
    //作图类
    public class DrawGoldPic : InPicture
    {
        #region  类变量
        /// <summary>
        /// Colour of all lines and labels; the constructor also copies it into fillColor.
        /// </summary>
        private Color drawColor;
        public Color DrawColor
        {
            set
            {
                if (drawColor != value)
                {
                    drawColor = value;
                }
            }
        }
        /// <summary>
        /// Turned on by SetSelected or by a hit in SelectPic; while true, each drawn line gets
        /// marker squares.
        /// </summary>
        private bool selected = false;
        private bool isFill;
        public bool IsFill
        {
            set
            {
                if (isFill != value) {
                    isFill = value;
                }
            }
        }
        /// <summary>
        /// Fill colour of the selection squares.
        /// </summary>
        private Color fillColor;
        public Color FillColor
        {
            set {
                if (fillColor != value)
                {
                    fillColor = value;
                }
            }
        }
        /// <summary>
        /// Thickness of the solid pen, the dash-dot pen and the marker outline.
        /// </summary>
        private double width;//线宽度
        public double Width
        {
            set
            {
                if (width!=value)
                {
                    width = value;
                }
            }
        }
        private int PicType;
        /// <summary>
        /// Only its Y is used; it places one solid line and one end of the level range.
        /// </summary>
        public Point drawPointF//起点
        {
            get;
            set;
        }
        public Point drawPointS//终点
        {
            get;
            set;
        }
        /// <summary>
        /// Both act as absolute coordinates: lines run from drawLeft to drawMaxWidth and are drawn
        /// only while their Y lies strictly between drawTop and drawMaxHeight.
        /// </summary>
        public double drawMaxWidth { get; set; }
        public double drawMaxHeight { get; set; }
        private double drawTop;
        private double drawLeft;
        /// <summary>
        /// Font name and size for the percentage labels, read by DrawString.
        /// </summary>
        private String fontFamilyName = "Arial";
        private int fontSize = 9;
        #endregion
        #region  构造函数
        /// <summary>
        /// The two points are not set here; they default to (0,0) until the caller assigns them.
        /// </summary>
        public DrawGoldPic(Color dColor, double dWidth, int picType,double sWidth,double sHeight,double top,double left)
        {
            drawColor = dColor;
            width = dWidth;
            PicType = picType;
            drawMaxWidth = sWidth;
            drawMaxHeight = sHeight;
            drawTop = top;
            drawLeft = left;
            fillColor = dColor;
            fontFamilyName = "Arial";
            fontSize = 9;
        }
        #endregion
        #region  作图
        public void DrawPaint(DrawingContext dc)
        {
            // No ordering check is made; when both points share a Y, the distance below is zero
            // and all five lines fall on the same row.
            Draw(dc, drawPointF,drawPointS);
        }
        /// <summary>
        /// 作图函数
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="f1">线段的两个端点之一</param>
        /// <param name="s1">线段的两个端点之一</param>
        private void Draw(DrawingContext dc, Point f1,Point s1)
        {
            Pen drawingPen = new Pen();
            drawingPen.Thickness=width;//设置线条的宽度
            Brush drawBrush = new SolidColorBrush(drawColor);
            drawingPen.Brush=drawBrush;
            Point f2 = new Point();
            Point s2 = new Point();
            f2.Y = f1.Y;
            // Solid line at the start's Y, spanning from drawLeft to drawMaxWidth.
            f2.X = drawLeft;
            s2.Y = f1.Y;
            s2.X= drawMaxWidth;
            // A line whose Y is on or beyond the top or bottom limit is skipped together with its
            // marker.
            if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
            {
                dc.DrawLine(drawingPen, f2, s2);
                DrawSelected(dc,f2,s2);
            }
            // Second solid line, at the end's Y.
            f2.Y = s1.Y;
            f2.X = drawLeft;
            s2.Y = s1.Y;
            s2.X= drawMaxWidth;
            if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
            {
                dc.DrawLine(drawingPen, f2, s2);
                DrawSelected(dc, f2, s2);
            }
            //绘制黄金分割线
            Pen drawingPen1 = new Pen();
            drawingPen1.Thickness = width;
            //设置线条的颜色
            drawingPen1.Brush = drawBrush;
            // A dash-dot pen with flat caps sets the three levels apart from the two solid lines.
            drawingPen1.DashStyle = DashStyles.DashDot;
            drawingPen1.DashCap = PenLineCap.Flat;
            drawingPen1.EndLineCap = PenLineCap.Flat;
            drawingPen1.StartLineCap=PenLineCap.Flat;
            drawingPen1.Brush=drawBrush;
            
            // x is the vertical distance between the points; every level is measured from the end
            // point back toward the start.
            double x = Math.Abs(s1.Y-f1.Y);
            double y = 0;
            if (s1.Y > f1.Y)
            {
                // End below start: levels move up from s1.Y; e.g. f1.Y=100, s1.Y=300 gives x=200
                // and lines at 223.6, 200 and 176.4.
                y = s1.Y;//s1.Y大计算
                // The float cast rounds the level to single precision before it is stored back as
                // a double.
                f2.Y = (float)(y - x * 38.2 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y - x * 38.2 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    // The label is shifted 20 units right of drawLeft on the line's Y, and the
                    // marker is drawn after it.
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "38.2%");
                    DrawSelected(dc, f2, s2);
                }
                f2.Y = (float)(y - x * 50 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y - x * 50 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "50%");
                    DrawSelected(dc, f2, s2);
                }
                f2.Y = (float)(y - x * 61.8 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y - x * 61.8 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "61.8%");
                    DrawSelected(dc, f2, s2);
                }
            }
            else
            {
                // End above or level with start: levels move down from s1.Y; e.g. f1.Y=300,
                // s1.Y=100 gives 176.4, 200 and 223.6.
                y = s1.Y;
                f2.Y = (float)(y + x * 38.2 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y + x * 38.2 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "38.2%");
                    DrawSelected(dc, f2, s2);
                }
                f2.Y = (float)(y + x * 50 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y + x *50 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "50%");
                    DrawSelected(dc, f2, s2);
                }
                f2.Y = (float)(y + x * 61.8 / 100);
                f2.X = drawLeft;
                s2.Y = (float)(y + x * 61.8 / 100);
                s2.X = drawMaxWidth;
                if ((f2.Y > drawTop) && (f2.Y < drawMaxHeight))
                {
                    dc.DrawLine(drawingPen1, f2, s2);
                    f2.X = f2.X + 20;
                    DrawString(dc, f2, "61.8%");
                    DrawSelected(dc, f2, s2);
                }
            }
        }
        /// <summary>
        /// Builds the text in the invariant culture, left to right, with fontFamilyName and
        /// fontSize in drawColor, and draws it with its top-left corner at f.
        /// </summary>
        private void DrawString(DrawingContext dc,Point f,String input)
        {

            Brush drawBrush = new SolidColorBrush(drawColor);
            
            //设置字体
            FontFamily ff = new FontFamily(fontFamilyName);
            FormattedText drawText = new FormattedText(input, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(ff.ToString()), fontSize, drawBrush);
            
            //绘制文本
            dc.DrawText(drawText, f);
        }
        /// <summary>
        /// Puts a 4x4 square at the area's horizontal midpoint at f.Y and another at s.Y; each
        /// caller passes a horizontal line, so the two squares land on the same spot.
        /// </summary>
        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected)
                return;
            Pen pen = new Pen();
            pen.Thickness = width;
            Brush brush = new SolidColorBrush(fillColor);
            Point temp = new Point();
            temp.X = (drawLeft + drawMaxWidth)/2;
            temp.Y = f.Y;
            float wh = 4;  //绘制方形的宽度或高度
            Rect r1 = new Rect(temp.X - 2, temp.Y - 2, wh, wh);
            dc.DrawRectangle(brush, pen, r1);
            temp.Y = s.Y;
            Rect r2 = new Rect(temp.X - 2, temp.Y - 2, wh, wh);
            dc.DrawRectangle(brush,pen,r2);
        }
        /// <summary>
        /// 根据鼠标移动量绘制图形
        /// </summary>
        /// <param name="mX">X方向滑动量</param>
        /// <param name="mY">Y方向滑动量</param>
        public void MovePaint(DrawingContext dc, double mX, double mY) 
        {
            // Draws a copy shifted by (mX, mY); the stored points change only when MoveOver is
            // called.
            Point drawP1 = new Point();
            drawP1.X = drawPointF.X + mX;
            drawP1.Y = drawPointF.Y + mY;
            Point drawP2 = new Point();
            drawP2.X = drawPointS.X + mX;
            drawP2.Y = drawPointS.Y + mY;
            Draw(dc, drawP1, drawP2);

        }
        /// <summary>
        /// 保存图形修正参数
        /// </summary>
        /// <param name="mX"></param>
        /// <param name="mY"></param>
        public void MoveOver(double mX, double mY)
        {
            // Commits a drag by moving both stored points by (mX, mY).
            Point tempP1 = new Point();
            tempP1.X = drawPointF.X + mX;
            tempP1.Y = drawPointF.Y + mY;
            drawPointF = tempP1;//修正起始点数据
            Point tempP2 = new Point();
            tempP2.X = drawPointS.X + mX;
            tempP2.Y = drawPointS.Y + mY;
            drawPointS = tempP2;//修正终点数据
        }
        #endregion
        #region  拾取选择图形所在点
        /// <summary>
        /// Tests p against the two solid full-width lines only; a ZdFunction.GetMinDistance result
        /// below 2 counts as a hit and sets selected. The three level lines are not tested, and the
        /// top and bottom limits are not checked here.
        /// </summary>
        public bool SelectPic(Point p)
        {
            Point tempP1 = new Point();
            Point tempP2 = new Point();
            tempP1.Y = drawPointF.Y;
            tempP1.X = drawLeft;
            tempP2.Y = drawPointF.Y;
            tempP2.X = drawMaxWidth;
            if (ZdFunction.GetMinDistance(tempP1, tempP2, p) < 2)
            {
                selected = true;
                return true;
            }
            tempP1.Y = drawPointS.Y;
            tempP1.X = drawLeft;
            tempP2.Y = drawPointS.Y;
            tempP2.X = drawMaxWidth;
            if (ZdFunction.GetMinDistance(tempP1, tempP2, p) < 2)
            {
                selected = true;
                return true;
            }
            return false; 
        }
        /// <summary>
        /// Rectangle picking always reports no hit for this figure.
        /// </summary>
        public bool SelectPic(Rect rec) 
        {
            return false;
        }
        #endregion
        #region  矩形图形的其他操作
        public void SavePicToTxt()
        {
        }
        #endregion
        #region  属性的Set和Get方法
        /// <summary>
        /// Lets the caller clear or force the flag that SelectPic sets.
        /// </summary>
        public void SetSelected(bool b)
        {
            selected = b;
        }
        public bool getSelected()
        {
            return selected;
        }
        public int GetPicType() { return PicType; }

        #endregion
    }
}
