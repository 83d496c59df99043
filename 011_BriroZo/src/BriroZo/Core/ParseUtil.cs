using System.Globalization;
using System.Numerics;

namespace BriroZo.Core;

/// <summary>
/// Parses numbers typed by the user. A Failure carries the message to show for the field, named
/// by fieldName.
/// </summary>
public static class ParseUtil
{
	private const NumericOptions SignOptions = NumericOptions.AllowPositives | NumericOptions.AllowNegatives | NumericOptions.AllowZero;

	public static Result<int, string> ParseInteger(string? text, string fieldName, NumericOptions options)
		=> Parse<int>(text, fieldName, options, NumberStyles.Integer, "a whole number");

	public static Result<double, string> ParseDouble(string? text, string fieldName, NumericOptions options)
		=> Parse<double>(text, fieldName, options, NumberStyles.Float | NumberStyles.AllowThousands, "a number");

	public static Result<decimal, string> ParseDecimal(string? text, string fieldName, NumericOptions options)
		=> Parse<decimal>(text, fieldName, options, NumberStyles.Number, "a number");

	/// <summary>
	/// Blank text gives zero when AllowEmpty is set. The sign is checked only when options name at
	/// least one of AllowPositives, AllowNegatives and AllowZero.
	/// </summary>
	private static Result<T, string> Parse<T>(string? text, string fieldName, NumericOptions options, NumberStyles numberStyles, string expected)
		where T : INumber<T>
	{
		if (string.IsNullOrWhiteSpace(text))
		{
			return options.HasFlag(NumericOptions.AllowEmpty)
				       ? new Result<T, string>.Success(T.Zero)
				       : new Result<T, string>.Failure($"{fieldName} is required");
		}

		if (!T.TryParse(text.Trim(), numberStyles, CultureInfo.CurrentCulture, out var value))
			return new Result<T, string>.Failure($"{fieldName} must be {expected}");

		if ((options & SignOptions) != 0)
		{
			if (T.IsNegative(value) && !options.HasFlag(NumericOptions.AllowNegatives))
				return new Result<T, string>.Failure($"{fieldName} cannot be negative");

			if (T.IsZero(value) && !options.HasFlag(NumericOptions.AllowZero))
				return new Result<T, string>.Failure($"{fieldName} cannot be zero");

			if (T.IsPositive(value) && !T.IsZero(value) && !options.HasFlag(NumericOptions.AllowPositives))
				return new Result<T, string>.Failure($"{fieldName} cannot be positive");
		}

		return new Result<T, string>.Success(value);
	}
}
