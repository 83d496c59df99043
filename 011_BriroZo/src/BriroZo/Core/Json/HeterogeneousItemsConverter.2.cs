using System.Reflection;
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
	/// The item tag is the name of <typeparamref name="TBaseType"/> with a lower-case first letter, and the
	/// known item types are all non-abstract types of its assembly that can be assigned to it.
	/// Each type can register a unique type key through the <see cref="TypePersistenceKeyAttribute" /> attribute.
	/// </remarks>
	public class HeterogeneousItemsConverter<TBaseType> : HeterogeneousItemsConverter
	{
		private static TwoWayLookup<string, Type> GetTypeKeyLookup()
		{
			// _cache is static in a generic class, so each closed TBaseType has its own dictionary
			// with at most this one entry.
			Type baseType = typeof( TBaseType );
			if( _cache.TryGetValue( baseType, out TwoWayLookup<string, Type>? lookup ) )
			{
				return lookup;
			}

			TwoWayLookup<string, Type> twl = new();
			_cache[ baseType ] = twl;

			// Find all types in the assembly that are assignable to the target type
			var targetTypes = baseType.Assembly.GetTypes()
									 .Where( t => !t.IsAbstract && t.IsAssignableTo( baseType ) );

			foreach( Type type in targetTypes )
			{
				// Get the type key from the attribute, or fall back to the type name

				string? key = type.GetCustomAttribute<TypePersistenceKeyAttribute>()?.TypePersistenceKey ?? type.Name;
				twl.Add( key, type );
			}

			return twl;
		}

		/// <summary>
		///    Initializes a new instance of the <see cref="HeterogeneousItemsConverter{TBaseType}"/> class.
		/// </summary>
		public HeterogeneousItemsConverter() : base()
		{
			string tagName = typeof( TBaseType ).Name;
			// For example, "IconInfo" gives the tag "iconInfo" and the type tag "iconInfoType". A
			// one-letter name is simply lowercased.
			this.ItemTag = tagName.Length > 1
				? char.ToLower( tagName[ 0 ] ) + tagName[ 1.. ]
				: tagName.ToLower();

			this.TypeKeyLookup = GetTypeKeyLookup();
		}

		public override string ItemTag { get; }
		public override BriroZo.Core.Collections.TwoWayLookup<string, System.Type> TypeKeyLookup { get; }

		/// <summary>
		/// Cache of type key lookups keyed by the TBaseType's System.Type, to avoid recomputing
		/// the TwoWayLookup for each instantiation of the converter with the same TBaseType.
		/// </summary>
		/// <remarks>
		/// The lookup maps between type keys (strings used in JSON) and actual System.Type objects.
		/// For example: "IconInfo" to the IconInfo type and vice versa.
		/// </remarks>
		private static Dictionary<Type, TwoWayLookup<string, Type>> _cache = [];
	}
}
