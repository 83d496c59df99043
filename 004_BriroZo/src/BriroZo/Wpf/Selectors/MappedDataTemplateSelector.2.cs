/*
 * Chooses a DataTemplate by the runtime type of the item, checking Mappings in order. The first
 * mapping whose DataType accepts the item and yields a template wins. Otherwise the default
 * template, then the fallback selector, then the base selector are tried in turn. ContentProperty
 * lets XAML list mappings as direct children.
 */
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace BriroZo.Wpf.Selectors;

[ContentProperty("Mappings")]
public class MappedDataTemplateSelector : DataTemplateSelector
{
	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		// Resources are looked up from the container when it is a FrameworkElement, otherwise from
		// application resources.
		TryFindResourceDelegate tryFindResourceDelegate =
			container is FrameworkElement frameworkElement
				? new TryFindResourceDelegate(frameworkElement.TryFindResource)
				: new TryFindResourceDelegate(Application.Current.TryFindResource);

		// A null item matches no mapping and falls through to the default template.
		var dataType = item?.GetType();

		foreach (var mapping in Mappings)
		{
			if (!mapping.DataType.IsAssignableFrom(dataType))
				continue;

			if (mapping.DataTemplate is not null)
				return mapping.DataTemplate;

			// Without an explicit key, the type object itself is tried as the key, then its
			// DataTemplateKey. If neither resolves, later mappings are still checked.
			object key = mapping.ResourceKey ?? mapping.DataType;
			if (tryFindResourceDelegate(key) is DataTemplate resource)
				return resource;

			key = new DataTemplateKey(mapping.DataType);
			if (tryFindResourceDelegate(key) is DataTemplate r)
				return r;
		}

		return DefaultDataTemplate ??
			   FallbackDataTemplateSelector?.SelectTemplate(item, container) ??
			   base.SelectTemplate(item, container);
	}

	public DataTemplateSelector FallbackDataTemplateSelector { get; set; }
	public DataTemplate DefaultDataTemplate { get; set; }
	public Collection<DataTemplateMapping> Mappings { get; } = [];

	#region Nested type: TryFindResourceDelegate

	delegate object TryFindResourceDelegate(object key);

	#endregion
}

public class DataTemplateMapping
{
	public Type DataType { get; set; }
	public object ResourceKey { get; set; }
	public DataTemplate DataTemplate { get; set; }
}
