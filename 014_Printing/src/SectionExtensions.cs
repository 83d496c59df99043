/*
 * Shortcuts for filling a document section. They cover paragraphs styled by a Style object instead
 * of by its name, paragraphs wrapped in a ParagraphBuilder for chained formatting, and images
 * scaled to fit. Every overload appends to the end of the section, so the order of calls is the
 * order of content on the page.
 */
using System.Drawing.Imaging;
using BriroZo.Core.Geometry;
using BriroZo.Core.Media;
using BriroZo.Printing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using Document = MigraDoc.DocumentObjectModel.Document;
using Paragraph = MigraDoc.DocumentObjectModel.Paragraph;

public static class SectionExtensions
{
    public static Paragraph AddParagraph(this Section section, Style style)
    {
        var paragraph = section.AddParagraph();
        // Only the style's name is stored on the paragraph, which links it to the style rather
        // than copying its formatting.
        paragraph.Style = style.Name;
        return paragraph;
    }

    public static Paragraph AddParagraph(
        this Section section, string paragraphText, Style style)
    {
        return section.AddParagraph(paragraphText, style.Name);
    }

    public static ParagraphBuilder BuildParagraph(
        this Section section)
    {
        // The paragraph is created first and then added, so like AddParagraph it ends up last in
        // the section.
        var paragraph = new Paragraph();
        section.Add(paragraph);
        return new ParagraphBuilder(paragraph);
    }

    public static ParagraphBuilder BuildParagraph(
        this Section section, Style style)
    {
        var paragraph = section.AddParagraph();
        paragraph.Style = style.Name;
        return new ParagraphBuilder(paragraph);
    }

    public static ParagraphBuilder BuildParagraph(
        this Section section, string paragraphText)
    {
        // Text is added through the builder after the paragraph is in the section, and the builder
        // that AddText returns is passed on for further chaining.
        return section.BuildParagraph().AddText(paragraphText);
    }

    public static ParagraphBuilder BuildParagraph(
        this Section section, string paragraphText, Style style)
    {
        return section.BuildParagraph(style).AddText(paragraphText);
    }

    public static Image AddImage(
        this Section section,
        ImageInfo imageInfo,
        Unit? availableWidth = default,
        Unit? availableHeight = default,
        double? dpi = default,
        ImageFormat? imageFormat = default)
    {
        // Unlike the cell and paragraph versions, this one applies no rotation but lets the caller
        // choose the output DPI. A null DPI falls back to 96.
        var base64String = Convert.ToBase64String(MigraDocImageUtil.ResampleImage(
            imageInfo,
            availableWidth,
            availableHeight,
            Rotation.RotateNone,
            dpi,
            imageFormat).ImageData);

        return section.AddImage("base64:" + base64String);
    }
}
