/*
 * Rescales and optionally rotates raster image bytes with System.Drawing so they fit a target area
 * in a printed document, then re-encodes them. MakeImageInfo reads the pixel size and resolution
 * from the bytes. The ResampleImage overloads form a chain. The area-based one turns the available
 * width and height into a scale factor. The ImageInfo one corrects that factor for the gap between
 * the source resolution and the output DPI. The byte-array one draws the scaled, rotated bitmap
 * and encodes it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using BriroZo.Core.Geometry;
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel;
using Image = System.Drawing.Image;

namespace BriroZo.Printing;

public class MigraDocImageUtil
{
    private const double DefaultDPI = 96;

    public static ImageInfo MakeImageInfo(byte[] imageData)
    {
        using var ms = new MemoryStream(imageData);
        // The stream stays open while the image is in use, because GDI+ may read from it later;
        // both are disposed when the method returns.
        using var tempImage = Image.FromStream(ms);
        var imageDpi = new BriroZo.Core.Media.DPI(
            tempImage.HorizontalResolution,
            tempImage.VerticalResolution);

        return new ImageInfo(
            tempImage.Size,
            imageDpi,
            imageData);
    }

    public static ImageInfo ResampleImage(
        ImageInfo imageInfo,
        Unit? availableWidth = null,
        Unit? availableHeight = null,
        Rotation rotation = Rotation.RotateNone,

        double? dpi = null,
        ImageFormat? imageFormat = null)
    {
        // For quarter turns the width and height in inches trade places, so the fit is checked
        // against the size the image will have after rotation.
        var (width, height) = rotation is Rotation.Rotate90 or Rotation.Rotate270
            ? (imageInfo.SizeInInches.Height, imageInfo.SizeInInches.Width)
            : (imageInfo.SizeInInches.Width, imageInfo.SizeInInches.Height);

        double inchWidth = width;
        double inchHeight = height;

        double? inchAvailableWidth = availableWidth?.Inch;
        double? inchAvailableHeight = availableHeight?.Inch;

        // Each ratio says how many times a side exceeds its available length. A missing limit
        // counts as 1.0, and a limit of zero or less throws.
        double widthScale = inchAvailableWidth.HasValue
            ? inchAvailableWidth switch
            {
                <= 0 => throw new ArgumentOutOfRangeException(nameof(availableWidth),
                    "Available width must be greater than zero."),
                var value => inchWidth / value.Value
            }
            : 1.0;

        double heightScale = inchAvailableHeight.HasValue
            ? inchAvailableHeight switch
            {
                <= 0 => throw new ArgumentOutOfRangeException(nameof(availableHeight),
                    "Available height must be greater than zero."),
                var value => inchHeight / value.Value
            }
            : 1.0;


        // The larger ratio wins so that both sides fit. A 4 × 3 in image in a 2 × 3 in area gives
        // ratios 2 and 1, so the factor is 0.5. With only one limit given, the other ratio of 1.0
        // keeps the factor at 1 or below, so the image is then only shrunk.
        var scaleFactor = 1 / Math.Max(widthScale, heightScale);

        return ResampleImage(imageInfo, scaleFactor, rotation, dpi, imageFormat);
    }

    public static ImageInfo ResampleImage(
        ImageInfo imageInfo,
        double scaleFactor,
        Rotation rotation = Rotation.RotateNone,
        double? dpi = null,
        ImageFormat? imageFormat = null)
    {
        // Turns the inch-based factor into a pixel factor by multiplying by output DPI over source
        // DPI, using the horizontal source DPI for both axes. For example, 600 px at 300 dpi with
        // factor 0.5 and output at 96 dpi gives 0.5 × 96/300 = 0.16, which is 96 px, one inch at
        // 96 dpi.
        var imageDpi = dpi ?? DefaultDPI;

        // Compute the effective scale factor
        var effectiveScaleFactor = scaleFactor * (imageDpi / imageInfo.Dpi.X);

        return ResampleImage(imageInfo.ImageData, effectiveScaleFactor, rotation, imageDpi, imageFormat);
    }

    public static ImageInfo ResampleImage(
        byte[] originalImageData,
        double scaleFactor,
        Rotation rotation = Rotation.RotateNone,
        double? dpi = null,
        ImageFormat? imageFormat = null)
    {
        using var ms = new MemoryStream(originalImageData);

        using var img = Image.FromStream(ms);

        // The enum's integer value is passed to RotateTransform as the angle in degrees.
        var rotate = (int)rotation;

        // Compute original dimensions
        int originalWidth = img.Width;
        int originalHeight = img.Height;

        // Compute new dimensions before creating bitmap
        int scaledWidth = (int)(originalWidth * scaleFactor);
        int scaledHeight = (int)(originalHeight * scaleFactor);

        // Swap width and height only if rotated 90 or 270 degrees
        var (newWidth, newHeight) = rotation is Rotation.Rotate90 or Rotation.Rotate270
            ? (scaledHeight, scaledWidth)
            : (scaledWidth, scaledHeight);

        // The canvas takes the swapped size, so a quarter-turned image fills it exactly.
        using var resizedBitmap = new Bitmap(newWidth, newHeight);
        var resolution = dpi ?? DefaultDPI;
        // The output is stamped with the same DPI that was used to compute the factor, so its
        // physical size comes out as planned.
        resizedBitmap.SetResolution((float)resolution, (float)resolution);

        using var g = Graphics.FromImage(resizedBitmap);

        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        g.SmoothingMode = SmoothingMode.HighQuality;
        g.PixelOffsetMode = PixelOffsetMode.HighQuality;

        if (rotate != 0)
        {
            // This moves the origin to the canvas center and rotates about it. It then shifts back
            // by half the unrotated scaled size, so the image drawn at 0,0 lands centered in the
            // swapped canvas.
            g.TranslateTransform(newWidth / 2f, newHeight / 2f);
            g.RotateTransform(rotate);
            g.TranslateTransform(-scaledWidth / 2f, -scaledHeight / 2f);
        }

        g.DrawImage(img, 0, 0, scaledWidth, scaledHeight);

        // Encode bitmap properly
        using var outputMs = new MemoryStream();

        // PNG is used when no format is given.
        resizedBitmap.Save(outputMs, imageFormat ?? ImageFormat.Png);

        var image = outputMs.ToArray();

        var imageInfo = new ImageInfo(resizedBitmap.Size, resolution, image);

        return imageInfo;
    }
}
