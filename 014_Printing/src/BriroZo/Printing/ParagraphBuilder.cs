/*
 * Builds a MigraDoc Paragraph through chained calls, each of which edits the wrapped Paragraph in
 * place and returns the same builder. Text goes in either plain or as formatted runs, and the
 * required-text methods put a bracketed placeholder in the paragraph when the value is null. Page
 * fields, tabs, line breaks, spacing and images are added straight to the Paragraph. The finished
 * Paragraph is taken from the Paragraph property or through the implicit conversion.
 */
#nullable enable

using System.Drawing.Imaging;
using System.Text;

using BriroZo.Core.Media;

using MigraDoc.DocumentObjectModel;

namespace BriroZo.Printing;

public record ParagraphBuilder(Paragraph Paragraph)
{
    #region ParagraphBuilder explcit constructors.

    /// <summary>
    /// A null style leaves the new Paragraph's style unset.
    /// </summary>
    public ParagraphBuilder(Style? style = null) : this(new Paragraph())
    {
        if (style != null)
        {
            Paragraph.Style = style.Name;
        }
    }

    #endregion

    #region ParagraphBuilder API.

    // Needed to be added as a Default format for a Paragraph.
    public ParagraphBuilder Style(Style? style)
    {
        if (style != null)
        {
            Paragraph.Style = style.Name;
        }
        return this;
    }

    public ParagraphBuilder AddText(string? text, TextFormat? textFormat = null)
    {
        if (text == null)
        {
            return this;
        }

        // When a format is given, the text becomes its own FormattedText run, so the font settings
        // apply to this text only.
        if (textFormat != null)
        {
            TextFormat tf = textFormat.Value;

            FormattedText atext = Paragraph.AddFormattedText(text);

            // FontName, FontSize and Color are set only when present, so a missing value keeps
            // whatever the run would otherwise use.
            if (tf.FontName != null)
            {
                atext.Font.Name = tf.FontName;
            }

            if (tf.FontSize != null)
            {
                atext.Font.Size = tf.FontSize.Value;
            }

            if (tf.Color != null)
            {
                atext.Font.Color = tf.Color.Value;
            }

            // Bold, Italic and Underline are always assigned, so a given format can also switch
            // these off for the run.
            atext.Font.Bold = tf.Bold;
            atext.Font.Italic = tf.Italic;
            atext.Font.Underline = tf.Underline;
        }
        else
        {
            Paragraph.AddText(text);
        }

        return this;
    }

    // Use this method to add a text string as its own paragraph.
    public ParagraphBuilder AddTextLine(string? text, TextFormat? textFormat = null)
    {
        if (text == null)
        {
            return this;
        }

        // The newline is added to the text inside this same Paragraph; no new Paragraph object is
        // created.
        text += "\n";
        return AddText(text, textFormat);
    }

    public ParagraphBuilder AddRequiredText(string? text, string displayName, TextFormat? textFormat = null)
    {
        // A null value is replaced by a placeholder, so the gap shows up in the printed document.
        // For example, a displayName of "Address" prints "[Address Missing]" in the format that
        // MakeError returns.
        if (text == null)
        {
            return AddMissingTextMessage(displayName, textFormat);
        }

        AddText(text, textFormat);
        return this;
    }

    public ParagraphBuilder AddRequiredTextLine(string? text, string displayName, TextFormat? textFormat = null)
    {
        if (text == null)
        {
            return AddMissingTextMessageLine(displayName, textFormat);
        }

        text += "\n";
        AddText(text, textFormat);

        return this;
    }

    public ParagraphBuilder AddMissingTextMessage(string displayName, TextFormat? textFormat = null)
    {
        // The placeholder has no newline, so the text that follows goes on the same line.
        string text = "[" + displayName + " Missing]";
        textFormat = textFormat.MakeError();
        AddText(text, textFormat);
        return this;
    }

    public ParagraphBuilder AddMissingTextMessageLine(string displayName, TextFormat? textFormat = null)
    {
        string text = "[" + displayName + " Missing]" + "\n";
        textFormat = textFormat.MakeError();
        AddText(text, textFormat);
        return this;
    }

    public ParagraphBuilder AddTab(int count = 1)
    {
        // A count of zero or less adds no tabs and does not throw.
        for (int index = 0; index < count; index++)
        {
            Paragraph.AddTab();
        }

        return this;
    }

    public ParagraphBuilder AddBullet(TextFormat? bulletFormat = null)
    {
        AddText("●", bulletFormat);
        return this;
    }
     
    // Add a single line break.
    // Note only use line break to delimit lines within a paragraph.
    public ParagraphBuilder AddLineBreak(int count = 1)
    {
        // Negative counts throw, while zero adds nothing.
        ArgumentOutOfRangeException.ThrowIfLessThan(count, 0);

        for (int index = 0; index < count; index++)
        {
            Paragraph.AddLineBreak();
        }

        return this;
    }

    // This is for Paragraph format.
    public ParagraphBuilder SetSpacing(Unit? before = null, Unit? after = null)
    {
        // A null argument keeps the Paragraph's current spacing on that side.
        if (before != null)
        {
            Paragraph.Format.SpaceBefore = before.Value;
        }

        if (after != null)
        {
            Paragraph.Format.SpaceAfter = after.Value;
        }

        return this;
    }

    public ParagraphBuilder RemoveSpacing()
    {
        // Sets both sides to zero explicitly, where a null argument would leave that side
        // unchanged.
        return SetSpacing(Unit.Zero, Unit.Zero);
    }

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
        // Produces text such as "Page 3 of 10": the numbers come from fields that are filled in
        // when the document is rendered.
        Paragraph.AddText("Page ");
        AddPageNumber();
        Paragraph.AddText(" of ");
        AddPageCount();
        return this;
    }

    // This, in most cases, is applied to a particular paragraph.
    public ParagraphBuilder Format(Action<ParagraphFormat> formatBlock)
    {
        // The delegate receives the Paragraph's own Format, so any changes it makes apply straight
        // to this paragraph.
        formatBlock(Paragraph.Format);
        return this;
    }

    #region BriroZo.Core.Media.ImageInfo helpers operating on ParagraphBuilder.

    public ParagraphBuilder AddImage(ImageInfo imageInfo, Unit? availableWidth = null, Unit? availableHeight = null, ImageFormat? imageFormat = null)
    {
        // Always passes Rotation.RotateNone, and the width, height and image format are passed
        // through as given.
        Paragraph.AddImage(imageInfo, availableWidth, availableHeight, Rotation.RotateNone, imageFormat);
        return this;
    }

    #endregion

    #endregion

    #region ParagraphBuilder Casting Operators.

    /// <summary>
    /// Lets a builder be passed anywhere a Paragraph is expected, giving back the wrapped instance.
    /// </summary>
    public static implicit operator Paragraph(ParagraphBuilder thisParagraphBuilder)
    {
        return thisParagraphBuilder.Paragraph;
    }

    #endregion

    #region System.Object Overrides.

    // Standard representation for a Text Paragraph is the text inside the Paragraph.
    // Also, used for DEBUGGING when stepping over code. Watch windows show the .ToString() representation.
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(ParagraphBuilder));
        builder.Append(" { ");
        // The record's generated PrintMembers writes the public members, here the Paragraph, and
        // returns true when it wrote any, so a space goes before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    #endregion
}
