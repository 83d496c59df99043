/*
 * Gives a rotation handle the shape of a curved, double-headed arrow pointing in the direction
 * given by Angle. It is always aligned BottomRight and tracks both axes, and it has no drag logic
 * of its own. The adorner that owns it listens to Drag and does the rotating.
 */
using System.Windows;
using System.Windows.Media;
using BriroZo.Wpf.Media;

namespace BriroZo.Wpf.Controls.Adorners;

public class RotationHandle : Handle
{
    public RotationHandle(UIElement adornedElement, double angle) : base(adornedElement, Alignment.BottomRight, HandleTrackingMode.HorizontalAndVertical)
    {
        Angle = angle;
    }

    public double Angle { get; }

    protected override Geometry CreateDefiningGeometry()
    {
        Point pathOrigin = default;

        const double outerRadius = 12d;
        const double curveAngle = 70;

        const double arrowHeadBaseDepth = 6;
        const double arrowHeadHeight = arrowHeadBaseDepth + 9;
        const double arrowHeadFinHeight = 10;

        // With the constants above: the base mid-offset is 3, the arrow head is 15 high so its
        // midline is 7.5, and half the curve is 35. The inner and outer radii are 9 and 15, and
        // tipPullback is 12 + 7.5 - 15 = 4.5.
        double arrowHeadBaseMidOffset = arrowHeadBaseDepth / 2;
        double arrowHeadVerticalMidline = arrowHeadHeight / 2;
        double halfCurveAngle = curveAngle / 2;
        double arrowInnerRadius = outerRadius - arrowHeadBaseMidOffset;
        double arrowOuterRadius = outerRadius + arrowHeadBaseMidOffset;
        double tipPullback = outerRadius + arrowHeadVerticalMidline - arrowOuterRadius;

        // The path first turns to Angle - 35, so the 70-degree arc is centred on Angle. It then
        // traces one arrow head, returns along the arc and draws the second head at the other end.
        return new GeometryBuilder(pathOrigin)
            .TurnTo(Angle - halfCurveAngle)
            .MoveForward(arrowInnerRadius)
            .ArcAroundOrigin(curveAngle, towardLeft: true)
            .LineTowardsOrigin(tipPullback, includePreviousSegment: true)

            .TurnLeft()
            .LineForward(arrowHeadFinHeight, -arrowHeadVerticalMidline, semiConstructionLine: true)
            .TurnAround()
            .LineForward(arrowHeadFinHeight, arrowHeadVerticalMidline, includePreviousSegment: true)
            .LineTowardsOrigin(tipPullback, includePreviousSegment: true)

            .ArcAroundOrigin(-curveAngle, includePreviousSegment: true)
            .LineTowardsOrigin(-tipPullback, includePreviousSegment: true)

            .TurnLeft()
            .LineForward(arrowHeadFinHeight, -arrowHeadVerticalMidline, semiConstructionLine: true)
            .TurnAround()
            .LineForward(arrowHeadFinHeight, arrowHeadVerticalMidline, includePreviousSegment: true)
            ;
    }
}
