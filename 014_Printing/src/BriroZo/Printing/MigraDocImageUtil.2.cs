using System;
using BriroZo.Core.Geometry;
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace BriroZo.Printing;

public class MigraDocImageUtil
{
    private const double DefaultDPI = 96;

    /// <summary>
    /// Reads the pixel size and stored resolution from the encoded bytes, keeping the original
    /// bytes unchanged.
    /// </summary>
    public static ImageInfo MakeImageInfo(byte[] imageData)
    {
        using (var ms = new MemoryStream(imageData))
        using (var image = System.Drawing.Image.FromStream(ms))
        {
            var dpi = new DPI(image.HorizontalResolution, image.VerticalResolution);
            return new ImageInfo(image.Size, dpi, imageData);
        }
    }

    public static ImageInfo ResampleImage(ImageInfo imageInfo, Unit? availableWidth = default(Unit?), Unit? availableHeight = default(Unit?), Rotation rotation = Rotation.RotateNone, double? dpi = default(double?), ImageFormat imageFormat = null)
    {
        // For a quarter turn the image's width and height swap, so the fit is checked against the
        // rotated size.
        var (width, height) = rotation switch
        {
            Rotation.Rotate90 or Rotation.Rotate270 => (imageInfo.SizeInInches.Height, imageInfo.SizeInInches.Width),
            _ => (imageInfo.SizeInInches.Width, imageInfo.SizeInInches.Height)
        };

        // Ratio of image size to available size; with no limit the ratio is 1, so a missing limit
        // never asks for shrinking.
        double scaleWidth = availableWidth?.Inch switch
        {
            not null and <= 0 => throw new ArgumentOutOfRangeException(nameof(availableWidth), "Available width must be greater than zero."),
            double aw => width / aw,
            _ => 1
        };

        double scaleHeight = availableHeight?.Inch switch
        {
            not null and <= 0 => throw new ArgumentOutOfRangeException(nameof(availableHeight), "Available height must be greater than zero."),
            double ah => height / ah,
            _ => 1
        };

        // The tighter of the two limits sets the scale, keeping the aspect ratio; e.g. an 8x4 inch
        // image into 4x4 gives ratios 2 and 1, so scale 0.5. A small image is enlarged to fill the
        // larger ratio.
        double scaleFactor = 1 / Math.Max(scaleWidth, scaleHeight);

        return ResampleImage(imageInfo, scaleFactor, rotation, dpi, imageFormat);
    }

    /// <summary>
    /// Resamples the image to a new size based on the specified scale factor and rotation, using bicubic interpolation.
    /// </summary>
    /// <param name="imageInfo">The original image.</param>
    /// <param name="scaleFactor">The scale factor to use when resampling.</param>
    /// <param name="rotation">The amount to rotate the image.</param>
    /// <returns>The resampled image with new DPI settings.</returns>
    public static ImageInfo ResampleImage(ImageInfo imageInfo, double scaleFactor, Rotation rotation = Rotation.RotateNone, double? dpi = default(double?), ImageFormat imageFormat = null)
    {
        var targetDPI = dpi ?? DefaultDPI;
        // Converts the size scale into a pixel scale; e.g. scale 0.5 of a 300 dpi image at 96 dpi
        // gives 0.16, so the printed size stays correct at the new DPI.
        var imageScaleFactor = scaleFactor * (targetDPI / imageInfo.Dpi.X);

        return ResampleImage(imageInfo.ImageData, imageScaleFactor, rotation, targetDPI, imageFormat: imageFormat);
    }

    /// <summary>
    /// Resamples the image to a new size based on the specified scale factor and rotation, using bicubic interpolation.
    /// </summary>
    /// <param name="originalImageData">The original image.</param>
    /// <param name="scaleFactor">The scale factor to use when resampling.</param>
    /// <param name="rotation">The amount to rotate the image.</param>
    /// <returns>The resampled image with new DPI settings.</returns>
    public static ImageInfo ResampleImage(byte[] originalImageData, double scaleFactor, Rotation rotation = Rotation.RotateNone, double? dpi = default(double?), ImageFormat? imageFormat = default(ImageFormat?))
    {
        using (var msOriginal = new MemoryStream(originalImageData))
        using (var originalImage = System.Drawing.Image.FromStream(msOriginal))
        {
            var rotationValue = (int)rotation;
            // Sizes are truncated, so a very small scale can give zero pixels, and a zero-size
            // Bitmap cannot be created.
            int newWidth = (int)(originalImage.Width * scaleFactor);
            int newHeight = (int)(originalImage.Height * scaleFactor);

            // The canvas takes the rotated shape, while the drawing still uses the unrotated
            // newWidth and newHeight.
            var (adjustedNewWidth, adjustedNewHeight) = rotation switch
            {
                Rotation.Rotate90 or Rotation.Rotate270 => (newHeight, newWidth),
                _ => (newWidth, newHeight)
            };

            using var resampledImage = new Bitmap(adjustedNewWidth, adjustedNewHeight);
            var targetDPI = dpi ?? DefaultDPI;
            resampledImage.SetResolution((float)targetDPI, (float)targetDPI);


            using (var gcResampledImage = Graphics.FromImage(resampledImage))
            {
                gcResampledImage.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gcResampledImage.SmoothingMode = SmoothingMode.HighQuality;
                gcResampledImage.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // Moves the origin to the canvas centre, rotates by the enum value in degrees,
                // then steps back by half the unrotated size, so the image is drawn centred in the
                // rotated canvas.
                if (rotationValue != 0)
                {
                    gcResampledImage.TranslateTransform((float)adjustedNewWidth / 2, (float)adjustedNewHeight / 2);
                    gcResampledImage.RotateTransform(rotationValue);
                    gcResampledImage.TranslateTransform(-(float)newWidth / 2, -(float)newHeight / 2);
                }


                // Drawing at the sizes makes it fit onto the new rotated image
                gcResampledImage.DrawImage(originalImage, 0, 0, newWidth, newHeight);

                using (var msNew = new MemoryStream())
                {
                    // PNG is the default when no format is given.
                    resampledImage.Save(msNew, imageFormat ?? ImageFormat.Png);
                    var newImageData = msNew.ToArray();
                    return new ImageInfo(resampledImage.Size, targetDPI, newImageData);
                }
            }
        }
    }

#pragma warning restore CA1416
}
