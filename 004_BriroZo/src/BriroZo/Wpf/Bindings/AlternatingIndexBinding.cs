/*
 * Binds to ItemsControl.AlternationIndex of the templated parent, so a template can react to its
 * container's alternation slot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class AlternatingIndexBinding : Binding {
	public AlternatingIndexBinding() {
		RelativeSource = new(RelativeSourceMode.TemplatedParent);
		Path = new(ItemsControl.AlternationIndexProperty);
	}
}
