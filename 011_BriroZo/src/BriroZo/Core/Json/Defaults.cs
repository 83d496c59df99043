using Newtonsoft.Json;

namespace BriroZo.Core.Json
{
	/// <summary>
	///    Provides properties with default values for various uses.
	/// </summary>
	public static class Defaults
	{
		/// <summary>
		///    Provides a default Newtonsoft.Json.JsonSerializerSettings consisting of:
		///    - TypeNameHandling set to None.
		///    - Formatting set to None.
		///    - NullValueHandling set to Ignore.
		///    - ContractResolver will be set to <see cref="DefaultContractResolver.Current"/>.
		/// </summary>
		public static readonly JsonSerializerSettings SerializerSettings = new()
		{
			ContractResolver = DefaultContractResolver.Current,
			TypeNameHandling = TypeNameHandling.None,
			Formatting = Formatting.None,
			NullValueHandling = NullValueHandling.Ignore,
		};
	}
}
