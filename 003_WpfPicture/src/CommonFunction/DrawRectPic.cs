/*
 * Draws an unfilled rectangle spanned by two corner points, with its top and bottom clamped to the
 * drawing area, and hit-tests a band around its border. Draw and SelectPic each turn the two
 * corners into a top-left point and a positive size in their own code. MovePaint draws with an
 * offset without storing it, and MoveOver stores it. The selected flag, set by SelectPic or
 * SetSelected, makes Draw add corner handles.
 */
using System;
using System.Windows.Media;
using System.Windows;
using BaseLib.Model;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 矩形绘制类
    /// </summary>
    public class DrawRectPic:InPicture
    {
        Color drawColor;
        /// <summary>
        /// 绘制颜色
        /// </summary>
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
        /// Set to true by a hit in SelectPic(Point) or set by SetSelected; a miss leaves it as it
        /// was.
        /// </summary>
        bool selected;

        bool isFill;
        /// <summary>
        /// 是否填充
        /// </summary>
        public bool IsFill
        {
            set
            {
                if (isFill != value)
                {
                    isFill = value;
                }
            }
        }
        /// <summary>
        /// Brush for the corner handles; the constructor starts it equal to the line colour.
        /// </summary>
        Color fillColor;
        /// <summary>
        /// 填充颜色
        /// </summary>
        public Color FillColor
        {
            set
            {
                if (fillColor != value)
                {
                    fillColor = value;
                }
            }
        }
        double width;
        /// <summary>
        /// 绘制线的宽度
        /// </summary>
        public double Width
        {
            set
            {
                if (width != value)
                {
                    width = value;
                }
            }
        }
        //绘制点
        /// <summary>
        /// 绘制点1
        /// </summary>
        public Point drawPointF { get; set; }
        /// <summary>
        /// 绘制点2
        /// </summary>
        public Point drawPointS { get; set; }
        /// <summary>
        /// 绘制最大宽度
        /// </summary>
        public double drawMaxWidth { get; set; }
        /// <summary>
        /// 绘制最大高度
        /// </summary>
        public double drawMaxHeight { get; set; }
        int PicType;
        /// <summary>
        /// drawTop is the upper clamp for the rectangle, and in Draw drawMaxHeight is treated as a
        /// height measured down from drawTop.
        /// </summary>
        double drawTop;
        double drawLeft;

        public DrawRectPic(Color dColor, double dWidth, int picType, double sWidth, double sHeight, double top, double left)
        {
            this.drawColor = dColor;
            this.width = dWidth;
            this.PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;
            this.drawTop = top;
            this.drawLeft = left;
            this.fillColor = dColor;
        }
        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="dc"></param>
        public void DrawPaint(DrawingContext dc)
        {
            Draw(dc, drawPointF, drawPointS);
        }
        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            Pen p = new Pen();
            Brush b = new SolidColorBrush(drawColor);
            p.Brush = b;
            p.Thickness = width;     
            // v becomes the top-left corner and x, y the width and height, whatever order the two
            // points come in.
            Point v;v = new Point();
            double x = 0, y = 0;
            if (f1.X > s1.X)
            {
                v.X = s1.X;
                x = f1.X - s1.X;
            }
            else
            {
                v.X = f1.X;
                x = s1.X - f1.X;
            }
            if (f1.Y > s1.Y)
            {
                v.Y = s1.Y;
                y = f1.Y - s1.Y;
            }
            else
            {
                v.Y = f1.Y;
                y = s1.Y - f1.Y;
            }
            //剔除超出范围的坐标
            if(v.Y<drawTop)
            {
                v.Y =drawTop;
            }
            // Example: drawTop 20, drawMaxHeight 400, points (50,10) and (150,500) give v (50,10),
            // x 100 and y 490; v.Y is raised to 20, the bottom at 510 is past 420, so y becomes
            // 400 and the rectangle spans Y 20 to 420. X is never clamped.
            if (y + v.Y > drawMaxHeight+drawTop)
            {
                y = drawMaxHeight - v.Y + drawTop;
            }
            // If clamping leaves y negative, the Rect constructor throws ArgumentException and the
            // catch discards it, so nothing is drawn; y equal to 0 returns before any drawing.
            try
            {
                if(y==0)
                    return;
                Rect rec = new Rect(v.X, v.Y, x, y);
                dc.DrawRectangle(null, p, rec);
               
                // s1 is a local copy of the Point struct, so using it for the clamped bottom-right
                // corner does not change drawPointS.
                s1.X = v.X + x;
                s1.Y = v.Y + y;
                DrawSelected(dc, v, s1);
            }
            catch (Exception e)
            { }
        }
        /// <summary>
        /// Draws two 6x6 handles inside the corners: one 1 unit in from the top-left, the other
        /// with its right and bottom edges 1 unit in from the bottom-right. Example: s (150,420)
        /// gives a square from (143,413) to (149,419).
        /// </summary>
        private void DrawSelected(DrawingContext dc,Point f,Point s)
        {
            if (!selected)
                return;
            Pen p = new Pen();
            Brush fillBrush = new SolidColorBrush(fillColor);        
            p.Brush = fillBrush;
            p.Thickness = width;      
            float pointLine = 6;
            Rect r1 = new Rect(f.X + 1, f.Y + 1, pointLine, pointLine);
            dc.DrawRectangle(fillBrush, p, r1);
            Rect r2 = new Rect(s.X - 7, s.Y - 7, pointLine, pointLine);
            dc.DrawRectangle(fillBrush, p, r2);
        }
        /// <summary>
        /// Offsets copies of both anchors; the stored points change only in MoveOver.
        /// </summary>
        public void MovePaint(DrawingContext dc, double mX, double mY)
        {            
            Point f, s; f = new Point(); s = new Point();
            f.X = drawPointF.X + mX;
            f.Y = drawPointF.Y + mY;
            s.X = drawPointS.X + mX;
            s.Y = drawPointS.Y + mY;
            Draw(dc, f, s);
        }
        public void MoveOver(double mX, double mY)
        {
            Point f, s; f = new Point(); s = new Point();
            f.X = drawPointF.X + mX;
            f.Y = drawPointF.Y + mY;
            drawPointF=f;
            s.X = drawPointS.X + mX;
            s.Y = drawPointS.Y + mY;
            drawPointS = s;
        }
        /// <summary>
        /// Repeats the corner sorting from Draw, but here the bottom is clamped to drawMaxHeight as
        /// an absolute Y rather than drawMaxHeight plus drawTop.
        /// </summary>
        public bool SelectPic(Point p)
        {
            Point pointF;pointF=new Point();//第二个点
            double x=0,y=0;
            if (drawPointF.X > drawPointS.X)
            {
                pointF.X = drawPointS.X;
                x = drawPointF.X - drawPointS.X;
            }
            else
            {
                pointF.X = drawPointF.X;
                x = drawPointS.X - drawPointF.X;
            }//判断第二个点X轴的位置
            if (drawPointF.Y > drawPointS.Y)
            {
                pointF.Y = drawPointS.Y;
                y = drawPointF.Y - drawPointS.Y;
            }
            else
            {
                pointF.Y = drawPointF.Y;
                y = drawPointS.Y - drawPointF.Y;
            }//判断第二个点Y轴的位置
            //剔除超出范围的坐标
            if (pointF.Y<drawTop)
            {
                pointF.Y = drawTop;
            }
            if (pointF.Y + y > drawMaxHeight)
            {
                y = drawMaxHeight - pointF.Y;
            }
            // pt[0..3] are corners 2 units outside the rectangle and pt[4..7] corners 2 units
            // inside it, each set ordered top-left, top-right, bottom-right, bottom-left,
            // outlining a 4-unit band along the border. Example: a rectangle at (50,20) sized
            // 100x400 gives outer (48,18)-(152,422) and inner (52,22)-(148,418).
            Point[] pt = new Point[8];
            pt[0].X = pointF.X-2;pt[0].Y=pointF.Y-2;//四个坐标,第一个坐标
            pt[1].X = pointF.X+x+2; pt[1].Y = pointF.Y-2;//第二个坐标
            pt[2].X = pointF.X+x+2; pt[2].Y = pointF.Y + y + 2;//第三个坐标
            pt[3].X = pointF.X-2; pt[3].Y = pointF.Y + y + 2;//第四个坐标
            pt[4].X = pointF.X +2; pt[4].Y = pointF.Y + 2;//内容框坐标
            pt[5].X = pointF.X + x-2; pt[5].Y = pointF.Y + 2;
            pt[6].X = pointF.X + x -2; pt[6].Y = pointF.Y + y - 2;
            pt[7].X = pointF.X +2 ; pt[7].Y = pointF.Y + y - 2;
            if (ZdFunction.PointInRect(p, pt))
            {
                selected = true;
                return true;
            }
            else
                return false;
        }
        public bool SelectPic(System.Windows.Rect rec)
        {
            return false;
        }
        public void SavePicToTxt() { }
        public void SetSelected(bool b)
        {
            selected = b;
        }
        public bool getSelected()
        {
            return selected;
        }
        public int GetPicType()
        {
            return PicType;
        }
    }
}
