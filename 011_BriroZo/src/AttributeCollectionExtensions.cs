using System.ComponentModel;

// ReSharper disable once CheckNamespace

/// <summary>
/// AttributeCollection related extension methods grouped into a custom static class
/// </summary>
public static class AttributeCollectionExtensions {
    /// <summary>
    /// Similar to AttributeCollection.Add() except that this will return new list with the specified attributes added
    /// vs. modify the existing attribute collection
    /// </summary>
    public static AttributeCollection Adding (this AttributeCollection attributes, params Attribute[] attributesToAdd) {
        // Copies into a new list so the source collection is never modified.
        List<Attribute> attributeList = new(attributes.OfType<Attribute>());
        attributeList.AddMany(attributesToAdd);
        return new AttributeCollection(attributeList.ToArray());
    }

    /// <summary>
    /// Similar to AttributeCollection.Remove() except that this will return new list with the specified attributes removed
    /// vs. modify the existing attribute collection
    /// </summary>
    public static AttributeCollection Removing (this AttributeCollection attributes, params Attribute[] attributesToRemove) {
        List<Attribute> attributeList = new(attributes.OfType<Attribute>());
        foreach (Attribute attribute in attributesToRemove) {
            // List.Remove drops only the first equal entry and silently ignores attributes that
            // are absent. Attribute equality compares type and field values, not references.
            attributeList.Remove(attribute);
        }

        return new AttributeCollection(attributeList.ToArray());
    }

    /// <summary>
    /// This provides a shortcut for getting an attribute from an AttributeCollection without having to deal with enumerating,
    /// casting or working with a collection with one item in it just to get a null if it was missing.
    /// </summary>
    /// <remarks>
    /// Note, the Reflection.CustomAttributeExtensions has an "GetCustomAttribute[s]" and a "IsDefined" that takes in a
    /// Reflection.MemberInfo, which is used for getting a or getting the presence of an attribute on a field at runtime,
    /// which will be overkill if the attribute is already attached to an instance. It's also overkill if you just want a
    /// simple yes or no on the presence of that attribute.
    /// 
    /// This is a shortcut for…
    /// Attributes.OfType<TAttribute>().FirstOrDefault()
    /// …and…
    /// bool CollectionHasAttribute = Attributes.OfType<TAttribute>().Any()
    /// </remarks>
    public static bool TryGetAttribute<T> (this AttributeCollection attributes, out T? attribute)
            where T : Attribute {
        // OfType<T> also matches attributes derived from T, and the first one in collection order
        // wins.
        T? firstAttribute = attributes.OfType<T>().FirstOrDefault();
        attribute = firstAttribute ?? default;
        // When there is no match, 'attribute' is null and the result is false.
        return firstAttribute != null;
    }

    /// <summary>
    /// This provides a shortcut for getting an attribute from an AttributeCollection without having to deal with enumerating,
    /// casting or working with a collection with one item in it just to get a null if it was missing.
    /// </summary>
    /// <remarks>
    /// Note, the Reflection.CustomAttributeExtensions has an "GetCustomAttribute[s]" and a "IsDefined" that takes in a
    /// Reflection.MemberInfo, which is used for getting a or getting the presence of an attribute on a field at runtime,
    /// which will be overkill if the attribute is already attached to an instance. It's also overkill if you just want a
    /// simple yes or no on the presence of that attribute.
    /// 
    /// This is a shortcut for…
    /// Attributes.OfType<TAttribute>().Any()
    /// </remarks>
    public static bool HasAttribute<T> (this AttributeCollection attributes)
            where T : Attribute
        => attributes.OfType<T>().Any();
}
