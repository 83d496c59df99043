/*
 * Declares the attribute that overrides a class's key in HeterogeneousItemsConverter maps, and the
 * shared serializer settings: no embedded type names, compact output, nulls omitted, and the
 * custom contract resolver.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace BriroZo.Core.Json;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class TypePersistenceKeyAttribute(string typePersistenceKey) : Attribute
{
    public string TypePersistenceKey { get; } = typePersistenceKey.TrimToNull() ?? throw new ArgumentException("typePersistenceKey can't be null or whitespace-only");
}

public static class Defaults
{
    readonly static public JsonSerializerSettings SerializerSettings = new()
    {
        TypeNameHandling = TypeNameHandling.None,
        Formatting = Formatting.None,
        NullValueHandling = NullValueHandling.Ignore,
        ContractResolver = DefaultContractResolver.Current,
    };
}
