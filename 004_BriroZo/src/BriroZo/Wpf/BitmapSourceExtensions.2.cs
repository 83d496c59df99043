/*
 * Helpers for reading, re-tagging, shrinking, encoding and measuring WPF bitmaps. Pixel extraction
 * and the DPI change use the same tightly packed stride, so ChangeDPIIfNeeded copies the raw bytes
 * unchanged into a new bitmap that differs only in its DPI values. The try-style methods return
 * false with a null output when nothing needs doing, and their wrappers then fall back to the
 * original bitmap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BriroZo.Core.Geometry;

namespace BriroZo.Wpf;

public static class BitmapSourceExtensions
{
	/// <summary>
	/// Get the stride (total data length for each row) <see langword="int"/> for the given <see cref="BitmapSource"/>.
	/// </summary>
	public static int GetPixelStride(this BitmapSource bitmapSource) => (bitmapSource.PixelWidth * bitmapSource.Format.BitsPerPixel + 7) / 8;

	/// <summary>
	/// Extract the raw pixel data from the <see cref="BitmapSource"/>.
	/// </summary>
	public static byte[] ExtractRawPixelData(this BitmapSource bitmapSource)
	{
		// Rows are padded only to the next whole byte: 3 pixels at 24 bits per pixel give (72 + 7)
		// / 8 = 9 bytes, and 5 pixels at 1 bit give (5 + 7) / 8 = 1 byte.
		int stride = bitmapSource.GetPixelStride();
		byte[] rawPixelData = new byte[stride * bitmapSource.PixelHeight];
		bitmapSource.CopyPixels(rawPixelData, stride, offset: 0);

		return rawPixelData;
	}

	public static bool ChangeDPIIfNeeded(this BitmapSource originalBitmapSource, double dpi, [NotNullWhen(true)] out BitmapSource? resampledBitmapSource) =>
		originalBitmapSource.ChangeDPIIfNeeded(dpi, dpi, out resampledBitmapSource);

	public static bool ChangeDPIIfNeeded(this BitmapSource originalBitmapSource, double dpiX, double dpiY, [NotNullWhen(true)] out BitmapSource? resampledBitmapSource)
	{
		// The comparison is exact. Pixels are not resampled, only the DPI changes, so the physical
		// size shifts: 960 pixels at 96 DPI is 10 inches, and at 192 DPI it is 5.
		if (originalBitmapSource.DpiX == dpiX && originalBitmapSource.DpiY == dpiY)
		{
			resampledBitmapSource = null;
			return false;
		}

		byte[] originalRawPixelData = originalBitmapSource.ExtractRawPixelData();
		int stride = originalBitmapSource.GetPixelStride();

		resampledBitmapSource = BitmapSource.Create(originalBitmapSource.PixelWidth, originalBitmapSource.PixelHeight,
			dpiX, dpiY, originalBitmapSource.Format, originalBitmapSource.Palette, originalRawPixelData, stride);
		return true;
	}

	public static BitmapSource ChangeDPI(this BitmapSource originalBitmapSource, double dpi) => originalBitmapSource.ChangeDPI(dpi, dpi);

	public static BitmapSource ChangeDPI(this BitmapSource originalBitmapSource, double dpiX, double dpiY) =>
		originalBitmapSource.ChangeDPIIfNeeded(dpiX, dpiY, out BitmapSource? resampledBitmapSource)
			? resampledBitmapSource
			: originalBitmapSource;

	public static bool ConstrainPixelSizeIfNeeded(this BitmapSource originalBitmapSource, double? maxWidth, double? maxHeight,
		[NotNullWhen(true)] out TransformedBitmap? transformedBitmap)
	{
		// Each factor is capped at 1, so the bitmap is only ever shrunk, and the smaller factor is
		// applied to both axes to keep the aspect ratio. For example, 2000 x 1000 with maxWidth
		// 500 and no maxHeight gives factors 0.25 and 1, so 0.25 is used, producing 500 x 250.
		double widthScaling = maxWidth is not null ? Math.Min(1, maxWidth.Value / originalBitmapSource.PixelWidth) : 1;
		double heightScaling = maxHeight is not null ? Math.Min(1, maxHeight.Value / originalBitmapSource.PixelHeight) : 1;
		double uniformScaling = Math.Min(widthScaling, heightScaling);

		bool scalingNeeded = uniformScaling < 1;
		transformedBitmap = scalingNeeded ? new TransformedBitmap(originalBitmapSource, new ScaleTransform(uniformScaling, uniformScaling)) : null;
		return scalingNeeded;
	}

	public static BitmapSource ConstrainPixelSize(this BitmapSource originalBitmapSource, int? maxWidth = null, int? maxHeight = null) =>
		originalBitmapSource.ConstrainPixelSizeIfNeeded(maxWidth, maxHeight, out TransformedBitmap? transformedBitmap)
			? transformedBitmap
			: originalBitmapSource;

	public static byte[] Encode(this BitmapSource bitmapSource, BitmapEncoder bitmapEncoder)
	{
		BitmapFrame bitmapFrame = BitmapFrame.Create(bitmapSource);
		// The frame is added to the caller's encoder, so a reused encoder would also hold the
		// frames from earlier calls.
		bitmapEncoder.Frames.Add(bitmapFrame);

		MemoryStream memoryStream = new();
		bitmapEncoder.Save(memoryStream);

		return memoryStream.ToArray();
	}

	/// <summary>
	/// A point is 1/72 inch: 300 pixels at 150 DPI is 2 inches, or 144 points.
	/// </summary>
	public static Size GetSizeInPoints(this BitmapSource bitmapSource) =>
		new(bitmapSource.PixelWidth / bitmapSource.DpiX * 72.0, bitmapSource.PixelHeight / bitmapSource.DpiY * 72.0);

	public static Size GetSizeInInches(this BitmapSource bitmapSource) =>
		new(bitmapSource.PixelWidth / bitmapSource.DpiX, bitmapSource.PixelHeight / bitmapSource.DpiY);
}
