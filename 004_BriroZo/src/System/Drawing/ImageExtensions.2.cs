/*
 * Converts GDI+ images to and from byte arrays and makes downscaled thumbnails.
 */
namespace System.Drawing
{
	public static class ImageExtensions
    {
        private static ImageConverter ImageConverter = new ImageConverter();

		public static Image ImageFromByteArray(byte[] imageData)
		{
			//Convert byte[] to Image
			return (Image)ImageConverter.ConvertFrom(imageData);
		}

		/// <summary>
		/// The overload without a format encodes as JPEG.
		/// </summary>
		public static byte[] GetByteArray(this Image image) => image.GetByteArray(System.Drawing.Imaging.ImageFormat.Jpeg);
		public static byte[] GetByteArray(this Image image, System.Drawing.Imaging.ImageFormat imageFormat, System.Drawing.Imaging.EncoderParameter encoderParameters = null)
		{
			//Convert Image to byte[]
			using var memoryStream = new System.IO.MemoryStream();
			image.Save(memoryStream, imageFormat);
			var imageBytes = memoryStream.ToArray();
			return imageBytes;
		}

		/// <summary>
		/// Creates the thumbnail image as per the given thumbnail bounding box size.
		/// </summary>
		public static Image CreateThumbnail(this Image sourceImage, System.Drawing.Size bounds)
		{
			// The smaller ratio keeps the aspect ratio: 800×400 into a 200×200 box gives min(0.25,
			// 0.5) = 0.25, which yields 200×100.
			var scale    = Math.Min((float)bounds.Width / (float)sourceImage.Width, (float)bounds.Height / (float)sourceImage.Height);
			// An image that already fits is returned as the same instance, not a copy, so the
			// caller must not treat it as a new object.
			if (scale >= 1)
				return sourceImage;
			// Scaled sizes are truncated to whole pixels.
			var newSize  = new System.Drawing.Size((int)(sourceImage.Width * scale), (int)(sourceImage.Height * scale));
            var newImage = new Bitmap(sourceImage, newSize);
            return newImage;
		}
	}
}
