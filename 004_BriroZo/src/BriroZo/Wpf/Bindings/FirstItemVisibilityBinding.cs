/*
 * Shows content only where the alternation index is 0. A non-int value stays Visible.
 */
using System.Windows;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class FirstItemVisibilityBinding : AlternatingIndexBinding {
	public bool Invert { get; set; }
	public bool UseHidden { get; set; }

	public FirstItemVisibilityBinding() {
		Converter = new LambdaConverter(value => {
			if (value is int intValue) {
				// XOR with Invert flips the test. For example, index 2 without Invert gives
				// Collapsed, or Hidden if UseHidden is set.
				return ((intValue == 0) ^ Invert)
					? Visibility.Visible
					: UseHidden
						? Visibility.Hidden
						: Visibility.Collapsed;
			} else {
				return Visibility.Visible;
			}
		});
	}
}
