/*
 * Describes raw image bytes with their pixel size and resolution, and derives physical sizes from
 * them. Also defines Scale2D, a pair of axis factors with named empty, unit and NaN values.
 */
using BriroZo.Core.Geometry;
using Newtonsoft.Json;

namespace BriroZo.Core.Media;

public record ImageInfo
{
    public ImageInfo(Size size, DPI dpi, byte[] imageData)
    {
        if (size.Width <= 0 || size.Height <= 0)
            throw new ArgumentException("Size width and height must be positive", nameof(size));

        Size = size;
        // A non-positive resolution on either axis falls back to 96 by 96, so the size conversions
        // below never divide by zero.
        Dpi = dpi.X > 0 && dpi.Y > 0 ? dpi : new DPI(96);
        ImageData = imageData;
    }

    public Size Size { get; }

    public DPI Dpi { get; }

    public byte[] ImageData { get; }

    [JsonIgnore]
    public Size SizeInInches => new(Size.Width / Dpi.X, Size.Height / Dpi.Y);

    /// <summary>
    /// There are 72 points per inch: 960 pixels at 96 DPI is 10 inches, or 720 points.
    /// </summary>
    [JsonIgnore]
    public Size SizeInPoints => new(Size.Width / Dpi.X * 72, Size.Height / Dpi.Y * 72);


}

public struct Scale2D : IEquatable<Scale2D>
{
    public readonly static Scale2D Empty = new(0d);
    public readonly static Scale2D Unit = new(1.0d);
    public readonly static Scale2D Void = new(double.NaN);
    public Scale2D(double scale)
    {
        (var x, var y) = (scale, scale);
        XScale = x;
        YScale = y;
    }

    public Scale2D(double scaleX, double scaleY)
    {
        (var x, var y) = (scaleX, scaleY);
        XScale = x;
        YScale = y;
    }

    public double XScale;
    public double YScale;

    public bool IsEmpty => this == Empty;
    public bool IsUnit => this == Unit;
    public bool IsVoid => this == Void;

    /// <summary>
    /// True for every value other than exactly 1 by 1, including Empty and Void.
    /// </summary>
    public bool IsScaled => this != Unit;

    public override bool Equals(object? obj) =>
        obj is Scale2D s && XScale == s.XScale && YScale == s.YScale;

    public bool Equals(Scale2D? other) =>
        other.HasValue && other.Value == this;

    /// <summary>
    /// double.Equals treats NaN as equal to NaN; the == operator calls this overload, which lets
    /// IsVoid detect Void.
    /// </summary>
    public bool Equals(Scale2D other) =>
        XScale.Equals(other.XScale) && YScale.Equals(other.YScale);

    public override int GetHashCode() => HashCode.Combine(XScale, YScale);

    public static bool operator ==(Scale2D left, Scale2D right) => left.Equals(right);

    public static bool operator !=(Scale2D left, Scale2D right) => !(left == right);

    public override string ToString()
    {
        return $"{XScale}x{YScale}";
    }
}
