/*
 * Turns encoded image bytes into a frozen bitmap; OnLoad decodes everything during EndInit, and
 * freezing lets other threads use it.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf.Extensions;

public static class ByteArrayExtensions
{
	public static BitmapImage MakeBitmapImage(this byte[] imageBytes)
	{
		var img = new BitmapImage();
		img.BeginInit();
		img.CacheOption = BitmapCacheOption.OnLoad;
		img.StreamSource = new MemoryStream(imageBytes);
		img.EndInit();
		img.Freeze();

		return img;
	}
}
