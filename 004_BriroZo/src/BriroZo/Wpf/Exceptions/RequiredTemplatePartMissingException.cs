
namespace BriroZo.Wpf.Exceptions;

/// <summary>
/// Represents an exception thrown if a required <see cref="TemplatePartAttribute"/> is not found on a control template.
/// </summary>
/// <param name="partName">The required part name.</param>
/// <param name="expectedType">The required part type.</param>
public class RequiredTemplatePartMissingException(string partName, Type expectedType) : Exception($"A part of type '{expectedType}' with the name '{partName}' was not found in the template")
{
    /// <summary>
    /// Gets the name of the part.
    /// </summary>
    public readonly string PartName = partName;
    /// <summary>
    /// Gets the type of the part.
    /// </summary>
    public readonly Type ExpectedType = expectedType;
}

/// <summary>
/// Represents an exception thrown if a <see cref="TemplatePartAttribute"/> has a type that is not the same, or a subclass of, the type specified on the <see cref="TemplatePartAttribute"/>.
/// </summary>
/// <param name="partName">The required part name.</param>
/// <param name="actualType">The actual type of the found part.</param>
/// <param name="expectedType">The specified type expected to be found.</param>
public class TemplatePartTypeMismatchException(string partName, Type actualType, Type expectedType) : Exception($"The part named '{partName}' is of type '{actualType}' which does not match the expected type '{expectedType}'")
{
    /// <summary>
    /// Gets the name of the part.
    /// </summary>
    public readonly string PartName = partName;
    /// <summary>
    /// Gets the type of the part.
    /// </summary>
    public readonly Type ExpectedType = expectedType;
    /// <summary>
    /// Gets the actual type of the part.
    /// </summary>
    public readonly Type ActualType = actualType;
}
