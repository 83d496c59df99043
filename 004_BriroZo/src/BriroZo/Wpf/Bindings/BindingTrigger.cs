/*
 * Provides a Binding to its own Value, which is always null. Calling Refresh raises
 * PropertyChanged, forcing every target that uses Binding to re-evaluate.
 */
using System.ComponentModel;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

public class BindingTrigger : INotifyPropertyChanged {
	public BindingTrigger() {
		Binding = new() {
			Source = this,
			Path = new(nameof(Value))
		};
	}

	public event PropertyChangedEventHandler? PropertyChanged;

	public Binding Binding { get; }

	public void Refresh() {
		PropertyChanged?.Invoke(this, new(nameof(Value)));
	}

	public object? Value { get; }
}
