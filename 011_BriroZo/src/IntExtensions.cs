// ReSharper disable once CheckNamespace

/// <summary>
/// 'Int' related extension methods grouped into a custom static class
/// </summary>
public static class IntExtensions {
    /// <summary>
    /// Returns a string description of the 'number' as words. (e.g. '532' returns 'five hundred thirty-two').
    /// </summary>
    /// <param name="number">The number to convert into words</param>
    /// <param name="tenAndUnderOnly">When true, puts a cap on the number of allowed words at 10 such that a number like 11 would be
    /// returned back as simply "11" rather than "eleven"</param>
    public static string AsWords (this int number, bool tenAndUnderOnly = false) {
        // The cap is checked before the sign, so negatives are always spelled out: -50 gives
        // "negative fifty".
        if (tenAndUnderOnly && number > 10) {
            return number.ToString();
        }

        if (number == 0) {
            return "zero";
        }

        if (number < 0) {
            // Math.Abs throws OverflowException for int.MinValue.
            return "negative " + AsWords(Math.Abs(number!), false);
        }

        // Index 0 is empty because zero is handled above, and remainders below are appended only
        // when they are non-zero.
        string[] oneToNineteen = new[] {
            "", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
            "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"
        };
        string[] multipleOfTens = new[] {
            "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"
        };
        string[] placeValueIndicators = new[] {
            "", "thousand", "million", "billion", "trillion"
        };

        if (number < 20) {
            return oneToNineteen[number];
        }

        if (number < 100) {
            // 45 gives "forty-five".
            return multipleOfTens[number / 10] + ((number % 10 > 0) ? "-" + oneToNineteen[number % 10] : "");
        }

        if (number < 1000) {
            // 532 gives "five hundred thirty-two", with the remainder recursing into the under-100
            // branch.
            return oneToNineteen[number / 100] + " hundred" + ((number % 100 > 0) ? " " + AsWords(number % 100, false) : "");
        }

        string result = "";
        int placeValueIndicatorIndex = 0;
        // Walks three-digit groups from the lowest, naming each with its scale and skipping empty
        // groups. 1,002,003 gives "one million two thousand three".
        while (number > 0) {
            int currentDigitValue = number % 1000;
            if (currentDigitValue > 0) {
                string currentDigitAsWord = AsWords(currentDigitValue, false);
                if (placeValueIndicatorIndex > 0) {
                    currentDigitAsWord += " " + placeValueIndicators[placeValueIndicatorIndex];
                }

                result = result.Length <= 0
                        ? currentDigitAsWord
                        : currentDigitAsWord + " " + result;
            }

            number /= 1000;
            placeValueIndicatorIndex++;
        }

        return result;
    }

}
