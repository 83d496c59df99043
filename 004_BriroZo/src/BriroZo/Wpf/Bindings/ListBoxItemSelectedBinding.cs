/*
 * Binds to IsSelected of the nearest ListBoxItem ancestor, using false when none is found or the
 * value is null.
 */
using System.Windows.Controls;

namespace BriroZo.Wpf.Bindings;

public class ListBoxItemSelectedBinding : RelativeBinding {
	public ListBoxItemSelectedBinding() : base(typeof(ListBoxItem)) {
		Path = new(ListBoxItem.IsSelectedProperty);
		FallbackValue = false;
		TargetNullValue = false;
	}
}
