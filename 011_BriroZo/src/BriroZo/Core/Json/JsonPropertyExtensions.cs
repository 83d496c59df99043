using Newtonsoft.Json.Serialization;

namespace BriroZo.Core.Json
{
	/// <summary>
	///    Provides extensions to Newtonsoft.Json.Serialization.JsonProperty
	/// </summary>
	public static class JsonPropertyExtensions
	{
		/// <summary>
		///    Marks a <see cref="JsonProperty"/> as ignored, such that serializers will
		///    not include it in their output.
		/// </summary>
		/// <param name="jsonProperty">
		///     The JsonProperty instance that should no longer be serialized.
		/// </param>
		public static void Ignore( this JsonProperty jsonProperty )
		{
			// This replaces any existing ShouldSerialize predicate. It affects writing only, so
			// the property is still read during deserialization.
			jsonProperty.ShouldSerialize = _ => false;
		}
	}
}
