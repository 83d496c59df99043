/*
 * An abstract base shared by the read-only, null, invalid-value, already-set and not-initialized
 * property exceptions.
 */
namespace BriroZo.Core.Exceptions;
public abstract class PropertyException(string message) : Exception(message);
