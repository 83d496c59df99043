/*
 * Decodes a byte array into a frozen BitmapImage.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf.Extensions;

public static class ByteArrayExtensions
{
    public static BitmapImage MakeBitmapImage(this byte[] imageBytes)
    {
        var image = new BitmapImage();
        image.BeginInit();
        // OnLoad reads the whole stream during EndInit, so the image does not depend on the stream
        // afterwards.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = new MemoryStream(imageBytes);
        image.EndInit();
        // Freezing makes the image read-only and usable from other threads.
        image.Freeze();
        return image;
    }
}
