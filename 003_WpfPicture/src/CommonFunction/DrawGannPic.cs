/*
 * Draws a Gann fan on a WPF DrawingContext. It draws a main ray from the start point through the
 * end point and eight more rays from the start point, each clipped where it leaves the drawing
 * area. DrawPaint renders from the stored points. MovePaint renders the same figure shifted by a
 * drag offset without storing it, and MoveOver then adds that offset to the stored points.
 * SelectPic hit-tests a point against the fan segments and the main segment. While the selected
 * flag is on, every drawn ray gets a small square marker at its midpoint. The clipping area comes
 * from the constructor's width, height, top and left values.
 */
using System.Windows;
using System.Windows.Media;
using WpfPicture.CommonFunction;

namespace WpfPicture.CommonFunction
{
    //作图类
    public class DrawGannPic : InPicture
    {
        #region  类变量
        /// <summary>
        /// Stroke colour for every ray; the constructor also copies it into fillColor as the
        /// initial marker colour.
        /// </summary>
        private Color drawColor;
        /// <summary>
        /// Write-only; a new colour shows on the next DrawPaint or MovePaint because each Draw call
        /// builds a fresh pen from this field.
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
        /// Turned on by SetSelected or by a hit on the main segment in SelectPic; while true, Draw
        /// adds a midpoint marker to each ray it strokes.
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
        /// Fill colour and outline colour of the selection squares drawn by DrawSelected.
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
        /// Thickness of both the ray pen and the selection-square outline.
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
        /// <summary>
        /// Stored as given and only read back by GetPicType.
        /// </summary>
        private int PicType;
        /// <summary>
        /// Anchor of the fan: every ray starts here, and DrawPaint draws nothing unless drawPointS
        /// lies strictly to its right.
        /// </summary>
        public Point drawPointF//起点
        {
            get;
            set;
        }
        /// <summary>
        /// Fixes the main ray's direction and the box from which the eight other aim points are
        /// derived.
        /// </summary>
        public Point drawPointS//终点
        {
            get;
            set;
        }
        /// <summary>
        /// Draw treats drawMaxWidth as the absolute right X limit, while drawMaxHeight is added to
        /// drawTop to get the bottom limit.
        /// </summary>
        public double drawMaxWidth { get; set; }
        public double drawMaxHeight { get; set; }
        /// <summary>
        /// Top and left limits of the clipping area; they have no setters, so they stay as the
        /// constructor set them.
        /// </summary>
        private double drawTop;
        private double drawLeft;
        #endregion
        #region  构造函数
        /// <summary>
        /// The two points are not set here; they default to (0,0) until assigned, and then
        /// DrawPaint draws nothing because the end is not to the right of the start.
        /// </summary>
        public DrawGannPic(Color dColor, double dWidth, int picType,double sWidth,double sHeight,double top,double left)
        {
            drawColor = dColor;
            width = dWidth;
            PicType = picType;
            drawMaxWidth = sWidth;
            drawMaxHeight = sHeight;
            drawTop = top;
            drawLeft = left;
            fillColor = dColor;

        }
        #endregion
        #region  作图
        public void DrawPaint(DrawingContext dc)
        {
            // Requiring the end to lie right of the start keeps every ray heading rightward; a
            // vertical or leftward pair draws nothing at all.
            if (drawPointS.X > drawPointF.X)
            {
                // Main ray through the end point, extended by Draw out to the area edge.
                Draw(dc, drawPointF, drawPointS);
                Point temp=new Point();
                //上涨趋势日
                if (drawPointS.Y < drawPointF.Y)
                {
                    //角度1
                    temp.X = drawPointS.X;
                    // Screen Y grows downward, so a smaller end Y means a rise. Rays 1 to 4 aim at
                    // the end's X with 12.5%, 25%, 33% and 50% of the rise, giving flatter lines;
                    // e.g. F=(0,100), S=(80,20) puts ray 1's aim point at (80,90).
                    temp.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.125;
                    Draw(dc, drawPointF, temp);
                    //角度2
                    temp.X =drawPointS.X;
                    temp.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.25;
                    Draw(dc, drawPointF, temp);
                    //角度3
                    temp.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.33f;
                    Draw(dc, drawPointF, temp);
                    //角度4
                    temp.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.5;
                    Draw(dc, drawPointF, temp);
                    //角度5
                    temp.Y = drawPointS.Y;
                    // Rays 5 to 8 keep the end's Y and take the same fractions of the horizontal
                    // run, giving steeper lines; with the same points ray 5 aims at (10,20).
                    temp.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.125;
                    Draw(dc, drawPointF, temp);
                    //角度6
                    temp.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.25;
                    Draw(dc, drawPointF, temp);
                    //角度7
                    temp.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.33f;
                    Draw(dc, drawPointF, temp);
                    //角度8
                    temp.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.5;
                    Draw(dc, drawPointF, temp);
                }
                //下跌趋势日
                else
                {
                    //角度1
                    temp.X = drawPointS.X;
                    // Here the fractions are measured back from the end point toward the start, so
                    // ray 1 aims at 87.5% of the drop; e.g. F=(0,100), S=(80,180) gives (80,170).
                    // An end level with the start also lands here, and then every ray is
                    // horizontal and Draw skips it.
                    temp.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.125;
                    Draw(dc,drawPointF, temp);
                    //角度2
                    temp.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.25;
                    Draw(dc, drawPointF, temp);
                    //角度3
                    temp.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.33f;
                    Draw(dc, drawPointF, temp);
                    //角度4
                    temp.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.5;
                    Draw(dc, drawPointF, temp);
                    //角度5
                    temp.Y = drawPointS.Y;
                    temp.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.125;
                    // With the same points ray 5 aims at (70,180), that is 87.5% of the run from
                    // the start.
                    Draw(dc, drawPointF, temp);
                    //角度6
                    temp.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.25;
                    Draw(dc, drawPointF, temp);
                    //角度7
                    temp.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.33f;
                    Draw(dc,drawPointF,temp);
                    //角度8
                    temp.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.5;
                    Draw(dc, drawPointF,temp);
                }
            }
        }
        /// <summary>
        /// 作图函数
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="f1">线段的两个端点之一</param>
        /// <param name="s1">线段的两个端点之一</param>
        private void Draw(DrawingContext dc, Point f1,Point s1)
        {
            // Pen and brush are rebuilt on every call, so colour and width changes take effect on
            // the next repaint.
            Pen drawingPen = new Pen();
            drawingPen.Thickness=width;//设置线条的宽度
            Brush drawBrush = new SolidColorBrush(drawColor);
            drawingPen.Brush=drawBrush;
            Point temp=new Point();
            // Horizontal and vertical directions are skipped entirely, which also keeps the edge
            // formulas below from dividing by zero.
            if (s1.Y != f1.Y&&s1.X!=f1.X)
            {
                if (s1.Y < f1.Y)
                {
                    //寻找过f1,s1方向的直接边界
                    temp.Y = drawTop;
                    // Intersects the line through f1 and s1 with the top limit; e.g. f1=(10,100),
                    // s1=(20,80), drawTop=0 gives X = 10 + 100*10/20 = 60, so the ray ends at
                    // (60,0).
                    temp.X = f1.X - (drawTop - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                    // A crossing left of drawLeft means the line leaves through the left side
                    // first, so the end moves to X = drawLeft with the matching Y on the same
                    // line.
                    if (temp.X < drawLeft)
                    {
                        temp.X = drawLeft;
                        temp.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                    }
                    else if (temp.X > drawMaxWidth)
                    {
                        // A crossing past drawMaxWidth is clipped to that right limit instead,
                        // again with the matching Y.
                        temp.X = drawMaxWidth;
                        temp.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                    }
                }
                else
                {
                    //寻找过f1,s1方向的直接边界
                    temp.Y = drawTop+drawMaxHeight;
                    // Downward direction: the same intersection, taken with the bottom limit
                    // drawTop + drawMaxHeight.
                    temp.X = f1.X - (drawTop+drawMaxHeight - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                    if (temp.X < drawLeft)
                    {
                        temp.X = drawLeft;
                        temp.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                    }
                    else if (temp.X > drawMaxWidth)
                    {
                        temp.X = drawMaxWidth;
                        temp.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                    }
                }
                // Only the segment from f1 to the clipped edge point is stroked, and the selection
                // marker is placed at that segment's midpoint.
                dc.DrawLine(drawingPen, f1, temp);
                DrawSelected(dc, f1, temp);
            }
        }
        /// <summary>
        /// Does nothing unless selected; otherwise draws a 4x4 square centred on the midpoint of f
        /// and s, in fillColor.
        /// </summary>
        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected)
                return;
            Pen pen = new Pen();
            pen.Thickness = width;
            Brush brush = new SolidColorBrush(fillColor);
            pen.Brush = brush;
            Point temp = new Point();
            temp.X = (f.X + s.X) / 2;
            temp.Y = (f.Y + s.Y) / 2;
            float wh = 4;  //绘制方形的宽度或高度
            Rect r1 = new Rect(temp.X - 2, temp.Y - 2, wh, wh);
            dc.DrawRectangle(brush, pen, r1);
        }
        /// <summary>
        /// 根据鼠标移动量绘制图形
        /// </summary>
        /// <param name="mX">X方向滑动量</param>
        /// <param name="mY">Y方向滑动量</param>
        public void MovePaint(DrawingContext dc, double mX, double mY) 
        {
            // The offset is applied to copies only, so the stored points stay unchanged until
            // MoveOver is called with the same offset. Unlike DrawPaint, there is no left-to-right
            // check before drawing.
            Point drawP1 = new Point();
            drawP1.X = drawPointF.X + mX;
            drawP1.Y = drawPointF.Y + mY;
            Point drawP2 = new Point();
            drawP2.X = drawPointS.X + mX;
            drawP2.Y = drawPointS.Y + mY;
            Draw(dc, drawP1, drawP2);
            Point temp=new Point();
            //上涨趋势日
            if (drawP2.Y < drawP1.Y)
            {
                //角度1
                temp.X = drawP2.X;
                temp.Y = drawP1.Y - (drawP1.Y - drawP2.Y) * 0.125;
                Draw(dc, drawP1, temp);
                //角度2
                temp.X = drawP2.X;
                temp.Y = drawP1.Y - (drawP1.Y - drawP2.Y) * 0.25;
                Draw(dc, drawP1, temp);
                //角度3
                temp.Y = drawP1.Y - (drawP1.Y - drawP2.Y) * 0.33f;
                Draw(dc, drawP1, temp);
                //角度4
                temp.Y = drawP1.Y - (drawP1.Y - drawP2.Y) * 0.5;
                Draw(dc, drawP1, temp);
                //角度5
                temp.Y = drawP2.Y;
                temp.X = drawP1.X + (drawP2.X - drawP1.X) * 0.125;
                Draw(dc, drawP1, temp);
                //角度6
                temp.X = drawP1.X + (drawP2.X - drawP1.X) * 0.25;
                Draw(dc, drawP1, temp);
                //角度7
                temp.X = drawP1.X + (drawP2.X - drawP1.X) * 0.33f;
                Draw(dc, drawP1, temp);
                //角度8
                temp.X = drawP1.X + (drawP2.X - drawP1.X) * 0.5;
                Draw(dc, drawP1, temp);
            }
            //下跌趋势日
            else
            {
                //角度1
                temp.X = drawP2.X;
                temp.Y = drawP2.Y - (drawP2.Y - drawP1.Y) * 0.125;
                Draw(dc, drawP1, temp);
                //角度2
                temp.Y = drawP2.Y - (drawP2.Y - drawP1.Y) * 0.25;
                Draw(dc, drawP1, temp);
                //角度3
                temp.Y = drawP2.Y - (drawP2.Y - drawP1.Y) * 0.33f;
                Draw(dc, drawP1, temp);
                //角度4
                temp.Y = drawP2.Y - (drawP2.Y - drawP1.Y) * 0.5;
                Draw(dc, drawP1, temp);
                //角度5
                temp.Y = drawP2.Y;
                temp.X = drawP2.X - (drawP2.X - drawP1.X) * 0.125;
                Draw(dc, drawP1, temp);
                //角度6
                temp.X = drawP2.X - (drawP2.X - drawP1.X) * 0.25;
                Draw(dc, drawP1, temp);
                //角度7
                temp.X = drawP2.X - (drawP2.X - drawP1.X) * 0.33f;
                Draw(dc, drawP1, temp);
                //角度8
                temp.X = drawP2.X - (drawP2.X - drawP1.X) * 0.5;
                Draw(dc, drawP1, temp);
            }
        }
        /// <summary>
        /// 保存图形修正参数
        /// </summary>
        /// <param name="mX"></param>
        /// <param name="mY"></param>
        public void MoveOver(double mX, double mY)
        {
            // Commits a drag by moving both stored points by (mX, mY), so a later DrawPaint
            // matches the last MovePaint made with that offset.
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
        /// Rebuilds the same eight aim points as DrawPaint and tests p against the segment from
        /// drawPointF to each one, then against the drawPointF to drawPointS segment. A
        /// ZdFunction.GetMinDistance result below 2 counts as a hit. The tests use these unclipped
        /// segments, not the rays drawn out to the area edge.
        /// </summary>
        public bool SelectPic(Point p)
        {
            Point tempP0 = new Point();
            //上涨趋势日
            if (drawPointS.Y < drawPointF.Y)
            {
                //角度1
                tempP0.X = drawPointS.X;
                tempP0.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.125;
                // A hit on a fan line returns true at once and leaves selected as it was.
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度2
                tempP0.X = drawPointS.X;
                tempP0.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.25;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度3
                tempP0.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.33f;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度4
                tempP0.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 0.5;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度5
                tempP0.Y = drawPointS.Y;
                tempP0.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.125;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度6
                tempP0.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.25;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度7
                tempP0.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.33f;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度8
                tempP0.X = drawPointF.X + (drawPointS.X - drawPointF.X) * 0.5;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
            }
            else
            {
                //下跌趋势日
                //角度1
                tempP0.X = drawPointS.X;
                tempP0.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.125;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度2
                tempP0.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.25;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度3
                tempP0.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.33f;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度4
                tempP0.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 0.5;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度5
                tempP0.Y = drawPointS.Y;
                tempP0.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.125;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度6
                tempP0.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.25;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度7
                tempP0.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.33f;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
                //角度8
                tempP0.X = drawPointS.X - (drawPointS.X - drawPointF.X) * 0.5;
                if (ZdFunction.GetMinDistance(drawPointF, tempP0, p) < 2)
                    return true;
            }
            // Only a hit on the main segment sets selected, which turns on the midpoint markers.
            if (ZdFunction.GetMinDistance(drawPointF, drawPointS, p) < 2)
            {
                selected = true;
                return true;
            }
            else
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
