/*
 * Draws a percentage ruler: two solid horizontal lines across the drawing area at the Y values of
 * drawPointF and drawPointS, plus dash-dot lines labelled 25%, 50% and 75% between them, measured
 * from drawPointF toward drawPointS. DrawPaint draws the stored points. MovePaint draws them
 * shifted by an offset without storing it, and MoveOver stores that offset. SelectPic(Point)
 * hit-tests only the two solid lines and sets the shared selected flag, which makes Draw add
 * handle squares through DrawSelected. A line is skipped unless its Y lies strictly between
 * drawTop and drawMaxHeight.
 */
using System;
using System.Windows.Media;
using System.Windows;
using BaseLib.Model;

namespace WpfPicture.CommonFunction
{
    /// <summary>
    /// 百分比绘制类
    /// </summary>
    public class DrawPerPic : InPicture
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
        /// Set to true by a hit in SelectPic(Point) or set by SetSelected; a miss in SelectPic
        /// leaves it unchanged, so only SetSelected(false) clears it. When it is true, every drawn
        /// line gets handle squares.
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
        /// Brush for the selection handles only; the constructor starts it equal to the line
        /// colour, and it stays so until FillColor is set.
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
        /// Fixed at construction: a line is drawn only when its Y is strictly greater than drawTop,
        /// and drawLeft is the X where every line starts.
        /// </summary>
        double drawTop;
        double drawLeft;
        string fontFamilyName = "Arial";
        int fontSize = 9;
        /// <summary>
        /// sWidth becomes the right end X of every line and sHeight the exclusive lower Y bound,
        /// which is compared directly with line Y values; drawPointF and drawPointS stay at (0,0)
        /// until assigned.
        /// </summary>
        public DrawPerPic(Color dColor,double dWidth,int picType,double sWidth,double sHeight,double top,double left)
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
        }
        public void DrawPaint(DrawingContext dc)
        {
            Draw(dc, drawPointF, drawPointS);
        }
        private void Draw(DrawingContext dc, Point f1, Point s1)
        { 
            //划线
            Pen pendraw = new Pen();
            Brush brushdraw = new SolidColorBrush(drawColor);
            pendraw.Brush = brushdraw;
            pendraw.Thickness = width;
            Point f, s;//两点的顶点
            f = new Point();
            s = new Point();
            // Each line runs from drawLeft to drawMaxWidth at a single Y, so only the Y of f1 and
            // s1 matters and their X values are ignored.
            f.Y = f1.Y; f.X = drawLeft;
            s.Y = f1.Y; s.X =drawMaxWidth;
          // The bounds are strict: a line lying exactly on drawTop or drawMaxHeight is not drawn,
          // and neither are its handles.
          if( f.Y>drawTop &&f.Y<drawMaxHeight)
          { dc.DrawLine(pendraw, f, s);//第一条线
            DrawSelected(dc, f, s); }
            f.Y = s1.Y; f.X = drawLeft;
            s.Y = s1.Y; s.X = drawMaxWidth;
          if (f.Y > drawTop && f.Y < drawMaxHeight)
          {  dc.DrawLine(pendraw, f, s);//另一条线
          DrawSelected(dc, f, s); }
            Pen p = new Pen();
            p.Thickness = width; 
            
            p.DashStyle = System.Windows.Media.DashStyles.DashDot;
            p.EndLineCap = PenLineCap.Flat;     //将末端线帽设为平帽
            p.StartLineCap = PenLineCap.Flat;//将末端线帽设为平帽
            p.DashCap = PenLineCap.Flat;
            p.Brush = brushdraw;

            // Both branches measure from f1 toward s1, so 25% is always nearest f1. Example: f1.Y
            // 100 and s1.Y 300 give height 200 and lines at 150, 200 and 250; swapping the points
            // gives 250, 200 and 150. Equal Y values take the else branch and put all three lines
            // at f1.Y.
            double height = Math.Abs(s1.Y - f1.Y);//Y总距离
            double top = 0; 
            if(s1.Y>f1.Y)
            {
                top = f1.Y;
                f.Y = top + height * 25 / 100;
                f.X = drawLeft;
                s.Y = top + height*25/100 ; 
                s.X = drawMaxWidth;  if (f.Y > drawTop && f.Y < drawMaxHeight)
                {dc.DrawLine(p, f, s);//25%
                // The label starts 20 units right of drawLeft with its top-left corner at the
                // line's Y, so the text sits just below the line; DrawSelected ignores this X
                // shift because it reads only Y.
                f.X = f.X + 20;
                DrawString(dc, f, "25%");
                DrawSelected(dc, f, s); }
                f.Y = top + height*50 / 100;
                f.X = drawLeft;
                s.Y = top + height * 50 / 100;
                s.X = drawMaxWidth;  if (f.Y > drawTop && f.Y < drawMaxHeight)
                {dc.DrawLine(p, f, s);//50%
                f.X = f.X + 20;
                DrawString(dc, f, "50%");
                DrawSelected(dc, f, s); }
                f.Y = top + height*75 / 100;
                f.X = drawLeft;
                s.Y = top + height * 75 / 100;
                s.X = drawMaxWidth;  if (f.Y > drawTop && f.Y < drawMaxHeight)
                {dc.DrawLine(p, f, s);//75%
                f.X = f.X + 20;
                DrawString(dc, f, "75%");
                DrawSelected(dc, f, s); }
            }
            else
            {
                top = f1.Y;
                f.Y = top - height * 25 / 100;
                f.X = drawLeft;
                s.Y = top - height * 25 / 100;
                s.X = drawMaxWidth;
              if(f.Y>drawTop&&f.Y<drawMaxHeight)
              {dc.DrawLine(p, f, s);//25%
                f.X=f.X+20;
                  DrawString(dc, f, "25%");
                  DrawSelected(dc, f, s);}
                f.Y = top - height * 50 / 100;
                f.X = drawLeft;
                s.Y = top - height * 50 / 100;
                s.X = drawMaxWidth;
                if (f.Y > drawTop && f.Y < drawMaxHeight)
              {dc.DrawLine(p, f, s);//50%
                f.X = f.X + 20;
                  DrawString(dc, f, "50%");
                  DrawSelected(dc, f, s);}
                f.Y = top - height * 75 / 100;
                f.X = drawLeft;
                s.Y = top - height * 75 / 100;
                s.X = drawMaxWidth;
                if (f.Y > drawTop && f.Y < drawMaxHeight)
              {dc.DrawLine(p, f, s);//75%
                f.X = f.X + 20;
                  DrawString(dc, f, "75%");
                  DrawSelected(dc, f, s);}
            }
           
        }
        /// <summary>
        /// Builds the label with the invariant culture, left-to-right flow, the stored font and
        /// size, and the line colour; DrawText places the text's top-left corner at f.
        /// </summary>
        private void DrawString(DrawingContext dc, Point f,string input)
        {
            //设置字符颜色
            Brush brush = new SolidColorBrush(drawColor);        
             //设置字体族        
            FontFamily fonts = new FontFamily(fontFamilyName);
            //文本容器对象
            FormattedText formattedtext = new FormattedText(input, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(fonts.ToString()), fontSize, brush);
            dc.DrawText(formattedtext, f);
        }
        /// <summary>
        /// Draws two 4x4 squares centred on the midpoint between drawLeft and drawMaxWidth, at f.Y
        /// and s.Y; every caller passes a horizontal segment, so the two squares land on the same
        /// spot.
        /// </summary>
        private void DrawSelected(DrawingContext dc,Point f,Point s)
        {
            if (!selected)
                return;
            Pen p = new Pen();
            Brush fillBrush = new SolidColorBrush(fillColor);
            p.Thickness = width;     
            p.Brush = fillBrush;
            Point fp=new Point();          
            fp.X = (drawLeft + drawMaxWidth) / 2;         
            fp.Y = f.Y ;
            float pointLine = 4;
            Rect r1 = new Rect(fp.X - 2, fp.Y - 2, pointLine, pointLine);
            dc.DrawRectangle(fillBrush, p, r1);
            fp.Y = s.Y ;
            Rect r2 = new Rect(fp.X - 2, fp.Y - 2, pointLine, pointLine);
            dc.DrawRectangle(fillBrush, p, r2);
        }
        /// <summary>
        /// Draws the shape shifted by (mX, mY) without changing drawPointF or drawPointS, so each
        /// call measures its offset from the stored points. Example: drawPointF (10,50) with mX 5
        /// and mY -10 is drawn at (15,40).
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
        /// <summary>
        /// Adds the same offset to both anchors, so DrawPaint then draws where MovePaint drew with
        /// that offset.
        /// </summary>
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
        /// Tests only the two solid lines, rebuilt as in Draw from drawLeft to drawMaxWidth; the
        /// percentage lines are never tested. A value below 2 from ZdFunction.GetMinDistance for
        /// either segment, with the first line checked first, sets selected and returns true.
        /// </summary>
        public bool SelectPic(Point p)
        {
            Point f, s; f = new Point(); s = new Point();
            f.Y = drawPointF.Y;
            f.X = drawLeft;
            s.Y = drawPointF.Y;
            s.X = drawMaxWidth;
            if (ZdFunction.GetMinDistance(f, s, p) < 2)
            {
                selected = true;
                return true;
            }
            else
            {
                f.Y = drawPointS.Y;
                f.X = drawLeft;
                s.Y = drawPointS.Y;
                s.X = drawMaxWidth;
                if (ZdFunction.GetMinDistance(f, s, p) < 2)
                {
                    selected = true;
                    return true;
                }
                else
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
