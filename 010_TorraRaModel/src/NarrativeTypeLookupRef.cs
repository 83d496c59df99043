/*
 * Reads a narrative type lookup reference from JSON either as a full object or as a bare string,
 * which becomes only its display value. Any other token yields the existing value or an empty
 * reference.
 */
using Newtonsoft.Json;

using BriroZo.Core;

namespace TorraRa.Model;

public sealed class NarrativeTypeLookupRef : LookupRef<Guid, string, NarrativeType>
{
	public class Converter : JsonConverter<NarrativeTypeLookupRef>
	{
		public override void WriteJson(JsonWriter writer, NarrativeTypeLookupRef? value, JsonSerializer serializer) => serializer.Serialize(writer, value);

		public override NarrativeTypeLookupRef? ReadJson(JsonReader reader, Type objectType, NarrativeTypeLookupRef? existingValue, bool hasExistingValue, JsonSerializer serializer) => reader.TokenType switch
		{
			JsonToken.StartObject => serializer.Deserialize<NarrativeTypeLookupRef>(reader),
			JsonToken.String => new NarrativeTypeLookupRef { DisplayValue = (string)reader.Value! },
			_ => existingValue ?? new NarrativeTypeLookupRef()
		};
	}
}
