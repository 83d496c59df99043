using System.Collections;
using BriroZo.Core.Collections;
using Newtonsoft.Json;
using Serilog;

namespace BriroZo.Core.Json
{
	/// <summary>
	/// A custom JsonConverter for heterogeneous collections (lists containing different item types).
	/// This converter supports items of different types in the same collection by embedding type information
	/// alongside the data. This is useful for serializing collections like [IconInfo, TextInfo] where each
	/// item has a different type but needs to be preserved during serialization/deserialization.
	/// </summary>
	/// <remarks>
	/// The converter writes the JSON as: [{"itemType": "IconInfo", "item": {...}}, {"itemType": "TextInfo", "item": {...}}],
	/// where "item" stands for the <see cref="ItemTag" /> and "itemType" for the <see cref="ItemTypeTag" />.
	/// Each type can register a unique type key through the <see cref="TypePersistenceKeyAttribute" /> attribute.
	/// </remarks>
	public abstract class HeterogeneousItemsConverter : JsonConverter
	{
		public abstract string ItemTag { get; }

		/// <summary>
		///    The item property corresponding to the value's type.
		/// </summary>
		public string ItemTypeTag => this.ItemTag + "Type";

		/// <summary>
		///    Initializes a new instance of the <see cref="HeterogeneousItemsConverter"/> class.
		/// </summary>
		protected HeterogeneousItemsConverter()
		{
		}

		public abstract TwoWayLookup<string, Type> TypeKeyLookup { get; }

		/// <summary>
		/// Determines whether this converter can be used with the specified type.
		/// </summary>
		/// <param name="objectType">The type to check for compatibility.</param>
		/// <returns>
		///   <see langword="true"/> if this converter can be used with the specified type; otherwise, <see langword="false"/>
		/// </returns>
		public override bool CanConvert( Type objectType )
		{
			// Returning false keeps the serializer from picking this converter from its Converters
			// list. Newtonsoft does not call CanConvert for a converter named in a JsonConverter
			// attribute, so it only works that way.
			return false; // This converter is only used as an attribute on collection properties, not generally applied
		}

		/// <summary>
		/// Reads a heterogeneous collection from JSON, deserializing each item based on its embedded type information.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
		{
			// Items are appended to an existing list. A new one is created only when none is
			// supplied, which needs a parameterless constructor on objectType.
			IList list = ( existingValue ?? Activator.CreateInstance( objectType ) ) as IList
				?? throw new JsonReaderException( "Failed to create IList" );

			reader.ValidateToken( JsonToken.StartArray, true );

			// We'll start at our current depth

			while( reader.TokenType == JsonToken.StartObject )
			{
				// Now we're at a property name

				reader.Read();

				// Each wrapper must hold the type property first and the item second, which is the
				// order WriteJson writes.
				string? itemType = reader.ReadPropertyNamed<string?>( this.ItemTypeTag );
				if( itemType is not null
				 && this.TypeKeyLookup.Forward.TryGetValue( itemType, out Type? type ) )
				{
					reader.ValidatePropertyNamed( this.ItemTag );

					// Deserialize the item using its original type

					object deserializedObject = serializer.Deserialize( reader, type );

					// Add it to the list

					list.Add( deserializedObject );
				}
				else
				{
					// An unknown or missing type key drops that one item and keeps loading the
					// rest.
					Log.Error( "Encountered unknown itemType value '" + itemType + "' while decoding JSON for " + objectType.FullName );
					reader.ValidatePropertyNamed( this.ItemTag );
					reader.Skip();
				}

				// After the item, the first Read moves to the wrapper's EndObject and the second
				// to the next wrapper or EndArray.
				reader.Read();
				reader.Read();

				// We should now be either within the array, or at its end
			}

			return list;
		}

		/// <summary>
		/// Writes a heterogeneous collection to JSON, embedding type information for each item to enable
		/// proper deserialization of different types back into their original types.
		/// </summary>
		public override void WriteJson( JsonWriter writer, object? value, JsonSerializer serializer )
		{
			if( value is not IEnumerable enumerable)
			{
				// Anything that is not enumerable is rejected before any output is written.
				throw new JsonWriterException("Value is not enumerable");
			}

			writer.WriteStartArray();

			// Iterate through each item in the collection

			foreach( var item in enumerable )
			{
				// Null items are left out of the output entirely.
				if( item is not null )
				{
					// Lookup is by exact runtime type, so a subclass needs its own registered key.
					Type itemType = item.GetType();

					// Look up the type key for this item's type

					if( this.TypeKeyLookup.Reverse.TryGetValue( itemType, out string? itemTypeKey ) )
					{
						// Write the item wrapped with its type information

						writer.WriteStartObject();
						writer.WritePropertyName( this.ItemTypeTag );
						writer.WriteValue( itemTypeKey );

						writer.WritePropertyName( this.ItemTag );
						serializer.Serialize( writer, item );

						writer.WriteEndObject();
					}
					else
					{
						// Type not registered - throw to prevent losing data
						throw new Exception( "Encountered unknown type '" + itemType.FullName + "' while serializing" );
					}
				}
			}

			writer.WriteEndArray();
		}
	}
}
