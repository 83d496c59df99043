using System.Text;

// ReSharper disable once CheckNamespace

/// <summary>
/// String related extension methods grouped into a custom static class
/// </summary>
public static class StringExtensions {
    /// <summary>
    /// The number given to the first renamed copy by MakeUnique: "Name 1" or "Name 2".
    /// </summary>
    public enum StartNumberingAt {
        One = 1,
        Two = 2,
    }

    /// <summary>
    /// Returns the trimmed string, or null when it is null, empty or only whitespace
    /// </summary>
    public static string? TrimToNull (this string? value) {
        string? trimmedValue = value?.Trim();
        return string.IsNullOrEmpty(trimmedValue) ? null : trimmedValue;
    }

    /// <summary>
    /// Returns the value unchanged when no existing value equals it, otherwise the first of
    /// "value N", "value N+1", ... that is free, N being 'startNumberingAt'
    /// </summary>
    public static string MakeUnique (
        this string           value,
        IEnumerable<string>   existingValues,
        StringComparison      comparisonType   = StringComparison.Ordinal,
        StartNumberingAt      startNumberingAt = StartNumberingAt.Two)
    {
        HashSet<string> usedValues = new(existingValues.Where(existingValue => existingValue != null), StringComparer.FromComparison(comparisonType));

        if (!usedValues.Contains(value)) {
            return value;
        }

        for (int number = (int)startNumberingAt; ; number++) {
            string candidate = $"{value} {number}";
            if (!usedValues.Contains(candidate)) {
                return candidate;
            }
        }
    }

    /// <summary>
    /// Splits the text into its lines (\r\n, \n or \r), optionally trimming each line and
    /// dropping the blank ones
    /// </summary>
    public static string[] AsLines (this string text, bool trimLines = true, bool removeBlankLines = true) {
        IEnumerable<string> lines = text.Split(["\r\n", "\n", "\r"], StringSplitOptions.None);

        if (trimLines) {
            lines = lines.Select(line => line.Trim());
        }

        if (removeBlankLines) {
            lines = lines.Where(line => !string.IsNullOrWhiteSpace(line));
        }

        return lines.ToArray();
    }

    /// <summary>
    /// Joins the text's lines (trimmed, blank ones dropped) with the separator, e.g. an address
    /// on three lines becomes "Street, City, Zip" with ", "
    /// </summary>
    public static string AsSingleLine (this string text, string separator)
        => string.Join(separator, text.AsLines());

    /// <summary>
    /// Turns every line ending (\r\n or \r) into \n
    /// </summary>
    public static string NormalizeLineEndings (this string text)
        => text.Replace("\r\n", "\n").Replace('\r', '\n');

    /// <summary>
    /// Puts the separator between the words of a camel-case name: "PropertyName" becomes
    /// "Property Name" and "HTMLText" becomes "HTML Text"
    /// </summary>
    public static string SeparateCamelCase (this string value, char separator = ' ') {
        StringBuilder stringBuilder = new(value.Length + 8);

        for (int index = 0; index < value.Length; index++) {
            char character = value[index];

            if (index > 0 && char.IsUpper(character)) {
                char previous = value[index - 1];
                bool nextIsLower = index + 1 < value.Length && char.IsLower(value[index + 1]);

                if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextIsLower)) {
                    stringBuilder.Append(separator);
                }
            }

            stringBuilder.Append(character);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Returns the value with the prefix put in front, unless it already starts with it
    /// </summary>
    public static string EnsurePrefix (this string value, string prefix, StringComparison comparisonType = StringComparison.Ordinal)
        => value.StartsWith(prefix, comparisonType) ? value : prefix + value;

    /// <summary>
    /// Returns the value without the prefix when it starts with it, otherwise the value unchanged
    /// </summary>
    public static string TrimPrefix (this string value, string prefix, StringComparison comparisonType = StringComparison.Ordinal)
        => prefix.Length > 0 && value.StartsWith(prefix, comparisonType) ? value[prefix.Length..] : value;

    /// <summary>
    /// Returns the value without the suffix when it ends with it, otherwise the value unchanged
    /// </summary>
    public static string TrimSuffix (this string value, string suffix, StringComparison comparisonType = StringComparison.Ordinal)
        => suffix.Length > 0 && value.EndsWith(suffix, comparisonType) ? value[..^suffix.Length] : value;

    /// <summary>
    /// Returns true when every character of the value is one of 'allowedCharacters'
    /// </summary>
    public static bool ContainsOnly (this string value, string allowedCharacters)
        => value.All(allowedCharacters.Contains);
}
