using System.Runtime.CompilerServices;

namespace BriroZo.Core;

/// <summary>
/// ObservableObject whose property values live in a store keyed by property name, so properties
/// need no backing fields: get => GetProperty&lt;T&gt;(), set => SetProperty(value).
/// </summary>
public abstract class ObservableStorage : ObservableObject
{
	private readonly Dictionary<string, object?> _storage = new();

	/// <summary>
	/// Returns the stored value, or defaultValue when the property was never set.
	/// </summary>
	protected T GetProperty<T>(T defaultValue = default!, [CallerMemberName] string? propertyName = null)
	{
		ArgumentNullException.ThrowIfNull(propertyName);

		return _storage.TryGetValue(propertyName, out var value) ? (T)value! : defaultValue;
	}

	/// <summary>
	/// Stores the value and raises PropertyChanged when it differs from the stored one. Returns
	/// whether the value changed.
	/// </summary>
	protected bool SetProperty<T>(T value, [CallerMemberName] string? propertyName = null)
	{
		ArgumentNullException.ThrowIfNull(propertyName);

		if (_storage.TryGetValue(propertyName, out var currentValue) && Equals(currentValue, value))
			return false;

		_storage[propertyName] = value;
		NotifyPropertyChanged(propertyName);
		return true;
	}
}
