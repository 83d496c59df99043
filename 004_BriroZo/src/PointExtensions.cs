/*
 * Geometry helpers for WPF points: copying a point with replaced coordinates, distances, angles in
 * degrees measured from the positive X axis, and the angle and center of a circular arc between
 * two points. The arc methods build on DistanceTo, AngleTo and GetPointFromAngleAndDistance, so
 * the angles passed between them are in degrees.
 */
using System;
using System.Windows;
using System.Windows.Media;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class PointExtensions
{
    public static Point With(this Point thisPoint, double? x = null, double? y = null)
    {
        return new Point(x ?? thisPoint.X, y ?? thisPoint.Y);
    }

    public static double GetDistanceFromOrigin(this Point thisPoint)
    {
        return ((Vector)thisPoint).Length;
    }

    public static double DistanceTo(this Point thisPoint,Point otherPoint)
    {
        return Point.Subtract(thisPoint, otherPoint).Length;
    } 

    public static double AngleTo(this Point thisPoint, Point otherPoint)
    {
        // This is the vector from this point to the other. Atan2 gives a result in the range -180
        // to 180, so (0,0) to (0,1) gives 90, which in WPF's downward Y axis points down the
        // screen.
        var vector = Point.Subtract(otherPoint, thisPoint);
        var radians = Math.Atan2(vector.Y, vector.X);
        return radians * (180 / Math.PI);
    }

    public static Point GetPointFromAngleAndDistance(this Point thisPoint, double angle, double distance)
    {
        var radians = angle*Math.PI/180;
        var point = new Point(Math.Cos(radians)*distance, Math.Sin(radians)*distance);
        // Offsets the polar point from the origin by this point. For example, angle 90 and
        // distance 2 from (1,1) gives (1,3).
        return Point.Add(point, (Vector)thisPoint);
    }

    public static double GetArcAngle(this Point thisPoint, Point otherPoint, double radius)
    {
        // See here for an explanation on why we do this; 
        // http://www.osmsurround.org/node/23575?page=1

        var radialDistance = thisPoint.DistanceTo(otherPoint)/2;
        // A radius shorter than half the chord cannot span both points, so it is raised to half
        // the chord. This keeps the argument to Asin at most 1: points 10 apart with radius 3
        // become radius 5, and the arc is 180 degrees.
        radius = Math.Max(radius, radialDistance);
        var radians = Math.Asin(radialDistance / radius) * 2;
        var angle = radians*180/Math.PI;

        return angle;
    }

    public static Point GetArcCenter(this Point thisPoint, Point otherPoint, double radius, bool isLargeArc, SweepDirection direction)
    {
        // See here for an explanation on why we do this; 
        // http://www.osmsurround.org/node/23575?page=1

        var radialDistance = thisPoint.DistanceTo(otherPoint)/2;
        radius = Math.Max(radius, radialDistance);
        
        var centerPoint = new Point((otherPoint.X - thisPoint.X)/2 + thisPoint.X, (otherPoint.Y - thisPoint.Y)/2 + thisPoint.Y);

        // When the radius equals half the chord, including a radius raised above, the center is
        // the chord's midpoint.
        if (radius == radialDistance) 
            return centerPoint;

        var directionAngle = thisPoint.AngleTo(otherPoint);
        // The center lies perpendicular to the chord. The side is picked by whether the large-arc
        // flag matches a counterclockwise sweep.
        var angle = isLargeArc == (direction == SweepDirection.Counterclockwise)
                ? directionAngle + 90
                : directionAngle - 90;
        var halfArcRadians = Math.Asin(radialDistance/radius);
        // The distance from the chord midpoint to the center is the radius times the cosine of
        // half the arc angle. For example, chord 6 and radius 5 give asin(3/5), cosine 0.8, and
        // distance 4.
        var distance = Math.Cos(halfArcRadians) * radius;

        return centerPoint.GetPointFromAngleAndDistance(angle, distance);
    }
}
