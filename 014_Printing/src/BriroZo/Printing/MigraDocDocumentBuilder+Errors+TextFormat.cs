/*
 * Holds optional text styling as a value record, plus helpers that give a format its error look by
 * setting its color to red. The record is a struct, so MakeError changes a copy and returns it,
 * and the caller's own value stays as it was.
 */
using MigraDoc.DocumentObjectModel;

namespace BriroZo.Printing;

public record struct TextFormat(
    string? FontName = null,
    Unit? FontSize = null,
    Color? Color = null,
    bool Bold = false,
    bool Italic = false,
    Underline Underline = Underline.None);

public static class TextFormatExtensions
{
    /// <summary>
    /// A null format is first replaced by the default one, with no font, size or color set, and
    /// then turned red.
    /// </summary>
    public static TextFormat MakeError(this TextFormat? textFormat)
    {
        return textFormat.GetValueOrDefault().MakeError();
    }

    public static TextFormat MakeError(this TextFormat textFormat)
    {
        textFormat.Color = MigraDoc.DocumentObjectModel.Colors.Red;
        return textFormat;
    }

    /// <summary>
    /// When there is no error, a null format stays null. When there is an error, a null format
    /// becomes a red default format.
    /// </summary>
    public static TextFormat? MakeErrorIf(this TextFormat? textFormat, bool hasError)
    {
        return !hasError ? textFormat : MakeError(textFormat);
    }

    public static TextFormat? MakeErrorIf(this TextFormat textFormat, bool hasError)
    {
        return hasError ? MakeError(textFormat) : textFormat;
    }
}

public record struct Foof(bool value = true);
