using System.IO;
using System.Windows.Media.Imaging;

using BriroZo.Core.Geometry;
using BriroZo.Wpf.Media;
using BriroZo.Model;

using Newtonsoft.Json;

namespace BriroZo.Wpf.ViewModels;

/// <summary>
/// A view model for an <see cref="BriroZo.Model.AnnotatedImage"/>.
/// </summary>
public class AnnotatedImageVM : AnnotatedImage
{
    /// <summary>
    /// Caches the source <see cref="BitmapSource"/>.
    /// </summary>
    BitmapSource _sourceImage;

    /// <summary>
    /// Caches the annotated <see cref="BitmapSource"/>.
    /// </summary>
    BitmapSource _annotatedImage;

    /// <summary>
    /// Returns an image encoder for internal purposes, like constraining images and creating annotations.
    /// </summary>
    static BitmapEncoder GetEncoder() => new JpegBitmapEncoder() { QualityLevel = 90 };

    /// <summary>
    /// Creates an <see cref="AnnotatedImageVM"/> from the specified file, optionally constraining the source image to fit the specified
    /// <see cref="Size"/>.
    /// </summary>
    /// <param name="fileName">The path to the image file to create an <see cref="AnnotatedImageVM"/> from.</param>
    /// <param name="imageSizeConstraints">The optional size in device-independent pixel units.</param>
    public static AnnotatedImageVM FromFile(string fileName, Size imageSizeConstraints)
    {
        FileInfo sourceImageFile = new(fileName);
        var imageInfo = ImageInfoUtil.Create(sourceImageFile);
        // Returns null when the file cannot be read as an image, so callers must check the result.
        if (imageInfo == null) return null;

        var bmpImage = imageInfo.GetBitmapImage();
        // Only an oversized image is re-encoded, so an image that fits keeps its original file
        // data.
        if (bmpImage.ConstrainPixelSizeIfNeeded(imageSizeConstraints.Width, imageSizeConstraints.Height, out var constrainedBmpImage))
        {
            // Re-encoding as JPEG at quality 90 loses quality and any transparency.
            var constrainedImageData = constrainedBmpImage.Encode(GetEncoder());
            imageInfo = ImageInfoUtil.Create(constrainedImageData);
        }

        // Annotated data starts as null, so AnnotatedImage falls back to the source image until
        // one is set.
        return new AnnotatedImageVM(imageInfo.ImageData, null) { OriginalFileName = sourceImageFile.FullName };
    }

    /// <summary>
    /// Serializes and deserializes <see cref="BriroZo.Model.AnnotatedImage"/> as <see cref="AnnotatedImageVM"/>.
    /// </summary>
    public class Converter : JsonConverter
    {
        /// <inheritdoc/>
        public override bool CanConvert(System.Type objectType) => objectType == typeof(AnnotatedImage);

        /// <inheritdoc/>
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A fresh default serializer is used so this converter is not called again for the
            // same object and does not recurse.
            return JsonSerializer.CreateDefault().Deserialize<AnnotatedImageVM>(reader);
        }

        /// <inheritdoc/>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Serializes with the calling serializer, so the result is the same JSON the default
            // would write.
            if (value is AnnotatedImage annotatedImage) serializer.Serialize(writer, annotatedImage);
        }
    }

    /// <summary>
    /// This constructor only for JSON deserialization.
    /// </summary>
    /// <param name="sourceImageData">The source image data.</param>
    /// <param name="annotatedImageData">The annotated image data.</param>
    [JsonConstructor]
    AnnotatedImageVM(byte[] sourceImageData, byte[] annotatedImageData) : base(sourceImageData, annotatedImageData) { }

    /// <summary>
    /// Gets the source image as a <see cref="BitmapSource"/>.
    /// </summary>
    [JsonIgnore]
    public BitmapSource SourceImage => _sourceImage ??= SourceImageData.MakeBitmapImage();

    /// <summary>
    /// Gets the annotated image as a <see cref="BitmapSource"/>.
    /// </summary>
    [JsonIgnore]
    public BitmapSource AnnotatedImage
    {
        // Cached on first read, and shows the source image until annotated data exists.
        get => _annotatedImage ??= AnnotatedImageData?.MakeBitmapImage() ?? SourceImage;

        set
        {
            _annotatedImage = value;
            // Setting null clears the stored annotated data, so the next read falls back to the
            // source image.
            AnnotatedImageData = value?.Encode(GetEncoder());
            NotifyPropertyChanged();
        }
    }
}
