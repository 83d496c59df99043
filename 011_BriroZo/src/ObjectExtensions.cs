using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;

// ReSharper disable once CheckNamespace

/// <summary>
/// Object related extension methods grouped into a custom static class
/// </summary>
public static class ObjectExtensions {
    /// <summary>
    /// Returns 'true' if the current object can cast to *ALL* of the desired types. For compound objects such as a dictionary or tuple,
    /// this would be the equivalent of a value type having the prerequisite "where TValue1 : struct0, struct1..structN" for all values
    /// in the type
    /// </summary>
    public static bool CanCastToAll (this object item, params Type[] types) {
        // An empty 'types' array makes All return true for any item, including null.
        if (types == null) {
            throw new ArgumentNullException(nameof(types));
        }

        if (types.Any(type => type == null)) {
            throw new ArgumentException("One or more of the provided types was 'null'.", nameof(types));
        }

        // A type is assignable from another type if the other type is the same or derived from the type.
        // (e.g., typeof(object).IsAssignableFrom(typeof(string)) returns true.)

        // If 'item' is a type or reflection type instance then we need to check assignability to be able to see if target
        // type is matching that of this type or is derived from it. In other words, an object of type typeof(string) is
        // actually a Type and a check on all types in its base type hierarchy will fail for it if we don't check that the
        // underlying type matches or derives the type being tested.
        if (item is Type itemAsType) {
            // For a Type item, the question is about the type it names. typeof(string) passes for
            // typeof(object) but fails for typeof(Type), even though the object itself is a Type.
            return types.All(type => type.IsAssignableFrom(itemAsType));
        }

        // IsInstanceOfType is false for a null item, so null fails whenever at least one type is
        // given.
        return types.All(type => type.IsInstanceOfType(item));
    }

    /// <summary>
    /// Overload of 'CanCastToAll(, types param Type[])' that accepts an IEnumerable instead of an array
    /// </summary>
    public static bool CanCastToAll (this object item, IEnumerable<Type> types) => item.CanCastToAll(types.ToArray());

    /// <summary>
    /// Returns 'true' if the current object can cast to *ANY* of the desired types. For compound objects such as a dictionary or tuple,
    /// this would be the equivalent of a value type having the prerequisite "TValue1 : struct0 || struct1 ... || structN" for all values
    /// in the type
    /// </summary>
    public static bool CanCastToAny (this object item, params Type[] types) {
        // With an empty 'types' array, Any is false for every item.
        if (types == null) {
            throw new ArgumentNullException(nameof(types));
        }

        if (types.Any(type => type == null)) {
            throw new ArgumentException("One or more of the provided types was 'null'.", nameof(types));
        }

        // If 'item' is a type or reflection type instance then we need to check assignability to be able to see if target
        // type is matching that of this type or is derived from it. In other words, an object of type typeof(string) is
        // actually a Type and a check on all types in its base type hierarchy will fail for it if we don't check that the
        // underlying type matches or derives the type being tested.
        if (item is Type itemAsType) {
            // As in CanCastToAll, a Type item is tested by the type it names, not as a Type
            // object.
            return types.Any(type => type.IsAssignableFrom(itemAsType));
        }

        // A null item matches no type.
        return types.Any(type => type.IsInstanceOfType(item));
    }

    /// <summary>
    /// Overload of 'CanCastToAny(, types param Type[])' that accepts an IEnumerable instead of an array
    /// </summary>
    public static bool CanCastToAny (this object item, IEnumerable<Type> types) => item.CanCastToAny(types.ToArray());

    /// <summary>
    /// Returns 'this' object 'iterations' times as an IEnumerable where the 2nd item of the tuple is the current
    /// iteration
    /// </summary>
    [DebuggerHidden]
    public static IEnumerable<(T, int)> Repeat<T> (this T thisObject, int iterations = 1) {
        // This is an iterator, so the check runs only when enumeration starts, not when Repeat is
        // called.
        if (iterations < 0) {
            throw new ArgumentOutOfRangeException(nameof(iterations), "iterations cannot be negative");
        }

        // Counting is 1-based: Repeat(3) yields (x, 1), (x, 2), (x, 3), and zero yields nothing.
        int count = 1;
        while (count <= iterations) {
            yield return (thisObject, count);
            ++count;
        }
    }

    /// <summary>
    /// Wraps 'this' object in an IEnumerable and returns it
    /// </summary>
    /// <param name="thisObject">The clouser-style parameter that indicates whether or not the extended method is invoked on an
    /// instance, which in this case must not be null</param>
    [DebuggerHidden]
    public static IEnumerable<T> AsEnumerable<T> (this T thisObject) {
        // Deferred, and yields exactly one element even when thisObject is null.
        yield return thisObject;
    }

    /// <summary>
    /// Wraps 'this' object in an IEnumerable and returns it as a readonly list
    /// <see cref="AsEnumerable{T}"/>
    /// </summary>
    [DebuggerHidden]
    public static ReadOnlyCollection<T> AsReadOnlyEnumerable<T> (this T thisObject) => thisObject.AsEnumerable().ToList().AsReadOnly();

    /// <summary>
    /// Invokes a lambda on the instance provided and returns the provided instance. This allows for setting properties
    /// or invoking methods on the object inline and returning the instance as-is for immediate use in the C# expression.
    /// </summary>
    /// <param name="thisObject">The clouser-style parameter that indicates whether or not the extended method is invoked on an
    /// instance, which in this case must not be null</param>
    /// <param name="configureAction">The action to take on the instance prior to returning it</param>
    public static T Configure<T> (this T thisObject, Action<T> configureAction) {
        // If the action throws, the exception propagates and the instance is not returned.
        configureAction(thisObject);
        return thisObject;
    }
    
    /// <summary>
    /// Returns null if 'this' object is null. Otherwise, it returns the result of 'formatClosure' invoked on the instance.
    /// </summary>
    /// <param name="item">The instance to test for NULL</param>
    /// <param name="formatClosure">The method to invoke on the instance if 'item' was not null</param>
    public static U? Map<T, U>(this T? item, Func<T, U?> formatClosure) where T : class where U : class
        => item == null ? null : formatClosure(item);

    /// <summary>
    /// Returns null if 'this' object is null. Otherwise, it returns the result of 'formatClosure' invoked on the instance.
    /// </summary>
    /// <param name="item">The instance to test for NULL</param>
    /// <param name="formatClosure">The method to invoke on the instance if 'item' was not null</param>
    public static U? Map<T, U>(this T? item, Func<T, U?> formatClosure) where T : class where U : struct
        => item == null ? null : formatClosure(item);

    /// <summary>
    /// Returns null if 'this' object is null. Otherwise, it returns the result of 'formatClosure' invoked on the instance.
    /// </summary>
    /// <param name="item">The instance to test for NULL</param>
    /// <param name="formatClosure">The method to invoke on the instance if 'item' was not null</param>
    public static U? Map<T, U>(this T? item, Func<T, U> formatClosure) where T : struct where U : class
        => item == null ? null : formatClosure(item.Value);

    /// <summary>
    /// Returns null if 'this' object is null. Otherwise, it returns the result of 'formatClosure' invoked on the instance.
    /// </summary>
    /// <param name="item">The instance to test for NULL</param>
    /// <param name="formatClosure">The method to invoke on the instance if 'item' was not null</param>
    public static U? Map<T, U>(this T? item, Func<T, U?> formatClosure) where T : struct where U : struct
        => item == null ? null : formatClosure(item.Value);

    /// <summary>
    /// Runs a type converter on the specified object and returns a new instance of the desired type
    /// <remarks>Arbitrarily precise float data may get truncated to an integer type such 132.51 converting to 132 as an int</remarks>
    /// </summary>
    /// <param name="source">The object to convert</param>
    public static TDestination ConvertTo<TDestination>(this object source) {
        // The source's own converter is tried first. Only if it cannot produce the destination
        // type is the destination's converter asked to convert from the source. By default, either
        // one throws NotSupportedException for an unsupported conversion.
        Type destinationType = typeof(TDestination);
        TypeConverter sourceConverter = TypeDescriptor.GetConverter(source!);
        if (sourceConverter.CanConvertTo(destinationType)) {
            return (TDestination)sourceConverter.ConvertTo(source, destinationType)!;
        } else {
            TypeConverter destinationConverter = TypeDescriptor.GetConverter(destinationType);
            return (TDestination)destinationConverter.ConvertFrom(source)!;
        }
    }

    /// <summary>
    /// Returns a human readable string describing the instance and optionally data contained within it
    /// </summary>
    public static string BuildDescription (
            this object instance,
            bool useFullName,
            params (string DisplayName , object? Value)[] paramInfos)
    {
        // FullName includes the namespace, as in "System.String" versus "String".
        string instanceName = useFullName ? instance.GetType().FullName! : instance.GetType().Name;
        StringBuilder resultBuilder = new StringBuilder(instanceName + " {");
        
        // Set after the first entry so that ", " goes only between entries.
        bool firstTime = false;
        // Explicit paramInfos take precedence. Only when none are given is every property read
        // through TypeDescriptor, which runs each getter and lets its exceptions propagate. The
        // output looks like "Point {X=1, Y={null}}".
        var info = paramInfos.Length>0 ? paramInfos : TypeDescriptor.GetProperties(instance).OfType<PropertyDescriptor>()
                .Select(property => (property.DisplayName, property.GetValue(instance))).ToArray();
        foreach ((string paramName , object? paramValue) in info) {
            if (firstTime) {
                resultBuilder.Append(", ");
            } else {
                firstTime = true;
            }

            // Null values print as "{null}", and all others use their ToString.
            resultBuilder.Append($"{paramName}={paramValue ?? "{null}"}");
        }

        resultBuilder.Append("}");

        return resultBuilder.ToString();
    }
}
