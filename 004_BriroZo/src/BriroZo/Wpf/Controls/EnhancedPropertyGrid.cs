using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Core.Attributes;
using BriroZo.Wpf.Converters;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BriroZo.Wpf.Controls;

public class EnhancedPropertyGrid : PropertyGrid
{
    /// <summary>
    /// Keyed by the exact ComponentType of each descriptor; base or derived types do not share
    /// entries.
    /// </summary>
    Dictionary<Type, ReadOnlyCollection<string>> PropertiesToHideLookup = new();

    public EnhancedPropertyGrid()
    {
        IsPropertyBrowsable += OnIsPropertyBrowsable;
        PreparePropertyItem += OnPreparePropertyItem;
        // Keeps the name column at half of the grid's current width.
        Binding nameColumnWidthBinding = new(nameof(ActualWidth))
        {
            Source = this,
            Converter = new ScalingConverter(0.5),
            Mode = BindingMode.OneWay
        };
        BindingOperations.SetBinding(this, NameColumnWidthProperty, nameColumnWidthBinding);
    }

    public void HidePropertiesForType(Type type, params string[] propertyNamesToHide)
    {
        // Replaces any earlier list for the same type.
        PropertiesToHideLookup[type] = new(propertyNamesToHide);
    }

    public void SetPropertyOrderForType(Type type, params string[] orderedPropertyNames)
    {
        foreach ((int order, string propertyName) in orderedPropertyNames.Enumerated())
        {
            // Names not found on the type are skipped silently.
            if (TypeDescriptor.GetProperties(type).OfType<PropertyDescriptor>().FirstOrDefault(x => x.Name == propertyName) is { } propertyDescriptor)
                TypeDescriptor.AddAttributes(propertyDescriptor, new PropertyOrderAttribute(order));
        }
    }

    protected void OnIsPropertyBrowsable(object sender, IsPropertyBrowsableArgs e)
    {
        if (PropertiesToHideLookup.TryGetValue(e.PropertyDescriptor.ComponentType, out var propertiesToHide))
        {
            if (propertiesToHide.Contains(e.PropertyDescriptor.Name))
            {
                e.IsBrowsable = false;
                e.Handled = true;
            }
        }
    }

    protected void OnPreparePropertyItem(object sender, PropertyItemEventArgs e)
    {
        if (e.PropertyItem is not PropertyItem propertyItem)
            return;

        var attributes = propertyItem.PropertyDescriptor.Attributes;

        // Properties marked NoEditor get grey, non-editable text instead of an editor.
        if (attributes.TryGetAttribute<NoEditorAttribute>(out var noEditorAttribute))
        {
            propertyItem.Editor = new TextBlock()
            {
                Padding = new(0, 0, 0, 0),
                Foreground = SystemColors.GrayTextBrush,
                Text = noEditorAttribute.Text
            };
        }

        // An explicit DisplayName wins; otherwise the property name is split at camel-case
        // boundaries.
        if (!attributes.HasAttribute<DisplayNameAttribute>())
            propertyItem.DisplayName = propertyItem.PropertyDescriptor.Name.SeparateCamelCase();
    }
}
