/*
 * Picks different templates for the closed box of a ComboBox and for its dropdown items. It works
 * out which one it is serving by walking up the visual tree from the container. Null items can get
 * their own templates in each place. Otherwise a fixed template is used first, then a nested
 * selector.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BriroZo.Wpf.Selectors;

public class ComboBoxTemplateSelector
 : DataTemplateSelector
{
    public DataTemplate NullTemplate   { get; set; }
    public DataTemplate SelectedItemTemplate { get; set; }

    public DataTemplateSelector SelectedItemTemplateSelector { get; set; }

    public DataTemplate DropdownNullTemplate   { get; set; }
    public DataTemplate DropdownItemsTemplate { get; set; }
    public DataTemplateSelector DropdownItemsTemplateSelector { get; set; }

    public override DataTemplate SelectTemplate(Object item, DependencyObject container)
    {
        var parent = container;
        // The walk stops at the first ComboBoxItem, which means a dropdown entry, or at the first
        // ComboBox, which means the selection box. If it reaches the root without finding either,
        // parent is null and the item is treated as the selection box.
        while (parent != null && !(parent is ComboBox) && !(parent is ComboBoxItem))
        {
            parent = VisualTreeHelper.GetParent(parent);
        }

        var isDropdown = parent is ComboBoxItem;
        // A null item with no matching null template falls through to the ordinary templates
        // below.
        if (item == null)
        {
            if (!isDropdown && NullTemplate != null)
            {
                return NullTemplate;
            }

            if (isDropdown && DropdownNullTemplate != null)
            {
                return DropdownNullTemplate;
            }
        }

        // A fixed template wins over a selector. If both are unset, the result is null.
        return !isDropdown
            ? SelectedItemTemplate ?? SelectedItemTemplateSelector?.SelectTemplate(item, container)
            : DropdownItemsTemplate ?? DropdownItemsTemplateSelector?.SelectTemplate(item, container);
    }
}
