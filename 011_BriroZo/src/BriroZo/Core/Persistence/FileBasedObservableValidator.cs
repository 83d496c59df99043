using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace BriroZo.Core.Persistence
{
	/// <summary>
	///    Abstract base class that can be used to created objects whose data will be saved in a
	///    JSON file, and that also implement validation behaviors.
	/// </summary>
	/// <typeparam name="T">
	///    The type of the file-based object.
	/// </typeparam>
	public abstract class FileBasedObservableValidator<T> : ObservableValidator where T : FileBasedObservableValidator<T>
	{
		/// <summary>
		///    Initializes a new instance of the <see cref="FileBasedObservableValidator&lt;T&gt;"/>
		///    class using the supplied <paramref name="persistenceFile"/>.
		/// </summary>
		/// <param name="persistenceFile">
		///     A <see cref="FileInfo"/> instance that points to the persistence file.
		/// </param>
		public FileBasedObservableValidator( FileInfo persistenceFile )
		{
			// This must be assigned before Reload runs, because Reload reads the file through it.
			// Reload also calls the virtual hooks from this base constructor, so overrides run
			// before any derived constructor body.
			PersistenceFile = persistenceFile;

			// Now that we've loaded the settings with reload, we can validate them
			Reload();
			// Validation runs after Reload, so any errors describe the loaded values rather than
			// the defaults.
			ValidateAllProperties();
		}

		/// <summary>
		///    A <see cref="FileInfo"/> object that contains information about the file where the
		///    validator will persist its own serialized state as JSON.
		/// </summary>
		[JsonIgnore]
		public FileInfo PersistenceFile { get; }

		/// <summary>
		///    Called before the persistent file is reloaded.
		/// </summary>
		protected virtual void OnBeforeReload()
		{
		}

		/// <summary>
		///    Called after the persistent file has been reloaded.
		/// </summary>
		protected virtual void OnAfterReload()
		{
		}

		/// <summary>
		///    Called before the object saves itself to its persistence file.
		/// </summary>
		protected virtual void OnBeforeSave()
		{
		}

		/// <summary>
		///    Called after the object has successfully saved itself to its persistence file.
		/// </summary>
		protected virtual void OnAfterSave()
		{
		}

		/// <summary>
		///    Reloads the object data from the persistent file.
		/// </summary>
		public void Reload()
		{
			// Exceute the OnBeforeReload virtual function

			OnBeforeReload();

			// It's fine if the file isn't present, in which case we'll "open"
			// a default setting

			string persistenceStringContents = PersistenceFile.ReadContentsAsString();
			// A null result leaves every property at its current value. PopulateObject overwrites
			// only the properties present in the JSON, and the rest keep their defaults.
			if( persistenceStringContents is not null )
			{
				// Replace the contents of the current object with those in the file
				JsonConvert.PopulateObject( persistenceStringContents, this );
			}

			// Execute the OnAfterReload virtual function

			OnAfterReload();
		}

		/// <summary>
		///    Saves the object data to the persistent file.
		/// </summary>
		public void Save()
		{
			// Execute the OnBeforeSave virtual function

			OnBeforeSave();

			// Serialize the contents of the current object to the file

			string serializedData = JsonConvert.SerializeObject(
				this,
				Formatting.Indented );

			// OnAfterSave runs only if Write returns without throwing.
			PersistenceFile.Write( serializedData );

			// Execute the OnAfterSave virtual function

			OnAfterSave();
		}
	}
}
