/*
 * Extension helpers for WPF sizes: copying with a replaced width or height, area, per-axis
 * scaling, and differences returned as points.
 */
using System.Windows;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class SizeExtensions
{
    public static Size With(this Size thisSize, double? width= null, double? height = null)
    {
        // Replacement values are clamped to zero and above, because a WPF Size throws on a
        // negative width or height. For example, width -5 becomes 0.
        return new Size(
      width.HasValue ? width.Value.Clamp(0, double.PositiveInfinity) : thisSize.Width,
      height.HasValue ? height.Value.Clamp(0, double.PositiveInfinity) : thisSize.Height);
    }
 
    public static double GetArea(this Size thisSize)
    {
        return thisSize.Width*thisSize.Height;
    }
    
    public static Size Scale(this Size thisSize, double scaleX, double scaleY)
    {
        return new Size(thisSize.Width * scaleX, thisSize.Height * scaleY);
    }

    public static Point Scale(this Size thisSize, Point scale)
    {
        return new Point(thisSize.Width*scale.X, thisSize.Height*scale.Y);
    }

    /// <summary>
    /// The result is returned as a Point because the difference may be negative, which a Size
    /// cannot hold.
    /// </summary>
    public static Point Subtract(this Size thisSize, Size size)
    {
        return new Point(thisSize.Width - size.Width, thisSize.Height - size.Height);
    }
}
