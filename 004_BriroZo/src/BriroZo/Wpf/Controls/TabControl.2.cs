/*
 * Subclasses the standard WPF TabControl so it uses a default style keyed on this type, and adds a
 * brush property for styling the active tab.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;


public class TabControl : System.Windows.Controls.TabControl
{
	static TabControl()
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControl), new FrameworkPropertyMetadata(typeof(TabControl)));
	}


	/// <summary>
	/// No change callback is registered, so setting the brush only updates whatever reads it.
	/// </summary>
	public static readonly DependencyProperty ActiveTabBackgroundProperty =
		DependencyProperty.Register("ActiveTabBackground", typeof(Brush), typeof(TabControl),
			new FrameworkPropertyMetadata(
				propertyChangedCallback: null));

	public Brush ActiveTabBackground
	{
		get => (Brush)GetValue(ActiveTabBackgroundProperty);
		set => SetValue(ActiveTabBackgroundProperty, value);
	}
}
