/*
 * Draws an arc or a full ellipse on a WPF DrawingContext inside the box spanned by two stored
 * corner points, with two more stored points setting where the arc begins and ends. DrawPaint
 * draws from the stored points, MovePaint draws the same shape shifted by an offset without
 * changing them, and MoveOver adds that offset to all four points. Draw turns the corners into a
 * clamped bounding box and centre, converts the arc points into angles around that centre, then
 * calls DrawEllipse or DrawArc and finally DrawSelected. The selected flag, set through
 * SetSelected, decides whether DrawSelected adds small square markers.
 */
using System;
using System.Media;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// Holds four points: drawPointF and drawPointS are opposite corners of the ellipse's bounding
    /// box, while startPoint and sweepPoint are where the arc begins and ends, with (-1,-1) in
    /// either meaning the default angle.
    /// </summary>
    public class DrawArcPic : InPicture
    {
        /// <summary>
        /// Colour of the outline pen; the selection markers use fillColor instead.
        /// </summary>
        private System.Windows.Media.Color drawColor;
        /// <summary>
        /// Write-only; the colour is read back only inside the class, when Draw builds its pen.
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
        /// Colour of the selection squares, both their fill and their border.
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
        /// <summary>
        /// Thickness used for both the outline pen and the marker pen.
        /// </summary>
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
        /// Draw clips the bottom of the box at drawMaxHeight; the box width is not clipped.
        /// </summary>
        public double drawMaxHeight { get; set; }
        //绝对最小的高宽
        double drawTop;
        /// <summary>
        /// drawTop and drawLeft are the smallest values Draw lets the box's top-left corner take.
        /// </summary>
        double drawLeft;

        /// <summary>
        /// (-1,-1) in startPoint makes the arc start at angle 0, and in sweepPoint makes it end at
        /// 360.
        /// </summary>
        public System.Windows.Point startPoint { get; set; }
        public System.Windows.Point sweepPoint { get; set; }

        public string DataTime { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DrawArcPic(System.Windows.Media.Color dColor, double dWidth, int picType,//相关设置参数
                          double sWidth, double sHeight, double top, double left)//系统参数
        {
            this.drawColor = dColor;
            this.width = dWidth;
            this.PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;
            this.drawTop = top;
            this.drawLeft = left;
            // fillColor is seeded with the line colour, so the markers match the outline until
            // FillColor is set.
            this.fillColor = dColor;
        }
        /// <summary>
        /// Draws at the stored points; MovePaint goes through the same Draw with shifted copies.
        /// </summary>
        public void DrawPaint(System.Windows.Media.DrawingContext dc)
        {
            this.Draw(dc, this.drawPointF, this.drawPointS, startPoint, sweepPoint);
        }

        /// <summary>
        /// 开始画
        /// </summary> 
        /// <param name="dc">DrawingContext</param>
        /// <param name="f1">要画图的一个开始位置</param>
        /// <param name="s1">要画图结束的位置</param>
        private void Draw(System.Windows.Media.DrawingContext dc,
                               System.Windows.Point f1, System.Windows.Point s1,
                               System.Windows.Point startP, System.Windows.Point sweepP)
        {
            // A second corner of exactly (-1,-1) ends the call before anything is drawn, selection
            // markers included.
            if (s1.Y == -1 && s1.X == -1)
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
            //画图矩形外框，两点画圆
            System.Windows.Point newStartPoint = new System.Windows.Point();

            //计算半径
            Double mapWidth = 0, mapHeight = 0;
            // Normalises the corners, given in any order, into a top-left point and a non-negative
            // width and height: f1=(110,70) and s1=(10,20) give top-left (10,20), width 100,
            // height 50.
            if (f1.X > s1.X)
            {
                newStartPoint.X = s1.X;
                mapWidth = f1.X - s1.X;
            }
            else
            {
                newStartPoint.X = f1.X;
                mapWidth = s1.X - f1.X;
            }
            if (f1.Y > s1.Y)
            {
                newStartPoint.Y = s1.Y;
                mapHeight = f1.Y - s1.Y;
            }
            else
            {
                newStartPoint.Y = f1.Y;
                mapHeight = s1.Y - f1.Y;
            }
            //判断是否超出
            if (newStartPoint.X < drawLeft)
            {
                newStartPoint.X = drawLeft;
            }
            if (newStartPoint.Y < drawTop)
            {
                newStartPoint.Y = drawTop;
            }
            // Only the bottom is clipped: with top-left Y 20, height 50 and drawMaxHeight 60, the
            // height becomes 40.
            if (newStartPoint.Y + mapHeight > drawMaxHeight)
            {
                mapHeight = drawMaxHeight - newStartPoint.Y;
            }
            // A box with no extent in either direction draws nothing.
            if (mapWidth == 0 && mapHeight == 0)
            {
                return;
            }
            // A side under 1 unit takes the other side's length, so a flat drag 100 wide and 0
            // high draws a circle of diameter 100 rather than a line.
            if (mapWidth == 0 || mapWidth < 1)
            {
                mapWidth = mapHeight;
            }
            else if (mapHeight == 0 || mapHeight < 1)
            {
                mapHeight = mapWidth;
            }
            //计算圆心。
            System.Windows.Point circlePoint = new System.Windows.Point();
            circlePoint.X = newStartPoint.X + mapWidth / 2;
            circlePoint.Y = newStartPoint.Y + mapHeight / 2;

            //计算角度
            Double x = 57.29577951308232;
            Double startAngle, sweepAngle;
            // atan(|dy|/|dx|) gives 0 to 90 degrees and the quadrant sets the final value; because
            // WPF Y grows downward, below-right keeps the raw angle, below-left becomes 180 minus
            // it, above-left 180 plus it and above-right 360 minus it, so angles run clockwise on
            // screen from the positive X axis.
            if (startP.X == -1 && startP.Y == -1)//开始点坐标
            {
                startAngle = 0;
            }
            else
            {
                // A point straight above or below the centre would divide by zero, so it gets 270
                // here; the next test turns the below case into 90.
                if (circlePoint.X != startP.X)
                    startAngle = x
                     * Math.Atan(
                     Math.Abs(circlePoint.Y - startP.Y)
                     /
                     Math.Abs(circlePoint.X - startP.X)
                     );
                else
                    startAngle = 270;

                // With centre (60,40) and start (100,80), atan(40/40) is 45 and the point is
                // below-right, so the start angle stays 45.
                if (startP.X == circlePoint.X && startP.Y > circlePoint.Y)
                {
                    startAngle = 90;
                }
                else if (startP.Y < circlePoint.Y && startP.X > circlePoint.X)
                {
                    startAngle = 360 - startAngle;
                }
                else if (startP.Y < circlePoint.Y && startP.X < circlePoint.X)
                {
                    startAngle = 180 + startAngle;
                }
                else if (startP.Y > circlePoint.Y && startP.X < circlePoint.X)
                {
                    startAngle = 180 - startAngle;
                }
                else if (startP.Y > circlePoint.Y && startP.X > circlePoint.X)
                {
                }
            }
            // The default end angle is 360, so with both arc points at (-1,-1) the span computed
            // below is 360 and the full ellipse is drawn.
            if (sweepP.X == -1 && sweepP.Y == -1)//结束点坐标
            {
                sweepAngle = 360;
            }
            else
            {
                if (circlePoint.X != sweepP.X)
                    sweepAngle = x
                     * Math.Atan(
                     Math.Abs(circlePoint.Y - sweepP.Y)
                     /
                     Math.Abs(circlePoint.X - sweepP.X)
                     );
                else
                    sweepAngle = 270;

                // Same quadrant mapping as for the start angle: with centre (60,40) and end
                // (20,0), atan(40/40) is 45 and above-left gives 225.
                if (sweepP.Y > circlePoint.Y && sweepP.X == circlePoint.X)
                {
                    sweepAngle = 90;
                }
                else if (sweepP.Y < circlePoint.Y && sweepP.X > circlePoint.X)
                {
                    sweepAngle = 360 - sweepAngle;
                }
                else if (sweepP.Y < circlePoint.Y && sweepP.X < circlePoint.X)
                {
                    sweepAngle = 180 + sweepAngle;
                }
                else if (sweepP.Y > circlePoint.Y && sweepP.X < circlePoint.X)
                {
                    sweepAngle = 180 - sweepAngle;
                }
                else if (sweepP.Y > circlePoint.Y && sweepP.X > circlePoint.X)
                {
                }
            }
            // sweepAngle now holds the span from start to end: 225 minus 45 gives 180.
            sweepAngle -= startAngle;
            //画弧
            System.Windows.Point zeroP = new System.Windows.Point(circlePoint.X + mapWidth / 2, circlePoint.Y);
            System.Windows.Point arcStart = (startP.X == -1 && startP.Y == -1) ? zeroP : startP;
            System.Windows.Point arcEnd = (sweepP.X == -1 && sweepP.Y == -1) ? zeroP : sweepP;
            // With both defaults the span is 0 to 360 and the whole ellipse is drawn; other spans
            // go to DrawArc, which draws from arcStart to arcEnd.
            if (sweepAngle == 360)
                dc.DrawEllipse(null, pen, circlePoint, mapWidth / 2, mapHeight / 2);
            else
                DrawArc(dc, mapWidth, mapHeight, sweepAngle, arcStart, arcEnd, pen);
            //画选择标志
            s1.X = newStartPoint.X + mapWidth;
            s1.Y = newStartPoint.Y + mapHeight;
            // Markers go at the clamped box's top-left corner and at the raw arc points.
            this.DrawSelected(dc, newStartPoint, startP, sweepP);
        }
        /// <summary>
        /// Builds a one-segment PathGeometry: a PathFigure starting at startP with an ArcSegment to
        /// endP whose radii are half the box width and height, so the arc lies on the same ellipse
        /// DrawEllipse would draw.
        /// </summary>
        private void DrawArc(System.Windows.Media.DrawingContext dc,
                             double xW, double yH, double angle,
                             System.Windows.Point startP, System.Windows.Point endP, System.Windows.Media.Pen pen)
        {

            //结束坐标
            System.Windows.Point pt2 = endP;

            //xw,yh分别为椭圆的横向和纵向半径,
            System.Windows.Size size1 = new System.Windows.Size(xW / 2, yH / 2);

            //x轴延时针方向旋转的角度
            double d1 = 0;

            //扫描方向,顺时针
            System.Windows.Media.SweepDirection swd = System.Windows.Media.SweepDirection.Clockwise;
            // Direction depends only on the X order of the endpoints: an end at or left of the
            // start sweeps clockwise, one to its right sweeps counterclockwise; start (100,80) and
            // end (20,0) give clockwise.
            if (pt2.X <= startP.X)
            {
                swd = System.Windows.Media.SweepDirection.Clockwise;//顺时针
            }
            else
            {
                swd = System.Windows.Media.SweepDirection.Counterclockwise;//逆
            }

            //isLargeArc表示弧度是否大于180度，该值始终为false;
            System.Windows.Media.ArcSegment arc3 = new System.Windows.Media.ArcSegment(pt2, size1, d1, false, swd, true);
            System.Windows.Media.PathSegmentCollection psc1 = new System.Windows.Media.PathSegmentCollection();
            psc1.Add(arc3);
            System.Windows.Media.PathFigure pf1 = new System.Windows.Media.PathFigure();
            pf1.StartPoint = startP;
            pf1.Segments = psc1;
            System.Windows.Media.PathFigureCollection pfc1 = new System.Windows.Media.PathFigureCollection();

            pfc1.Add(pf1);
            System.Windows.Media.PathGeometry pg1 = new System.Windows.Media.PathGeometry();
            pg1.Figures = pfc1;
            // The null brush means only the outline is drawn, with no fill.
            dc.DrawGeometry(null, pen, pg1);
        }

        /// <summary>
        /// 画选择的标记
        /// </summary>
        /// <param name="dc"></param>
        private void DrawSelected(System.Windows.Media.DrawingContext dc,
            System.Windows.Point f, System.Windows.Point s, System.Windows.Point t)
        {
            // Unselected shapes get no markers.
            if (!this.selected)
                return;
            //画笔的状态
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen();
            ////画笔的厚度
            pen.Thickness = this.width;
            ////画笔的画刷
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(this.fillColor);
            pen.Brush = brush;
            // Each marker is a 4 by 4 square offset by 2, so it is centred on its point: for
            // (60,40) it covers 58 to 62 and 38 to 42.
            float seWidth = 4;
            System.Windows.Rect rect = new System.Windows.Rect(f.X - 2, f.Y - 2, seWidth, seWidth);
            dc.DrawRectangle(brush, pen, rect);
            System.Windows.Rect rect2 = new System.Windows.Rect(s.X - 2, s.Y - 2, seWidth, seWidth);
            dc.DrawRectangle(brush, pen, rect2);

            System.Windows.Rect rect3 = new System.Windows.Rect(t.X - 2, t.Y - 2, seWidth, seWidth);
            dc.DrawRectangle(brush, pen, rect3);
        }

        /// <summary>
        /// 画移动的重画
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="mX">转移的X坐标</param>
        /// <param name="mY">转移的Y坐标</param>
        public void MovePaint(System.Windows.Media.DrawingContext dc, double mX, double mY)
        {
            // All four points, arc points included, get the same offset so the preview keeps its
            // shape; the stored points stay as they are until MoveOver.
            System.Windows.Point p1 = new System.Windows.Point();
            p1.X = this.drawPointF.X + mX;
            p1.Y = this.drawPointF.Y + mY;
            System.Windows.Point p2 = new System.Windows.Point();
            p2.X = this.drawPointS.X + mX;
            p2.Y = this.drawPointS.Y + mY;

            System.Windows.Point p3 = new System.Windows.Point();
            p3.X = this.startPoint.X + mX;
            p3.Y = this.startPoint.Y + mY;
            System.Windows.Point p4 = new System.Windows.Point();
            p4.X = this.sweepPoint.X + mX;
            p4.Y = this.sweepPoint.Y + mY;
            this.Draw(dc, p1, p2, p3, p4);
        }

        /// <summary>
        /// 移动画在按键弹起后
        /// </summary>
        /// <param name="mX">移动的X坐标</param>
        /// <param name="mY">移动的Y坐标</param>
        public void MoveOver(double mX, double mY)
        {
            // Commits the offset MovePaint previewed by rewriting all four stored points; Point is
            // a struct returned by value from each property, so each is rebuilt and assigned back.
            Point newStartPoint, newSecPoint, newarPoint1, newarPoint2;
            newStartPoint = new Point();
            newStartPoint.X = drawPointF.X + mX;
            newStartPoint.Y = drawPointF.Y + mY;
            this.drawPointF = newStartPoint;

            newSecPoint = new Point();
            newSecPoint.X = drawPointS.X + mX;
            newSecPoint.Y = drawPointS.Y + mY;
            this.drawPointS = newSecPoint;

            newarPoint1 = new Point();
            newarPoint1.X = startPoint.X + mX;
            newarPoint1.Y = startPoint.Y + mY;
            this.startPoint = newarPoint1;

            newarPoint2 = new Point();
            newarPoint2.X = sweepPoint.X + mX;
            newarPoint2.Y = sweepPoint.Y + mY;
            this.sweepPoint = newarPoint2;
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
            // A hit needs the click within 2 of startPoint or sweepPoint as
            // ZdFunction.GetTwoPointDistance measures it; the corners and the arc line are not
            // tested, and selected is left unchanged, unlike the line classes.
            if (ZdFunction.GetTwoPointDistance(p, this.startPoint) < 2)
            {
                return true;
            }
            else if (ZdFunction.GetTwoPointDistance(p, this.sweepPoint) < 2)
            {
                return true;
            }
            else
                return false;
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
        /// Returns the type code passed to the constructor, unchanged.
        /// </summary>
        public int GetPicType()
        {
            return this.PicType;
        }
    }
}
