/*
 * Mutable rectangle stored as four edge coordinates instead of a position and size. It converts
 * implicitly to and from WPF Rect, and from Size as a rectangle at the origin. Corner setters move
 * two edges each. Width and Height setters keep Left and Top fixed and move Right or Bottom.
 * Instance Offset, Inflate and ExpandBy change the value in place, while the static Offset and
 * Inflate work on a copy.
 */
using System.Windows;

namespace BriroZo.Wpf;

public struct Bounds
{
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;

    public static implicit operator Bounds(Rect rect) => new(rect);
    /// <summary>
    /// Rect rejects negative sizes, so this conversion throws when Right &lt; Left or Bottom &lt;
    /// Top.
    /// </summary>
    public static implicit operator Rect(Bounds bounds) => new(bounds.Left, bounds.Top, bounds.Right - bounds.Left, bounds.Bottom - bounds.Top);
    public static implicit operator Bounds(Size size) => new(size);

    /// <summary>
    /// Bounds is passed by value, so the static helpers change a copy and return it, leaving the
    /// caller's variable unchanged.
    /// </summary>
    public static Bounds Offset(Bounds bounds, double x, double y)
    {
        bounds.Offset(x, y);
        return bounds;
    }

    public static Bounds Inflate(Bounds bounds, double a)
    {
        bounds.Inflate(a);
        return bounds;
    }

    public static Bounds Inflate(Bounds bounds, double x, double y)
    {
        bounds.Inflate(x, y);
        return bounds;
    }

    public Bounds(Size size)
    {
        Left = 0;
        Top = 0;
        Right = size.Width;
        Bottom = size.Height;
    }

    public Bounds(Rect rect)
    {
        Left = rect.Left;
        Top = rect.Top;
        Right = rect.Right;
        Bottom = rect.Bottom;
    }

    public Bounds(Point point, Size size)
    {
        Left = point.X;
        Top = point.Y;
        Right = point.X + size.Width;
        Bottom = point.Y + size.Height;
    }

    public Point TopLeft
    {
        get => new(Left, Top);
        set
        {
            Left = value.X;
            Top = value.Y;
        }
    }

    public Point TopRight
    {
        get => new(Right, Top);
        set
        {
            Right = value.X;
            Top = value.Y;
        }
    }

    public Point BottomLeft
    {
        get => new(Left, Bottom);
        set
        {
            Left = value.X;
            Bottom = value.Y;
        }
    }

    public Point BottomRight
    {
        get => new(Right, Bottom);
        set
        {
            Right = value.X;
            Bottom = value.Y;
        }
    }

    public double Width
    {
        get => Right - Left;
        set => Right = Left + value;
    }

    public double Height
    {
        get => Bottom - Top;
        set => Bottom = Top + value;
    }

    public void Offset(double x, double y)
    {
        Left += x;
        Top += y;
        Right += x;
        Bottom += y;
    }

    /// <summary>
    /// A negative amount shrinks the rectangle, e.g. [0,0,10,10] inflated by 2 becomes
    /// [-2,-2,12,12].
    /// </summary>
    public void Inflate(double amount)
    {
        Left -= amount;
        Top -= amount;
        Right += amount;
        Bottom += amount;
    }

    public void Inflate(double x, double y)
    {
        Left -= x;
        Top -= y;
        Right += x;
        Bottom += y;
    }

    public void Inflate(double left, double top, double right, double bottom)
    {
        Left -= left;
        Top -= top;
        Right += right;
        Bottom += bottom;
    }

    /// <summary>
    /// Adds amount to both width and height. With neither Left nor Right set, the horizontal growth
    /// is split evenly between the two edges. Left anchors the left edge: multiplier 1, so Left -=
    /// 0 and Right += amount, e.g. width 10 with amount 4 gives Right 14. Right anchors the right
    /// edge instead. Left is tested first, so it wins when both are set. The same rules apply
    /// vertically with Top and Bottom.
    /// </summary>
    public void ExpandBy(double amount, Alignment alignment = Alignment.Center)
    {
        var halfAmount = amount / 2.0;

        var xOffsetMultiplier = alignment.HasFlag(Alignment.Left) ? 1 : alignment.HasFlag(Alignment.Right) ? -1 : 0;
        var yOffsetMultiplier = alignment.HasFlag(Alignment.Top) ? 1 : alignment.HasFlag(Alignment.Bottom) ? -1 : 0;

        var scaledHalfWidth = halfAmount * xOffsetMultiplier;
        var scaledHalfHeight = halfAmount * yOffsetMultiplier;

        Left -= halfAmount - scaledHalfWidth;
        Top -= halfAmount - scaledHalfHeight;
        Right += halfAmount + scaledHalfWidth;
        Bottom += halfAmount + scaledHalfHeight;
    }

    /// <summary>
    /// Same anchoring as the single-amount overload, but with separate growth for width (x) and
    /// height (y).
    /// </summary>
    public void ExpandBy(double x, double y, Alignment alignment = Alignment.Center)
    {
        var halfX = x / 2.0;
        var halfY = y / 2.0;

        var xOffsetMultiplier = alignment.HasFlag(Alignment.Left) ? 1 : alignment.HasFlag(Alignment.Right) ? -1 : 0;
        var yOffsetMultiplier = alignment.HasFlag(Alignment.Top) ? 1 : alignment.HasFlag(Alignment.Bottom) ? -1 : 0;

        var scaledHalfWidth = halfX * xOffsetMultiplier;
        var scaledHalfHeight = halfY * yOffsetMultiplier;

        Left -= halfX - scaledHalfWidth;
        Top -= halfY - scaledHalfHeight;
        Right += halfX + scaledHalfWidth;
        Bottom += halfY + scaledHalfHeight;
    }

    /// <summary>
    /// Prints the edges in the order left, top, right, bottom, e.g. "[0,0,10,10]".
    /// </summary>
    public override string ToString()
    {
        return $"[{Left},{Top},{Right},{Bottom}]";
    }
}
