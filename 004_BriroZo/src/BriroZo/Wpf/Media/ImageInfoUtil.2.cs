/*
 * Loads images into ImageInfo records holding pixel size, DPI and the encoded bytes, and keeps a
 * decoded BitmapImage beside each one. File prompts, byte arrays and existing bitmaps all funnel
 * through Package, which builds the record and stores the bitmap in a weak table keyed by that
 * record. A cached bitmap lives only as long as its ImageInfo is reachable, and GetBitmapImage
 * returns it or decodes the stored bytes when no entry exists.
 */
using System.Runtime.CompilerServices;

using BriroZo.Core.Gdi;
using BriroZo.Core.Media;
using BriroZo.Wpf.Gdi;
using BriroZo.Windows.IO;

namespace BriroZo.Wpf.Media
{
	public static class ImageInfoUtil
	{
		/// <summary>
		/// Entries don't keep their key alive; once an ImageInfo is collected its bitmap can be
		/// collected too.
		/// </summary>
		private static readonly ConditionalWeakTable<ImageInfo, BitmapImage> _cache = new ConditionalWeakTable<ImageInfo, BitmapImage>();

		public static ImageInfo OpenImageFile(string title = "Select Image", string filter = null)
		{
			FileInfo fileInfo = Prompts.OpenFile(title, filter ?? FileFilter.AllImageFiles);

			byte[] imageData = fileInfo?.ReadContentsAsData();

			// A null file from the prompt or null data ends the call with null and no message.
			if (imageData is null) return null;

			try { return Create(imageData); }
			catch (Exception ioEx) 
			{
				Prompts.Message(
					"Unable to Open Image",
					$"The following file doesn't appear to be a valid image file:\r\n" +
					$"\r\nFilename: {fileInfo.FullName}" +
					$"\r\n\r\nReason: {ioEx.Message}");
				return null;
			}
		}

		public static List<ImageInfo> OpenMultipleImageFiles(string title = "Select Image", string filter = null)
		{
			FileInfo[] fileInfos = Prompts.OpenMultipleFiles(title, filter ?? FileFilter.AllImageFiles);
			if(fileInfos is null) return null;

			List<ImageInfo> imageInfos = new List<ImageInfo>();
			List<(FileInfo FileInfo, Exception LoadFailure)> loadFailures = new List<(FileInfo FileInfo, Exception LoadFailure)>();
			foreach (FileInfo fileInfo in fileInfos)
			{
				try
				{
					byte[] imageData = fileInfo.ReadContentsAsData();
					// Files yielding no data are skipped silently, neither loaded nor reported.
					if (imageData is null) continue;

					ImageInfo imageInfo = Create(imageData);
					imageInfos.Add(imageInfo);
				}
				catch (Exception ioEx)
				{
					loadFailures.Add((fileInfo, ioEx));
				}

			}

			// All failures are shown together in one message after the loop, numbered from 0.
			if(loadFailures.Count > 0)
			{
				string reasons = string.Join(
					'\n', 
					loadFailures.Select((loadFailure, index) => $"File {index}: {loadFailure.FileInfo.FullName}\r\nFailure Reason: {loadFailure.LoadFailure.Message}"));

				Prompts.Message("Error Opening Files", $"The following files were unable to be opened:\r\n\r\n{reasons}");
			}

			return imageInfos.NullIfEmpty();
		}	

		public static ImageInfo Create(FileInfo fileInfo)
		{
			byte[] imageData = fileInfo.ReadContentsAsData();
			return imageData is null ? null : Create(imageData);
		}

		public static ImageInfo Create(byte[] imageData)
		{
			BitmapImage bitmapImage = imageData.MakeBitmapImage();
			return Package(imageData, bitmapImage);
		}

		public static ImageInfo Create(BitmapImage bitmapImage, BitmapEncoder encoder)
		{
			byte[] encodedImage = bitmapImage.Encode(encoder);
			return Package(encodedImage, bitmapImage);
		}

		private static ImageInfo Package(byte[] imageData, BitmapImage bitmapImage)
		{
			Core.Geometry.Size size = new Core.Geometry.Size(bitmapImage.PixelWidth, bitmapImage.PixelHeight);
			DPI dpi = new DPI(bitmapImage.DpiX, bitmapImage.DpiY);

			ImageInfo imageInfo = new ImageInfo(size, dpi, imageData);
			// The key is a freshly made record, so Add never meets an existing entry for it.
			_cache.Add(imageInfo, bitmapImage);

			return imageInfo;
		}
	
		/// <summary>
		/// An ImageInfo not made through Package has no entry, so its bytes are decoded and the
		/// result is cached for later calls.
		/// </summary>
		public static BitmapImage GetBitmapImage(this ImageInfo info) => _cache.GetValue(info, imageInfo => imageInfo.ImageData.MakeBitmapImage());
	}
}
