/*
 * Keeps a horizontal line as two points and can draw it, drag it vertically, hit-test it by
 * height, and rescale its height when its area changes size. Nothing is drawn or hit unless b_draw
 * has been set to true.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    public class LineObject
    {
        private double activeHeight;
        /// <summary>
        /// Fraction of the area height at which the line sits; 0 means not yet known.
        /// </summary>
        private double perActiveHeight = 0;
        private bool selected;
        public bool b_draw { get; set; }

        private System.Windows.Point first;
        private System.Windows.Point second;

        public LineObject()
        {
            b_draw = false;
        }

        public LineObject(Point f, Point s)
        {
            first = f;
            second = s;
            b_draw = false;
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected != value) selected = value;
            }
        }

        public Point First
        {
            set { if (first != value) first = value; }
        }

        public Point Second
        {
            set { if (second != value) second = value; }
        }


        public void DrawPaint(DrawingContext dc, Pen p)
        {
            if (b_draw)
            {
                dc.DrawLine(p, this.first, this.second);
            }

        }

        /// <summary>
        /// 线移动时
        /// </summary>
        public void MoveDrawPaint(DrawingContext dc, Pen p, Point point)
        {
            // The preview takes the drag point's Y but keeps the stored X values, and the stored
            // points stay unchanged.
            if (b_draw)
            {
                Point move_f = new Point();
                move_f.Y = point.Y;
                move_f.X = first.X;

                Point move_s = new Point();
                move_s.Y = point.Y;
                move_s.X = second.X;

                dc.DrawLine(p, move_f, move_s);
            }
        }

        public bool SelectPoint(Point p)
        {
            if (!b_draw)
            {
                return false;
            }
            // Only the vertical distance to the first point counts, so a point within 4 of the
            // line's height hits anywhere along X.
            if (Math.Abs(first.Y - p.Y) < 4)
            {
                return true;
            }
            return false;
        }

        public void SetYValue(double yV)
        {
            first.Y = yV;
            second.Y = yV;
            if (activeHeight != 0)
            {
                perActiveHeight = first.Y / activeHeight;
            }
        }

        public double GetYValue()
        {
            return first.Y;
        }

        public void SetXValue(double fxValue, double sxValue)
        {
            first.X = fxValue;
            second.X = sxValue;
        }

        public void SetActiveHeight(double height)
        {
            // On the first call the current Y is turned into a fraction of the height; later calls
            // move the line to keep that fraction. Example: Y 150 in height 300 gives 0.5, so a
            // new height of 400 moves the line to 200. A line at Y 0 records no fraction.
            if (perActiveHeight == 0)
            {
                if (first.Y != 0)
                    perActiveHeight = first.Y / height;
            }
            else
            {
                first.Y = height * perActiveHeight;
                second.Y = height * perActiveHeight;
            }
            activeHeight = height;
        }
    }
}
