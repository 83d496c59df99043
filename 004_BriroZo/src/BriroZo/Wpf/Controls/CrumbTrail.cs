using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Lays out items as a trail of CrumbTrailItem containers. Separator, its template and its template
/// selector are exposed for the control's style to show between items.
/// </summary>
public class CrumbTrail : ItemsControl
{
	public static readonly DependencyProperty SeparatorProperty;
	public static readonly DependencyProperty SeparatorTemplateProperty;
	public static readonly DependencyProperty SeparatorTemplateSelectorProperty;
 
	static CrumbTrail()
	{
		// Overriding the default style key makes the theme style keyed to CrumbTrail apply instead
		// of the ItemsControl one.
		DefaultStyleKeyProperty.OverrideMetadata(
			typeof(CrumbTrail),
			new FrameworkPropertyMetadata(typeof(CrumbTrail))
		);
		SeparatorProperty = DependencyProperty.Register(
			"Separator",
			typeof(object),
			typeof(CrumbTrail),
			new FrameworkPropertyMetadata(" > ")
		);

		SeparatorTemplateProperty = DependencyProperty.Register(
			nameof(SeparatorTemplate),
			typeof(DataTemplate),
			typeof(CrumbTrail),
			new FrameworkPropertyMetadata(null)
		);

		SeparatorTemplateSelectorProperty = DependencyProperty.Register(
			nameof(SeparatorTemplateSelector),
			typeof(DataTemplateSelector),
			typeof(CrumbTrail),
			new FrameworkPropertyMetadata(null)
		);
	}

	#region Properties

	/// <summary>
	/// Gets or sets the Separator Value.
	/// </summary>
	/// <value>
	/// The Separator of type System.Object value used between buttons.
	/// </value>
	public object Separator
	{
		get { return GetValue(SeparatorProperty); }
		set { SetValue(SeparatorProperty, value); }
	}

	/// <summary>
	/// Gets or sets the Derived type of DataTemplate to be applied over the default. To set as Resource mapped by the Type.
	/// </summary>
	/// <value>
	/// The SeparatorTemplate of type System.Windows.DataTemplate value used to apply over the default.
	/// </value>
	public DataTemplate SeparatorTemplate
	{
		get { return GetValue(SeparatorTemplateProperty) as DataTemplate; }
		set { SetValue(SeparatorTemplateProperty, value); }
	}

	/// <summary>
	/// Gets or sets the DataTemplateSelector instvance to be used to select a template based on custom logic.
	/// </summary>
	/// <value>The SeparatorTemplateSelector of type System.Windows.Controls.DataTemplateSelector</value>
	public DataTemplateSelector SeparatorTemplateSelector
	{
		get { return (DataTemplateSelector)GetValue(SeparatorTemplateSelectorProperty); }
		set { SetValue(SeparatorTemplateSelectorProperty, value); }
	}

	#endregion

	/// <summary>
	/// Items that are already CrumbTrailItem instances are used directly. Any other item gets
	/// wrapped in a new CrumbTrailItem.
	/// </summary>
	protected override bool IsItemItsOwnContainerOverride(object item)
	{
		return item is CrumbTrailItem;
	}

	protected override DependencyObject GetContainerForItemOverride()
	{
		return new CrumbTrailItem();
	}
}
