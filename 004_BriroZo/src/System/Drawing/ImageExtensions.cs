/*
 * Converts GDI+ images to and from byte arrays and makes scaled-down thumbnails.
 */
using System.Drawing.Imaging;
using System.IO;

namespace System.Drawing;

public static class ImageExtensions
{
    private static readonly ImageConverter ImageConverter = new();

    public static Image? ImageFromByteArray(byte[] imageData)
    {
        return (Image?)ImageConverter.ConvertFrom(imageData);
    }

    public static byte[] GetByteArray(this Image image)
    {
        // Encodes as JPEG by default.
        return image.GetByteArray(ImageFormat.Jpeg, null);
    }

    public static byte[] GetByteArray(this Image image, ImageFormat imageFormat,
        EncoderParameter? encoderParameters = null)
    {
        using MemoryStream memoryStream = new();
        image.Save(memoryStream, imageFormat);

        return memoryStream.ToArray();
    }

    public static Image CreateThumbnail(this Image sourceImage, Size bounds)
    {
        // The smaller axis ratio keeps the aspect ratio, e.g. 400x200 into 100x100 gives min(0.25,
        // 0.5) = 0.25 and a 100x50 image.
        var scalingFactor = Math.Min(bounds.Width / (float)sourceImage.Width,
            bounds.Height / (float)sourceImage.Height);

        if (scalingFactor >= 1.0f)
        {
            // source image is smaller than provided bounds
            return sourceImage;
        }

        // The size is truncated to whole pixels.
        Size imageSize = new((int)(sourceImage.Width * scalingFactor), (int)(sourceImage.Height * scalingFactor));

        return new Bitmap(sourceImage, imageSize);
    }
}
