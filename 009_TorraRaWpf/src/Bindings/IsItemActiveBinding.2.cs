/*
 * A multi-binding that resolves to true or false depending on whether the bound data item counts
 * as active. It combines the element's own data context with the active item and the active items
 * collection, which are read from an ancestor through PageBase properties. MatchType decides which
 * of the two is compared.
 */
using System.Windows;
using System.Windows.Data;

using TorraRa.Model;
using TorraRa.Wpf.Pages;

using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;

namespace TorraRa.Wpf.Bindings;

internal class IsItemActiveBinding : MultiBinding
{
	#region Constructors

	public IsItemActiveBinding()
	{
		// The order here fixes the indices that Convert reads: 0 is the item, 1 is the active item
		// and 2 is the collection.
		Bindings.AddMany(
				new Binding(),
				new RelativeBinding(typeof(FrameworkElement), PageBase.ActiveItemProperty),
				new RelativeBinding(typeof(FrameworkElement), PageBase.ActiveItemsProperty)
		);

		Converter = new InlineMultiConverter
		{
				Convert = Convert
		};
	}

	#endregion
	#region Public Properties

	public MatchTypeEnum MatchType { get; set; } = MatchTypeEnum.WithinActiveItems;

	#endregion
	#region Public Enums

	public enum MatchTypeEnum
	{
		IsActiveItemOnly,
		WithinActiveItems
	}

	#endregion
	#region Private Methods

	private object Convert(object[] values)
	{
		var item = values[0] as ContextItem;
		var activeItem = values[1] as ContextItem;
		var activeItems = values[2] as ICollection<ContextItem>;

		if (item == null)
		{
			return false;
		}

		// WithinActiveItems uses the collection's Contains, so a null or missing collection gives
		// false. IsActiveItemOnly requires the very same instance.
		return MatchType == MatchTypeEnum.WithinActiveItems
				? activeItems?.Contains(item) == true
				: ReferenceEquals(item, activeItem);
	}

	#endregion
}
