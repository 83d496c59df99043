/*
 * Adds property change notification to a JSON settings file, with a SetProperty helper that stores
 * a new value and announces it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Settings;

/// <summary>JSON Serializable application settings.</summary>
public abstract class ObservableJsonPersistedFile<T> : JsonPersistedFile, INotifyPropertyChanged where T : JsonPersistedFile, new()
{
    protected ObservableJsonPersistedFile(string fileName, bool exceptionIfMissing = false)
        : this(ApplicationInfo.UserLocalDataFolder.GetFile(fileName), exceptionIfMissing)
    {
    }

    protected ObservableJsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false)
        : base(fileInfo, exceptionIfMissing)
    {
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
        => NotifyPropertyChanged(new PropertyChangedEventArgs(propertyName));

    protected virtual void NotifyPropertyChanged(PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Returns false and raises nothing when object.Equals finds the values equal; otherwise
    /// assigns through the ref, hands the notification to Globals.Post rather than raising it
    /// inline, and returns true.
    /// </summary>
    protected bool SetProperty<TProperty>(TProperty newValue, ref TProperty currentValue, [CallerMemberName] string? propertyName = null)
    {
        // CallerMemberName fills this in, so null only comes from an explicit argument.
        if (propertyName == null)
            throw new ArgumentNullException(nameof(propertyName));

        if (Equals(currentValue, newValue))
            return false;
        
        currentValue = newValue;
        Globals.Post(() => NotifyPropertyChanged(propertyName));
        return true;
    }
}
