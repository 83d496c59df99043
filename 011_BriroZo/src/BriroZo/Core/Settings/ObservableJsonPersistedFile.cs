/*
 * Adds PropertyChanged notification to a JSON-persisted settings file for properties whose setters
 * go through SetProperty.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace BriroZo.Core.Settings;

public abstract class ObservableJsonPersistedFile<T> : JsonPersistedFile, INotifyPropertyChanged
	where T : JsonPersistedFile, new()
{
	protected ObservableJsonPersistedFile(string fileName, bool exceptionIfMissing = false) : this(
		ApplicationInfo
			.UserLocalDataFolder
			.GetFile(fileName), exceptionIfMissing) { }

	protected ObservableJsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false) : base(
		fileInfo, exceptionIfMissing) { }

	#region INotifyPropertyChanged interface

	public event PropertyChangedEventHandler? PropertyChanged;

	protected void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
		=> NotifyPropertyChanged(new PropertyChangedEventArgs(propertyName));

	protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs e)
		=> PropertyChanged?.Invoke(this, e);

	protected bool SetProperty<TProperty>(
		TProperty newValue, ref TProperty currentValue, [CallerMemberName] string? propertyName = null)
	{
		if (propertyName == null)
			throw new ArgumentNullException(nameof(propertyName));

		// Uses object.Equals, so assigning an equal value returns false and raises nothing.
		if (Equals(currentValue, newValue))
			return false;

		currentValue = newValue;
		// The field is updated at once, but PropertyChanged is raised through Globals.Post rather
		// than directly inside the setter.
		Globals.Post(() => NotifyPropertyChanged(propertyName));

		return true;
	}

	#endregion
}
