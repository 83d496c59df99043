/*
 * An exception whose message lowercases the key type, so "Name" reads "same name".
 */
namespace BriroZo.Core.Exceptions;
public class DuplicateKeyException(string keyType) : Exception("An item with the same " + keyType.ToLower() + " already exists")
{
}
