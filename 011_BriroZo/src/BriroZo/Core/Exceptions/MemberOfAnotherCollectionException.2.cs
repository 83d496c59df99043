/*
 * An exception with a fixed message for an item that already belongs to another collection.
 */
namespace BriroZo.Core.Exceptions;
public class MemberOfAnotherCollectionException() : Exception("Item already a member of another collection") { }
