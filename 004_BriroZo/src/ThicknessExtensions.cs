/*
 * Arithmetic on WPF Thickness values: copying with replaced sides, summing the horizontal or
 * vertical sides, and multiplying or dividing each side by a factor. The one-, two- and
 * Thickness-argument overloads of Scale and DeScale all forward to the four-factor form, so the
 * per-side rules live in one place.
 */
using System;
using System.Windows;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class ThicknessExtensions
{
    public static Thickness With(this Thickness thisThickness, double? left = null, double? top = null, double? right = null, double? bottom = null)
    {
        return new Thickness(left ?? thisThickness.Left, top ?? thisThickness.Top, right ?? thisThickness.Right, bottom ?? thisThickness.Bottom);
    }

    /// <summary>
    /// Gives the total width taken by the left and right sides, as used when removing margins from
    /// a desired size.
    /// </summary>
    public static double GetHorizontalTotal(this Thickness thickness)
    {
        return thickness.Left + thickness.Right;
    }

    public static double GetVerticalTotal(this Thickness thickness)
    {
        return thickness.Top + thickness.Bottom;
    }

    public static Thickness Scale(this Thickness thickness, Thickness scaleBy)
    {
        // Scales side by side: (2,2,2,2) scaled by (1,2,3,4) gives (2,4,6,8).
        return thickness.Scale(scaleBy.Left, scaleBy.Top, scaleBy.Right, scaleBy.Bottom);
    }

    public static Thickness Scale(this Thickness thickness, double scaleFactor)
    {
        return thickness.Scale(scaleFactor, scaleFactor, scaleFactor, scaleFactor);
    }
    public static Thickness Scale(this Thickness thickness, double leftRightScaleFactor, double topBottomScaleFactor)
    {
        // The first factor goes to the left and right sides, the second to the top and bottom.
        return thickness.Scale(leftRightScaleFactor, topBottomScaleFactor, leftRightScaleFactor, topBottomScaleFactor);
    }
    public static Thickness Scale(this Thickness thickness, double leftScaleFactor, double topScaleFactor, double rightScaleFactor, double bottomScaleFactor)
    {
        return new Thickness(
            thickness.Left*leftScaleFactor,
            thickness.Top*topScaleFactor,
            thickness.Right*rightScaleFactor,
            thickness.Bottom*bottomScaleFactor);
    }
    public static Thickness DeScale(this Thickness thickness, Thickness scaleBy)
    {
        return thickness.DeScale(scaleBy.Left, scaleBy.Top, scaleBy.Right, scaleBy.Bottom);
    }

    public static Thickness DeScale(this Thickness thickness, double scaleFactor)
    {
        return thickness.DeScale(scaleFactor, scaleFactor, scaleFactor, scaleFactor);
    }
    public static Thickness DeScale(this Thickness thickness, double leftRightScaleFactor, double topBottomScaleFactor)
    {
        return thickness.DeScale(leftRightScaleFactor, topBottomScaleFactor, leftRightScaleFactor, topBottomScaleFactor);
    }
    public static Thickness DeScale(this Thickness thickness, double leftScaleFactor, double topScaleFactor, double rightScaleFactor, double bottomScaleFactor)
    {
        // Any zero factor throws before dividing, because double division by zero would yield
        // infinity or NaN instead of failing. Negative factors are accepted.
        if (leftScaleFactor == 0 ||
            topScaleFactor == 0 ||
            rightScaleFactor == 0 ||
            bottomScaleFactor == 0)
            throw new InvalidOperationException("You cannot de-scale with a scale factor of zero");

        // This is the inverse of Scale for nonzero factors: (2,4,6,8) de-scaled by (1,2,3,4) gives
        // (2,2,2,2).
        return new Thickness(
            thickness.Left/leftScaleFactor,
            thickness.Top/topScaleFactor,
            thickness.Right/rightScaleFactor,
            thickness.Bottom/bottomScaleFactor);
    }
}
