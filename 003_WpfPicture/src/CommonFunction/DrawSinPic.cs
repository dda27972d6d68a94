/*
 * Draws a sine wave through drawPointF that runs right to drawMaxWidth and left to drawLeft, with
 * drawPointS setting both its amplitude and its quarter wavelength. Draw builds the two halves
 * into StreamGeometry fields that it reuses on each call. DrawSelected and SelectPic each rebuild
 * the same samples from the stored anchors, shifted 4 units down, for handle markers and for
 * hit-testing. MovePaint draws with an offset that MoveOver later stores, and the selected flag,
 * set by SelectPic or SetSelected, turns the markers on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using BaseLib.Model;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 正弦波绘制类
    /// </summary>
    public class DrawSinPic : InPicture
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
        /// Set to true by a hit in SelectPic(Point) or set by SetSelected; a miss leaves it
        /// unchanged.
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
        /// Colour of the selection markers; the constructor starts it equal to the line colour.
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

        double drawTop;
        double drawLeft;
        /// <summary>
        /// Each geometry is cleared and rebuilt on every draw before DrawGeometry uses it:
        /// _cueGeometry holds the right half, _perGeometry the left half and _selectGeometry the
        /// markers.
        /// </summary>
        StreamGeometry _cueGeometry = new StreamGeometry();
        StreamGeometry _perGeometry = new StreamGeometry();
        StreamGeometry _selectGeometry = new StreamGeometry();
        /// <summary>
        /// sWidth is where the wave stops on the right and left where it stops on the left; the
        /// anchors stay at (0,0) until assigned, which makes xStep zero and skips drawing.
        /// </summary>
        public DrawSinPic(Color dColor, double dWidth, int picType,double sWidth, double sHeight, double top, double left)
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
        public void DrawPaint(DrawingContext dc)
        {
            Draw(dc, drawPointF, drawPointS);
        }
        /// <summary>
        /// 绘制正弦波
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="f1"></param>
        /// <param name="s1"></param>
        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            //划线
            Pen p = new Pen();
            Brush b = new SolidColorBrush(drawColor);
            p.Thickness = width;     
            //画笔设置
            p.Brush = b;
            // One cycle is 360 one-degree steps of xStep, so the wavelength is four times the
            // horizontal gap between the anchors and drawPointS falls on the first crest. Example:
            // F (100,200) and S (130,160) give xStep 1/3, amplitude 40 and wavelength 120, and j
            // 90 yields (130,160). The crest sits at f1.Y minus the amplitude even when S lies
            // below F.
            double xStep = System.Math.Abs(f1.X - s1.X) / (double)90;//绘制步长
            double yTotal = System.Math.Abs(f1.Y - s1.Y);//振幅
            // Vertically aligned anchors give no step, so nothing is drawn, not even the selection
            // markers.
            if (xStep == 0)
                return;
            double yStep = 0; Point pps = new Point(f1.X, f1.Y); int z = (int)f1.X; int n = 0;
            _cueGeometry.Clear();
            // The using block closes the context, which finalises the geometry before DrawGeometry
            // reads it.
            using (StreamGeometryContext context = _cueGeometry.Open())
            {
            int i = 0;
            while (z < drawMaxWidth)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    // X is truncated to int and Y rounded with Convert.ToInt32, so points sit on
                    // whole units; the sine is computed in single precision.
                    z = (int)(f1.X + j * xStep + i * xStep * 360);
                    // A point at or past drawMaxWidth ends the right half; if this happens at j 0
                    // no figure is begun, and the outer loop then exits because z is no longer
                    // below drawMaxWidth.
                    if (z >= drawMaxWidth)
                        break;
                    Point pfs = new Point(z, Convert.ToInt32(f1.Y - yStep));
                    // Each cycle is its own open figure, starting from the last point of the
                    // previous cycle or from f1 for the first, so the pieces join up.
                    if (j == 0)
                        context.BeginFigure(pps, true, false);
                    if (pps.X != pfs.X - f1.X)
                        context.LineTo(pfs, true, true);
                    pps = pfs;
                }
                i++;
            }
           }
            Point pps1 =new Point(f1.X,f1.Y); n = 0;int k=(int)f1.X;
            _perGeometry.Clear();
            using (StreamGeometryContext context = _perGeometry.Open())
            {
            while (k > drawLeft)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    // Mirrors the right half: stepping left by j degrees and adding the sine
                    // equals sin(-j) with the right half's sign, so both halves form one
                    // continuous wave through f1.
                    k = (int)(f1.X - j * xStep- n * xStep * 360);
                    if (k <= drawLeft)
                        break;
                    Point pfs = new Point(k, Convert.ToInt32(f1.Y + yStep));
                    if (j == 0)
                        context.BeginFigure(pps1, true, false);
                      context.LineTo(pfs, true, true);
                    pps1 = pfs;
                }
                n++;
            }
            }
            dc.DrawGeometry(null, p, _cueGeometry);
            dc.DrawGeometry(null, p, _perGeometry);
            // Markers are built from drawPointF and drawPointS, not from f1 and s1, so during
            // MovePaint they stay at the stored position.
            DrawSelected(dc, f1, s1);
        }
        /// <summary>
        /// 绘制选择框
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="f"></param>
        /// <param name="s"></param>
        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected)
                return;
            Pen p = new Pen();
            Brush b = new SolidColorBrush(fillColor); 
            // Markers use a fixed 3-unit pen instead of width.
            p.Thickness = 3;
            p.Brush = b;
            List<Point> ps = new List<Point>();
            double xStep = System.Math.Abs(drawPointF.X - drawPointS.X) / (double)90;//绘制步长
            double yTotal = System.Math.Abs(drawPointF.Y - drawPointS.Y);//振幅
            if (xStep == 0)
                return;
            double yStep = 0; Point pps = new Point(drawPointF.X, drawPointS.Y); int z = (int)drawPointF.X; int n = 0;
            // Unlike Draw, these loops add all 360 points of each cycle, including points past
            // drawMaxWidth or drawLeft, and every point sits 4 units below the drawn wave.
            while (z < drawMaxWidth)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    z = (int)(drawPointF.X + j * xStep + n * xStep * 360);
                    Point pfs = new Point(z, Convert.ToInt32(drawPointF.Y - yStep)+4);
                    ps.Add(pfs);
                }
                n++;
            }
            Point pps1 = new Point(drawPointF.X, drawPointF.Y); n = 0; int k = (int)drawPointF.X;
            while (k > drawLeft)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    k = (int)(drawPointF.X - j * xStep - n * xStep * 360);
                    Point pfs = new Point(k, Convert.ToInt32(drawPointF.Y + yStep)+4);
                    ps.Add(pfs);
                }
                n++;
            }int number=0;
            _selectGeometry.Clear();
            using (StreamGeometryContext context = _selectGeometry.Open())
            {
                // Only every 100th sample gets a marker, an open three-sided 2x2 outline, and a
                // marker whose left edge would fall left of drawLeft is skipped.
                for (int i = 0; i < ps.Count; i++)
                {
                    number++;
                    if (number % 100 == 0)
                    {
                        if (ps[i].X - 1 < drawLeft)
                        { continue; }
                        context.BeginFigure(new Point(ps[i].X - 1, ps[i].Y - 1), true, false);
                        context.LineTo(new Point(ps[i].X + 1, ps[i].Y - 1), true, true);
                        context.LineTo(new Point(ps[i].X + 1, ps[i].Y + 1), true, true);
                        context.LineTo(new Point(ps[i].X - 1, ps[i].Y + 1), true, true);
                    }
                }
            }
            dc.DrawGeometry(null  , p, _selectGeometry);
        }
        /// <summary>
        /// 移动绘制
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="mX"></param>
        /// <param name="mY"></param>
        public void MovePaint(DrawingContext dc, double mX, double mY)
        {
            // Offsets copies of both anchors; drawPointF and drawPointS change only in MoveOver.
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
            drawPointF = f; 
            s.X = drawPointS.X + mX;
            s.Y = drawPointS.Y + mY;
            drawPointS = s;
        }
        /// <summary>
        /// 判断是否被选中
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool SelectPic(Point p)
        {
            // Builds the same shifted sample list as DrawSelected and passes it to
            // ZdFunction.PointInLines; a true result sets selected. Vertically aligned anchors
            // return false before any sampling.
            List<Point> ps = new List<Point>();
            double xStep = System.Math.Abs(drawPointF.X - drawPointS.X) / (double)90;//绘制步长
            double yTotal = System.Math.Abs(drawPointF.Y - drawPointS.Y);//振幅
            if (xStep == 0)

                return false;
            double yStep = 0; Point pps = new Point(drawPointF.X, drawPointS.Y); int z = (int)drawPointF.X; int n = 0;
            while (z < drawMaxWidth)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    z = (int)(drawPointF.X + j * xStep + n * xStep * 360);
                    Point pfs = new Point(z, Convert.ToInt32(drawPointF.Y - yStep) + 4);
                    ps.Add(pfs);
                }
                n++;
            }
            Point pps1 = new Point(drawPointF.X, drawPointF.Y); n = 0; int k = (int)drawPointF.X;
            while (k > drawLeft)
            {
                for (int j = 0; j < 360; j++)
                {
                    yStep = Convert.ToSingle(System.Math.Sin(Convert.ToSingle(j * System.Math.PI / 180))) * System.Math.Abs(yTotal); ;//步长
                    k = (int)(drawPointF.X - j * xStep - n * xStep * 360);
                    Point pfs = new Point(k, Convert.ToInt32(drawPointF.Y + yStep) + 4);
                    ps.Add(pfs);
                }
                n++;
            }
            //判断是否位于xy的区间上
            if (ZdFunction.PointInLines(p, ps.ToArray()))
            {
                selected = true;
                return true;
            }
            else
            {
                return false;
            }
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
