/*
 * A property grid that lets callers hide chosen properties per component type and set a property
 * order per type. It replaces the editor of properties marked with NoEditorAttribute by grey text,
 * and splits camel-case names for display when no DisplayNameAttribute is present. Hiding is kept
 * in a per-instance lookup that the IsPropertyBrowsable handler consults. Ordering is registered
 * through TypeDescriptor by stacking a provider that attaches a PropertyOrderAttribute to each
 * listed property. The name column width is bound one way to the grid's ActualWidth through a
 * ScalingConverter with factor 0.5.
 */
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
    /// Keyed by the type given to HidePropertiesForType; calling it again for the same type
    /// replaces the earlier list rather than merging with it.
    /// </summary>
    Dictionary<Type, ReadOnlyCollection<string>> PropertiesToHideLookup = new();

    public EnhancedPropertyGrid()
    {
        IsPropertyBrowsable += OnIsPropertyBrowsable;
        PreparePropertyItem += OnPreparePropertyItem;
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
        PropertiesToHideLookup[type] = new(propertyNamesToHide);
    }

    public void SetPropertyOrderForType(Type type, params string[] orderedPropertyNames)
    {
        Dictionary<string, int> orders = new();
        // Each name's order is the index paired with it in the argument list. Names that are not
        // properties of the type are skipped but still use up an index, so ("A", "Missing", "B")
        // leaves a gap between A and B.
        foreach ((int order, string propertyName) in orderedPropertyNames.Enumerated())
        {
            if (TypeDescriptor.GetProperties(type).OfType<PropertyDescriptor>().FirstOrDefault(x => x.Name == propertyName) is { } propertyDescriptor)
                orders[propertyDescriptor.Name] = order;
        }
        // TypeDescriptor.AddProvider registers for the type itself, so the order affects every
        // consumer of that type's descriptors, not only this grid. The new provider wraps
        // whichever provider is current.
        TypeDescriptor.AddProvider(new PropertyOrderProvider(TypeDescriptor.GetProvider(type), orders), type);
    }

    protected void OnIsPropertyBrowsable(object sender, IsPropertyBrowsableArgs e)
    {
        if (PropertiesToHideLookup.TryGetValue(e.PropertyDescriptor.ComponentType, out var propertiesToHide))
        {
            if (propertiesToHide.Contains(e.PropertyDescriptor.Name))
            {
                // Handled is set only for hidden properties, so every other property keeps its
                // default browsability.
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

        if (attributes.TryGetAttribute<NoEditorAttribute>(out var noEditorAttribute))
        {
            // The property gets no input control, only this non-editable grey TextBlock showing
            // the attribute's Text.
            propertyItem.Editor = new TextBlock()
            {
                Padding = new(0, 0, 0, 0),
                Foreground = SystemColors.GrayTextBrush,
                Text = noEditorAttribute.Text
            };
        }

        // An explicit DisplayNameAttribute takes precedence; otherwise the code name is passed
        // through SeparateCamelCase.
        if (!attributes.HasAttribute<DisplayNameAttribute>())
            propertyItem.DisplayName = propertyItem.PropertyDescriptor.Name.SeparateCamelCase();
    }

    private sealed class PropertyOrderProvider : TypeDescriptionProvider
    {
        readonly Dictionary<string, int> orders;

        public PropertyOrderProvider(TypeDescriptionProvider parent, Dictionary<string, int> orders) : base(parent)
        {
            this.orders = orders;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object? instance)
            => new PropertyOrderDescriptor(base.GetTypeDescriptor(objectType, instance), orders);
    }

    private sealed class PropertyOrderDescriptor : CustomTypeDescriptor
    {
        readonly Dictionary<string, int> orders;

        public PropertyOrderDescriptor(ICustomTypeDescriptor? parent, Dictionary<string, int> orders) : base(parent)
        {
            this.orders = orders;
        }

        public override PropertyDescriptorCollection GetProperties() => Apply(base.GetProperties());

        public override PropertyDescriptorCollection GetProperties(Attribute[]? attributes) => Apply(base.GetProperties(attributes));

        /// <summary>
        /// Returns a new collection in which each property named in orders is replaced by a copy
        /// carrying a PropertyOrderAttribute with its index. Unlisted properties pass through
        /// unchanged and get no order attribute.
        /// </summary>
        PropertyDescriptorCollection Apply(PropertyDescriptorCollection properties)
            => new(properties.OfType<PropertyDescriptor>()
                .Select(p => orders.TryGetValue(p.Name, out int order)
                    ? TypeDescriptor.CreateProperty(p.ComponentType, p, new PropertyOrderAttribute(order))
                    : p)
                .ToArray());
    }
}
