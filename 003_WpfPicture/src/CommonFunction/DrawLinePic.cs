/*
 * Draws one chart line from the two points drawPointF and drawPointS, in a style picked by
 * PicType. Types 1, 3, 4 and 5 extend the line across the plot rectangle, type 2 draws only the
 * segment, type 6 draws a ray from the first point through the second to the plot edge, and type 3
 * adds two parallel copies. Every path ends in Draw, which computes the ends, strokes the line and
 * passes the visible ends to DrawSelected for the marker. CalYPrice and CalYValue share a
 * kLineValue that converts screen Y to price and back, so a horizontal line can keep its price
 * label and its price.
 */
using System;
using System.Windows;
using System.Windows.Media;
namespace WpfPicture.CommonFunction
{
    public class DrawLinePic : InPicture
    {
        //主图
        private Color drawColor = new Color();
        private Boolean selected = false;
        private Boolean isFill = false;
        private Color fillColor = new Color();
        private double width = 0;
        private int PicType = 0;
        /// <summary>
        /// True only while DrawPaint draws the type 3 parallel copies. Draw reads it to leave the
        /// price label off those copies, and DrawPaint resets it right after.
        /// </summary>
        private Boolean drawingCopy = false;
        public Color DrawColor { set { if (drawColor != value) { drawColor = value; } } }
        public Boolean IsFill { set { if (isFill != value) { isFill = value; } } }
        public Color FillColor { set { if (fillColor != value) { fillColor = value; } } }
        public double Width { set { if (width != value) { width = value; } } }
        private double drawTop = 0;
        private double drawLeft = 0;
        /// <summary>
        /// Offset in pixels of the type 3 parallel copies along each axis. It is 50 unless the
        /// constructor is given another value.
        /// </summary>
        private double twoH = 50;
        /// <summary>
        /// Price text written by CalPrice and read by CalY. Draw prints it beside horizontal lines
        /// of types 1, 3, 4 and 5. If it was never computed, Draw sets it to a single space, which
        /// CalY then fails to parse.
        /// </summary>
        private string yPrice;
        /// <summary>
        /// Price scale last passed to CalYPrice or CalYValue. MoveOver reuses it through CalPrice.
        /// </summary>
        private KLine.kLineValue lineValue;
        public Point drawPointF { get; set; }
        public Point drawPointS { get; set; }
        public double drawMaxWidth { get; set; }
        public double drawMaxHeight { get; set; }
        public string DataTime { get; set; }
        /// <summary>
        /// sWidth is stored as drawMaxWidth and used as the X of the plot's right edge. sHeight is
        /// a height, added to top to get the bottom edge. The fill color starts equal to the line
        /// color, so selection markers match the line until FillColor is set.
        /// </summary>
        public DrawLinePic(Color dColor, double dWidth, int picType, double sWidth, double sHeight, double top, double left, double twoH = 50)
        {
            drawColor = dColor;
            width = dWidth;
            PicType = picType;
            this.drawMaxWidth = sWidth;
            this.drawMaxHeight = sHeight;
            this.drawTop = top;
            this.drawLeft = left;
            fillColor = dColor;
            this.twoH = twoH;
        }

        /// <summary>
        /// Normal paint entry. It draws the line from the stored points and, for type 3, the two
        /// parallel copies.
        /// </summary>
        public void DrawPaint(DrawingContext dc)
        {
            // Two equal points give no direction, so nothing is drawn, not even the type 3 copies.
            if (drawPointF == drawPointS)
            {
                return;
            }
            Draw(dc, drawPointF, drawPointS);
            if (PicType == 3)
            {
                Point point1 = new Point();
                Point point2 = new Point();
                Point point3 = new Point();
                Point point4 = new Point();
                // Each branch shifts both points by the same vector, so the copies stay parallel
                // to the main line. When the line rises from left to right on screen the shift is
                // along (+twoH, +twoH), otherwise along (-twoH, +twoH), and the two copies get
                // opposite signs.
                if ((drawPointF.X - drawPointS.X) * (drawPointF.Y - drawPointS.Y) < 0)
                {
                    // Example: F=(100,200), S=(200,100) and twoH=50 give a product of -100*100,
                    // which is below 0. The copies then run (150,250)-(250,150) and
                    // (50,150)-(150,50).
                    point1.X = drawPointF.X + twoH;
                    point1.Y = drawPointF.Y + twoH;
                    point2.X = drawPointS.X + twoH;
                    point2.Y = drawPointS.Y + twoH;
                    point3.X = drawPointF.X - twoH;
                    point3.Y = drawPointF.Y - twoH;
                    point4.X = drawPointS.X - twoH;
                    point4.Y = drawPointS.Y - twoH;
                }
                else if (drawPointF.X < drawPointS.X && drawPointF.Y < drawPointS.Y)
                {
                    point1.X = drawPointF.X - twoH;
                    point1.Y = drawPointF.Y + twoH;
                    point2.X = drawPointS.X - twoH;
                    point2.Y = drawPointS.Y + twoH;
                    point3.X = drawPointF.X + twoH;
                    point3.Y = drawPointF.Y - twoH;
                    point4.X = drawPointS.X + twoH;
                    point4.Y = drawPointS.Y - twoH;
                }
                else if (drawPointF.X > drawPointS.X && drawPointF.Y > drawPointS.Y)
                {
                    point1.X = drawPointF.X - twoH;
                    point1.Y = drawPointF.Y + twoH;
                    point2.X = drawPointS.X - twoH;
                    point2.Y = drawPointS.Y + twoH;
                    point3.X = drawPointF.X + twoH;
                    point3.Y = drawPointF.Y - twoH;
                    point4.X = drawPointS.X + twoH;
                    point4.Y = drawPointS.Y - twoH;
                }
                else if (drawPointF.X > drawPointS.X && drawPointF.Y < drawPointS.Y)
                {
                    point1.X = drawPointF.X - twoH;
                    point1.Y = drawPointF.Y + twoH;
                    point2.X = drawPointS.X - twoH;
                    point2.Y = drawPointS.Y + twoH;
                    point3.X = drawPointF.X + twoH;
                    point3.Y = drawPointF.Y - twoH;
                    point4.X = drawPointS.X + twoH;
                    point4.Y = drawPointS.Y - twoH;
                }
                else if (drawPointF.X == drawPointS.X)
                {
                    // A vertical line gets copies moved left and right by twoH, with Y unchanged.
                    point1.X = drawPointF.X - twoH;
                    point1.Y = drawPointF.Y;
                    point2.X = drawPointS.X - twoH;
                    point2.Y = drawPointS.Y;
                    point3.X = drawPointF.X + twoH;
                    point3.Y = drawPointF.Y;
                    point4.X = drawPointS.X + twoH;
                    point4.Y = drawPointS.Y;
                }
                else if (drawPointF.Y == drawPointS.Y)
                {
                    // A horizontal line gets copies moved up and down by twoH. Draw then stretches
                    // each copy across the full width.
                    point1.X = drawPointF.X;
                    point1.Y = drawPointF.Y - twoH;
                    point2.X = drawPointS.X;
                    point2.Y = drawPointS.Y - twoH;
                    point3.X = drawPointF.X;
                    point3.Y = drawPointF.Y + twoH;
                    point4.X = drawPointS.X;
                    point4.Y = drawPointS.Y + twoH;
                }
                // The copies go through Draw, so they get the same clipping as the main line and
                // their own selection markers, but no price label.
                drawingCopy = true;
                Draw(dc, point1, point2);
                Draw(dc, point3, point4);
                drawingCopy = false;
            }
        }

        /// <summary>
        /// Strokes one line through f1 and s1 with the current color and width. The plot rectangle
        /// has left drawLeft, right drawMaxWidth, top drawTop and bottom drawTop + drawMaxHeight.
        /// Every style except type 2 computes its ends against these edges before drawing.
        /// </summary>
        private void Draw(DrawingContext dc, Point f1, Point s1)
        {
            Pen pen = new Pen();
            pen.Thickness = width;
            Brush brush = new SolidColorBrush(drawColor);
            pen.Brush = brush;

            // These types draw the infinite line through both points. It is cut at the top and
            // bottom edges, and a cut that falls left or right of the plot is moved onto that side
            // edge.
            if (PicType == 1 || PicType == 3 || PicType == 4 || PicType == 5)
            {
                Point firstPoint = new Point();
                Point seconedPoint = new Point();
                if (s1.Y != f1.Y && s1.X != f1.X)
                {
                    firstPoint.Y = this.drawTop;
                    // X where the line crosses the top edge, from x = f.X + (y - f.Y)(s.X -
                    // f.X)/(s.Y - f.Y). Example: f=(100,100), s=(200,200) and drawTop=0 give x =
                    // 100 + (-100)(100)/(100) = 0.
                    firstPoint.X = f1.X - (this.drawTop - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                    if (firstPoint.X < this.drawLeft)
                    {
                        firstPoint.X = this.drawLeft;
                        // The crossing lies left of the plot, so the end moves to where the line
                        // meets the left edge. That Y is f.Y + (s.Y - f.Y)(drawLeft - f.X)/(s.X -
                        // f.X), written here with both differences negated.
                        firstPoint.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - this.drawLeft) / (f1.X - s1.X);
                    }
                    seconedPoint.Y = this.drawTop + this.drawMaxHeight;
                    seconedPoint.X = f1.X - (this.drawTop + this.drawMaxHeight - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                    if (seconedPoint.X < this.drawLeft)
                    {
                        seconedPoint.X = this.drawLeft;
                        seconedPoint.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - this.drawLeft) / (f1.X - s1.X);
                    }
                    // Both cuts lie right of the plot, so the line misses it. Both ends are then
                    // collapsed to the single point (-100,-100).
                    if (seconedPoint.X > drawMaxWidth && firstPoint.X > drawMaxWidth)
                    {
                        seconedPoint.X = -100;
                        seconedPoint.Y = -100;
                        firstPoint.X = -100;
                        firstPoint.Y = -100;
                    }
                    else if (seconedPoint.X > drawMaxWidth)
                    {
                        seconedPoint.X = drawMaxWidth;
                        // An end past the right edge is pulled back onto that edge along the same
                        // line equation.
                        seconedPoint.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                    }
                    else if (firstPoint.X > drawMaxWidth)
                    {
                        firstPoint.X = drawMaxWidth;
                        firstPoint.Y = f1.Y + (s1.Y - f1.Y) * (drawMaxWidth - f1.X) / (s1.X - f1.X);
                    }
                }
                else if (s1.Y == f1.Y)
                {
                    // A horizontal line spans from drawLeft to drawMaxWidth at its own Y. Its
                    // price label is printed 4 pixels right of the right end.
                    firstPoint.Y = s1.Y;
                    firstPoint.X = this.drawMaxWidth;
                    seconedPoint.Y = s1.Y;
                    seconedPoint.X = this.drawLeft;
                    //绘制价格
                    Brush textBrush = new SolidColorBrush(this.drawColor);
                    System.Windows.Media.FontFamily fontName = new System.Windows.Media.FontFamily("宋体");
                    if (this.yPrice == null)
                    {
                        this.yPrice = " ";
                    }
                    // The line stays drawn, but the price label is left out when the line is
                    // outside the plot's vertical range, and for the parallel copies of type 3.
                    if (firstPoint.Y <= this.drawTop + this.drawMaxHeight && firstPoint.Y >= this.drawTop && !drawingCopy)
                    {
                        FormattedText drawText;
                        drawText = new FormattedText(this.yPrice, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(fontName.ToString()), 10.0, textBrush);
                        dc.DrawText(drawText, new Point(firstPoint.X + 4, firstPoint.Y));
                    }
                }
                else if (s1.X == f1.X)
                {
                    // A vertical line spans the full plot height. If its X is outside drawLeft to
                    // drawMaxWidth, both ends move to X = -50 and keep their Y.
                    firstPoint.Y = this.drawTop + this.drawMaxHeight;
                    firstPoint.X = s1.X;
                    seconedPoint.Y = this.drawTop;
                    seconedPoint.X = s1.X;
                    if (firstPoint.X < this.drawLeft || firstPoint.X > this.drawMaxWidth)
                    {
                        seconedPoint.X = -50;
                        firstPoint.X = -50;
                    }
                }
                // The selection marker is placed at the middle of the computed ends, not at the
                // middle of the two stored points.
                dc.DrawLine(pen, seconedPoint, firstPoint);
                DrawSelected(dc, seconedPoint, firstPoint);
            }
            else if (PicType == 2)
            {
                // Type 2 is the plain segment between the two points, with no clipping.
                dc.DrawLine(pen, f1, s1);
                DrawSelected(dc, f1, s1);
            }
            else if (PicType == 6)
            {
                // Type 6 draws a ray that starts at f1 and runs through s1 to the plot edge.
                Point cPoint1 = new Point();
                Point cPoint2 = new Point();
                if (s1.Y != f1.Y && s1.X != f1.X)
                {
                    cPoint1.X = f1.X;
                    cPoint1.Y = f1.Y;
                    // s1 lies above f1 on screen, so the ray heads up and its far end is cut at
                    // the top edge.
                    if (s1.Y < f1.Y)
                    {
                        cPoint2.Y = this.drawTop;
                        cPoint2.X = f1.X - (this.drawTop - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                        if (cPoint2.X < this.drawLeft)
                        {
                            cPoint2.X = this.drawLeft;
                            cPoint2.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - this.drawLeft) / (f1.X - s1.X);
                        }
                        //控制射线不在绘图区域内的判断
                        if (cPoint2.X > drawMaxWidth && cPoint1.X < drawMaxWidth)
                        {
                            cPoint2.X = drawMaxWidth;
                            cPoint2.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawMaxWidth) / (f1.X - s1.X);
                        }
                        // cPoint1 itself is never drawn. Its clamped values only feed the later
                        // test that decides whether the whole ray is dropped.
                        if (cPoint2.X < drawMaxWidth && cPoint1.X > drawMaxWidth)
                        {
                            cPoint1.X = drawMaxWidth;
                            cPoint1.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawMaxWidth) / (f1.X - s1.X);
                        }
                        if (cPoint1.X < drawLeft)
                        {
                            cPoint1.X = drawLeft;
                            cPoint1.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                        }
                        if (cPoint2.X > drawMaxWidth && cPoint1.X > drawMaxWidth)
                        {
                            cPoint1.X = -100;
                            cPoint1.Y = -100;
                            cPoint2.X = -100;
                            cPoint2.Y = -100;
                            // f1 is overwritten because the DrawLine below starts at f1. This way
                            // the collapse reaches the drawn line as well.
                            f1 = cPoint1;
                        }
                    }
                    else
                    {
                        // Here s1 lies below f1, so the ray heads down and its far end is cut at
                        // the bottom edge. The clamping steps that follow match the upward case.
                        cPoint2.Y = this.drawTop + this.drawMaxHeight;
                        cPoint2.X = f1.X - (this.drawTop + this.drawMaxHeight - f1.Y) * (f1.X - s1.X) / (s1.Y - f1.Y);
                        if (cPoint2.X < this.drawLeft)
                        {
                            cPoint2.X = this.drawLeft;
                            cPoint2.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - this.drawLeft) / (f1.X - s1.X);
                        }
                        //控制射线不在绘图区域内的判断
                        if (cPoint2.X > drawMaxWidth && cPoint1.X < drawMaxWidth)
                        {
                            cPoint2.X = drawMaxWidth;
                            cPoint2.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawMaxWidth) / (f1.X - s1.X);
                        }
                        if (cPoint1.X < drawLeft)
                        {
                            cPoint1.X = drawLeft;
                            cPoint1.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawLeft) / (f1.X - s1.X);
                        }
                        if (cPoint2.X < drawMaxWidth && cPoint1.X > drawMaxWidth)
                        {
                            cPoint1.X = drawMaxWidth;
                            cPoint1.Y = f1.Y + (s1.Y - f1.Y) * (f1.X - drawMaxWidth) / (f1.X - s1.X);
                        }
                        if (cPoint2.X > drawMaxWidth && cPoint1.X > drawMaxWidth)
                        {
                            cPoint1.X = -100;
                            cPoint1.Y = -100;
                            cPoint2.X = -100;
                            cPoint2.Y = -100;
                            f1 = cPoint1;
                        }
                    }
                    // The line starts at f1 itself, not at the clamped cPoint1, so only the far
                    // end is clipped, unless the whole ray is moved off screen.
                    dc.DrawLine(pen, f1, cPoint2);
                    DrawSelected(dc, f1, cPoint2);
                }
                else if (s1.Y == f1.Y)
                {
                    cPoint2.Y = f1.Y;
                    // A horizontal ray runs to the right edge if s1 is right of f1, and to the
                    // left edge otherwise.
                    cPoint2.X = s1.X > f1.X ? this.drawMaxWidth : this.drawLeft;
                    dc.DrawLine(pen, f1, cPoint2);
                    DrawSelected(dc, f1, cPoint2);
                }
                else
                {
                    cPoint2.X = f1.X;
                    // A vertical ray runs to the top edge if s1 is above f1, and to the bottom
                    // edge otherwise.
                    cPoint2.Y = s1.Y < f1.Y ? this.drawTop : this.drawTop + this.drawMaxHeight;
                    dc.DrawLine(pen, f1, cPoint2);
                    DrawSelected(dc, f1, cPoint2);
                }
            }
        }

        /// <summary>
        /// Draws the selection marker, a 4 by 4 square centered on the midpoint of f and s. It is
        /// filled and outlined in fillColor with the line's pen width, and nothing is drawn while
        /// unselected. Example: f=(0,0) and s=(100,50) put the square's corner at (48,23).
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
            midP.X = (f.X + s.X) / 2;
            midP.Y = (f.Y + s.Y) / 2;
            float two = 4;
            Rect rect = new Rect(midP.X - two / 2, midP.Y - two / 2, two, two);
            dc.DrawRectangle(brush, pen, rect);
        }
        /// <summary>
        /// Draws the line shifted by (mX, mY) as drag feedback, without storing the new points. It
        /// calls Draw directly, so there is no equal-point check and type 3 shows no parallel
        /// copies during the drag.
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
        /// Stores the drag offset in both points. It then recomputes the price text from the new
        /// first point, using the price scale last given to CalYPrice or CalYValue.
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
            CalPrice();
        }

        public Boolean SelectPic(Point p)
        {
            // Hit test on the two stored points, not on the extended ends Draw computes. A
            // distance under 2 pixels selects the line. A miss returns false but leaves selected
            // unchanged.
            if (ZdFunction.GetMinDistance(drawPointF, drawPointS, p) < 2)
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
            // Rectangle selection never picks this shape.
            return false;
        }

        public void SavePicToTxt()
        {
        }

        /// <summary>
        /// Sets or clears the state that makes Draw add the midpoint marker.
        /// </summary>
        public void SetSelected(Boolean b)
        {
            selected = b;
        }

        public Boolean getSelected()
        {
            return selected;
        }

        /// <summary>
        /// 计算对应的价格
        /// </summary>
        /// <param name="self_Value"></param>
        public void CalYPrice(KLine.kLineValue self_Value)
        {
            // Stores the price scale, then turns the first point's screen Y into the price text
            // drawn beside horizontal lines.
            this.lineValue = self_Value;
            this.CalPrice();
        }

        /// <summary>
        /// 私有计算Y轴的价格
        /// </summary>
        private void CalPrice()
        {
            // If there is no price scale, or drawPicPart is below 1, yPrice keeps its previous
            // value.
            if (this.lineValue == null)
            {
                return;
            }
            if (this.lineValue.drawPicPart < 1)
            {
                return;
            }
            // Y of the top of the price area, just below the panel's text header.
            double priceTop = this.lineValue.picTopHeight + this.lineValue.picPartTxtHeight;
            // The price is updated only when the first point lies in the price area, from priceTop
            // up to but not including priceTop + oneHeight. Outside that range the old text stays.
            if (this.drawPointF.Y >= priceTop && this.drawPointF.Y < priceTop + this.lineValue.oneHeight)
            {
                // Price per pixel. Example: oneMaxValue 110, oneMinValue 100 and oneHeight 200
                // give 0.05. With priceTop 20 and Y 120, the price is 110 - 0.05 * 100 = 105.
                double oneBlockValue = (this.lineValue.oneMaxValue - this.lineValue.oneMinValue) / this.lineValue.oneHeight;
                double price = this.lineValue.oneMaxValue - oneBlockValue * (this.drawPointF.Y - priceTop);
                // The raw price goes through ZdFunction.getPictureLineValue with comUnit and
                // dotLen. It is then formatted with marketDotLen as the numeric format string.
                price = ZdFunction.getPictureLineValue(this.lineValue.comUnit, price, this.lineValue.dotLen);
                this.yPrice = price.ToString(this.lineValue.marketDotLen);
            }
            else
            {
            }
        }
        /// <summary>
        /// 计算对应的y轴的值
        /// </summary>
        /// <param name="self_Value"></param>
        public void CalYValue(KLine.kLineValue self_Value)
        {
            // Stores the price scale, then moves a horizontal line to the Y of its stored price.
            // This keeps the line on that price when the scale changes.
            this.lineValue = self_Value;
            this.CalY();
        }
        /// <summary>
        /// 私有计算对应的y轴的值
        /// </summary>
        private void CalY()
        {
            // Inverse of CalPrice. If yPrice is null or not a number, such as the single space
            // Draw puts in, parsing fails and the points stay as they are.
            if (this.lineValue.drawPicPart < 1)
            {
                return;
            }
            double price;
            if (!Double.TryParse(this.yPrice, out price))
            {
                return;
            }
            double priceTop = this.lineValue.picTopHeight + this.lineValue.picPartTxtHeight;
            double oneBlockValue = (this.lineValue.oneMaxValue - this.lineValue.oneMinValue) / this.lineValue.oneHeight;
            // Example with the numbers from CalPrice: price 105 gives (110 - 105) / 0.05 + 20 =
            // 120.
            double y = (this.lineValue.oneMaxValue - price) / oneBlockValue + priceTop;
            //价格和Y的对应关系固定
            if (this.drawPointF.Y == drawPointS.Y)
            {
                // Both ends get the same new Y and keep their X, so the line stays horizontal.
                // Lines that are not horizontal are never moved here.
                Point p = new Point();
                p.X = this.drawPointF.X;
                p.Y = y;
                this.drawPointF = p;
                Point p1 = new Point();
                p1.X = this.drawPointS.X;
                p1.Y = y;
                this.drawPointS = p1;
            }
        }
        public int GetPicType()
        {
            return this.PicType;
        }
    }
}
