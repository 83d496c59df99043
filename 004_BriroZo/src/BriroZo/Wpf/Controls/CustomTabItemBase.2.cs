using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/* Provided so we can define new kinds of tabs, while preserving the source TabControl header UI
 * Meant to reduce sprawl and unnecessary template defs and control template truncation
 * 1. Create a backend MVVM view model (V) that validates any user interactions, or provides data / logic to bound UI side controls
 * 2. Create a new class that derives from this one, and bind the view model from the first...
 * 3. Create as many of those as you want, and add them to any TabControl
 */
public abstract class CustomTabItemBase : TabItem
{
	public CustomTabItemBase()
	{
		// Uses the TabItem style from resources, so derived tabs keep the stock header look
		// instead of looking for a style keyed on their own type.
		this.SetResourceReference(StyleProperty, typeof(TabItem));
	}
}
