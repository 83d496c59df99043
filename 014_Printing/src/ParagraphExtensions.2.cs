/*
 * Wraps a paragraph in a ParagraphBuilder and adds images that are resampled to fit limits before
 * being embedded.
 */
using System;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using System.Drawing.Imaging;

public static class ParagraphExtensions
{
    public static ParagraphBuilder Build(this Paragraph paragraph)
    {
        return new ParagraphBuilder(paragraph);
    }

    public static Image AddImage(this Paragraph paragraph, ImageInfo imageInfo, Unit? availableWidth = default(Unit?), Unit? availableHeight = default(Unit?), Rotation rotation = Rotation.RotateNone, ImageFormat imageFormat = null)
    {
        // For an 8 by 4 inch image with 4 by 4 inch limits, the scales are 2 and 1, so the image
        // is drawn at half size.
        var resampledImage = MigraDocImageUtil.ResampleImage(imageInfo, availableWidth, availableHeight, rotation, imageFormat: imageFormat);
        var imagePath = Convert.ToBase64String(resampledImage.ImageData);
        return paragraph.AddImage($"base64:{imagePath}");
    }
}
