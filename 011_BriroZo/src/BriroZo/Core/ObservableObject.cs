using System.Runtime.CompilerServices;

namespace BriroZo.Core;

/// <summary>
/// Base for objects that raise PropertyChanged. Builds on the toolkit's ObservableObject and adds
/// the value-first SetProperty(value, ref field) form and NotifyPropertyChanged.
/// </summary>
public abstract class ObservableObject : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
{
	/// <summary>
	/// Stores newValue in the field and raises PropertyChanged when it differs from the current
	/// value. Returns whether the value changed.
	/// </summary>
	protected bool SetProperty<T>(T newValue, ref T field, [CallerMemberName] string? propertyName = null)
	{
		if (EqualityComparer<T>.Default.Equals(field, newValue))
			return false;

		field = newValue;
		NotifyPropertyChanged(propertyName);
		return true;
	}

	protected void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
		=> OnPropertyChanged(propertyName);
}
