/*
 * Bindings whose source is the target element itself. Without a path the value is the element;
 * with a path it is a property of the element.
 */
using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

public class SelfBinding : Binding {
	public SelfBinding() {
		RelativeSource = new RelativeSource(RelativeSourceMode.Self);
	}

	public SelfBinding(string path) : this() {
		Path = new PropertyPath(path);
	}

	public SelfBinding(DependencyProperty property) : this() {
		Path = new PropertyPath(property);
	}
}
