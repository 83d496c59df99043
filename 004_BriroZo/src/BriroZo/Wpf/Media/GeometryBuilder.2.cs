namespace BriroZo.Wpf.Media;

/// <summary>
/// Turtle-style builder: it keeps a position and heading, and each drawing call appends a segment
/// to the current figure. Angles are in degrees, and positive angles turn clockwise.
/// </summary>
public class GeometryBuilder
{
	public static implicit operator Geometry(GeometryBuilder vectorGeometry) => vectorGeometry.Geometry;

	public readonly Point Origin;

	public GeometryBuilder(double x, double y, bool isClosed = true, FillRule fillRule = FillRule.Nonzero) : this(new(x, y), isClosed, fillRule) { }
	public GeometryBuilder(Point startPoint = default, bool isClosed = true, FillRule fillRule = FillRule.Nonzero)
	{
		Origin = startPoint;

		NewPath(startPoint, isClosed, fillRule: fillRule);
	}

	public Geometry Geometry { get; private set; }

	private Point _lastDrawnPoint;
	public Point LastDrawnPoint
	{
		get => _lastDrawnPoint;
		// Drawing also moves the current point, so after any draw CurrentPoint equals
		// LastDrawnPoint.
		private set => _lastDrawnPoint = CurrentPoint = value;
	}

	private Point _currentPoint;
	public Point CurrentPoint
	{
		get => _currentPoint;
		private set
		{
			// Moves without a figure shift where the next figure starts. Moves with a figure only
			// move CurrentPoint, and the next LineTo joins from LastDrawnPoint.
			_currentPoint = value;

			// If the current PathFigure is null, update the start point to be the same as the current point.
			if (_currentPathFigure is null)
				_pathStartPoint = _lastDrawnPoint = _currentPoint;
		}
	}

	private double _currentAngle;
	public double CurrentAngle
	{
		get => _currentAngle;
		// The angle is always coerced, so TurnBy can accumulate without growing out of range.
		private set => _currentAngle = MathEx.CoerceAngle(value);
	}

	// This PathFigure only goes away if the next geometry operation is NewPathFigure.
	private Point _pathStartPoint;

	// These values aren't used until the next geometry operation is started.
	private FillRule _currentFillRule;
	private bool _currentIsClosed;
	private GeometryCombineMode _currentGeometryCombineMode;
	private PathFigure _currentPathFigure;

	// This will return the current Geometry path element, or create it if it doesn't already exist.  
	// Geometry will be combined with the current Geometry if appropriate.
	public PathFigure CurrentPathFigure
	{
		get
		{
			// The figure is created lazily, on the first segment after NewPath, so NewPath
			// followed by moves still relocates its start point.
			if (_currentPathFigure is null)
			{
				// Create the new pathfigure (and geometry) based on the parameters given in NewPathFigure.
				_currentPathFigure = new PathFigure
				{
					StartPoint = _lastDrawnPoint = _pathStartPoint,
					IsClosed = _currentIsClosed,
				};

				PathGeometry newPathGeometry = new PathGeometry { FillRule = _currentFillRule };
				// The property is re-entered here, but the field is already set, so it returns the
				// new figure and does not recurse.
				newPathGeometry.Figures.Add(CurrentPathFigure);

				// The first path becomes Geometry itself. Each later path wraps the whole
				// accumulated geometry in a CombinedGeometry using that path's combine mode.
				Geometry = Geometry is not null 
					? new CombinedGeometry(_currentGeometryCombineMode, Geometry, newPathGeometry)
					: (Geometry)newPathGeometry;
			}

			return _currentPathFigure;
		}
	}

	// Creates a new PathFigure in the geometry and prepares it to draw the next PathSegment.
	public GeometryBuilder NewPath(double x,
								   double y,
								   bool isClosed = true,
								   GeometryCombineMode geometryCombineMode = GeometryCombineMode.Union,
								   FillRule fillRule = FillRule.Nonzero) => NewPath(new(x, y), isClosed, geometryCombineMode, fillRule);
	/// <summary>
	/// Nothing is added to the geometry until something is drawn, so a NewPath with no segments
	/// leaves the geometry unchanged.
	/// </summary>
	public GeometryBuilder NewPath(Point startPoint,
								   bool isClosed = true,
								   GeometryCombineMode geometryCombineMode = GeometryCombineMode.Union,
								   FillRule fillRule = FillRule.Nonzero)
	{
		// Next time CurrentPathFigure is called, it will create a new figure and geometry (so it won't be null).
		_currentPathFigure = null;

		// Reset the drawing angle
		CurrentAngle = default;

		// Update the current point to @startPoint.  If there is no current PathFigure, it'll overwrite the figure's starting point.
		CurrentPoint = startPoint;

		// Save these for the later creation of the Geometry/PathFigure (when CurrentPathFigure is called).
		_currentIsClosed = isClosed;
		_currentGeometryCombineMode = geometryCombineMode;
		_currentFillRule = fillRule;

		return this;
	}

	// Directly move the drawing position to a point with the option of drawing a line, with the option of updating the angle of the new line.
	public GeometryBuilder LineTo(double x, double y, bool isStroked = true, bool updateAngle = true) => LineTo(new(x, y), isStroked, updateAngle);
	public GeometryBuilder LineTo(Point point, bool isStroked = true, bool updateAngle = true)
	{
		// Update the angle for the next iteration.
		if(updateAngle) CurrentAngle = LastDrawnPoint.AngleTo(point);

		// Create the line segment, add it to the current path "figure", and draw it.
		LineSegment lineSegment = new LineSegment(point, isStroked);
		CurrentPathFigure.Segments.Add(lineSegment);

		// Record the new end point for the next iteration.
		LastDrawnPoint = point;

		// Make this chainable.
		return this;
	}

	// Move the drawing position forward @distance ahead with the option of offsetting @distance degrees left/right and optionally drawing it as a line.
	// If leftRightOffset is bigger than 0, we're drawing to the right.
	// If leftRightOffset is less than 0, we're drawing to the left.
	// Positive angle away from 0 degrees is to the right (clockwise rotation).
	// Negative angles away from 0 degrees are to the left (counter-clockwise rotation).
	public GeometryBuilder LineForward(double distance, double leftRightOffset = 0, bool isStroked = true, bool updateAngle = true)
	{
		// The step is measured from LastDrawnPoint, not CurrentPoint, so a pending move is ignored
		// by LineForward.
		Point point = distance is not 0 ? LastDrawnPoint.GetPointFromAngleAndDistance(CurrentAngle, distance) : LastDrawnPoint;

		// A positive offset moves the point 90 degrees clockwise from the heading, to the turtle's
		// right.
		if (leftRightOffset != 0)
			point = point.GetPointFromAngleAndDistance(CurrentAngle + 90, leftRightOffset);

		return LineTo(point, isStroked, updateAngle);
	}

	// Directly move the drawing position to the last place indirectly.
	public GeometryBuilder LineToCurrent(bool isStroked = true, bool updateAngle = true)
	{
		// Skipping here avoids adding a zero-length segment.
		if (LastDrawnPoint == CurrentPoint)
			return this;

		return LineTo(CurrentPoint, isStroked, updateAngle);
	}

	// Directly move the drawing position to a point with the option of drawing an ArcSegment (an integral part of the current Geometry path) with the option of updating the angle of the new Arc.
	public GeometryBuilder ArcTo(double x, double y, double radius, bool isLargeArc, SweepDirection sweepDirection, bool isStroked = true, bool updateAngle = true) => ArcTo(new(x, y), radius, isLargeArc, sweepDirection, isStroked, updateAngle);
	public GeometryBuilder ArcTo(Point point, double radius, bool isLargeArc, SweepDirection sweepDirection, bool isStroked = true, bool updateAngle = true)
	{
		if (updateAngle)
		{
			// With updateAngle on, the heading becomes the tangent at the arc's end: the angle
			// from center to end, plus 90 for clockwise or minus 90 for counterclockwise.
			Point arcCenter = LastDrawnPoint.GetArcCenter(point, radius, isLargeArc, sweepDirection);

			int angleOffset = sweepDirection is SweepDirection.Clockwise ? 90 : -90;
			CurrentAngle = arcCenter.AngleTo(point) + angleOffset;
		}

		// WPF arcs are circular here, with both radii equal and no axis rotation.
		ArcSegment arcSegment = new ArcSegment(point, new(radius, radius), default, isLargeArc, sweepDirection, isStroked);
		CurrentPathFigure.Segments.Add(arcSegment);

		LastDrawnPoint = point;

		return this;
	}

	// Draw an arc around the Origin for a specific angle.
	public GeometryBuilder ArcAroundOrigin(double angle, bool isStroked = true, bool updateAngle = true) => ArcAround(Origin, angle, isStroked, updateAngle);

	// Draw an arc around a specific center point for a specific angle.
	public GeometryBuilder ArcAround(double centerX, double centerY, double angle, bool isStroked = true, bool updateAngle = true) => ArcAround(new(centerX, centerY), angle, isStroked, updateAngle);
	public GeometryBuilder ArcAround(Point center, double angle, bool isStroked = true, bool updateAngle = true)
	{
		// Get the necessary axis values.
		double rotateRadius = LastDrawnPoint.DistanceTo(center);
		// The end point stays on the same circle. For example, a start at angle 0 with angle 90
		// ends at angle 90 from the center.
		double currentAngle = center.AngleTo(LastDrawnPoint);
		Point endPoint = center.GetPointFromAngleAndDistance(currentAngle + angle, rotateRadius);

		// Determine the type and draw the arc.  Clockwise is increasing in angle from 0.
		bool isLargeArcSegment = angle > 180 || angle < -180;
		// An angle of zero counts as counterclockwise.
		SweepDirection sweepDirection = angle > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;

		// Draw...
		return ArcTo(endPoint, rotateRadius, isLargeArcSegment, sweepDirection, isStroked, updateAngle);
	}

	// Moves (no draw) the drawing position towards center by a distance and draw an optional Line segment.
	public GeometryBuilder LineTowardsOrigin(double distance, bool isStroked = true, bool updateAngle = true) => LineTowards(Origin, distance, isStroked, updateAngle);
	public GeometryBuilder LineTowards(double x, double y, double distance, bool isStroked = true, bool updateAngle = true) => LineTowards(new(x, y), distance, isStroked, updateAngle);
	/// <summary>
	/// The direction and start are taken from CurrentPoint, but the segment is drawn from
	/// LastDrawnPoint.
	/// </summary>
	public GeometryBuilder LineTowards(Point point, double distance, bool isStroked = true, bool updateAngle = true)
	{
		// Degenerative cases.
		if (distance == 0 || CurrentPoint == point)
			return this;

		// Get the angle from where we are now to the center.
		double pointAngle = CurrentPoint.AngleTo(point);

		// Get our destination.
		Point endPoint = CurrentPoint.GetPointFromAngleAndDistance(pointAngle, distance);

		// Draw...
		return LineTo(endPoint, isStroked, updateAngle);
	}

	// Turns the drawing angle CCW 90 degrees without drawing.
	public GeometryBuilder TurnLeft() => TurnBy(-90);

	// Turns the drawing angle CW 90 degrees without drawing.
	public GeometryBuilder TurnRight() => TurnBy(90);

	// Turns the drawing angle 180 degrees without drawing.
	public GeometryBuilder TurnAround() => TurnBy(180);

	// Directly sets the drawing angle.
	public GeometryBuilder TurnTo(double angle)
	{
		CurrentAngle = angle;
		return this;
	}

	// Incrementally sets the drawing angle.
	public GeometryBuilder TurnBy(double angle)
	{
		CurrentAngle += angle;
		return this;
	}

	// Directly move the drawing position to an absolute organizational coordinate with the option of updating the angle of the new Arc.
	public GeometryBuilder MoveTo(Point point, bool updateAngle = true)
	{
		// Update the angle for the next iteration.
		if (updateAngle)
			CurrentAngle = CurrentPoint.AngleTo(point);

		// Set the LastDrawnPoint.  If there is no current PathFigure, the StartPoint for the new one will be updated.
		CurrentPoint = point;

		// Make this chainable.
		return this;
	}

	// Move the drawing position forward @distance ahead with the option of offsetting @distance degrees left/right and optionally updating the drawing angle.
	// If leftRightOffset is bigger than 0, we're drawing to the right.
	// If leftRightOffset is less than 0, we're drawing to the left.
	// Positive angle away from 0 degrees is to the right (clockwise rotation).
	// Negative angles away from 0 degrees are to the left (counter-clockwise rotation).
	public GeometryBuilder MoveForward(double distance, double leftRightOffset = 0, bool updateAngle = true)
	{
		// Unlike LineForward, the step is measured from CurrentPoint.
		Point point = distance is not 0 ? CurrentPoint.GetPointFromAngleAndDistance(CurrentAngle, distance) : CurrentPoint;

		if (leftRightOffset is not 0)
			point = point.GetPointFromAngleAndDistance(CurrentAngle + 90, leftRightOffset);

		if (updateAngle)
			CurrentAngle = CurrentPoint.AngleTo(point);

		CurrentPoint = point;

		return this;
	}

	// Directly move the drawing position to the Origin with the option of updating the angle of the new Arc.
	public GeometryBuilder MoveToOrigin(bool updateAngle = true) => MoveTo(Origin, updateAngle);

	// Moves (no draw) the drawing position towards point by a distance.
	public GeometryBuilder MoveTowards(Point point, double distance, bool updateAngle = true)
	{
		// Degenerative cases.
		if (distance == 0 || CurrentPoint == point)
			return this;

		// Get the angle from where we are now to the center.
		double pointAngle = CurrentPoint.AngleTo(point);

		// Get our destination.
		CurrentPoint = CurrentPoint.GetPointFromAngleAndDistance(pointAngle, distance);

		// If we are updating the angle...
		if (updateAngle)
			CurrentAngle = pointAngle;

		return this;
	}

	// Moves the drawing position radially from a center point by a distance and angle.
	public GeometryBuilder RadialMoveBy(Point center, double distance, double angle, bool updateAngle = true)
	{
		// Degenerative cases.
		if (distance == 0 && angle == 0)
			return this;

		// Current distance and angle + whatever adjustments @distance and @angle cause.
		double currentDistanceFromCenter = center.DistanceTo(CurrentPoint) + distance;
		// Both the radius and the angle are changed together. A negative distance moves toward the
		// center.
		double currentDegreeOffsetFromCenter = center.AngleTo(CurrentPoint) + angle;

		// Destination.
		Point endPoint = center.GetPointFromAngleAndDistance(currentDegreeOffsetFromCenter, currentDistanceFromCenter);

		// Update the angle, if desired.
		if (updateAngle)
			CurrentAngle = CurrentPoint.AngleTo(endPoint);

		// Update CurrentPoint.  This doesn't leave a gap in a Geometry as LastDrawnPoint will remain the same.
		CurrentPoint = endPoint;

		return this;
	}

	/// <summary>
	/// Only sides - 1 edges are drawn. When the figure is closed, the last edge comes from
	/// IsClosed. isStroked is also passed to NewPath as isClosed.
	/// </summary>
	public GeometryBuilder DrawPolygon(
		Point startPoint,
		double sideLength,
		int sides,
		bool isStroked = true,
		GeometryCombineMode geometryCombineMode = GeometryCombineMode.Union)
	{
		NewPath(startPoint, isStroked, geometryCombineMode);

		// For example, 6 sides gives a 60 degree turn per side.
		double turnAngle = 360d / sides;

		for (int i = 1; i < sides; i++)
			LineForward(sideLength, isStroked: isStroked).TurnBy(turnAngle);

		return this;
	}

	public GeometryBuilder DrawStar(Point startPoint,
		double sideLength,
		int sides,
		bool isStroked = true,
		GeometryCombineMode geometryCombineMode = GeometryCombineMode.Union)
	{
		NewPath(startPoint, isStroked, geometryCombineMode, FillRule.EvenOdd);
		// For example, 7 sides gives a turn of about 51.43 degrees.
		double turnAngle = 360d / sides;

		for (int i = 1; i < sides; i++)
		{
			// Two moves and one draw per pass, so only every third step is stroked. The path is
			// filled with EvenOdd.
			MoveForward(sideLength).TurnBy(turnAngle);
			MoveForward(sideLength).TurnBy(turnAngle);
			LineForward(sideLength, isStroked: isStroked).TurnBy(turnAngle);
		}

		return this;
	}

	public static Geometry GenerateRacetrack(Point startPoint, Point endPoint, double trackWidth)
	{
		double angle = startPoint.AngleTo(endPoint);
		double length = startPoint.DistanceTo(endPoint);

		double halfTrackWidth = trackWidth * 0.5;

		// Starts half a width to the left of startPoint, arcs 180 degrees counterclockwise around
		// each end, and lets the closed figure supply the second straight side.
		GeometryBuilder racetrackGeometry = new GeometryBuilder(startPoint.GetPointFromAngleAndDistance(angle - 90, halfTrackWidth)).ArcAround(startPoint, -180).LineForward(length).ArcAround(endPoint, -180);

		return racetrackGeometry;
	}

	public static Geometry GenerateTracetrack(Rect rect)
	{
		// A square gives a circle, because the straight part would have zero length.
		if (rect.Width == rect.Height)
			return new EllipseGeometry(rect);

		if (rect.Width > rect.Height)
		{
			double trackWidth = rect.Height;
			double halfTrackWidth = trackWidth * 0.5;

			// Both centres lie on the long axis, inset by half the short side. For example, a 100
			// x 40 rect at the origin gives centres (20, 20) and (80, 20).
			Point start = new(rect.Left + halfTrackWidth, rect.Top + halfTrackWidth);
			Point end = new(rect.Right - halfTrackWidth, rect.Top + halfTrackWidth);

			return GenerateRacetrack(start, end, trackWidth);
		}
		else
		{
			double trackWidth = rect.Width;
			double halfTrackWidth = trackWidth * 0.5;

			Point start = new(rect.Left + halfTrackWidth, rect.Top + halfTrackWidth);
			Point end = new(rect.Left + halfTrackWidth, rect.Bottom - halfTrackWidth);

			return GenerateRacetrack(start, end, trackWidth);
		}
	}

	public static Geometry GenerateLineRectangle(Point startPoint, Point endPoint, double lineWidth, CapStyle capStyle = CapStyle.Flush)
	{
		if (capStyle is CapStyle.Rounded)
			return GenerateRacetrack(startPoint, endPoint, lineWidth);

		double angle = startPoint.AngleTo(endPoint);
		double length = startPoint.DistanceTo(endPoint);
		double halfLineWidth = lineWidth * 0.5;

		// With Extended caps, half a width is added at each end. For example, length 10 and width
		// 4 gives 14, starting 2 back.
		double startIndent = 0;
		if (capStyle is CapStyle.Extended)
		{
			length += lineWidth;
			startIndent = -halfLineWidth;
		}

		// Starts half a width to the left, draws three sides, and lets the closed figure supply
		// the fourth.
		GeometryBuilder lineRectangleGeometry = new GeometryBuilder(startPoint)
			.TurnTo(angle)
			.MoveForward(startIndent, -halfLineWidth, false)
			.LineForward(length)
			.TurnRight()
			.LineForward(lineWidth)
			.TurnRight()
			.LineForward(length);

		return lineRectangleGeometry;
	}
}
