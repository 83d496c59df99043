using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using BriroZo.Core.Exceptions;
using Newtonsoft.Json;

namespace BriroZo.Core.Persistence
{
	/// <summary>
	///    A <see cref="ObservableStorage"/> class that has a PersistenceString property and
	///    requires that its constructor be done via Init for the singleton instance.
	/// </summary>
	public class SerializableObservableStorage<T> : ObservableStorage where T : SerializableObservableStorage<T>, new()
	{
		/// <summary>
		///    The currently-initialized global instance.
		/// </summary>
		private static T? _current;

		/// <summary>
		///    Gets the current initialized instance.
		/// </summary>
		/// <exception cref="PropertyNotInitializedException">
		///    The <see cref="Init(string?)"/> method has not been called to initialize the
		///    static instance
		/// </exception>
		[DebuggerHidden]
		public static T Current => _current ?? throw new PropertyNotInitializedException( nameof( Current ) );

		/// <summary>
		///    Initializes the static <see cref="Current"/> instance.
		/// </summary>
		/// <param name="persistenceString">
		///    A JSON-formatted string with the deserialized data that the object should use as its
		///    initial state.
		/// </param>
		/// <exception cref="AlreadyInitializedException">
		///    Thrown when attempting to initialize more than once.
		/// </exception>
		public static void Init( string? persistenceString = null )
		{
			// Init may succeed only once per T, even when the first call fell back to a fresh
			// instance.
			if( _current is not null )
			{
				throw new AlreadyInitializedException( _current );
			}

			// We'll first try to deserialize from the provided string

			if( !string.IsNullOrWhiteSpace( persistenceString ) )
			{
				// Ignore any errors

				try
				{
					// Only JsonReaderException is swallowed; other deserialization exceptions
					// propagate. A literal "null" deserializes to null and falls through to the
					// fallback below.
					_current = JsonConvert.DeserializeObject<T>( persistenceString );
				}
				catch( JsonReaderException )
				{
				}
			}

			// And if that fails, we'll make ourselves up from scratch

			if( _current is null )
			{
				// The new() constraint on T is what allows this parameterless fallback.
				_current = new();
			}
		}

		/// <summary>
		///    Gets the JSON-serialized string version of the object.
		/// </summary>
		[JsonIgnore]
		public string PersistenceString
		{
			get
			{
				// Each read serializes the whole object again and returns a new indented string.
				return JsonConvert.SerializeObject(
					this,
					Formatting.Indented );
			}
		}
	}
}
