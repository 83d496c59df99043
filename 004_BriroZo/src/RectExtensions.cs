using System.Windows;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class RectExtensions
{
    public static Rect With(this Rect thisRect, double? x = null, double? y = null, double? width = null, double? height = null)
    {
        return new Rect(x ?? thisRect.X, y ?? thisRect.Y, width ?? thisRect.Width, height ?? thisRect.Height);
    }

    public static double GetArea(this Rect thisRect)
    {
        return thisRect.Width * thisRect.Height;
    }

    /// <summary>
    /// Rect.Intersect returns Rect.Empty when the rectangles do not overlap.
    /// </summary>
    public static Rect GetIntersection(this Rect thisRect, Rect otherRect)
    {
        return Rect.Intersect(thisRect, otherRect);
    }
    
    /// <summary>
    /// With no overlap the empty rect has negative-infinity width and height, so the area is
    /// reported as 0 for that case.
    /// </summary>
    public static double GetIntersectedArea(this Rect thisRect, Rect otherRect)
    {
        var intersection = thisRect.GetIntersection(otherRect);
        return intersection.IsEmpty ? 0 : intersection.GetArea();
    }

    public static Point GetCenter(this Rect thisRect)
    {
        return new Point(thisRect.Left + (thisRect.Width/2), thisRect.Top + (thisRect.Height/2));
    }

    /// <summary>
    /// Casts truncate toward zero, so 1.9 becomes 1 and -1.9 becomes -1; the rectangle can be up to
    /// a pixel smaller or shifted.
    /// </summary>
    public static System.Drawing.Rectangle MakeRectangle(this Rect thisRect)
    {
        return new System.Drawing.Rectangle((int)thisRect.Left, (int)thisRect.Top, (int)thisRect.Width, (int)thisRect.Height);
    }
}
