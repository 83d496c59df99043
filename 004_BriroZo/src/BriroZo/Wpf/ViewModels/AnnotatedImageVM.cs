using System.IO;
using System.Windows.Media.Imaging;

using Newtonsoft.Json;

using BriroZo.Core.Geometry;
using BriroZo.Model;
using BriroZo.Core.Media;
using BriroZo.Wpf.Media;

namespace BriroZo.Wpf.ViewModels;

/// <summary>
/// Adds lazily decoded bitmaps to AnnotatedImage. Only the byte data takes part in JSON.
/// </summary>
public class AnnotatedImageVM : AnnotatedImage
{
   BitmapSource? _sourceImage;
   BitmapSource? _annotatedImage;

   #region Static Methods

   static BitmapEncoder GetEncoder()
   {
      // Quality 90 JPEG, used for both downsampled sources and annotated images, so both are
      // re-encoded lossily.
      return new JpegBitmapEncoder() { QualityLevel = 90 };
   }

   public static AnnotatedImageVM? FromFile(string fileName, Size imageSizeConstraints)
   {
      FileInfo fi = new FileInfo(fileName);
      ImageInfo? imageInfo = ImageInfoUtil.Create(fi);

      // No view model when no ImageInfo can be created for the file.
      if (imageInfo == null) return null;

      // Downsample image if needed
      if (ImageInfoUtil.GetBitmapImage(imageInfo).ConstrainPixelSizeIfNeeded(imageSizeConstraints.Width, imageSizeConstraints.Height, out var transformedBitmap))
      {
         // Re-encoded only when the constraint changed the bitmap; otherwise the first ImageInfo's
         // data is kept.
         imageInfo = ImageInfoUtil.Create(transformedBitmap!.Encode(GetEncoder()));
      }

      // NOTE: Source Image Data only (no annotations)
      return new AnnotatedImageVM(imageInfo.ImageData, null) { OriginalFileName = fi.FullName };
   }

   #endregion

   #region Object Model

   [JsonConstructor]
   AnnotatedImageVM(byte[] sourceImageData, byte[]? annotatedImageData) : base(sourceImageData, annotatedImageData)
   {
   }

   // NOTE: Would like this to just be BitmapImage, but XAML needs a common type
   [JsonIgnore]
   public BitmapSource SourceImage => _sourceImage ??= SourceImageData.MakeBitmapImage();

   [JsonIgnore]
   public BitmapSource AnnotatedImage
   {
      // Falls back to the source image when there is no annotated data. The result is cached, so
      // only the setter replaces it.
      get => _annotatedImage ??= AnnotatedImageData?.MakeBitmapImage() ?? SourceImage;
      set
      {
         // NOTE: Assume the worst... in case we need to return to original image - don't blow it away. This is only for JSON serialization
         _annotatedImage = value;
         // Keeps the bitmap as given and stores its JPEG-encoded bytes.
         AnnotatedImageData = (value == null) ? null : value.Encode(GetEncoder());
         NotifyPropertyChanged(nameof(AnnotatedImage));
      }
   }

   #endregion

   #region Converter Type

   public class Converter : JsonConverter
   {
      public override bool CanConvert(Type objectType) => (objectType == typeof(AnnotatedImage));
      /// <summary>
      /// Reads with a fresh default serializer, so the caller's settings and converters are not
      /// applied. The result is always an AnnotatedImageVM.
      /// </summary>
      public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
         => JsonSerializer.CreateDefault().Deserialize<AnnotatedImageVM>(reader);

      public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
      {
         // A value that is not an AnnotatedImage writes nothing.
         if (value is AnnotatedImage ai) serializer.Serialize(writer, ai);
      }
   }

   #endregion
}
