/*
 * Produces new AttributeCollection instances with attributes added or removed, leaving the source
 * collection as it was. Lookups go by type through OfType, so derived attribute types match too.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.ComponentModel;

public static class AttributeCollectionExtensions
{
	public static AttributeCollection Adding(this AttributeCollection attributes, params Attribute[] attributesToAdd)
	{
		var attributeList = new Collections.Generic.List<Attribute>(attributes.OfType<Attribute>());
		attributeList.AddMany(attributesToAdd);
		return new AttributeCollection(attributeList.ToArray());
	}

	public static AttributeCollection Removing(this AttributeCollection attributes, params Attribute[] attributesToRemove)
	{
		var attributeList = new Collections.Generic.List<Attribute>(attributes.OfType<Attribute>());
		foreach (var attributeToRemove in attributesToRemove)
			attributeList.Remove(attributeToRemove);
		return new AttributeCollection(attributeList.ToArray());
	}

	public static bool TryGetAttribute<T>(this AttributeCollection attributes, [NotNullWhen(true)] out T? attribute)
		where T : Attribute
	{
		// When several attributes match T, only the first in collection order is returned.
		attribute = attributes.OfType<T>().FirstOrDefault();
		return attribute is not null;
	}

	public static bool HasAttribute<T>(this AttributeCollection attributes)
		where T : Attribute
	{
		return attributes.OfType<T>().Any();
	}
}
