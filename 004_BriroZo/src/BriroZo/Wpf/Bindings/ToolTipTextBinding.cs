/*
 * Builds a LayoutClippedBinding on the target TextBlock's own Text, giving that text only while it
 * is clipped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Bindings;

public class ToolTipTextBinding : MarkupExtension {
	public override object ProvideValue(IServiceProvider serviceProvider) {
		return new LayoutClippedBinding {
			RelativeSource = new RelativeSource(RelativeSourceMode.Self),
			Path = new PropertyPath(TextBlock.TextProperty)
		}.ProvideValue(serviceProvider);
	}
}
