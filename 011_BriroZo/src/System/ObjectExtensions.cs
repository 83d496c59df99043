/*
 * Helpers for any object. It tests whether an instance or a Type converts to all or any of the
 * given types. It wraps a value as a one-element or repeated sequence and supports fluent
 * configuration. Map overloads propagate null for each class/struct pairing. ConvertTo converts
 * via TypeDescriptor, and BuildDescription builds text from name–value pairs or from the object's
 * properties. The IEnumerable overloads of CanCastToAll and CanCastToAny copy the types to an
 * array and reuse the params versions.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace System;

public static class ObjectExtensions
{
	public static bool CanCastToAll(this object item, params Type[] types)
	{
		if (types is null)
			throw new ArgumentNullException(nameof(types));

		if (types.Any(type => type is null))
			throw new ArgumentException($"One or more of the provided {nameof(types)} was 'null'.", nameof(types));

		// When item is itself a Type, the test is on that type's assignability, not on the Type
		// object. For example, typeof(string) passes for typeof(object). A null item fails every
		// IsInstanceOfType check. With an empty types array, All returns true and Any returns
		// false.
		var itemAsType = item as Type;
		if (itemAsType is null)
			return types.All(type => type.IsInstanceOfType(item));
		else
			return types.All(type => type.IsAssignableFrom(itemAsType));
	}

	public static bool CanCastToAll(this object item, IEnumerable<Type> types)
	{
		return item.CanCastToAll(types.ToArray());
	}

	public static bool CanCastToAny(this object item, params Type[] types)
	{
		if (types is null)
			throw new ArgumentNullException(nameof(types));

		if (types.Any(type => type is null))
			throw new ArgumentException($"One or more of the provided {nameof(types)} was 'null'.", nameof(types));

		var itemAsType = item as Type;
		if (itemAsType is null)
			return types.Any(type => type.IsInstanceOfType(item));
		else
			return types.Any(type => type.IsAssignableFrom(itemAsType));
	}

	public static bool CanCastToAny(this object item, IEnumerable<Type> types)
	{
		return item.CanCastToAny(types.ToArray());
	}

	[Diagnostics.DebuggerHidden]
	public static IEnumerable<(T instance, int iteration)> Repeat<T>(this T thisObject, int iterations = 1)
	{
		// As an iterator, this method validates iterations only when enumeration starts, not at
		// the call. Repeat(x, 3) yields (x,1), (x,2), (x,3), and 0 yields nothing.
		if (iterations < 0)
			throw new ArgumentOutOfRangeException(nameof(iterations), $"{nameof(iterations)} cannot be negative");
		for (int i = 1; i <= iterations; i++)
			yield return (thisObject, i);
	}

	[Diagnostics.DebuggerHidden]
	public static IEnumerable<T> AsEnumerable<T>(this T thisObject)
	{
		// Even a null value is yielded as the single element.
		yield return thisObject;
	}
	[Diagnostics.DebuggerHidden]
	public static Collections.ObjectModel.ReadOnlyCollection<T> AsReadOnlyEnumerable<T>(this T thisObject)
	{
		return thisObject.AsEnumerable().ToList().AsReadOnly();
	}

	public static T Configure<T>(this T thisObject, Action<T> configureAction)
	{
		configureAction(thisObject);
		return thisObject;
	}

	public static U? Map<T, U>(this T item, Func<T, U?> formatClosure)
		where T : class
		where U : class
	{
		// A null item skips the closure and yields null. For struct item types, item.Value is
		// passed as a plain T.
		return (item is not null) ? formatClosure(item) : null;
	}

	public static U? Map<T, U>(this T? item, Func<T, U?> formatClosure)
		where T : struct
		where U : struct
	{
		return (item is not null) ? formatClosure(item.Value) : null;
	}

	public static U? Map<T, U>(this T item, Func<T, U?> formatClosure)
		where T : class
		where U : struct
	{
		return (item is not null) ? formatClosure(item) : null;
	}

	public static U? Map<T, U>(this T? item, Func<T, U?> formatClosure)
		where T : struct
		where U : class
	{
		return (item is not null) ? formatClosure(item.Value) : null;
	}

	public static TDestination ConvertTo<TDestination>(this object source)
	{
		var destinationType = typeof(TDestination);
		var sourceConverter = ComponentModel.TypeDescriptor.GetConverter(source);
		// The source's own converter is preferred. Otherwise the destination type's converter
		// parses the source, and its ConvertFrom throws NotSupportedException when it cannot.
		if (sourceConverter.CanConvertTo(destinationType))
			return (TDestination)sourceConverter.ConvertTo(source, destinationType)!;
		else
			return (TDestination)ComponentModel.TypeDescriptor.GetConverter(destinationType).ConvertFrom(source)!;
	}

	public static string BuildDescription(this object instance, bool useFullName, params (string property, object? value)[] paramInfos)
	{
		var description = new Text.StringBuilder((useFullName ? instance.GetType().FullName : instance.GetType().Name) + " {");
		// Despite its name, isFirst becomes true after the first pair is written. A comma is
		// therefore placed before every later pair.
		bool isFirst = false;
		// With no explicit pairs, every TypeDescriptor property is listed by display name and
		// current value. Example: passing ("X", 1) and ("Y", null) on a Point gives "Point {X=1,
		// Y={null}}".
		foreach ((var property, var value) in paramInfos.Length != 0 ? paramInfos : ComponentModel.TypeDescriptor.GetProperties(instance).OfType<ComponentModel.PropertyDescriptor>().Select(property => (property.DisplayName, property.GetValue(instance) )).ToArray())
		{
			if (isFirst)
				description.Append(", ");
			else
				isFirst = true;

			description.Append($"{property}={value ?? "{null}"}");
		}
		description.Append("}");

		return description.ToString();
	}
}
