/*
 * Customizes how Newtonsoft.Json builds member contracts. It drops the HasErrors property that
 * ObservableValidator declares. Collection members other than strings are written only when their
 * current value passes a runtime check. Callers share the Current instance, which
 * Defaults.SerializerSettings plugs in.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Collections;
using System.Reflection;

namespace BriroZo.Core.Json;

public class DefaultContractResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
{
    protected DefaultContractResolver()
    { }

    public static readonly DefaultContractResolver Current = new();

    protected override JsonProperty CreateProperty(MemberInfo memberInfo, MemberSerialization memberSerialization)
    {
        var property = base.CreateProperty(memberInfo, memberSerialization);
        // Matches only the HasErrors declared on ObservableValidator itself; same-named members on
        // other types are left alone.
        if ("HasErrors" == memberInfo.Name && typeof(ObservableValidator) == memberInfo.DeclaringType)
        {
            property.Ignore();
        }
        else if (property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
        {
            // Runs on every write: the member's current value must report Any() to be written; a
            // null value fails both type tests and falls through to true.
            property.ShouldSerialize = instance =>
            {
                if (memberInfo is FieldInfo field && field.GetValue(instance) is IEnumerable fieldValue)
                    return fieldValue.Any();
                else if (memberInfo is PropertyInfo propInfo && propInfo.GetValue(instance) is IEnumerable propValue)
                    return propValue.Any();

                return true;    // Unexpected type. Something's wrong. Continue serializing
            };
        }

        return property;
    }
}

public static class JsonPropertyExtensions
{
    public static void Ignore(this JsonProperty jsonProperty) =>
        jsonProperty.ShouldSerialize = _ => false;
}
