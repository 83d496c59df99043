using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

// using an abstract class to give a slightly more descriptive hierarchy
public abstract class CustomTabItemBase : TabItem
{
	public CustomTabItemBase()
	{
		// Derived tabs pick up the style keyed by TabItem, not one keyed by their own type.
		SetResourceReference(StyleProperty, typeof(TabItem));
	}
}
