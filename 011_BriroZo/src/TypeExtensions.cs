using System.Reflection;
using BriroZo.Core.Attributes;
using BriroZo.Core.Exceptions;

// ReSharper disable once CheckNamespace

/// <summary>
/// Type and MemberInfo related extension methods grouped into a custom static class
/// </summary>
public static class TypeExtensions {
    /// <summary>
    /// Like GetCustomAttribute, but throws MissingAttributeException instead of returning null
    /// </summary>
    public static TAttribute GetRequiredCustomAttribute<TAttribute> (this MemberInfo member, bool inherit = true)
            where TAttribute : Attribute
        => member.GetCustomAttribute<TAttribute>(inherit)
           ?? throw new MissingAttributeException<TAttribute>(member as Type ?? member.DeclaringType!);

    /// <summary>
    /// The type's name preceded by the names of the types it is nested in, separated by dots,
    /// e.g. "Outer.Inner"
    /// </summary>
    public static string GetNestedClassPath (this Type type)
        => type.DeclaringType is { } declaringType
               ? declaringType.GetNestedClassPath() + "." + type.Name
               : type.Name;

    /// <summary>
    /// The TypeDescriptionAttribute's text, or the type's name split at camel case when it has none
    /// </summary>
    public static string GetDescription (this Type type, bool inherit = true)
        => type.GetCustomAttribute<TypeDescriptionAttribute>(inherit)?.Description
           ?? type.Name.SeparateCamelCase();
}
