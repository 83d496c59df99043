using BriroZo.Core.Media;

using MigraDoc.DocumentObjectModel;

using System.Drawing.Imaging;

namespace BriroZo.Printing;

/// <summary>
/// Represents a builder for formatting and constructing paragraphs with specific styles, spacing, and content such
/// as text, page numbers, and images.
/// </summary>
/// <remarks>The <see cref="ParagraphBuilder"/> class encapsulates a <see cref="Paragraph"/> object and
/// provides a fluent API for adding and manipulating content within the paragraph. It supports operations such as adding
/// formatted text, images, page numbers, and applying styles or spacing adjustments. Use this class to construct
/// paragraphs dynamically, such as in document generation or rendering scenarios.</remarks>
public record ParagraphBuilder(Paragraph Paragraph)
{
    public ParagraphBuilder(Style? style = null) : this(new Paragraph())
    {
        if (style != null)
            Paragraph.Style = style.Name;
    }

    public ParagraphBuilder Style(Style? style)
    {
        if (style != null)
            Paragraph.Style = style.Name;
        return this;
    }

    public ParagraphBuilder AddText(string? text, TextFormat? textFormat = null)
    {
        // Only null is skipped; an empty string is still added as a run.
        if (text is null)
            return this;

        // Bold, Italic and Underline are always overwritten from the format, while font name, size
        // and color change only when set, so a passed format switches off bold or italics that the
        // paragraph style would otherwise give.
        if (textFormat is TextFormat _textFormat)
        {
            FormattedText _text = Paragraph.AddFormattedText(text);

            if (_textFormat.FontName is string _fontName)
                _text.Font.Name = _fontName;
            if (_textFormat.FontSize is Unit _fontSize)
                _text.Font.Size = _fontSize;
            if (_textFormat.Color is Color _color)
                _text.Font.Color = _color;
            _text.Font.Bold = _textFormat.Bold;
            _text.Font.Italic = _textFormat.Italic;
            _text.Font.Underline = _textFormat.Underline;
        }
        else
        {
            // Without a format the text takes the paragraph style as it is.
            Paragraph.AddText(text);
        }
        return this;
    }

    public ParagraphBuilder AddTextLine(string? text, TextFormat? textFormat = null)
    {
        if (text is null)
            return this;

        // Add a newline to the text
        text += "\n";

        return AddText(text, textFormat);
    }

    /// <summary>
    /// Only null counts as missing, so an empty string is added as is and shows no error note.
    /// </summary>
    public ParagraphBuilder AddRequiredText(string? text, string displayName, TextFormat? textFormat = null)
    {
        // Add a missing text message if the text is missing
        if (text is null)
            return AddMissingTextMessage(displayName, textFormat);
        
        AddText(text, textFormat);
        return this;
    }

    public ParagraphBuilder AddRequiredTextLine(string? text, string displayName, TextFormat? textFormat = null)
    {
        // Add a missing text message if the text is missing
        if (text is null)
            return AddMissingTextMessageLine(displayName, textFormat);

        // Add a newline to the text
        text += "\n";

        AddText(text, textFormat);
        return this;
    }

    public ParagraphBuilder AddMissingTextMessage(string displayName, TextFormat? textFormat = null)
    {
        string message = $"[{displayName} Missing]";
        // The note goes through AddText with the error format, so it renders as a single run like
        // any other text.
        textFormat = textFormat.MakeError();
        AddText(message, textFormat);
        return this;
    }

    public ParagraphBuilder AddMissingTextMessageLine(string displayName, TextFormat? textFormat = null)
    {
        string message = $"[{displayName} Missing]\n";
        textFormat = textFormat.MakeError();
        AddText(message, textFormat);
        return this;
    }

    public ParagraphBuilder AddTab(int count = 1)
    {
        for (int i = 0; i < count; i++)
            Paragraph.AddTab();
        return this;
    }

    public ParagraphBuilder AddBullet(TextFormat? bulletFormat = null)
    {
        // The bullet is a plain text glyph rather than list formatting, so its look depends only
        // on the format passed or the paragraph style.
        AddText("●", bulletFormat);
        return this;
    }

    public ParagraphBuilder AddLineBreak(int count = 1)
    {
        // A negative count throws and zero adds nothing; AddTab has no such check and simply adds
        // nothing for counts below one.
        ArgumentOutOfRangeException.ThrowIfLessThan(count, 0);

        for (int i = 0; i < count; i++)
            Paragraph.AddLineBreak();
        return this;
    }

    public ParagraphBuilder SetSpacing(Unit? before = null, Unit? after = null)
    {
        if (before is Unit _before)
            Paragraph.Format.SpaceBefore = _before;
        if (after is Unit _after)
            Paragraph.Format.SpaceAfter = _after;
        return this;
    }

    /// <summary>
    /// Zero is set explicitly because SetSpacing with null leaves the current spacing unchanged.
    /// </summary>
    public ParagraphBuilder RemoveSpacing() => SetSpacing(Unit.Zero, Unit.Zero);

    public ParagraphBuilder AddPageNumber()
    {
        Paragraph.AddPageField();
        return this;
    }

    public ParagraphBuilder AddPageCount()
    {
        Paragraph.AddNumPagesField();
        return this;
    }

    public ParagraphBuilder AddFullPageInfoField()
    {
        // The labels use the paragraph style, and both numbers are fields filled in at render
        // time, giving for example "Page 3 of 12".
        Paragraph.AddText("Page ");
        AddPageNumber();
        Paragraph.AddText(" of ");
        AddPageCount();

        return this;
    }

    public ParagraphBuilder Format(Action<ParagraphFormat> formatBlock)
    {
        formatBlock(Paragraph.Format);
        return this;
    }

    public ParagraphBuilder AddImage(ImageInfo imageInfo, Unit? availableWidth = null, Unit? availableHeight = null, ImageFormat? imageFormat = null)
    {
        Paragraph.AddImage(imageInfo, availableWidth, availableHeight, imageFormat: imageFormat);

        return this;
    }

    /// <summary>
    /// The conversion returns the wrapped paragraph itself, so later builder calls still change
    /// that same paragraph.
    /// </summary>
    public static implicit operator Paragraph(ParagraphBuilder thisParagraphBuilder) => thisParagraphBuilder.Paragraph;

}
