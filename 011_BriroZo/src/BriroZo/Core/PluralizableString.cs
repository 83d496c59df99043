namespace BriroZo.Core;

/// <summary>
/// A noun in its singular and plural forms. Without an explicit plural, an "s" is appended.
/// </summary>
public class PluralizableString
{
	public PluralizableString(string singularValue, string? pluralValue = null)
	{
		SingularValue = singularValue ?? throw new ArgumentNullException(nameof(singularValue));
		PluralValue = pluralValue ?? singularValue + "s";
	}

	public string SingularValue { get; }
	public string PluralValue { get; }

	/// <summary>
	/// The singular form for a count of exactly one, the plural otherwise; with includeCount the
	/// count is put in front, e.g. "3 feet".
	/// </summary>
	public string GetValue(double count, bool includeCount)
	{
		var value = count == 1 ? SingularValue : PluralValue;
		return includeCount ? $"{count} {value}" : value;
	}

	public override string ToString() => SingularValue;
}
