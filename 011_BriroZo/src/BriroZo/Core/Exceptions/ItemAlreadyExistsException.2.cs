/*
 * An exception with a fixed message for adding an item the collection already holds.
 */
namespace BriroZo.Core.Exceptions;
public class ItemAlreadyExistsException() : Exception("Item already exists in the collection") { }
