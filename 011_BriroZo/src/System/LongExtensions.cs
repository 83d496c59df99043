/*
 * Spells a long in English words scale by scale, from quadrillion down to hundred, recursing on
 * each scale's multiplier. The remainder below 100 is preceded by "and" when earlier words exist.
 * The int overload widens its argument and delegates.
 */
namespace System;

public static class LongExtensions
{
	public static string ConvertToWords(this int number)
	{
		return ((long)number).ConvertToWords();
	}

	public static string ConvertToWords(this long number)
	{
		if (number == 0)
			return "zero";

		// Negatives use "minus" here, unlike the int speller. Math.Abs throws OverflowException
		// for long.MinValue.
		if (number < 0)
			return "minus " + Math.Abs(number).ConvertToWords();

		string words = "";

		// Values of a quintillion or more have a multiplier of 1000 or more here. Example:
		// 2,000,000,000,000,000,000 gives "two thousand quadrillion".
		if ((number / 1000000000000000) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 1000000000000000).ConvertToWords() + " quadrillion";
			number %= 1000000000000000;
		}
		if ((number / 1000000000000) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 1000000000000).ConvertToWords() + " trillion";
			number %= 1000000000000;
		}
		if ((number / 1000000000) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 1000000000).ConvertToWords() + " billion";
			number %= 1000000000;
		}
		if ((number / 1000000) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 1000000).ConvertToWords() + " million";
			number %= 1000000;
		}
		if ((number / 1000) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 1000).ConvertToWords() + " thousand";
			number %= 1000;
		}
		if ((number / 100) > 0)
		{
			if (words.Length > 0)
				words += " ";
			words += (number / 100).ConvertToWords() + " hundred";
			number %= 100;
		}
		if (number > 0)
		{
			// Example: 1,005 gives "one thousand and five". The rule also applies inside
			// recursion, so 115,000 gives "one hundred and fifteen thousand".
			if (words.Length > 0)
				words += " and ";

			string[] unitsMap = ["zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"];
			string[] tensMap = ["zero", "ten", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"];

			// Since number is between 1 and 99 here, index 0 of unitsMap is never used. The tens
			// branch only sees values of 20 or more.
			if (number < 20)
				words += unitsMap[number];
			else
			{
				words += tensMap[number / 10];
				if ((number % 10) > 0)
					words += "-" + unitsMap[number % 10];
			}
		}
		return words;
	}
}
