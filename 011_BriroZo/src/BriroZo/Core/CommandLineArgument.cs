namespace BriroZo.Core;

/// <summary>
/// One argument from the command line. A switch may be written as "/Name", "-Name" or "--Name",
/// optionally followed by ":value" or "=value".
/// </summary>
public class CommandLineArgument
{
	public CommandLineArgument(string rawArgument)
	{
		RawArgument = rawArgument ?? throw new ArgumentNullException(nameof(rawArgument));

		var nameAndValue = rawArgument.TrimStart('/', '-');
		var separatorIndex = nameAndValue.IndexOfAny([':', '=']);
		Name = separatorIndex < 0 ? nameAndValue : nameAndValue[..separatorIndex];
	}

	public string RawArgument { get; }

	public string Name { get; }

	/// <summary>
	/// True when the argument's name is the given one, ignoring case and the switch prefix.
	/// </summary>
	public bool Matches(string name) => string.Equals(Name, name, StringComparison.OrdinalIgnoreCase);

	public override string ToString() => RawArgument;
}
