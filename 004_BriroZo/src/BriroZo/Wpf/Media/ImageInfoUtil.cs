/*
 * Turns image files or bytes into ImageInfo values that hold the pixel size, DPI and raw bytes. A
 * decoded BitmapImage is stored alongside each one in a weak table. The open methods prompt for
 * files, read them and report decoding failures in a message instead of throwing. GetBitmapImage
 * returns the cached bitmap, or decodes ImageData again when there is no entry.
 */
using BriroZo.Core;
using BriroZo.Core.Geometry;
using BriroZo.Core.Media;
using BriroZo.Windows.IO;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace BriroZo.Wpf.Media
{
    public static class ImageInfoUtil
    {
        /// <summary>
        /// The table holds its keys weakly, so a cached bitmap lives only as long as its ImageInfo
        /// and does not keep it alive.
        /// </summary>
        private static readonly ConditionalWeakTable<ImageInfo, BitmapImage> _cache = new();
        public static ImageInfo OpenImageFile(string title = "Select Image", string filter = null)
        {
            var selectedFile = Prompts.OpenFile(title, filter ?? FileFilter.AllImageFiles);
            // A cancelled dialog gives a null file, which turns into null bytes and an early null
            // return.
            var fileBytes = selectedFile?.ReadContentsAsData();
            if (fileBytes == null)
                return null;
            // Only errors from Create are caught; the read above lies outside the try.
            try
            {
                return Create(fileBytes);
            }
            catch (Exception exception)
            {
                Prompts.Message("Unable to Open Image", $"The following file doesn't appear to be a valid image file:\r\n\r\nFilename: {selectedFile.FullName}\r\n\r\nReason: {exception.Message}");
                return null;
            }
        }
        public static List<ImageInfo> OpenMultipleImageFiles(string title = "Select Image", string filter = null)
        {
            var selectedFiles = Prompts.OpenMultipleFiles(title, filter ?? FileFilter.AllImageFiles);
            // Cancelling the dialog returns null.
            if (selectedFiles == null)
                return null;
            List<ImageInfo> imageList = new();
            List<(FileInfo fileInfo, Exception exception)> loadFailedList = new();
            foreach (var fileInfo in selectedFiles)
                try
                {
                    var fileBytes = fileInfo.ReadContentsAsData();
                    // Files whose read returns null are skipped without being reported.
                    if (fileBytes == null)
                        continue;
                    var imageInfo = Create(fileBytes);
                    imageList.Add(imageInfo);
                }
                catch (Exception exception)
                {
                    // A failure is collected and the loop goes on with the next file, so one bad
                    // file does not stop the rest.
                    loadFailedList.Add((fileInfo, exception));
                }
            if (loadFailedList.Count > 0)
            {
                // The index is zero-based, so the first failure is listed as File 0.
                string failMessage = string.Join('\n', loadFailedList.Select((loadFailure, index) => $"File {index}: {loadFailure.fileInfo.FullName}\r\nFailure Reason: {loadFailure.exception.Message}"));
                Prompts.Message("Error Opening Files", $"The following files were unable to be opened:\r\n\r\n{failMessage}");
            }
            return imageList.NullIfEmpty();
        }
        public static ImageInfo Create(FileInfo fileInfo)
        {
            var fileBytes = fileInfo.ReadContentsAsData();
            if (fileBytes is null)
                return null;
            return Create(fileBytes);
        }
        public static ImageInfo Create(byte[] imageData)
        {
            var bitmapImage = imageData.MakeBitmapImage();
            return Package(imageData, bitmapImage);
        }
        public static ImageInfo Create(BitmapImage bitmapImage, BitmapEncoder encoder)
        {
            // The stored bytes come from re-encoding with the given encoder, so they are in that
            // encoder's format and not the bitmap's source format.
            var encodedFileData = bitmapImage.Encode(encoder);
            return Package(encodedFileData, bitmapImage);
        }
        private static ImageInfo Package(byte[] imageData, BitmapImage bitmapImage)
        {
            Size imageSize = new(bitmapImage.PixelWidth, bitmapImage.PixelHeight);
            DPI dpi = new(bitmapImage.DpiX, bitmapImage.DpiY);
            var imageInfo = new ImageInfo(imageSize, dpi, imageData);
            // Each ImageInfo here is a new object, so its key is not yet in the table;
            // ConditionalWeakTable.Add throws on a key that is already present.
            _cache.Add(imageInfo, bitmapImage);
            return imageInfo;
        }
        public static BitmapImage GetBitmapImage(this ImageInfo info)
        {
            // This covers ImageInfo values that were not created through Package: they are decoded
            // from ImageData and cached for later calls.
            return _cache.GetValue(info, (key) =>
            {
                return key.ImageData.MakeBitmapImage();
            });
        }
    }
}
