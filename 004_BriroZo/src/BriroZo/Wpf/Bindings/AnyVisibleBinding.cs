/*
 * Combines several Visibility bindings into one result. It is Visible if any value is Visible, or
 * Hidden when IncludeHidden is set, and Collapsed otherwise. Non-Visibility values are ignored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class AnyVisibleBinding : MultiBinding {
	public bool IncludeHidden { get; set; }

	public AnyVisibleBinding() {
		// IncludeHidden is read on each conversion, so setting it after construction still takes
		// effect.
		Converter = new LambdaMultiConverter(items =>
			items.Any(item => (item is Visibility visibility) && ((visibility == Visibility.Visible) || (IncludeHidden && (visibility == Visibility.Hidden)))) ? Visibility.Visible : Visibility.Collapsed
		);
	}
}
