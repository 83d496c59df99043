/*
 * Spells an int in English words, recursing on the absolute value for negatives and on each
 * three-digit group for numbers of a thousand or more. Groups below a thousand are spelled
 * directly from the units and tens tables.
 */
namespace System;

public static class IntExtensions
{
	public static string AsWords(this int number, bool tenAndUnderOnly = false)
	{
		// Only values above 10 are affected; zero and negatives are still spelled out.
		if (tenAndUnderOnly && number > 10)
			return number.ToString();

		if (number == 0)
			return "zero";

		// Math.Abs throws OverflowException for int.MinValue.
		if (number < 0)
			return "negative " + Math.Abs(number).AsWords();

		string[] unitsMap = ["", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"];
		string[] tensMap = ["", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"];
		string[] thousandsGroupsMap = ["", "thousand", "million", "billion", "trillion"];

		if (number < 20)
			return unitsMap[number];

		if (number < 100)
			return tensMap[number / 10] + (number % 10 > 0 ? "-" + unitsMap[number % 10] : "");

		// Example: 342 becomes "three hundred" plus " forty-two", which comes from the tens
		// branch.
		if (number < 1000)
			return unitsMap[number / 100] + " hundred" + (number % 100 > 0 ? " " + (number % 100).AsWords() : "");

		string result = "";
		int thousandGroupIndex = 0;

		// Groups are taken from lowest to highest, and each is placed in front of the result.
		// Example: 1,002,003 gives "three", then "two thousand", then "one million", producing
		// "one million two thousand three". Zero groups are skipped.
		while (number > 0)
		{
			int thisDigit = number % 1000;
			if (thisDigit > 0)
			{
				string str = thisDigit.AsWords();
				if (thousandGroupIndex > 0)
					str = str + " " + thousandsGroupsMap[thousandGroupIndex];

				result = (result.Length > 0) ? (str + " " + result) : str;
			}
			number /= 1000;
			thousandGroupIndex++;
		}
		return result;
	}
}
