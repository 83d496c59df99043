using System;
using System.Text;

namespace BriroZo.Core.Formatters
{
	/// <summary>
	/// Provides conversion from integer to Excel style column letters (A-Z, AA-ZZ, AAA-ZZZ, etc.).
	/// </summary>
	public static class AlphaIndex
	{
		/// <summary>
		/// Converts an integer to a bijective base-26 alpha index string with configurable letter count.
		/// </summary>
		/// <param name="value">The integer value to convert (must be >= 1).</param>
		/// <param name="letterCount">The number of letters to use (e.g., 5 for A-E only, 26 for A-Z).</param>
		/// <returns>A string representing the alpha index using only the specified letter range.</returns>
		/// <remarks>
		/// For letterCount=5: 1=A, 2=B, 3=C, 4=D, 5=E, 6=AA, 7=AB, ..., 30=EE, 31=AAA
		/// For letterCount=26: 1=A, 2=B, ..., 26=Z, 27=AA, 28=AB, etc.
		/// This matches the behavior of Excel column headers (when letterCount=26).
		/// </remarks>
		public static string FromInt(int value, int letterCount = 26, bool useLowercase = false)
		{
			if (value <= 0)
			{
				throw new ArgumentException("Value must be positive", nameof(value));
			}

			// letterCount limits the alphabet: with 5, only A to E are used, and 6 becomes "AA".
			if (letterCount <= 0 || letterCount > 26)
			{
				throw new ArgumentException("Value must be between 1 and 26", nameof(letterCount));
			}

			char baseChar = useLowercase
				? 'a'
				: 'A';

			var result = new StringBuilder();
			int num = value;

			do
			{
				// Decrementing first makes the numbering bijective, with no zero digit. With 26
				// letters, 28 gives 27, remainder 1 "B", then 0, remainder 0 "A", so the result is
				// "AB".
				num--;
				int remainder = num % letterCount;
				char character = (char)(baseChar + remainder);
				result.Insert(0, character);
				num /= letterCount;
			} while (num > 0);

			return result.ToString();
		}
	}
}
