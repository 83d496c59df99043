/*
 * Wraps a reference to a NarrativeType, keyed by Guid with a string display value, and supplies
 * the JSON converter used by the NarrativeType field of Narrative. Reading accepts either a bare
 * string, kept only as the display value, or an object that is deserialized normally.
 */
using BriroZo.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace TorraRa.Model;

/// <summary>Lookup table for <see cref="NarrativeType"/>.</summary>
public sealed class NarrativeTypeLookupRef : LookupRef<Guid, string, NarrativeType>
{
    /// <summary>
    /// Provides JSON Conversion for <see cref="NarrativeType"/>
    /// </summary>
    public class Converter: JsonConverter<NarrativeTypeLookupRef>
    {
        public override void WriteJson(JsonWriter writer, NarrativeTypeLookupRef? value, JsonSerializer serializer)
        {
            // Writes the reference using the serializer's normal handling.
            serializer.Serialize(writer, value);
        }

        public override NarrativeTypeLookupRef? ReadJson(JsonReader reader, Type objectType, NarrativeTypeLookupRef? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.String:
                    {
                        // A plain string becomes a reference with only its display value set, and
                        // the key is left at its default.
                        var value = (string)reader.Value!;

                        var narrativeTypeRef = new NarrativeTypeLookupRef();

                        narrativeTypeRef.DisplayValue = value;

                        return narrativeTypeRef;
                    }

                case JsonToken.StartObject:
                    {
                        var narrativeTypeRef = serializer.Deserialize<NarrativeTypeLookupRef>(reader);
                        return narrativeTypeRef;
                    }
            }

            // Any other token, such as null, returns the existing value or a new empty reference,
            // so the field is not left null.
            return existingValue ?? new NarrativeTypeLookupRef();
        }
    }
}
