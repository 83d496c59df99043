/*
 * Converts a positive number into a letter label with no zero digit, like spreadsheet columns: 1
 * is A, 26 is Z, 27 is AA.
 */
using System.Text;

namespace BriroZo.Core.Formatters;
public static class AlphaIndex
{
    public static string FromInt(int value, int letterCount = 26, bool useLowercase = false)
    {
        if (value <= 0)
            throw new ArgumentException("Value must be positive", nameof(value));

        if (letterCount is <= 0 or >26)
            throw new ArgumentException("Value must be between 1 and 26", nameof(letterCount));

        char baseChar = useLowercase ? 'a' : 'A';

        StringBuilder sb = new ();
        do
        {
            // Decrementing before each digit removes the zero digit. For 28: 27 % 26 = 1 gives
            // 'B', 27 / 26 = 1, then 0 gives 'A', so the result is "AB".
            value--; // convert to 0-indexed
            int charOffset = value % letterCount;
            char currentChar = (char)(baseChar + charOffset);
            sb.Insert(0, currentChar);
            value /= letterCount;

        } while (value > 0);

        return sb.ToString();
    }
}
