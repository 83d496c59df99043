/*
 * An exception that reports the expected and received types by full name, and SubclassesAllowed
 * records whether derived types would have been accepted. The object overload uses the runtime
 * type, so passing a string against typeof(Stream) names System.String.
 */
namespace BriroZo.Core.Exceptions;

public class UnsupportedTypeException : Exception
{
    public readonly bool SubclassesAllowed;

    static string BuildMessage(Type expectedType, Type receivedType, bool subclassesAllowed)
    {
        // The subclass clause appears in the message only when derived types count as acceptable.
        string subclasses = subclassesAllowed ? " or one if its subclasses" : string.Empty;
        return $"Expected a '{expectedType.FullName}'{subclasses} but received a {receivedType.FullName}";
    }
    public UnsupportedTypeException(Type expectedType, object receivedObject, bool subclassesAllowed = true)
        : this(expectedType, receivedObject.GetType(), subclassesAllowed)
    {}

    public UnsupportedTypeException(Type expectedType, Type receivedType, bool subclassesAllowed = true)
        : base(BuildMessage(expectedType, receivedType, subclassesAllowed))
    {
        SubclassesAllowed = subclassesAllowed;
    }
}
