using System.Text;

namespace BriroZo.Core.Formatters;
public static class RomanNumeral
{
    /// <summary>
    /// Must stay in descending order, because both conversions take the largest matching component
    /// first.
    /// </summary>
    private static readonly List<(string Component, int ComponentValue, Notation notation)> componentValues = new()
    {
        ("M", 1000, Notation.Additive),
        ("CM", 900, Notation.Subtractive),
        ("D", 500, Notation.Additive),
        ("CD", 400, Notation.Subtractive),
        ("C", 100, Notation.Additive),
        ("XC", 90, Notation.Subtractive),
        ("L", 50, Notation.Additive),
        ("XL", 40, Notation.Subtractive),
        ("X", 10, Notation.Additive),
        ("IX", 9, Notation.Subtractive),
        ("V", 5, Notation.Additive),
        ("IV", 4, Notation.Subtractive),
        ("I", 1, Notation.Additive),
    };

    /// <summary>
    /// Converts an integer value to a Roman numeral string.
    /// </summary>
    /// <param name="number">The integer number to be converted to Roman numeral notation.</param>
    /// <param name="additiveOnly">Determines whether only reduced (additive) notation should be used, instead of subtractive notation.</param>
    /// <returns>A string representing the Roman numeral of the given integer.</returns>
    public static string FromInt(int number, bool additiveOnly = false)
    {
        // Zero returns an empty string. Numbers above 3999 repeat M, so 4000 gives "MMMM".
        if (number < 0) throw new Exception("Number must not be negative");
        StringBuilder builder = new ();
        foreach ((string component, int componentValue, Notation notation) in componentValues)
        {
            // When subtractive pairs are skipped, 4 becomes "IIII" and 9 becomes "VIIII".
            if (additiveOnly && notation == Notation.Subtractive) continue;
            while (number >= componentValue)
            {
                builder.Append(component);
                number -= componentValue;
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Converts a Roman numeral string to its corresponding integer value.
    /// </summary>
    /// <param name="romanNumeral">A string representing a Roman numeral.</param>
    /// <returns>The integer value corresponding to the Roman numeral.</returns>
    /// <exception cref="Exception">Invalid Roman numeral</exception>
    public static int ToInt(string romanNumeral)
    {
        int value = 0;
        int current = 0;
        // Single letters may repeat any number of times, so additive output such as "IIII" reads
        // back as 4.
        foreach ((string component, int componentValue, _) in componentValues)
        {
            while (romanNumeral[current..].StartsWith(component))
            {
                value += componentValue;
                current += component.Length;
                // A two-letter component is taken at most once, so in "CMCM" the second pair is
                // never consumed.
                if (component.Length != 1)
                    break;
            }
        }
        // Any unread character makes the input invalid. An empty string returns 0.
        if (current != romanNumeral.Length)
            throw new Exception("Invalid Roman numeral");
        return value;
    }

    private enum Notation {
        Additive,
        Subtractive
    }

}
