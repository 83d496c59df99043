namespace BriroZo.Wpf.Selectors;

/// <summary>
/// Picks separate templates for the closed selection box and for the entries in the drop-down.
/// </summary>
public class ComboBoxTemplateSelector : DataTemplateSelector
{
	public DataTemplate NullTemplate { get; set; }
	public DataTemplate SelectedItemTemplate { get; set; }
	public DataTemplateSelector SelectedItemTemplateSelector { get; set; }

	public DataTemplate DropdownNullTemplate { get; set; }
	public DataTemplate DropdownItemsTemplate { get; set; }
	public DataTemplateSelector DropdownItemsTemplateSelector { get; set; }

	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		// http://msdn.microsoft.com/en-us/library/system.windows.controls.itemscontrol.itemcontainerstyle.aspx
		//
		// ItemContainerStyle
		// The style that is used when rendering the item containers. This property enables both styling
		// and style selection. The ComboBox sets properties of the ComboBoxItem container
		// as well to reflect the state of the ComboBox (an IsEditable property determines if the ComboBox
		// is an editable ComboBox, IsSelected aligns with whether the ComboBox drop-down is open,
		// and so on). Values for the ComboBoxItem are therefore already set and available to be picked up
		// as style setters through a Style setter on ItemContainerStyle. Actually using this style requires
		// custom style and template construction in general.

		DependencyObject p;
		// Walk up to the first ComboBox or ComboBoxItem. Reaching a ComboBoxItem means the item is
		// drawn in the drop-down; reaching the ComboBox or the root means the selection box.
		for (p = container;
			p is not null and not ComboBox and not ComboBoxItem;
			p = VisualTreeHelper.GetParent(p))
			;

		bool isInDropdown = p is ComboBoxItem;

		// A null item with no matching null template falls through to the ordinary templates.
		if (item is null)
		{
			if (!isInDropdown && NullTemplate is not null)
				return NullTemplate;
			if (isInDropdown && DropdownNullTemplate is not null)
				return DropdownNullTemplate;
		}

		// A fixed template wins over a selector. If neither is set, null is returned.
		return !isInDropdown
			? SelectedItemTemplate ?? SelectedItemTemplateSelector?.SelectTemplate(item, container)

			: DropdownItemsTemplate ?? DropdownItemsTemplateSelector?.SelectTemplate(item, container);
	}
}
