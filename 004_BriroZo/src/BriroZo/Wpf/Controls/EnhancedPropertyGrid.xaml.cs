/*
 * Customises the Xceed property grid. The name column follows the grid's width, properties can be
 * hidden or ordered per component type, items marked NoEditorAttribute get a read-only grey text
 * instead of an editor, and display names are derived from property names. Hiding is applied
 * through the grid's IsPropertyBrowsable event. Ordering is applied globally through
 * TypeDescriptor, so it affects every consumer of that type's descriptors, not just this grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using BriroZo.Core.Attributes;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Controls;

public class EnhancedPropertyGrid : PropertyGrid
{
  public EnhancedPropertyGrid()
  {
    IsPropertyBrowsable += OnIsPropertyBrowsable;
    PreparePropertyItem += OnPreparePropertyItem;

    // Binds NameColumnWidth one-way to ActualWidth through a ScalingConverter given the 0.5
    // portion, so the column is recomputed whenever the grid resizes.
    var binding = new Binding
    {
      Source = this,
      Path = new PropertyPath(ActualWidthProperty),
      Converter = new ScalingConverter(ColumnWidthLeftPortion),
      Mode = BindingMode.OneWay,
    };
    BindingOperations.SetBinding(this, NameColumnWidthProperty, binding);
  } // EnhancedPropertyGrid

  private double ColumnWidthLeftPortion => 0.5;

  /// <summary>
  /// Keyed by exact type: the lookup compares against each descriptor's ComponentType, so entries
  /// are not inherited by other types.
  /// </summary>
  private Dictionary<Type, ReadOnlyCollection<string>> PropertiesToHideLookup = new();

  public void HidePropertiesForType(Type type, params string[] propertyNamesToHide)
  {
    // Replaces any earlier list for the same type rather than merging with it.
    PropertiesToHideLookup[type] = new ReadOnlyCollection<string>(propertyNamesToHide);
  }

  public void SetPropertyOrderForType(Type type, params string[] orderedPropertyNames)
  {
    var order = new Dictionary<string, int>();
    // Each value is the name's position in the argument list, and names with no matching property
    // are skipped. For example, ("A","Missing","B") yields A=0 and B=2. A repeated name keeps its
    // last position.
    foreach (var (index, propertyName) in orderedPropertyNames.Enumerated())
    {
      var property = TypeDescriptor.GetProperties(type).OfType<PropertyDescriptor>().FirstOrDefault(x => x.Name == propertyName);
      if (property != null)
      {
        order[propertyName] = index;
      }
    }
    // Adds a provider on top of the type's current one. Each call stacks another wrapper, and the
    // change applies process-wide through TypeDescriptor.
    TypeDescriptor.AddProvider(new PropertyOrderProvider(TypeDescriptor.GetProvider(type), order), type);
  }

  private sealed class PropertyOrderProvider : TypeDescriptionProvider
  {
    private readonly Dictionary<string, int> order;

    public PropertyOrderProvider(TypeDescriptionProvider parent, Dictionary<string, int> order) : base(parent) => this.order = order;

    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) =>
      new PropertyOrderDescriptor(base.GetTypeDescriptor(objectType, instance), order);
  }

  private sealed class PropertyOrderDescriptor : CustomTypeDescriptor
  {
    private readonly Dictionary<string, int> order;

    public PropertyOrderDescriptor(ICustomTypeDescriptor parent, Dictionary<string, int> order) : base(parent) => this.order = order;

    public override PropertyDescriptorCollection GetProperties() => Apply(base.GetProperties());

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => Apply(base.GetProperties(attributes));

    /// <summary>
    /// Properties named in the map are replaced by copies that carry a PropertyOrderAttribute with
    /// their index. All others pass through unchanged, and the collection keeps its original
    /// sequence.
    /// </summary>
    private PropertyDescriptorCollection Apply(PropertyDescriptorCollection properties) =>
      new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>()
        .Select(p => order.TryGetValue(p.Name, out var i) ? TypeDescriptor.CreateProperty(p.ComponentType, p, new PropertyOrderAttribute(i)) : p)
        .ToArray());
  }

  protected void OnIsPropertyBrowsable(object sender, IsPropertyBrowsableArgs e)
  {
    // Marking the event handled makes the grid use IsBrowsable=false for listed properties;
    // unlisted ones are left to the grid's default decision.
    if (PropertiesToHideLookup.TryGetValue(e.PropertyDescriptor.ComponentType, out var propertiesToHide) && propertiesToHide.Contains(e.PropertyDescriptor.Name))
    {
      e.IsBrowsable = false;
      e.Handled = true;
    }
  }

  protected void OnPreparePropertyItem(object sender, PropertyItemEventArgs e)
  {
    if ((e.PropertyItem as PropertyItem) is not { } propertyItem) return;

    var attributes = propertyItem.PropertyDescriptor.Attributes;

    // The TextBlock replaces the editor entirely, so the value cannot be edited in the grid and
    // only the attribute's Text is shown.
    if (attributes.TryGetAttribute<NoEditorAttribute>(out var noEditorAttr))
    {
      propertyItem.Editor = new TextBlock
      {
        Padding = new Thickness(5, 0, 5, 0),
        Foreground = SystemColors.GrayTextBrush,
        Text = noEditorAttr.Text,
      };
    }

    // An explicit DisplayNameAttribute wins. Otherwise the name is run through SeparateCamelCase
    // with a space separator.
    if (!attributes.HasAttribute<DisplayNameAttribute>())
    {
      propertyItem.DisplayName = propertyItem.PropertyDescriptor.Name.SeparateCamelCase(' ');
    }
  } // OnPreparePropertyItem
} // EnhancedPropertyGrid
