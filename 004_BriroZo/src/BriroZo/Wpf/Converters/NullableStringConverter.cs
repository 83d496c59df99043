namespace BriroZo.Wpf.Converters;

/// <summary>
/// Shows null as an empty string. On the way back it optionally trims, drops empty lines and turns
/// an empty string into null.
/// </summary>
public class NullableStringConverter : ConverterBase
{
    public bool Trim { get; set; }
    public bool NullIfEmpty { get; set; }
    public bool RemoveEmptyLines { get; set; }

    protected override object Convert(object value) => value?.ToString() ?? string.Empty;

    protected override object ConvertBack(object value)
    {
        var text = value as string;
        if (text is null)
            return null;
        if (RemoveEmptyLines)
            text = string.Join(Environment.NewLine, text.Split(["\r\n", "\n", "\r"], StringSplitOptions.None).Where(line => !string.IsNullOrWhiteSpace(line)));
        if (Trim)
            text = text.Trim();
        return NullIfEmpty && text.Length == 0 ? null : text;
    }
}
