/*
 * An ItemsControl that shows each item in a CrumbTrailItem container and exposes separator
 * content, a separator template and a separator template selector as dependency properties. The
 * static constructor keys the default style to CrumbTrail, so a theme style for this type applies
 * instead of the ItemsControl one.
 */
namespace BriroZo.Wpf.Controls;

/* Presents all items within a selected collection, separated by their respective separators
 * We don't virtualize the caravan since it's (likely) to always be a small collection
 */
public class CrumbTrail : ItemsControl
{
	#region Dependency properties

	/// <summary>
	/// Separator is typed as object, so any content can stand in for the default plain string;
	/// neither template property has a default.
	/// </summary>
	public static readonly DependencyProperty SeparatorProperty         = DependencyProperty.Register(nameof(Separator), typeof(object), typeof(CrumbTrail),              new FrameworkPropertyMetadata(" > "));
	public static readonly DependencyProperty SeparatorTemplateProperty = DependencyProperty.Register(nameof(SeparatorTemplate), typeof(DataTemplate), typeof(CrumbTrail), new FrameworkPropertyMetadata(null));

	public static readonly DependencyProperty SeparatorTemplateSelectorProperty =
		DependencyProperty.Register(nameof(SeparatorTemplateSelector), typeof(DataTemplateSelector), typeof(CrumbTrail), new FrameworkPropertyMetadata(null));

	static CrumbTrail()
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(CrumbTrail), new FrameworkPropertyMetadata(typeof(CrumbTrail)));
	}

	#endregion Dependency properties
	#region Attached properties
	#endregion Attached properties
	#region Properties

	public object Separator
	{
		get => this.GetValue(SeparatorProperty);
		set => this.SetValue(SeparatorProperty, value);
	}

	public DataTemplate SeparatorTemplate
	{
		get => (DataTemplate)this.GetValue(SeparatorTemplateProperty);
		set => this.SetValue(SeparatorTemplateProperty, value);
	}

	public DataTemplateSelector SeparatorTemplateSelector
	{
		get => (DataTemplateSelector)this.GetValue(SeparatorTemplateSelectorProperty);
		set => this.SetValue(SeparatorTemplateSelectorProperty, value);
	}

	#endregion Properties
	#region Methods

	/// <summary>
	/// An item that is already a CrumbTrailItem is used directly as its own container; any other
	/// item gets a fresh CrumbTrailItem from GetContainerForItemOverride.
	/// </summary>
	protected override bool IsItemItsOwnContainerOverride(object item)
	{
		return item is CrumbTrailItem;
	}

	protected override DependencyObject GetContainerForItemOverride()
	{
		return new CrumbTrailItem();
	}

	#endregion Methods
}
