/*
 * Adds builder and image helpers to paragraphs. Build wraps a paragraph in a ParagraphBuilder.
 * AddImage scales an image to the available size, optionally rotates it, and inlines it as an
 * image in the paragraph.
 */
using System.Drawing.Imaging;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using Document = MigraDoc.DocumentObjectModel.Document;

public static class ParagraphExtensions
{
    public static ParagraphBuilder Build(this Paragraph paragraph)
    {
        return new ParagraphBuilder(paragraph);
    }

    public static Image AddImage(
        this Paragraph paragraph,
        ImageInfo imageInfo,
        Unit? availableWidth = default,
        Unit? availableHeight = default,
        Rotation rotation = Rotation.RotateNone,
        ImageFormat? imageFormat = default)
    {
        // Resampling uses the default 96 DPI. The encoded bytes are then embedded as a base64
        // image source, not loaded from a file.
        var base64String = Convert.ToBase64String(MigraDocImageUtil.ResampleImage(
            imageInfo,
            availableWidth,
            availableHeight,
            rotation,
            null,
            imageFormat).ImageData);

        return paragraph.AddImage("base64:" + base64String);
    }
}
