using System.Windows;
using System.Windows.Media;
using BriroZo.Wpf.Media;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// A handle that creates an infinity-like geometry to represent a rotation gizmo.
/// </summary>
public class RotationHandle : Handle
{
	/// <summary>
	/// Angle sets the direction of the gizmo's centre, measured from the handle's position; the
	/// bottom-right alignment places the handle at that point.
	/// </summary>
	public RotationHandle(UIElement adornedElement, double angle)
		: base(adornedElement, Alignment.BottomRight)
	{
		this.Angle = angle;
	}

	public double Angle { get; }

	protected override Geometry CreateDefiningGeometry()
	{
		// The path starts rotated to Angle minus half the sweep, so the arc of curveAngle degrees is
		// centred on Angle.
		var p = default(Point);

		var gap = 12.0;
		var curveAngle = 70;
		var lineWidth = 6.0;
		// Arrowhead arms are 9 units wider than the 6-unit band, so they stick out 4.5 units on
		// each side.
		var armWidth = lineWidth + 9;
		var armLength = 10;

		var halfLineWidth = lineWidth / 2;
		var halfArmWidth = armWidth / 2;
		var halfCurveAngle = curveAngle / 2;

		// Radii of the 6-unit band centred 12 units out: inner radius 9, outer radius 15. The arms
		// span radii 4.5 to 19.5.
		var rArm = gap - halfArmWidth;
		var rInner = gap - halfLineWidth;
		var rOuter = gap + halfLineWidth;
		var rInnerArm = gap + halfArmWidth;

		var diffToInnerArm = rInnerArm - rOuter;

		return new GeometryBuilder(p)
		 .TurnTo(this.Angle - halfCurveAngle)
		 .MoveForward(rInner, 0)
		 .ArcAroundOrigin(curveAngle)
		 .LineTowardsOrigin(diffToInnerArm)
		 .TurnLeft()
		 .LineForward(armLength, -halfArmWidth)
		 .TurnAround()
		 .LineForward(armLength, halfArmWidth)
		 .LineTowardsOrigin(diffToInnerArm)
		 .ArcAroundOrigin(-curveAngle)
		 .LineTowardsOrigin(-diffToInnerArm)
		 .TurnLeft()
		 .LineForward(armLength, -halfArmWidth)
		 .TurnAround()
		 .LineForward(armLength, halfArmWidth);
	}
}
