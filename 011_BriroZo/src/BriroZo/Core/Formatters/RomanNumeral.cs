/*
 * Converts between integers and Roman numerals using one table ordered from largest value to
 * smallest. FromInt greedily appends each component while the remainder allows, skipping the
 * two-letter subtractive pairs when additiveOnly is set. So 1994 gives MCMXCIV, or MDCCCCLXXXXIIII
 * when additive only; zero gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BriroZo.Core.Formatters
{
	// https://stackoverflow.com/a/34251212
	public static class RomanNumeral
	{
		// https://en.wiktionary.org/wiki/Appendix:Roman_numerals#Table_of_Symbols
		private enum Notation
		{
			Additive,
			Subtractive
		}

		private static readonly List<(string numeral, int value, Notation notation)> componentValues =
		[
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
			("I", 1, Notation.Additive)
		];

		public static string FromInt(int number, bool additiveOnly = false)
		{
			if (number < 0)
			{
				throw new Exception("Number must not be negative");
			}

			var numeral = new StringBuilder();

			foreach (var (componentText, componentValue, notation) in componentValues)
			{
				if (additiveOnly && notation == Notation.Subtractive)
				{
					continue;
				}

				while (number >= componentValue)
				{
					numeral.Append(componentText);
					number -= componentValue;
				}
			}

			return numeral.ToString();
		}

		public static int ToInt(string romanNumeral)
		{
			var number = 0;
			var index = 0;

			foreach (var (componentText, componentValue, _) in componentValues)
			{
				// Single letters may repeat, but a two-letter pair is taken at most once before
				// moving to the next smaller component; text not consumed in order, such as "IIV",
				// leaves index short of the length and throws below, while an empty string returns
				// 0.
				while (romanNumeral[index..].StartsWith(componentText))
				{
					number += componentValue;
					index += componentText.Length;

					if (componentText.Length is not 1)
					{
						break;
					}
				}
			}

			if (index != romanNumeral.Length)
			{
				throw new Exception("Invalid Roman numeral");
			}

			return number;
		}
	}
}
