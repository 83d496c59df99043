/*
 * Appends line and arc segments to a path figure, each starting at the figure's current end point,
 * and returns the figure so segments chain.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class PathFigureExtensions
{
    public static PathFigure LineTo(this PathFigure pathFigure, Point endPoint, bool isStroked = true)
    {
        var lineSegment = new LineSegment(endPoint, isStroked);
        pathFigure.Segments.Add(lineSegment);
        return pathFigure;
    }

    public static PathFigure ArcTo(this PathFigure pathFigure, Point endPoint, double radius, SweepDirection sweepDirection, bool isLargeArc = false, bool isStroked = true)
    {
        // Arcs are circular: both radii are set to radius and the ellipse rotation is 0.
        var arcSegment = new ArcSegment(endPoint, new Size(radius, radius), 0, isLargeArc, sweepDirection, isStroked);
        pathFigure.Segments.Add(arcSegment);
        return pathFigure;
    }
}
