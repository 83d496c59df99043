/*
 * Fluent helpers that append a line or arc segment to a path figure and return the figure for
 * chaining.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class PathFigureExtensions
{
	public static PathFigure LineTo(this PathFigure pathFigure, Point endPoint, bool isStroked = true)
	{
		LineSegment lineSegment = new(endPoint, isStroked);
		pathFigure.Segments.Add(lineSegment);

		return pathFigure;
	}

	public static PathFigure ArcTo(this PathFigure pathFigure, Point endPoint, double radius,
		SweepDirection sweepDirection, bool isLargeArc = false, bool isStroked = true)
	{
		// Equal radii with zero rotation make the arc circular.
		ArcSegment arcSegment = new(endPoint, new Size(radius, radius), rotationAngle: 0, isLargeArc, sweepDirection, isStroked);
		pathFigure.Segments.Add(arcSegment);

		return pathFigure;
	}
}
