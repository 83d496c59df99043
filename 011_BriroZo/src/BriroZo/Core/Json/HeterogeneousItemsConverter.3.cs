/*
 * Reads and writes a list of mixed concrete types as a JSON array of wrapper objects, each holding
 * a type key and the item payload, e.g. [{"shapeType":"Circle","shape":{...}}] for a base type
 * named Shape. The generic subclass supplies the tag name and a two-way map between keys and
 * concrete types, built by reflection once per base type. Reading maps key to type, and writing
 * maps the exact runtime type back to key.
 */
using BriroZo.Core.Collections;
using Newtonsoft.Json;
using Serilog;
using System.Collections;
using System.Reflection;

namespace BriroZo.Core.Json;

public abstract class HeterogeneousItemsConverter : JsonConverter
{
    public abstract string ItemTag { get; }
    public string ItemTypeTag => $"{ItemTag}Type";

    public abstract TwoWayLookup<string, Type> TypeKeyLookup { get; }

    public override bool CanConvert(Type objectType) => false;

    public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        // An existing list is filled in place, so decoded items are appended after whatever it
        // already holds; otherwise a fresh instance of the target type is created.
        IList? container = (existingValue ?? Activator.CreateInstance(objectType)) as IList;
        if (container == null)
            throw new JsonReaderException("Failed to create IList");

        reader.ValidateToken(JsonToken.StartArray, skipIfNull: true);
        while (reader.TokenType == JsonToken.StartObject)
        {
            reader.Read(); // Object start.

            // The type property is read before the payload, so each wrapper must list it first.
            string itemType = reader.ReadPropertyNamed<string>(ItemTypeTag);
            if (TypeKeyLookup.Forward.TryGetValue(itemType, out Type? type))
            {
                reader.ValidatePropertyNamed(ItemTag);
                object? item = serializer.Deserialize(reader, type);
                container.Add(item);
            }
            else
            {
                Log.Error($"Encountered unknown {nameof(itemType)} value '{itemType}' while decoding JSON for {objectType.FullName}");
                reader.ValidatePropertyNamed(ItemTag);
                // Unknown keys are logged and their payload skipped, so one unrecognized item does
                // not abort the rest of the array.
                reader.Skip();
            }

            // These two reads assume nothing follows the payload inside the wrapper; they step
            // past its closing brace and onto the next wrapper or the array's end, which stops the
            // loop.
            reader.Read();  // Closing brace.
            reader.Read(); // Next object, or end of array.
        }

        return container;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        if (value is not IEnumerable container)
            throw new JsonWriterException("Value is not enumerable");

        writer.WriteStartArray();

        foreach (object? item in container)
        {
            if (item == null)
                continue;

            var itemType = item.GetType();
            // Matches the exact runtime type, so a subclass missing from the map throws instead of
            // reusing a base type's key; null items were dropped above.
            if (TypeKeyLookup.Reverse.TryGetValue(itemType, out string? typeKey))
            {
                // We're inside the array.
                writer.WriteStartObject();
                writer.WritePropertyName(ItemTypeTag);
                writer.WriteValue(typeKey);
                writer.WritePropertyName(ItemTag);

                serializer.Serialize(writer, item);

                writer.WriteEndObject();
            }
            else
                throw new Exception($"Encountered unknown type '{itemType.FullName}' while serializing");
        }
        writer.WriteEndArray();
    }
}

public class HeterogeneousItemsConverter<TBaseType> : HeterogeneousItemsConverter
{
    static Dictionary<Type, TwoWayLookup<string, Type>> _cache = [];

    private static TwoWayLookup<string, Type> GetTypeKeyLookup()
    {
        if (_cache.TryGetValue(typeof(TBaseType), out TwoWayLookup<string, Type>? cached))
            return cached;

        // The lookup enters the cache before it is filled. It takes every non-abstract type in the
        // base type's assembly that is assignable to the base type, including the base type
        // itself, keyed by its TypePersistenceKey attribute or else its class name.
        var lookup = new TwoWayLookup<string, Type>([]);
        _cache[typeof(TBaseType)] = lookup;
        var classesWithPersistenceKey =
            from t in typeof(TBaseType).Assembly.GetTypes()
            where !t.GetTypeInfo().IsAbstract &&
                                  t.IsAssignableTo(typeof(TBaseType))
            select t;

        foreach (var concreteType in classesWithPersistenceKey)
        {
            var typePersistenceKey = concreteType.GetCustomAttribute<TypePersistenceKeyAttribute>()?.TypePersistenceKey ?? concreteType.Name;
            lookup.Add(typePersistenceKey, concreteType);
        }
        return lookup;
    }

    public HeterogeneousItemsConverter() : base()
    {
        string baseTypeName = typeof(TBaseType).Name;

        // Lower-cases only the first letter: Shape gives the tag shape and the type tag shapeType.
        ItemTag = baseTypeName.Length > 1 ?
            char.ToLower(baseTypeName[0]) + baseTypeName.Substring(1) :
            baseTypeName.ToLower();

        TypeKeyLookup = GetTypeKeyLookup();
    }

    public override string ItemTag { get; }
    public override TwoWayLookup<string, Type> TypeKeyLookup { get; }
}
