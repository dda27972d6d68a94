/*
 * Draws directly in the control's render pass and builds WPF geometry as drawings, shapes and star
 * figures. OnRender strokes a diagonal line and then calls addLine for a zigzag strip sized to the
 * control's current width. The mouse-move handlers only call InvalidateVisual, which makes WPF run
 * OnRender again. The other helpers build Path objects from PathGeometry, LineGeometry or
 * StreamGeometry; Drawpentagon computes the star's vertices and hands them to BuildRegularPolygon.
 */
namespace WpfPicture.Test
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Any exception thrown while drawing is shown in a message box rather than propagated
            // out of the render pass.
            try
            {
                base.OnRender(dc);

                //线条绘制
                StreamGeometry geoLine = new StreamGeometry();
                using (StreamGeometryContext geoContext = geoLine.Open())
                {
                    // The figure is neither filled nor closed, so the single LineTo below produces
                    // an open stroke from (10,10) to (200,200).
                    geoContext.BeginFigure(new Point(10, 10), false, false);
                    geoContext.LineTo(new Point(200, 200), true, false);
                }

                GeometryDrawing gdLine = new GeometryDrawing(null, new Pen(Brushes.Black, 1), geoLine);
                dc.DrawDrawing(gdLine);

                //锯齿
                addLine(dc);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void addLine(DrawingContext dc)
        {
            StreamGeometry geoLine = new StreamGeometry();
            Brush brushClr = Brushes.AliceBlue;
            Pen penClr = new Pen();
            penClr.Brush = brushClr;
            penClr.Thickness = 1;
            // Spreads 1360 points evenly across the current width; for example, if ActualWidth is
            // 680 then minGap is 0.5 and the last point lands at x = 679.5. Before layout
            // ActualWidth is 0, so every point collapses onto x = 0.
            double minGap = this.ActualWidth / 1360;
            double k = 20;//上下浮动位置
            using (StreamGeometryContext geoContext = geoLine.Open())
            {
                for (int i = 0; i < 1360; i++)
                {
                    if (i == 0)
                    {
                        // The first point sits at y = 40 + k = 60, above the band the later points
                        // alternate in, so the strip begins with one longer stroke.
                        geoContext.BeginFigure(new Point(i * minGap, 40 + k), true, false);
                    }
                    else
                    {
                        // Even indices go to y = 160 and odd ones to y = 120, so with minGap 0.5
                        // the path runs (0.5,120), (1,160), (1.5,120) and so on, forming a tight
                        // zigzag.
                        if (i % 2 == 0)
                        {
                            geoContext.LineTo(new Point(i * minGap, 140 + k), true, true);
                        }
                        else
                        {
                            geoContext.LineTo(new Point(i * minGap, 140 - k), true, true);
                        }
                    }
                }

            }
            geoLine.Freeze();//冻结,以后不能更改了,可以提供绘制效率.
            GeometryDrawing gdLine = new GeometryDrawing(null, penClr, geoLine);
            dc.DrawDrawing(gdLine);
        }

        private void drawText(DrawingContext dc)
        {
            GlyphRunDrawing grd = new GlyphRunDrawing();
            //添加画刷
            Brush brushClr = Brushes.AliceBlue;
            Pen penClr = new Pen();
            penClr.Brush = brushClr;
            penClr.Thickness = 1;
            double minGap = this.ActualWidth / 1360;
            double k = 20;//上下浮动位置
        }

        //用pathGeometry实现Drawing
        protected void Drawing()
        {
            PathFigure pathFigure = new PathFigure();
            pathFigure.StartPoint = new Point(10, 50);

            LineSegment tigerLineSegment = new LineSegment();
            tigerLineSegment.Point = new Point(200, 70);

            PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
            pathSegmentCollection.Add(tigerLineSegment);

            pathFigure.Segments = pathSegmentCollection;

            PathFigureCollection pathfiguercollection = new PathFigureCollection();
            pathfiguercollection.Add(pathFigure);

            PathGeometry pathgeometry = new PathGeometry();

            pathgeometry.Figures = pathfiguercollection;

            Path path = new Path();
            path.Stroke = Brushes.Black;
            path.StrokeThickness = 1;
            path.Data = pathgeometry;

            StackPanel stack = new StackPanel();
            stack.Children.Add(path);
            // Replacing Content discards whatever InitializeComponent placed in the control and
            // shows only this line from (10,50) to (200,70).
            Content = stack;
        }

        //LineGeometry绘制
        protected void DrawingLine(Point startPt, Point endPt)
        {
            LineGeometry lg = new LineGeometry();
            lg.StartPoint = startPt;
            lg.EndPoint = endPt;

            Path path = new Path();
            path.Stroke = Brushes.Black;
            path.StrokeThickness = 1;
            path.Data = lg;
        }

        // astroid(E星形线)
        protected void DrawingAstroid(Point center, double r)
        {
            // sinb and cosb use 18 degrees and sine and cose use 36 degrees. With r = 50 they come
            // to about 15.45, 47.55, 29.39 and 40.45.
            double sinb = r * Math.Sin(Math.PI / 10.0);
            double cosb = r * Math.Cos(Math.PI / 10.0);

            double sine = r * Math.Sin(Math.PI / 5.0);
            double cose = r * Math.Cos(Math.PI / 5.0);

            // Vertices are measured in a box from (0,0) to (2r,2r): p1 is the top point, p2 and p5
            // the upper left and right, p3 and p4 the lower left and right. For r = 50, p2 is
            // about (2.45, 34.55) and p3 about (20.61, 90.45).
            Point p1 = new Point(r, 0);

            Point p2 = new Point(r - cosb, r - sinb);

            Point p3 = new Point(r - sine, r + cose);

            Point p4 = new Point(r + sine, p3.Y);

            Point p5 = new Point(r + cosb, p2.Y);


            Point[] points = new Point[] { p1, p2, p3, p4, p5 };

            PathFigureCollection pfc = new PathFigureCollection();

            PathGeometry pg = new PathGeometry();

            // Each vertex gets its own figure that starts at center, so the geometry is five
            // separate spokes. They meet the star's middle only when center equals (r, r).
            for (int i = 0; i < points.Length; i++)
            {
                PathFigure tigerPathFigure = new PathFigure();
                tigerPathFigure.StartPoint = center;

                LineSegment tigerLineSegment = new LineSegment();
                tigerLineSegment.Point = points[i];

                PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
                pathSegmentCollection.Add(tigerLineSegment);

                tigerPathFigure.Segments = pathSegmentCollection;

                pfc.Add(tigerPathFigure);
            }


            pg.Figures = pfc;

            Path path = new Path();
            path.Stroke = Brushes.Black;
            path.StrokeThickness = 1;
            path.Data = pg;
        }

        private Path Drawpentagon()
        {

            //利用五角星公式算出图形的坐标
            Point center = new Point(50, 50); double r = 50;
            DrawingAstroid(center, r);
            double sinb = r * Math.Sin(Math.PI / 10.0);
            double cosb = r * Math.Cos(Math.PI / 10.0);

            double sine = r * Math.Sin(Math.PI / 5.0);
            double cose = r * Math.Cos(Math.PI / 5.0);

            Point p1 = new Point(r, 0);

            Point p2 = new Point(r - cosb, r - sinb);

            Point p3 = new Point(r - sine, r + cose);

            Point p4 = new Point(r + sine, p3.Y);

            Point p5 = new Point(r + cosb, p2.Y);
            //set图形坐标
            Point[] points = new Point[] { p1, p3, p5, p2, p4 };
            Path path = new Path();
            path.Stroke = Brushes.Black;
            path.StrokeThickness = 1;
            StreamGeometry geo = BuildRegularPolygon(points, true, false);
            // FillRule is set before Freeze because a frozen geometry can no longer be modified.
            geo.FillRule = FillRule.EvenOdd;
            geo.Freeze();
            path.Data = geo;
            return path;
        }
        private StreamGeometry BuildRegularPolygon(Point[] values, Boolean isClosed, Boolean isfilled)
        {
            StreamGeometry sg = new StreamGeometry();

            using (StreamGeometryContext sgc = sg.Open())
            {
                // values must hold at least one point; an empty array makes values[0] throw. The
                // isClosed flag adds the final edge back to the first point.
                sgc.BeginFigure(values[0], isfilled, isClosed);

                for (int i = 1; i < values.Length; i++)
                {
                    sgc.LineTo(values[i], true, false);
                }
            }
            return sg;
        }
        private void Polygon_MouseMove(object sender, MouseEventArgs e)
        {
            // Invalidating the visual causes OnRender to run again, so the control repaints on
            // every mouse move.
            this.InvalidateVisual();
        }
        private void mainPanel_MouseMove(object sender, MouseEventArgs e)
        {
            this.InvalidateVisual();
        }
    }
}
