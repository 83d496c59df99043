/*
 * Binds to FocusManager.FocusedElement of the nearest ancestor Window, the element holding logical
 * focus in that window.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BriroZo.Wpf.Bindings;

public sealed class FocusedElementBinding : Binding {
	public FocusedElementBinding() {
		Path = new PropertyPath(FocusManager.FocusedElementProperty);
		RelativeSource = new RelativeSource() { AncestorType = typeof(Window) };
	}
}
