using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// Converts text to an enumerable of lines.
/// </summary>
public class StringToLines : ConverterBase
{
    public bool TrimLines { get; set; }
    public bool RemoveBlankLines { get; set; }

    protected override object? Convert(object? value)
    {
        // Non-string values, null included, pass through unchanged instead of being split into
        // lines.
        if (value is not string text)
        {
            return value; // e.g. may be an empty binding
        }

        return text.AsLines(TrimLines, RemoveBlankLines);
    }
}
