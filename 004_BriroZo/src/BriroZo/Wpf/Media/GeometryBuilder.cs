/*
 * A fluent, turtle-style geometry builder that tracks a pen position (CurrentPoint), a heading
 * (CurrentAngle) and the end of the last segment (LastDrawnPoint). Move and Turn methods change
 * only position or heading, while the Line and Arc methods append segments to the current
 * PathFigure. NewPath only records settings; the figure and its PathGeometry are created lazily on
 * the first segment. Each new figure is then combined with the Geometry built so far using that
 * path's GeometryCombineMode. Static helpers build racetrack and line-rectangle shapes from these
 * primitives.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Media
{
    public class GeometryBuilder
    {
        /// <summary>
        /// This is the constructor's start point, used as the center or target by ArcAroundOrigin,
        /// LineTowardsOrigin and MoveToOrigin.
        /// </summary>
        public readonly Point Origin;
        public Geometry Geometry { get; private set; } = null;
        /// <summary>
        /// The end of the most recent segment; new segments are drawn from here, not from
        /// CurrentPoint.
        /// </summary>
        private Point _lastDrawnPoint = default;
        private Point _currentPoint { get; set; } = default;
        private double _currentAngle = default;
        /// <summary>
        /// The point where the next figure will begin; it tracks the pen only while no figure is
        /// open.
        /// </summary>
        private Point _pathStartPoint = default;
        private FillRule _currentFillRule = default;
        private bool _currentIsClosed = default;
        private GeometryCombineMode _currentGeometryCombineMode = default;
        /// <summary>
        /// Null means no figure has been started since the last NewPath; CurrentPathFigure creates
        /// it on demand.
        /// </summary>
        private PathFigure _currentPathFigure = null;

        public GeometryBuilder(double x, double y, bool isClosed = true, FillRule fillRule = FillRule.Nonzero)
            : this(new Point(x, y), isClosed, fillRule) { }
        public GeometryBuilder(Point startPoint = default, bool isClosed = true, FillRule fillRule = FillRule.Nonzero)
        {
            Origin = startPoint;
            // No figure is created here, so a builder that never draws leaves Geometry null.
            NewPath(startPoint, isClosed, default, fillRule);
        }

        /// <summary>
        /// Yields null when nothing has been drawn.
        /// </summary>
        public static implicit operator Geometry(GeometryBuilder vectorGeometry) => vectorGeometry.Geometry;

        public Point LastDrawnPoint
        {
            // Setting it also moves the pen, so after each segment CurrentPoint equals the
            // segment's end.
            get => _lastDrawnPoint; private set => CurrentPoint = _lastDrawnPoint = value;
        }
        public Point CurrentPoint
        {
            get => _currentPoint; private set
            {
                _currentPoint = value;
                // Before any segment exists, moving the pen also moves the figure's start, so a
                // MoveTo right after NewPath changes where the path begins. Once drawing has
                // started, a move does not lift the pen: the next segment still starts at
                // LastDrawnPoint.
                if (_currentPathFigure == null)
                    _pathStartPoint = _lastDrawnPoint = _currentPoint;
            }
        }
        public double CurrentAngle
        {
            get => _currentAngle; private set => _currentAngle = MathEx.CoerceAngle(value);
        }
        public PathFigure CurrentPathFigure
        {
            get
            {
                // The figure starts at _pathStartPoint, and LastDrawnPoint is reset to match it.
                if (_currentPathFigure == null)
                {
                    _currentPathFigure = new()
                    {
                        StartPoint = _lastDrawnPoint = _pathStartPoint,
                        IsClosed = _currentIsClosed,
                    };
                    PathGeometry currentPathGeometry = new()
                    {
                        FillRule = _currentFillRule,
                    };
                    // _currentPathFigure is already assigned, so reading the property here returns
                    // the new figure without recursing.
                    currentPathGeometry.Figures.Add(CurrentPathFigure);
                    // Later figures nest to the left, so three paths give
                    // CombinedGeometry(CombinedGeometry(p1, p2), p3).
                    if (Geometry != null)
                        Geometry = new CombinedGeometry(_currentGeometryCombineMode, Geometry, currentPathGeometry);
                    else
                        Geometry = currentPathGeometry;
                }
                return _currentPathFigure;
            }
        }
        public GeometryBuilder NewPath(double x, double y, bool isClosed = true, GeometryCombineMode geometryCombineMode = default, FillRule fillRule = FillRule.Nonzero)
        {
            return NewPath(new Point(x, y), isClosed, geometryCombineMode, fillRule);
        }
        public GeometryBuilder NewPath(Point startPoint, bool isClosed = true, GeometryCombineMode geometryCombineMode = default, FillRule fillRule = FillRule.Nonzero)
        {
            // This must happen before CurrentPoint is set, because the setter only updates the
            // start and last-drawn points while no figure is open. It also means a new path starts
            // with heading 0.
            _currentPathFigure = null;
            CurrentAngle = 0;
            CurrentPoint = startPoint;
            _currentIsClosed = isClosed;
            _currentGeometryCombineMode = geometryCombineMode;
            _currentFillRule = fillRule;
            return this;
        }
        public GeometryBuilder LineTo(double x, double y, bool isStroked = true, bool updateAngle = true)
        {
            return LineTo(new Point(x, y), isStroked, updateAngle);
        }
        public GeometryBuilder LineTo(Point point, bool isStroked = true, bool updateAngle = true)
        {
            // The heading is measured from LastDrawnPoint, which is where the segment really
            // starts.
            if (updateAngle)
                CurrentAngle = LastDrawnPoint.AngleTo(point);
            CurrentPathFigure.Segments.Add(new LineSegment(point, isStroked));
            LastDrawnPoint = point;
            return this;
        }
        public GeometryBuilder LineForward(double distance, double leftRightOffset = 0, bool isStroked = true, bool updateAngle = true)
        {
            // The distance runs from LastDrawnPoint along the heading. The offset is then applied
            // at CurrentAngle + 90, and a negative offset goes to the opposite side.
            Point point = distance != 0 ? LastDrawnPoint.GetPointFromAngleAndDistance(CurrentAngle, distance) : LastDrawnPoint;
            if (leftRightOffset != 0)
                point = point.GetPointFromAngleAndDistance(CurrentAngle + 90, leftRightOffset);
            return LineTo(point, isStroked, updateAngle);
        }
        public GeometryBuilder LineToCurrent(bool isStroked = true, bool updateAngle = true)
        {
            // Adds no segment if the pen has not moved since the last segment.
            if (LastDrawnPoint == CurrentPoint)
                return this;
            return LineTo(CurrentPoint, isStroked, updateAngle);
        }
        public GeometryBuilder ArcTo(double x, double y, double radius, bool isLargeArc, SweepDirection sweepDirection, bool isStroked = true, bool updateAngle = true)
            => ArcTo(new Point(x, y), radius, isLargeArc, sweepDirection, isStroked, updateAngle);
        public GeometryBuilder ArcTo(Point point, double radius, bool isLargeArc, SweepDirection sweepDirection, bool isStroked = true, bool updateAngle = true)
        {
            if (updateAngle)
            {
                // The new heading is the tangent at the arc's end: the direction from the center
                // to the end point turned 90 degrees, with the sign set by the sweep.
                Point arcCenter = LastDrawnPoint.GetArcCenter(point, radius, isLargeArc, sweepDirection);
                int angleOffset = sweepDirection == SweepDirection.Clockwise ? 90 : -90;
                CurrentAngle = arcCenter.AngleTo(point) + angleOffset;
            }
            ArcSegment arcSegment = new(point, new Size(radius, radius), 0, isLargeArc, sweepDirection, isStroked);
            CurrentPathFigure.Segments.Add(arcSegment);
            LastDrawnPoint = point;
            return this;
        }
        public GeometryBuilder ArcAroundOrigin(double angle, bool isStroked = true, bool updateAngle = true)
            => ArcAround(Origin, angle, isStroked, updateAngle);

        public GeometryBuilder ArcAround(double centerX, double centerY, double angle, bool isStroked = true, bool updateAngle = true)
            => ArcAround(new Point(centerX, centerY), angle, isStroked, updateAngle);

        public GeometryBuilder ArcAround(Point center, double angle, bool isStroked = true, bool updateAngle = true)
        {
            // The radius and start angle come from LastDrawnPoint, so the arc keeps its current
            // distance to center. The target is that point rotated by angle.
            double radiusOfLastDrawnPoint = LastDrawnPoint.DistanceTo(center);
            double angleOfLastDrawnPoint = center.AngleTo(LastDrawnPoint);
            Point targetPoint = center.GetPointFromAngleAndDistance(angleOfLastDrawnPoint + angle, radiusOfLastDrawnPoint);

            // More than 180 degrees in either direction needs the large arc; for example, 270
            // gives a large clockwise arc and -90 a small counterclockwise one.
            bool isLargeArc = angle > 180 || angle < -180;
            SweepDirection sweepDirection = angle > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
            return ArcTo(targetPoint, radiusOfLastDrawnPoint, isLargeArc, sweepDirection, isStroked, updateAngle);
        }

        public GeometryBuilder LineTowardsOrigin(double distance, bool isStroked = true, bool updateAngle = true)
            => LineTowards(Origin, distance, isStroked, updateAngle);

        public GeometryBuilder LineTowards(double x, double y, double distance, bool isStroked = true, bool updateAngle = true)
            => LineTowards(new Point(x, y), distance, isStroked, updateAngle);

        public GeometryBuilder LineTowards(Point point, double distance, bool isStroked = true, bool updateAngle = true)
        {
            // Direction and distance are measured from CurrentPoint, and the segment itself starts
            // at LastDrawnPoint. A zero distance or an already reached point adds nothing.
            if (distance == 0 || CurrentPoint == point)
                return this;
            // The step is not clamped, so a distance larger than the gap carries the line past the
            // point.
            double angle = CurrentPoint.AngleTo(point);
            Point lineToPoint = CurrentPoint.GetPointFromAngleAndDistance(angle, distance);
            return LineTo(lineToPoint, isStroked, updateAngle);
        }

        /// <summary>
        /// All three turn relative to the current heading: -90, +90 and 180 degrees.
        /// </summary>
        public GeometryBuilder TurnLeft() => TurnBy(-90);
        public GeometryBuilder TurnRight() => TurnBy(90);
        public GeometryBuilder TurnAround() => TurnBy(180);

        public GeometryBuilder TurnTo(double angle)
        {
            CurrentAngle = angle;
            return this;
        }
        public GeometryBuilder TurnBy(double angle)
        {
            CurrentAngle += angle;
            return this;
        }

        public GeometryBuilder MoveTo(Point point, bool updateAngle = true)
        {
            if (updateAngle)
                CurrentAngle = CurrentPoint.AngleTo(point);
            CurrentPoint = point;
            return this;
        }
        public GeometryBuilder MoveForward(double distance, double leftRightOffset = 0, bool updateAngle = true)
        {
            // offsetDelta holds the destination point, not a delta. It is computed from
            // CurrentPoint along the heading, and the sideways offset is added after.
            Point offsetDelta = distance != 0 ? CurrentPoint.GetPointFromAngleAndDistance(CurrentAngle, distance) : CurrentPoint;
            if (leftRightOffset != 0)
                offsetDelta = offsetDelta.GetPointFromAngleAndDistance(CurrentAngle + 90, leftRightOffset);
            // With a sideways offset, the heading becomes the actual direction of travel; pass
            // updateAngle false to keep the previous heading.
            if (updateAngle)
                CurrentAngle = CurrentPoint.AngleTo(offsetDelta);
            CurrentPoint = offsetDelta;
            return this;
        }
        public GeometryBuilder MoveToOrigin(bool updateAngle = true)
            => MoveTo(Origin, updateAngle);

        public GeometryBuilder MoveTowards(Point point, double distance, bool updateAngle = true)
        {
            if (distance == 0 || CurrentPoint == point)
                return this;
            double angle = CurrentPoint.AngleTo(point);
            // As in LineTowards, the step is not clamped, so a distance larger than the gap passes
            // the point.
            CurrentPoint = CurrentPoint.GetPointFromAngleAndDistance(angle, distance);
            if (updateAngle)
                CurrentAngle = angle;
            return this;
        }
        public GeometryBuilder RadialMoveBy(Point center, double distance, double angle, bool updateAngle = true)
        {
            if (distance == 0 && angle == 0)
                return this;
            // Moves in polar terms around center: the distance is added to the radius and the
            // angle to the polar angle of the pen.
            double radius = center.DistanceTo(CurrentPoint) + distance;
            double sweepAngle = center.AngleTo(CurrentPoint) + angle;
            Point newPoint = center.GetPointFromAngleAndDistance(sweepAngle, radius);
            if (updateAngle)
                CurrentAngle = CurrentPoint.AngleTo(newPoint);
            CurrentPoint = newPoint;
            return this;
        }

        public GeometryBuilder DrawPolygon(Point startPoint, double sideLength, int sides, bool isStroked = true, GeometryCombineMode geometryCombineMode = default)
        {
            NewPath(startPoint, isStroked, geometryCombineMode);
            // The loop draws sides - 1 edges, turning 360 / sides after each; for example, sides 4
            // gives three lines with 90-degree turns.
            double angle = 360.0 / sides;
            for (int i = 1; i < sides; ++i)
                LineForward(sideLength, 0, isStroked).TurnBy(angle);
            return this;
        }
        public GeometryBuilder DrawStar(Point startPoint, double sideLength, int sides, bool isStroked = true, GeometryCombineMode geometryCombineMode = default)
        {
            // Uses EvenOdd so overlapping star edges leave gaps in the fill. Each pass moves
            // forward twice and draws once, turning 360 / sides after each step.
            NewPath(startPoint, isStroked, geometryCombineMode, FillRule.EvenOdd);
            double angle = 360.0 / sides;
            for (int i = 1; i < sides; ++i)
                MoveForward(sideLength).TurnBy(angle)
                    .MoveForward(sideLength).TurnBy(angle)
                    .LineForward(sideLength, 0, isStroked).TurnBy(angle);
            return this;
        }
        public static Geometry GenerateRacetrack(Point startPoint, Point endPoint, double trackWidth)
        {
            double trackAngle = startPoint.AngleTo(endPoint);
            double trackDistance = startPoint.DistanceTo(endPoint);
            double trackWidth2 = trackWidth * 0.5f;
            // Starts half a width to the side of startPoint. A -180 arc around startPoint sets the
            // heading along the track, and the straight edge plus a second -180 arc around
            // endPoint complete the outline. For a track from (0,0) to (10,0) with width 4, this
            // gives radius-2 semicircles joined by two edges of length 10.
            return new GeometryBuilder(startPoint.GetPointFromAngleAndDistance(trackAngle - 90, trackWidth2))
                .ArcAround(startPoint, -180)
                .LineForward(trackDistance)
                .ArcAround(endPoint, -180)
                .Geometry;
        }
        public static Geometry GenerateTracetrack(Rect rect)
        {
            // A square rect gives a circle. Otherwise the end centers are inset by half the
            // shorter side; for example, the rect 0,0,100,40 has centers (20,20) and (80,20) and
            // width 40.
            if (rect.Width == rect.Height)
                return new EllipseGeometry(rect);
            if (rect.Width > rect.Height)
            {
                double w = rect.Height;
                double w2 = w * 0.5f;
                return GenerateRacetrack(new Point(rect.Left + w2, rect.Top + w2), new Point(rect.Right - w2, rect.Top + w2), w);
            }
            else
            {
                double w = rect.Width;
                double w2 = w * 0.5f;
                return GenerateRacetrack(new Point(rect.Left + w2, rect.Top + w2), new Point(rect.Left + w2, rect.Bottom - w2), w);
            }
        }
        public static Geometry GenerateLineRectangle(Point startPoint, Point endPoint, double lineWidth, CapStyle capStyle = CapStyle.Flush)
        {
            // Rounded caps are the racetrack itself.
            if (capStyle == CapStyle.Rounded)
                return GenerateRacetrack(startPoint, endPoint, lineWidth);
            double trackAngle = startPoint.AngleTo(endPoint);
            double trackDistance = startPoint.DistanceTo(endPoint);
            double lineWidth2 = lineWidth * 0.5f;
            double lineCapOffset = 0;
            // Extended caps lengthen the rectangle by one full width and start it half a width
            // back. For example, length 10 and width 2 give a 12-long side that starts 1 before
            // startPoint.
            if (capStyle == CapStyle.Extended)
            {
                trackDistance += lineWidth;
                lineCapOffset = -lineWidth2;
            }
            // The move keeps the heading (updateAngle false) so the sideways shift to the corner
            // does not turn the pen. After three edges, the figure's default IsClosed closes the
            // fourth side.
            return new GeometryBuilder(startPoint)
                .TurnTo(trackAngle).MoveForward(lineCapOffset, -lineWidth2, false).LineForward(trackDistance).TurnRight().LineForward(lineWidth).TurnRight().LineForward(trackDistance)
                .Geometry;
        }
    }
}
