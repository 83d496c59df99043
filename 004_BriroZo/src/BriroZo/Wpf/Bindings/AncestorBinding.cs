/*
 * Bindings whose source is the nearest ancestor of a given type, optionally with a path.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Bindings;

public class AncestorBinding : Binding {
	public AncestorBinding(Type ancestorType) {
		// With only AncestorType set, WPF treats the RelativeSource as FindAncestor with level 1.
		RelativeSource = new() { AncestorType = ancestorType };
	}

	public AncestorBinding(Type ancestorType, string path) : this(ancestorType) {
		Path = new PropertyPath(path);
	}

	public AncestorBinding(Type ancestorType, DependencyProperty property) : this(ancestorType) {
		Path = new PropertyPath(property);
	}
}
