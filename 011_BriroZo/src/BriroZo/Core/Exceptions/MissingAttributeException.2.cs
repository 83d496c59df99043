/*
 * An exception giving the full names of the missing attribute type and the target type.
 */
namespace BriroZo.Core.Exceptions;
public class MissingAttributeException<TAttribute>(Type targetType) : Exception($"Missing {typeof(TAttribute).FullName} on {targetType.FullName}") where TAttribute : Attribute;
