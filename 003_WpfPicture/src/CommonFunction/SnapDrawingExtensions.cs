/*
 * Draws separate line segments snapped to device pixels with a WPF guideline set.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace WpfPicture.CommonFunction
{
    public static class SnapDrawingExtensions
    {
        public static void DrawSnappedLinesBetweenPoints(this DrawingContext dc, Pen pen, double lineThickness, params Point[] points)
        {
            GuidelineSet guidelines = new GuidelineSet();
            foreach (Point point in points)
            {
                guidelines.GuidelinesX.Add(point.X);
                guidelines.GuidelinesY.Add(point.Y);
            }
            // Points are shifted by half the line thickness after the guidelines are taken from
            // the unshifted values.
            double half = lineThickness / 2;
            points = points.Select(p => new Point(p.X + half, p.Y + half)).ToArray();
            dc.PushGuidelineSet(guidelines);
            // Points pair up as segments 0-1, 2-3 and so on, not as a connected polyline; an odd
            // last point is ignored.
            for (int i = 0; i < points.Length - 1; i += 2)
                dc.DrawLine(pen, points[i], points[i + 1]);
            // Pop removes the guideline set so later drawing on the context is not snapped.
            dc.Pop();
        }
    }
}
