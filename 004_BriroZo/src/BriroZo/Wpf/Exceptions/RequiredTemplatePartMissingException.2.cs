/*
 * Exception for a template that lacks a required named part; it keeps the part name and expected
 * type and puts both in its message.
 */
namespace BriroZo.Wpf.Exceptions;

public class RequiredTemplatePartMissingException : Exception
{
    public readonly string PartName;

    public readonly Type ExpectedType;

    public RequiredTemplatePartMissingException(string partName, Type expectedType)
        : base($"A part of type '{expectedType}' with the name '{partName}' was not found in the template")
    {
        PartName = partName;
        ExpectedType = expectedType;
    }
}
