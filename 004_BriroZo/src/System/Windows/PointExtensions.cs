/*
 * Point helpers for planar geometry in degrees: distances, direction angles, polar offsets, and
 * the angle and center of a circular arc through two points.
 */
namespace System.Windows;

public static class PointExtensions
{
	/// <summary>   Returns a new Position with one or both coordinates changed. </summary>
	public static Point With(this Point thisPoint, double? x = null, double? y = null) =>
		new Point(x ?? thisPoint.X, y ?? thisPoint.Y);

	public static double GetDistanceFromOrigin(this Point thisPoint) => ((Vector)thisPoint).Length;

	public static double DistanceTo(this Point thisPoint, Point otherPoint) => (thisPoint - otherPoint).Length;

	public static double AngleTo(this Point thisPoint, Point otherPoint)
	{
		Vector vectorToOtherPoint = otherPoint - thisPoint;
		// Atan2 yields -180 to 180 degrees, and with WPF's downward y axis, positive angles turn
		// clockwise on screen; from (0,0) to (0,1) gives 90.
		return Math.Atan2(vectorToOtherPoint.Y, vectorToOtherPoint.X) * (180 / Math.PI);
	}

	public static Point GetPointFromAngleAndDistance(this Point thisPoint, double angle, double distance)
	{
		double angleInRadians = angle * Math.PI / 180;
		Vector offset = (Vector)new Point(Math.Cos(angleInRadians) * distance, Math.Sin(angleInRadians) * distance);
		return thisPoint + offset;
	}

	public static double GetArcAngle(this Point thisPoint, Point otherPoint, double radius)
	{
		double chordLength = thisPoint.DistanceTo(otherPoint);
		double chordRadius = chordLength * 0.5;
		// Radius is raised to at least half the chord so the Asin argument never exceeds 1; chord
		// 10 with radius 3 gives 180 degrees.
		double arcRadius = Math.Max(radius, chordRadius);

		double omegaRads = Math.Asin(chordRadius / arcRadius);
		return omegaRads * 2 * 180 / Math.PI;
	}

	public static Point GetArcCenter(this Point thisPoint, Point otherPoint, double radius, bool isLargeArc, SweepDirection direction)
	{
		double chordLength = thisPoint.DistanceTo(otherPoint);
		double chordRadius = chordLength * 0.5;
		radius = Math.Max(radius, chordRadius);

		Point midPoint = new Point((otherPoint.X - thisPoint.X) / 2 + thisPoint.X, (otherPoint.Y - thisPoint.Y) / 2 + thisPoint.Y);
		if (radius == chordRadius)
		{
			return midPoint;
		}

		double originToOtherAngle = thisPoint.AngleTo(otherPoint);
		// The center lies 90 degrees to one side of the chord, and the side depends on whether
		// large-arc matches a counterclockwise sweep.
		double originAngle = (isLargeArc == (direction == SweepDirection.Counterclockwise))
		                     ? originToOtherAngle + 90
		                     : originToOtherAngle - 90;

		// This equals sqrt(r² − c²), the distance from the chord midpoint to the center; chord 6
		// with radius 5 gives 4.
		double lengthFromMid = Math.Cos(Math.Asin(chordRadius / radius)) * radius;

		return midPoint.GetPointFromAngleAndDistance(originAngle, lengthFromMid);
	}
}
