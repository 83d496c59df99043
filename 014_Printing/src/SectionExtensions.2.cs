/*
 * Adds paragraphs and images to a section, either directly or through a ParagraphBuilder, applying
 * styles by name. Images are fitted to optional width and height limits, resampled at an optional
 * DPI, and embedded as base64 data.
 */
using System;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using System.Drawing.Imaging;

public static class SectionExtensions
{
    public static Paragraph AddParagraph(this Section section, Style style)
    {
        var paragraph = section.AddParagraph();
        // Only the style's name is stored on the paragraph, not the Style object itself.
        paragraph.Style = style.Name;
        return paragraph;
    }

    public static Paragraph AddParagraph(this Section section, string paragraphText, Style style)
    {
        return section.AddParagraph(paragraphText, style.Name);
    }

    public static ParagraphBuilder BuildParagraph(this Section section)
    {
        // This overload builds a paragraph with no style set, unlike the overload that takes a
        // style.
        var paragraph = new Paragraph();
        section.Add(paragraph);
        return new ParagraphBuilder(paragraph);
    }

    public static ParagraphBuilder BuildParagraph(this Section section, Style style)
    {
        var paragraph = section.AddParagraph();
        paragraph.Style = style.Name;
        return new ParagraphBuilder(paragraph);
    }

    public static ParagraphBuilder BuildParagraph(this Section section, string paragraphText)
    {
        return section.BuildParagraph().AddText(paragraphText);
    }

    public static ParagraphBuilder BuildParagraph(this Section section, string paragraphText, Style style)
    {
        return section.BuildParagraph(style).AddText(paragraphText);
    }

    public static Image AddImage(this Section section, ImageInfo imageInfo, Unit? availableWidth = default(Unit?), Unit? availableHeight = default(Unit?), double? dpi = default(double?), ImageFormat imageFormat = null)
    {
        // Rotation is fixed to none here, and a null dpi makes the resampler use 96 DPI.
        var resampledImage = MigraDocImageUtil.ResampleImage(imageInfo, availableWidth, availableHeight, Rotation.RotateNone, dpi, imageFormat);
        var imagePath = Convert.ToBase64String(resampledImage.ImageData);
        return section.AddImage($"base64:{imagePath}");
    }
}
