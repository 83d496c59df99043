/*
 * An exception with a fixed message, raised when an item would become its own descendant.
 */
namespace BriroZo.Core.Exceptions;
public class DescendantOfSelfException() : Exception("Item cannot be a descendant of itself") { }
