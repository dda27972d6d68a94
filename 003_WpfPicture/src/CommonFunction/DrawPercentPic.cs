/*
 * Draws a percentage-line tool from two stored points. It draws a solid horizontal line across the
 * plot at each point's Y, plus nine dashed lines at fixed fractions of the vertical gap between
 * them, each labeled with its percentage. Only the Y values of the points affect the drawing,
 * since every line runs from drawLeft to drawMaxWidth. DrawPaint and MovePaint both go through
 * Draw, which calls DrawString for labels and DrawSelected for markers. MovePaint previews a drag
 * offset and MoveOver stores it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 百分比线
    /// </summary>
    public class DrawPercentPic : InPicture
    {
        //主图
        private Color drawColor = new Color();
        private Boolean selected = false;
        private Boolean isFill = false;
        private Color fillColor = new Color();
        private double width = 0;
        private int PicType = 0;
        public Color DrawColor { set { if (drawColor != value) { drawColor = value; } } }
        public Boolean IsFill { set { if (isFill != value) { isFill = value; } } }
        public Color FillColor { set { if (fillColor != value) { fillColor = value; } } }
        public double Width { set { if (width != value) { width = value; } } }
        private double drawTop = 0;
        private double drawLeft = 0;
        public Point drawPointF { get; set; }
        public Point drawPointS { get; set; }
        public double drawMaxWidth { get; set; }
        public double drawMaxHeight { get; set; }
        /// <summary>
        /// Font name and size of the percentage labels drawn by DrawString.
        /// </summary>
        private string fontFamilyName = "Arial";
        private int fontSize = 9;
        /// <summary>
        /// sWidth is stored as drawMaxWidth, the X where every line ends. sHeight is stored as
        /// drawMaxHeight, which Draw compares directly against Y. The fill color starts equal to
        /// the line color, so markers match the lines until FillColor is set.
        /// </summary>
        public DrawPercentPic(Color dColor, double dWidth, int picType, double sWidth, double sHeight, double top, double left)
        {
            drawColor = dColor;
            width = dWidth;
            PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;
            this.drawTop = top;
            this.drawLeft = left;
            fillColor = dColor;
            fontFamilyName = "Arial";
            fontSize = 9;
        }
        /// <summary>
        /// Draws at the stored points. Equal points give a zero gap, so all dashed lines fall onto
        /// the single solid line.
        /// </summary>
        public void DrawPaint(DrawingContext dc)
        {
            Draw(dc, drawPointF, drawPointS);
        }

        /// <summary>
        /// Strokes the solid line at f1.Y, then the one at s1.Y, then the nine dashed fraction
        /// lines between them. The X values of f1 and s1 are never read.
        /// </summary>
        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            Pen pen = new Pen();
            pen.Thickness = width;
            Brush brush = new SolidColorBrush(drawColor);
            pen.Brush = brush;
            Point p1 = new Point();
            Point p2 = new Point();
            p1.Y = f1.Y;
            p1.X = drawLeft;

            p2.Y = f1.Y;
            p2.X = drawMaxWidth;
            // Each line is drawn only when its Y is strictly greater than drawTop and strictly
            // less than drawMaxHeight. A line outside that range is skipped, together with its
            // label and marker.
            if (p1.Y > drawTop && p1.Y < drawMaxHeight)
            {
                dc.DrawLine(pen, p1, p2);
                DrawSelected(dc, p1, p2);
            }
            // The second solid line repeats the same span and the same range test at s1.Y.
            p1.Y = s1.Y;
            p1.X = drawLeft;
            p2.Y = s1.Y;
            p2.X = drawMaxWidth;
            if (p1.Y > drawTop && p1.Y < drawMaxHeight)
            {
                dc.DrawLine(pen, p1, p2);
                DrawSelected(dc, p1, p2);
            }

            // Dashed pen for the fraction lines. It has the same width and color as the solid
            // lines, with flat caps on the line ends and on each dash.
            Pen p = new Pen();
            p.Thickness = width;
            p.Brush = brush;
            p.DashStyle = System.Windows.Media.DashStyles.Dash;
            p.EndLineCap = System.Windows.Media.PenLineCap.Flat;
            p.StartLineCap = System.Windows.Media.PenLineCap.Flat;
            p.DashCap = System.Windows.Media.PenLineCap.Flat;
            // Height of the gap between the two solid lines. It is zero when both points share a
            // Y.
            double h = Math.Abs(s1.Y - f1.Y);
            double i = 0;
            // The fractions are always measured from f1 toward s1: added when s1 is lower on
            // screen, subtracted otherwise. Example: f1.Y 100 and s1.Y 300 give h 200, so 12.5%
            // lies at 125, 50% at 200 and 87.5% at 275.
            if (s1.Y > f1.Y)
            {
                i = f1.Y;
                
                
                    //上涨
                    p1.Y = i + (h * 0.125);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.125);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        // The label starts 20 pixels right of the left edge, with its top-left
                        // corner on the line, so the text sits just under it. This shift does not
                        // move the marker, which DrawSelected places from Y alone.
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "12.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.25);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.25);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "25%");
                        DrawSelected(dc, p1, p2);
                    }
                    // The 33.3% and 66.7% lines use the rounded factors 0.333 and 0.667.
                    p1.Y = i + (h * 0.333);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.333);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "33.3%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.375);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.375);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "37.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    // The 50% line lies exactly halfway between the two solid lines.
                    p1.Y = i + (h * 0.5);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.5);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "50%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.625);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.625);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "62.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.667);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.667);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "66.7%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.75);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.75);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "75%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i + (h * 0.875);
                    p1.X = drawLeft;

                    p2.Y = i + (h * 0.875);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "87.5%");
                        DrawSelected(dc, p1, p2);
                    }
            }
            else
            {
                // Here s1 is higher on screen than f1 or level with it, so each fraction is
                // subtracted from f1.Y. Example: f1.Y 300 and s1.Y 100 put 12.5% at 275 and 87.5%
                // at 125.
                i = f1.Y;
                
                    //下降
                    p1.Y = i - (h * 0.125);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.125);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "12.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.25);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.25);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "25%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.333);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.333);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "33.3%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.375);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.375);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "37.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.5);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.5);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "50%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.625);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.625);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "62.5%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.667);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.667);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "66.7%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.75);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.75);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "75%");
                        DrawSelected(dc, p1, p2);
                    }
                    p1.Y = i - (h * 0.875);
                    p1.X = drawLeft;

                    p2.Y = i - (h * 0.875);
                    p2.X = drawMaxWidth;
                    if (p1.Y > drawTop && p1.Y < drawMaxHeight)
                    {
                        dc.DrawLine(p, p1, p2);
                        p1.X = p1.X + 20;
                        DrawString(dc, p1, "87.5%");
                        DrawSelected(dc, p1, p2);
                    }
            }
        }

        /// <summary>
        /// Prints input with its top-left corner at f, in fontFamilyName at fontSize and in the
        /// line color. The text is formatted with the invariant culture, left to right.
        /// </summary>
        private void DrawString(DrawingContext dc, Point f, String input)
        {
            //绘制文字
            Brush brush = new SolidColorBrush(drawColor);
            FontFamily fontName = new FontFamily(fontFamilyName);

            FormattedText drawText = new FormattedText(input, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontName.ToString()), fontSize, brush);
            dc.DrawText(drawText, f);
        }

        /// <summary>
        /// Draws two 4 by 4 squares in fillColor at the plot's horizontal middle, one at f.Y and
        /// one at s.Y. Every caller passes two points with the same Y, so both squares fall on the
        /// same spot. Example: drawLeft 0 and drawMaxWidth 400 place the square from X 198 to 202.
        /// Nothing is drawn while unselected.
        /// </summary>
        private void DrawSelected(DrawingContext dc, Point f, Point s)
        {
            if (!selected)
            {
                return;
            }

            Pen pen = new Pen();
            pen.Thickness = width;
            Brush brush = new SolidColorBrush(fillColor);
            pen.Brush = brush;

            Point midP = new Point();
            midP.X = (this.drawLeft + this.drawMaxWidth) / 2;
            midP.Y = f.Y;
            float two = 4;
            Rect rect = new Rect(midP.X - two / 2, midP.Y - two / 2, two, two);
            dc.DrawRectangle(brush, pen, rect);
            midP.Y = s.Y;
            Rect rect2 = new Rect(midP.X - two / 2, midP.Y - two / 2, two, two);
            dc.DrawRectangle(brush, pen, rect2);
        }

        /// <summary>
        /// Draws the tool shifted by (mX, mY) as drag feedback, without storing the shift. Only mY
        /// changes what appears, because Draw ignores X.
        /// </summary>
        public void MovePaint(DrawingContext dc, double mX, double mY)
        {
            Point pF = new Point();
            pF.X = this.drawPointF.X + mX;
            pF.Y = this.drawPointF.Y + mY;
            Point pS = new Point();
            pS.X = this.drawPointS.X + mX;
            pS.Y = this.drawPointS.Y + mY;
            Draw(dc, pF, pS);
        }
        /// <summary>
        /// Stores the drag offset in both points. The X part is kept in the points, although
        /// drawing and hit testing use only Y.
        /// </summary>
        public void MoveOver(double mX, double mY)
        {
            Point pF = new Point();
            pF.X = this.drawPointF.X + mX;
            pF.Y = this.drawPointF.Y + mY;
            this.drawPointF = pF;
            Point pS = new Point();
            pS.X = this.drawPointS.X + mX;
            pS.Y = this.drawPointS.Y + mY;
            this.drawPointS = pS;
        }

        /// <summary>
        /// Builds each solid line as a segment from drawLeft to drawMaxWidth at a point's Y. The
        /// tool is selected if p is under 2 pixels from either segment; dashed lines are not
        /// tested. A segment is tested even when Draw skipped it as out of range, and a miss leaves
        /// selected unchanged.
        /// </summary>
        public Boolean SelectPic(Point p)
        {
            Point tempPointF = new Point();
            Point tempPointS = new Point();

            tempPointF.Y = drawPointF.Y;
            tempPointF.X = this.drawLeft;
            tempPointS.Y = drawPointF.Y;
            tempPointS.X = this.drawMaxWidth;
            if (ZdFunction.GetMinDistance(tempPointF, tempPointS, p) < 2)
            {
                selected = true;
                return true;
            }
            tempPointF.Y = drawPointS.Y;
            tempPointF.X = this.drawLeft;
            tempPointS.Y = drawPointS.Y;
            tempPointS.X = this.drawMaxWidth;
            if (ZdFunction.GetMinDistance(tempPointF, tempPointS, p) < 2)
            {
                selected = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        public Boolean SelectPic(Rect rec)
        {
            // Rectangle selection never picks this tool.
            return false;
        }

        public void SavePicToTxt()
        {
        }

        /// <summary>
        /// Sets or clears the state that makes Draw add markers to every drawn line.
        /// </summary>
        public void SetSelected(Boolean b)
        {
            selected = b;
        }

        public Boolean getSelected()
        {
            return selected;
        }
        public int GetPicType()
        {
            return this.PicType;
        }
    }
}
