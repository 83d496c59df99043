/*
 * Adds paragraphs and images to table cells, resampling each image to fit the given width and
 * height before embedding it as base64 data.
 */
using System;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using System.Drawing.Imaging;

public static class CellExtensions
{
    public static ParagraphBuilder BuildParagraph(this Cell cell, Style? style = null)
    {
        return cell.AddParagraph().Build().Style(style);
    }

    public static Image AddImage(this Cell cell, ImageInfo imageInfo, Unit? availableWidth = default(Unit?), Unit? availableHeight = default(Unit?), Rotation rotation = Rotation.RotateNone, ImageFormat imageFormat = null)
    {
        // With both limits null the scale is 1, but the image is still resampled to 96 DPI; a
        // limit of zero or less throws ArgumentOutOfRangeException.
        var resampledImage = MigraDocImageUtil.ResampleImage(imageInfo, availableWidth, availableHeight, rotation, imageFormat: imageFormat);
        var imagePath = Convert.ToBase64String(resampledImage.ImageData);
        return cell.AddImage($"base64:{imagePath}");
    }
}
