/*
 * Rounds a value to the nearest multiple of quantizeAmount, with halves going away from zero.
 */
namespace System;

public static class DoubleExtensions
{
	public static double Quantize(this double value, double quantizeAmount)
	{
		if (quantizeAmount <= 0)
			throw new ArgumentException($"{quantizeAmount} must be greater than zero");

		var roundingAmount = (quantizeAmount * 0.5);
		// Adding half a step away from zero and then truncating rounds to nearest. With step 2,
		// 7.3 becomes 8.3, 4.15 truncates to 4, and the result is 8; -7.3 gives -8.
		value += (value < 0 ? -roundingAmount : roundingAmount);
		return (int)(value / quantizeAmount) * quantizeAmount;
	}
}
