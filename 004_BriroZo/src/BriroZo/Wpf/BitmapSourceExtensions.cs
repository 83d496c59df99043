using BriroZo.Core.Geometry;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf;

public static class BitmapSourceExtensions
{
    /// <summary>
    /// Bytes per row, rounded up to whole bytes with no extra padding. For example, 100 px at 32
    /// bpp gives (3200+7)/8 = 400, and 10 px at 1 bpp gives 2.
    /// </summary>
    public static int GetPixelStride(this BitmapSource bitmapSource) => (bitmapSource.PixelWidth * bitmapSource.Format.BitsPerPixel + 7) / 8;

    public static byte[] ExtractRawPixelData(this BitmapSource bitmapSource)
    {
        var pixelStride = bitmapSource.GetPixelStride();
        // Holds one stride-sized row per pixel row. For example, 100 by 50 at 32 bpp needs 20,000
        // bytes.
        var bitmapData = new byte[pixelStride * bitmapSource.PixelHeight];
        bitmapSource.CopyPixels(bitmapData, pixelStride, 0);
        return bitmapData;
    }

    /// <summary>
    /// Will change the DPI of the given original <see cref="BitmapSource"/> if needed to the specified <paramref name="dpi"/> in both the horizontal and vertical
    /// directions. If a change in DPI is needed, a new resampled bitmap source will be returned and <paramref name="resampledBitmapSource"/> will be
    /// an instance of <see cref="BitmapSource"/> that represents the result of this operation. If no change in DPI was necessary, the return value is false and 
    /// <paramref name="resampledBitmapSource"/> will be null (but marked <see cref="NotNullWhenAttribute"/>).
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="dpi">The specified DPI to set in both the horizontal and the vertical directions.</param>
    /// <param name="resampledBitmapSource">The resampled bitmap source, or null if no change needed to be made.</param>
    /// <returns>True if a new resampled bitmap source was created, otherwise false.</returns>
    public static bool ChangeDPIIfNeeded(this BitmapSource originalBitmapSource, double dpi, [NotNullWhen(true)] out BitmapSource? resampledBitmapSource)
    {
        return originalBitmapSource.ChangeDPIIfNeeded(dpi, dpi, out resampledBitmapSource);
    }

    /// <summary>
    /// Will change the DPI of the given original <see cref="BitmapSource"/> if needed to the specified <paramref name="dpiX"/> and <paramref name="dpiY"/>. If a
    /// change in DPI is needed, a new resampled bitmap source will be returned and <paramref name="resampledBitmapSource"/> will be an instance of <see cref="BitmapSource"/>
    /// that represents the result of this operation. If no change in DPI was necessary, the return value is false and <paramref name="resampledBitmapSource"/>
    /// will be null (but marked <see cref="NotNullWhenAttribute"/>).
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="dpiX">The specified horizontal DPI.</param>
    /// <param name="dpiY">The specified vertical DPI.</param>
    /// <param name="resampledBitmapSource">The resampled bitmap source, or null if no change needed to be made.</param>
    /// <returns>True if a new resampled bitmap source was created, otherwise false.</returns>
    public static bool ChangeDPIIfNeeded(this BitmapSource originalBitmapSource, double dpiX, double dpiY, [NotNullWhen(true)] out BitmapSource? resampledBitmapSource)
    {
        // The comparison is exact, so a DPI that differs only by rounding still produces a new
        // bitmap.
        if (originalBitmapSource.DpiX == dpiX && originalBitmapSource.DpiY == dpiY)
        {
            resampledBitmapSource = null;
            return false;
        }

        // Pixels are copied unchanged and only the DPI changes, so the pixel size stays the same
        // while the display size scales. For example, 960 px is 10 inches at 96 DPI and 5 inches
        // at 192 DPI.
        var bitmapData = originalBitmapSource.ExtractRawPixelData();
        var pixelStride = originalBitmapSource.GetPixelStride();
        // The palette is passed on for indexed formats.
        resampledBitmapSource = BitmapSource.Create(originalBitmapSource.PixelWidth, originalBitmapSource.PixelHeight, dpiX, dpiY, originalBitmapSource.Format, originalBitmapSource.Palette, bitmapData, pixelStride);

        return true;
    }

    /// <summary>
    /// A convenience overload of <see cref="ChangeDPIIfNeeded(BitmapSource, double, out BitmapSource?)"/> that will always return the original bitmap if no
    /// DPI change is needed (as opposed to null) and will not return whether or not a change in DPI was made.
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="dpi">The specified DPI to set in both the horizontal and the vertical directions.</param>
    /// <returns>A bitmap source representing the original image with the DPI set to the specified new DPI.</returns>
    public static BitmapSource ChangeDPI(this BitmapSource originalBitmapSource, double dpi)
    {
        return originalBitmapSource.ChangeDPI(dpi, dpi);
    }

    /// <summary>
    /// A convenience overload of <see cref="ChangeDPIIfNeeded(BitmapSource, double, double, out BitmapSource?)"/> that will always return the original bitmap if no
    /// DPI change is needed (as opposed to null) and will not return whether or not a change in DPI was made.
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="dpiX">The specified horizontal DPI.</param>
    /// <param name="dpiY">The specified vertical DPI.</param>
    /// <returns>A bitmap source representing the original image with the DPI set to the specified new DPI.</returns>
    public static BitmapSource ChangeDPI(this BitmapSource originalBitmapSource, double dpiX, double dpiY)
    {
        // Returns the original instance when the DPI already matches, so the result is not always
        // a new object.
        return originalBitmapSource.ChangeDPIIfNeeded(dpiX, dpiY, out var resampledBitmapSource) ? resampledBitmapSource : originalBitmapSource;
    }

    /// <summary>
    /// Will constrain the size of the given original <see cref="BitmapSource"/> if needed to the specified max width and max height. If no contraint in size is needed,
    /// the return value is false and <paramref name="transformedBitmap"/> will be null (but marked <see cref="NotNullWhenAttribute">NotNullWhen(true)</see>).
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="maxWidth">Max pixel width of the returned bitmap source. If null, not used.</param>
    /// <param name="maxHeight">Max pixel height of the returned bitmap source. If null, not used.</param>
    /// <param name="transformedBitmap">The resulting <see cref="TransformedBitmap"/> of the scaling operation, if performed, otherwise null.</param>
    /// <returns>True if not equal to <c>null</c>, otherwise <c>false</c>.</returns>
    public static bool ConstrainPixelSizeIfNeeded(this BitmapSource originalBitmapSource, double? maxWidth, double? maxHeight, [NotNullWhen(true)] out TransformedBitmap? transformedBitmap)
    {
        // A missing limit gives a scale of 1. The scale is capped at 1, so bitmaps are never
        // enlarged.
        var xScale = maxWidth == null ? 1 : Math.Min(1, (double)maxWidth / originalBitmapSource.PixelWidth);
        var yScale = maxHeight == null ? 1 : Math.Min(1, (double)maxHeight / originalBitmapSource.PixelHeight);

        // Using one scale for both axes keeps the aspect ratio. For example, 2000 by 1000 with
        // limits 500 and 400 gives scales 0.25 and 0.4; the smaller, 0.25, yields 500 by 250.
        var scale = Math.Min(xScale, yScale);

        var bitmapNeedsScaled = scale < 1;
        transformedBitmap = bitmapNeedsScaled ? new TransformedBitmap(originalBitmapSource, new ScaleTransform(scale, scale)) : null;
        return bitmapNeedsScaled;
    }

    /// <summary>
    /// A convenience overload of <see cref="ConstrainPixelSizeIfNeeded(BitmapSource, double?, double?, out TransformedBitmap?)"/> that will always return the original bitmap if no
    /// constraint is needed (as opposed to null).
    /// </summary>
    /// <param name="originalBitmapSource">The original bitmap to potentially change.</param>
    /// <param name="maxWidth">Max pixel width of the returned bitmap source. If null, not used.</param>
    /// <param name="maxHeight">Max pixel height of the returned bitmap source. If null, not used.</param>
    /// <returns>A bitmap source representing the original image with the pixel size constrained to the specified max size.</returns>
    public static BitmapSource ConstrainPixelSize(this BitmapSource originalBitmapSource, int? maxWidth = null, int? maxHeight = null)
    {
        // The integer limits convert to the nullable doubles the other method takes.
        return originalBitmapSource.ConstrainPixelSizeIfNeeded(maxWidth, maxHeight, out var transformedBitmap) ? transformedBitmap : originalBitmapSource;
    }

    public static byte[] Encode(this BitmapSource bitmapSource, BitmapEncoder bitmapEncoder)
    {
        // Adds a frame to the encoder passed in. An encoder can only be saved once, so pass a new
        // one on each call.
        var bitmapFrame = BitmapFrame.Create(bitmapSource);
        bitmapEncoder.Frames.Add(bitmapFrame);
        var memoryStream = new MemoryStream();
        bitmapEncoder.Save(memoryStream);
        return memoryStream.ToArray();
    }

    public static Size GetSizeInPoints(this BitmapSource bitmapSource)
    {
        // There are 72 points per inch; for example, 300 px at 150 DPI is 2 inches, which is 144
        // points.
        return new Size(bitmapSource.PixelWidth / bitmapSource.DpiX * 72.0, bitmapSource.PixelHeight / bitmapSource.DpiY * 72.0);
    }

    public static Size GetSizeInInches(this BitmapSource bitmapSource)
    {
        // Pixels divided by DPI; for example, 300 px at 150 DPI gives 2 inches.
        return new Size(bitmapSource.PixelWidth / bitmapSource.DpiX, bitmapSource.PixelHeight / bitmapSource.DpiY);
    }
}
