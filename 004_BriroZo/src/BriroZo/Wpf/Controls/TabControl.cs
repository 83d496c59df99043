using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;


namespace BriroZo.Wpf.Controls;

/// <summary>Represents a control that contains multiple items that share the same space on the screen.</summary>
public class TabControl : System.Windows.Controls.TabControl
{
	/// <summary>Get or set the background of the active tab </summary>
	public Brush ActiveTabBackground
	{
		get => (Brush)GetValue(ActiveTabBackgroundProperty);
		set => SetValue(ActiveTabBackgroundProperty, value);
	}

	/// <summary>Identifies the <see cref="ActiveTabBackground" /> dependency property.</summary>
	public static readonly DependencyProperty ActiveTabBackgroundProperty = DependencyProperty.Register("ActiveTabBackground", typeof(Brush), typeof(TabControl), new FrameworkPropertyMetadata(null));

	static TabControl()
	{
		// Makes the control look up its own default style instead of the base TabControl style.
		DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControl), new FrameworkPropertyMetadata(typeof(TabControl)));
	}

	/// <summary>Initializes a new instance of the <see cref="TabControl" /> class.</summary>
	public TabControl()
	{
	}
}
