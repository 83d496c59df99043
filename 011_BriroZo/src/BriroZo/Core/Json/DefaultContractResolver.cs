using System.Collections;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace BriroZo.Core.Json
{
	/// <summary>
	///    Extends <see cref="Newtonsoft.Json.Serialization.DefaultContractResolver"/> and
	///    provides a Current singleton instance that can be applied in our settings.
	/// </summary>
	/// <remarks>
	///    This class overrides the default ContractResolver behavior of Newtonsoft.Json to
	///    provide the following functionality:
	///    - Ignores the HasErrors property of any ObservableValidator instance.
	///    - Does not serialize empty lists.
	/// </remarks>
	public class DefaultContractResolver : global::Newtonsoft.Json.Serialization.DefaultContractResolver
	{
		// Cheap cheap cheap singleton pattern
		public readonly static DefaultContractResolver Current = new();

		/// <summary>
		/// The protected constructor keeps callers on Current. Newtonsoft caches contracts per
		/// resolver instance, so sharing one instance reuses that cache.
		/// </summary>
		protected DefaultContractResolver()
		{
		}

		protected override JsonProperty CreateProperty( MemberInfo memberInfo, MemberSerialization memberSerialization )
		{
			var jsonProperty = base.CreateProperty( memberInfo, memberSerialization);

			// This matches only members declared directly on ObservableValidator itself.
			if( IsDeclaredBy<ObservableValidator>( nameof( ObservableValidator.HasErrors ) ) )
			{
				jsonProperty.Ignore();
			}

			else if( jsonProperty.PropertyType != typeof( string )
				  && typeof( IEnumerable ).IsAssignableFrom( jsonProperty.PropertyType ) )
			{
				// String is excluded because it is an IEnumerable of char and would otherwise
				// count as a list.
				jsonProperty.ShouldSerialize = instance =>
				{
					IEnumerable? list;

					switch( memberInfo )
					{
						case FieldInfo memberFieldInfo:
							list = memberFieldInfo.GetValue( instance ) as IEnumerable;
							break;

						case PropertyInfo memberPropertyInfo:
							list = memberPropertyInfo.GetValue( instance ) as IEnumerable;
							break;

						default:
							// Members that are neither fields nor properties are always
							// serialized.
							return true;
					}

					// A null value is not omitted here and is left to NullValueHandling; only a
					// value with no items is skipped. This check runs on every serialization.
					return list is null || list.Any();
				};
			}

			return jsonProperty;

			bool IsDeclaredBy<TDeclaringType>( string memberName )
			{
				return typeof( TDeclaringType ) == memberInfo.DeclaringType
					&& memberName == memberInfo.Name;
			}
		}
	}
}
