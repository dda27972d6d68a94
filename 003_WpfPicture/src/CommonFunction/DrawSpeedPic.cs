/*
 * Draws a fan of three lines from a first point: one through the second point, and two through
 * points at one third and two thirds of their vertical span, each extended to the edge of a
 * bounded drawing area. DrawPaint and MovePaint compute the two extra points and pass each line to
 * Draw. Draw extends the line and then lets DrawSelected add a small marker when the shape is
 * selected. MoveOver commits a drag offset into the stored points. SelectPic(Point) sets the
 * shared selected flag that DrawSelected reads, so a hit test changes what the next paint shows.
 */
using System.Windows;
using System.Windows.Media;

namespace WpfPicture.CommonFunction
{
    public class DrawSpeedPic : InPicture
    {

        #region 字段属性
        System.Windows.Media.Color drawColor;
        public System.Windows.Media.Color DrawColor
        {
            set { if (drawColor != value) drawColor = value; }
        }

        bool selected;

        bool isFill;
        public bool IsFill
        {
            set { if (isFill != value) isFill = value; }
        }

        System.Windows.Media.Color fillColor;
        public System.Windows.Media.Color FillColor
        {
            set { if (fillColor != value) fillColor = value; }
        }

        double width;
        public double Width
        {
            set { if (width != value) width = value; }
        }

        /// <summary>
        /// Type code given to the constructor and only handed back by GetPicType.
        /// </summary>
        int PicType;

        public Point drawPointF { get; set; }
        public Point drawPointS { get; set; }

        double drawTop;
        double drawLeft;
        /// <summary>
        /// Right-hand X limit used by Draw when a line would leave the area sideways; drawMaxHeight
        /// is added to drawTop to get the bottom Y.
        /// </summary>
        public double drawMaxWidth { get; set; }
        public double drawMaxHeight { get; set; }

        #endregion

        public DrawSpeedPic(Color dColor, double dWidth, int picType, double sWidth, double sHeight, double top, double left)
        {
            this.drawColor = dColor;
            this.width = dWidth;
            this.PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;

            this.drawTop = top;
            this.drawLeft = left;

            // The selection marker uses the line colour until FillColor is set separately.
            this.fillColor = dColor;
        }

        public void DrawPaint(DrawingContext dc)
        {
            Point s3 = new Point();
            Point s2 = new Point();
            // Nothing is drawn when the second point lies left of the first.
            if (drawPointS.X < drawPointF.X) return;

            Draw(dc, drawPointF, drawPointS);

            // Both branches put s3 and s2 at S.X, one third and two thirds of the vertical span
            // away from F, in swapped order. For F=(0,100), S=(60,40): s3=(60,80), s2=(60,60). For
            // F=(0,40), S=(60,100): s3=(60,80), s2=(60,60).
            if (drawPointS.Y < drawPointF.Y)
            {
                s3.X = drawPointS.X;
                s3.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) / 3;

                s2.X = drawPointS.X;
                s2.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 2 / 3;

            }
            else
            {
                s3.X = drawPointS.X;
                s3.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) / 3;

                s2.X = drawPointS.X;
                s2.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 2 / 3;
            }


            Draw(dc, drawPointF, s3);
            Draw(dc, drawPointF, s2);
        }

        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            // A new pen and brush are built from the current colour and width on each call, so
            // property changes show on the next paint.
            Pen bluePen = new Pen();

            Brush myBrush = new SolidColorBrush(drawColor);
            bluePen.Thickness = width;

            bluePen.Brush = myBrush;

            Point sPoint = new Point();
            // Horizontal and vertical lines are skipped, which also keeps the slope divisions
            // below from dividing by zero.
            if (s1.Y == f1.Y || s1.X == f1.X) return;

            // A line rising on screen (smaller Y) is extended to the top edge by solving the line
            // equation for X at Y=drawTop. Example: drawTop=0, f1=(10,100), s1=(20,50) gives X =
            // 10 - (-100)(-10)/(-50) = 30.
            if (s1.Y < f1.Y)
            {
                sPoint.Y = this.drawTop;
                sPoint.X = f1.X - (drawTop - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);

                // If the top crossing lies left of drawLeft or right of drawMaxWidth, the end is
                // placed on that side instead and Y is solved for that X.
                if (sPoint.X < drawLeft)
                {
                    sPoint.X = drawLeft;
                    sPoint.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                }
                else if (sPoint.X > drawMaxWidth)
                {
                    sPoint.X = drawMaxWidth;
                    sPoint.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                }
            }
            else
            {
                // A falling line is extended the same way to the bottom edge at drawTop +
                // drawMaxHeight.
                sPoint.Y = drawTop + drawMaxHeight;
                sPoint.X = f1.X - (drawTop + drawMaxHeight - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);

                if (sPoint.X < drawLeft)
                {
                    sPoint.X = drawLeft;
                    sPoint.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                }
                else if (sPoint.X > drawMaxWidth)
                {
                    sPoint.X = drawMaxWidth;
                    sPoint.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                }
            }

            dc.DrawLine(bluePen, f1, sPoint);

            // The marker sits on the midpoint of the extended segment, not of the defining points.
            this.DrawSelected(dc, f1, sPoint);
        }


        /// <summary>
        /// Marks a selected line with a 4 by 4 square centred on the segment midpoint, filled and
        /// outlined in fillColor.
        /// </summary>
        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected) return;

            Pen bluePen = new Pen();

            Brush myBrush = new SolidColorBrush(fillColor);

            bluePen.Brush = myBrush;
            bluePen.Thickness = width;

            Point midPoint = new Point();
            midPoint.X = (f.X + s.X) / 2;
            midPoint.Y = (f.Y + s.Y) / 2;

            float smallWidth = 4.0f;

            Rect rec = new Rect(midPoint.X - 2, midPoint.Y - 2, smallWidth, smallWidth);
            dc.DrawRectangle(myBrush, bluePen, rec);
        }

        /// <summary>
        /// Paints the fan shifted by (mX, mY) as a drag preview without changing drawPointF or
        /// drawPointS. Unlike DrawPaint, it does not skip a second point lying left of the first.
        /// </summary>
        public void MovePaint(DrawingContext dc, double mX, double mY)
        {
            Point f1 = new Point();
            f1.X = drawPointF.X + mX;
            f1.Y = drawPointF.Y + mY;

            Point s1 = new Point();
            s1.X = drawPointS.X + mX;
            s1.Y = drawPointS.Y + mY;

            Draw(dc, f1, s1);

            Point s3 = new Point();
            Point s2 = new Point();
            if (s1.Y < f1.Y)
            {
                s3.X = s1.X;
                s3.Y = f1.Y - (f1.Y - s1.Y) / 3;

                s2.X = s1.X;
                s2.Y = f1.Y - (f1.Y - s1.Y) * 2 / 3;

            }
            else
            {
                s3.X = s1.X;
                s3.Y = s1.Y - (s1.Y - f1.Y) / 3;

                s2.X = s1.X;
                s2.Y = s1.Y - (s1.Y - f1.Y) * 2 / 3;
            }


            Draw(dc, f1, s3);
            Draw(dc, f1, s2);

        }

        /// <summary>
        /// Commits a drag offset by moving both stored points, so a later DrawPaint shows the fan
        /// at the new place.
        /// </summary>
        public void MoveOver(double mX, double mY)
        {
            Point f1 = new Point();
            f1.X = drawPointF.X + mX;
            f1.Y = drawPointF.Y + mY;

            drawPointF = f1;

            Point s1 = new Point();
            s1.X = drawPointS.X + mX;
            s1.Y = drawPointS.Y + mY;

            drawPointS = s1;
        }

        /// <summary>
        /// Hit-tests p against the three lines from the first point to S, t3 and t2, using the
        /// defining points rather than the extended ends drawn by Draw. A distance under 2 from
        /// ZdFunction.GetMinDistance selects the shape, and a miss clears selected.
        /// </summary>
        public bool SelectPic(Point p) //选择线
        {
            Point t3 = new Point();
            Point t2 = new Point();
            #region 判断画好的线
            // Same one-third and two-thirds points as s3 and s2 in DrawPaint.
            if (drawPointS.Y < drawPointF.Y)
            {
                t3.X = drawPointS.X;
                t3.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) / 3;

                t2.X = drawPointS.X;
                t2.Y = drawPointF.Y - (drawPointF.Y - drawPointS.Y) * 2 / 3;

            }
            else
            {
                t3.X = drawPointS.X;
                t3.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) / 3;

                t2.X = drawPointS.X;
                t2.Y = drawPointS.Y - (drawPointS.Y - drawPointF.Y) * 2 / 3;
            }

            if (ZdFunction.GetMinDistance(drawPointF, drawPointS, p) < 2)
            {
                selected = true;
                return true;
            }
            else if (ZdFunction.GetMinDistance(drawPointF, t3, p) < 2)
            {
                selected = true;
                return true;
            }
            else if (ZdFunction.GetMinDistance(drawPointF, t2, p) < 2)
            {
                selected = true;
                return true;
            }
            #endregion

            selected = false;
            return false;
        }

        /// <summary>
        /// Rectangle selection never selects this shape.
        /// </summary>
        public bool SelectPic(Rect rec)
        {
            return false;
        }

        public void SavePicToTxt() { }


        /// <summary>
        /// Sets the flag DrawSelected checks; SelectPic(Point) also overwrites it on every call.
        /// </summary>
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
