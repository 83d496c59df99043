/*
 * Bindings whose source is an ancestor of a given type, found by FindAncestor.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

public class RelativeBinding : Binding {
	public RelativeBinding() {
	}

	public RelativeBinding(Type type) : this() {
		Type = type;
	}

	public RelativeBinding(Type type, string path) : this(type) {
		Path = new PropertyPath(path);
	}

	public RelativeBinding(Type type, DependencyProperty property) : this(type) {
		Path = new PropertyPath(property);
	}

	public Type Type {
		// Returns null when no RelativeSource has been set, as after the default constructor.
		get => RelativeSource?.AncestorType;
		// Each set replaces the whole RelativeSource, always at ancestor level 1.
		set => RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, value, 1);
	}
}
