// ReSharper disable once CheckNamespace

/// <summary>
/// Long related extension methods grouped into a custom static class
/// </summary>
public static class LongExtensions {
    /// <summary>
    /// Widens to long so both overloads share one implementation.
    /// </summary>
    public static string ConvertToWords (this int number) => ((long)number).ConvertToWords();

    /// <summary>
    /// Peels off quadrillions down to hundreds, each group's count converted recursively, then
    /// words the remaining 1-99. Example: 1234 gives "one thousand", then "two hundred", then "and
    /// thirty-four".
    /// </summary>
    public static string ConvertToWords (this long number) {
        switch (number) {
            case 0:
                return "zero";
            // Math.Abs throws OverflowException for long.MinValue, which has no positive
            // counterpart.
            case < 0:
                return "minus " + ConvertToWords(Math.Abs(number));
        }

        string result = string.Empty;

        // Quadrillions
        if ((number / 1000000000000000) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            // The group count can itself exceed 999, e.g. up to 9223 quadrillion near
            // long.MaxValue, which the recursion words in full.
            result += ConvertToWords(number / 1000000000000000) + " quadrillion";
            number %= 1000000000000000;
        }

        // Trillions
        if ((number / 1000000000000) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            result += ConvertToWords(number / 1000000000000) + " trillion";
            number %= 1000000000000;
        }

        // Billions
        if ((number / 1000000000) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            result += ConvertToWords(number / 1000000000) + " billion";
            number %= 1000000000;
        }

        // Millions
        if ((number / 1000000) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            result += ConvertToWords(number / 1000000) + " million";
            number %= 1000000;
        }

        // Thousands
        if ((number / 1000) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            result += ConvertToWords(number / 1000) + " thousand";
            number %= 1000;
        }

        // Hundreds
        if ((number / 100) > 0) {
            if (result.Length > 0) {
                result += " ";
            }

            result += ConvertToWords(number / 100) + " hundred";
            number %= 100;
        }

        // Ones & Zero
        if (number > 0) {
            if (result.Length > 0) {
                // "and" joins only a trailing 1-99 part to earlier groups, so 100 gives "one
                // hundred" with no "and" while 101 gives "one hundred and one".
                result += " and ";
            }

            string[] zeroToNineteen = ["zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
                "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"];
            string[] tens = ["twenty", "thirty", "forty", "fifty", "sixty",
                "seventy", "eighty", "ninety"];

            if (number < 20) {
                // Index zero is never used here because this branch needs number above zero.
                result += zeroToNineteen[number];
            } else {
                // The tens array starts at twenty, hence the offset of 2: 34 / 10 - 2 = 1 selects
                // "thirty".
                result += tens[number / 10 - 2];

                if ((number % 10) > 0) {
                    result += "-" + zeroToNineteen[number % 10];
                }
            }
        }

        return result;
    }

}
