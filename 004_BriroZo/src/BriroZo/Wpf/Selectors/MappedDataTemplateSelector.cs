/*
 * Chooses a DataTemplate by matching the item's type against an ordered list of mappings. For each
 * match, it tries the mapping's inline template, then a resource looked up by the mapping's
 * ResourceKey or by its type, then by the implicit DataTemplateKey for that type. If no mapping
 * produces a template, it uses DefaultDataTemplate, then FallbackDataTemplateSelector, then the
 * base class behavior.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BriroZo.Wpf.Selectors;



public class DataTemplateMapping
{
    public Type         DataType { get; set; }

    public Object       ResourceKey { get; set; }

    public DataTemplate DataTemplate { get; set; }
}

/// <summary>
/// ContentProperty lets mappings be written directly as XAML children of the selector.
/// </summary>
[ContentProperty(nameof(Mappings))]
public class MappedDataTemplateSelector
 : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(Object item, DependencyObject container)
    {
        // When the container is a FrameworkElement, resources are searched from the container
        // outward, so nearby dictionaries are included. Otherwise only application resources are
        // searched.
        var resourceLocator = container is FrameworkElement frameworkElement
                            ? new TryFindResourceDelegate(frameworkElement.TryFindResource)
                            : new TryFindResourceDelegate(Application.Current.TryFindResource);

        // A null item gives a null type, and IsAssignableFrom(null) returns false, so null items
        // skip every mapping and go straight to the defaults.
        var                 itemType       = item?.GetType();

        // Mappings are tried in order. A mapping that matches but finds no template does not end
        // the search, so later mappings still get a chance.
        foreach (var mapping in Mappings)
        {
            if (!mapping.DataType.IsAssignableFrom(itemType))
            {
                continue;
            }

            if (mapping.DataTemplate != null)
            {
                return mapping.DataTemplate;
            }

            // Without a ResourceKey, the Type object itself is used as the key.
            var key              = mapping.ResourceKey   ?? mapping.DataType;
            var dataTemplate     = (DataTemplate) resourceLocator(key);
            if (dataTemplate != null)
            {
                return dataTemplate;
            }

            // This is the key WPF gives a DataTemplate declared with a DataType and no x:Key.
            var dataTemplateKey  = new DataTemplateKey(mapping.DataType);

            dataTemplate         = (DataTemplate) resourceLocator(dataTemplateKey);
            if (dataTemplate != null)
            {
                return dataTemplate;
            }
        }

        return DefaultDataTemplate  //explicitly set default
            ?? FallbackDataTemplateSelector?.SelectTemplate(item, container) //fallback selector
            ?? base.SelectTemplate(item, container); //default behavior, type key
    }

    public DataTemplateSelector      FallbackDataTemplateSelector { get; set; }
    public DataTemplate              DefaultDataTemplate          { get; set; }
    public Collection<DataTemplateMapping> Mappings                     { get; } = new Collection<DataTemplateMapping>();

    private delegate Object TryFindResourceDelegate(Object key);
}
