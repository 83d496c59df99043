/*
 * Exception for a named template part whose actual type differs from the expected one; it keeps
 * the name and both types and puts all three in its message.
 */
namespace BriroZo.Wpf.Exceptions;

public class TemplatePartTypeMismatchException : Exception
{
    public readonly string PartName;

    public readonly Type ActualType;

    public readonly Type ExpectedType;

    public TemplatePartTypeMismatchException(string partName, Type actualType, Type expectedType)
        : base($"The part named '{partName}' is of type '{actualType}' which does not match the expected type '{expectedType}'")
    {
        PartName = partName;
        ExpectedType = expectedType;
        ActualType = actualType;
    }
}
