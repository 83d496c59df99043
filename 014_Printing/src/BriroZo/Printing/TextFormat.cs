/*
 * Describes optional text styling as a value type, with extensions that return copies whose color
 * is set to red to mark an error.
 */
using MigraDoc.DocumentObjectModel;

namespace BriroZo.Printing;

public record struct TextFormat(string? FontName = default, Unit? FontSize = default, Color? Color = default, bool Bold = false, bool Italic = false, Underline Underline = Underline.None);

public static class TextFormatExtensions
{
    public static TextFormat MakeError(this TextFormat? textFormat)
    {
        // A null format becomes the default struct, so the result has only its color set.
        var format = textFormat.GetValueOrDefault();
        return MakeError(format);
    }

    public static TextFormat MakeError(this TextFormat textFormat)
    {
        // The struct is a copy of the caller's value, so only the returned value turns red.
        textFormat.Color = Colors.Red;
        return textFormat;
    }

    public static TextFormat? MakeErrorIf(this TextFormat? textFormat, bool hasError)
    {
        return hasError ? MakeError(textFormat) : textFormat;
    }

    public static TextFormat? MakeErrorIf(this TextFormat textFormat, bool hasError)
    {
        var newTextFormat = hasError ? MakeError(textFormat) : textFormat;
        return new TextFormat?(newTextFormat);
    }
}
