/*
 * Lets a table cell hold text and images. BuildParagraph appends a paragraph, wraps it in a
 * ParagraphBuilder and applies an optional style. AddImage resamples an image to fit the given
 * area at the default 96 DPI and embeds the encoded bytes.
 */
using System.Drawing.Imaging;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using Image = MigraDoc.DocumentObjectModel.Shapes.Image;

public static class CellExtensions
{
    public static ParagraphBuilder BuildParagraph(this Cell cell, Style? style = null)
    {
        return cell.AddParagraph().Build().Style(style);
    }

    public static Image AddImage(
        this Cell cell,
        ImageInfo imageInfo,
        Unit? availableWidth = default,
        Unit? availableHeight = default,
        Rotation rotation = Rotation.RotateNone,
        ImageFormat? imageFormat = default)
    {
        var base64String = Convert.ToBase64String(MigraDocImageUtil.ResampleImage(
            imageInfo,
            availableWidth,
            availableHeight,
            rotation,
            null,
            imageFormat).ImageData);

        // The "base64:" prefix makes MigraDoc read the image data inline rather than from a file
        // path.
        return cell.AddImage("base64:" + base64String);
    }
}
