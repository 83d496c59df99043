/*
 * An exception that quotes the name of the bad value, which defaults to "Value".
 */
namespace BriroZo.Core.Exceptions;

public class NullOrWhitespaceException(string valueName="Value") : Exception($"'{valueName}' cannot be null, empty or whitespace-only")
{
}
