using System.Windows;
using System.Windows.Data;

using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;

using TorraRa.Model;
using TorraRa.Wpf.Pages;

namespace TorraRa.Wpf.Bindings;

/// <summary>
/// Compare the item to the ActiveItem/ActiveItems properties to determine whether the item should be marked as active (for style purposes).
/// </summary>
internal class IsItemActiveBinding : MultiBinding
{
   #region Enumerations

   public enum MatchTypeEnum
   {
      IsActiveItemOnly,
      WithinActiveItems
   }

   #endregion Enumerations

   #region Properties

   /// <summary>
   /// Defaults to membership in ActiveItems, not identity with ActiveItem.
   /// </summary>
   public MatchTypeEnum MatchType { get; set; } = MatchTypeEnum.WithinActiveItems;

   #endregion Properties

   #region Constructors

   public IsItemActiveBinding()
   {
      // Convert reads these by position: 0 is the item, 1 is ActiveItem, 2 is ActiveItems. Keep
      // this order.
      Bindings.AddMany(new Binding(),                                                        // The tree item
                       new RelativeBinding(typeof(FrameworkElement), PageBase.ActiveItemProperty),   // The designer's ActiveItem property
                       new RelativeBinding(typeof(FrameworkElement), PageBase.ActiveItemsProperty)); // The designer's ActiveItems property

      Converter = new InlineMultiConverter
                  {
                     Convert = Convert
                  };
   }

   #endregion Constructors

   #region Methods

   private object Convert(object[] values)
   {
      // Anything that is not a ContextItem counts as inactive, including unset values.
      if (values[0] is not ContextItem treeItem)
         return false;

      var activeItem =
         values[1] as ContextItem;

      var activeItems =
         values[2] as ICollection<ContextItem>;

      // Membership uses the collection's Contains; a null collection gives false. Single-item mode
      // compares by reference only.
      return
         MatchType == MatchTypeEnum.WithinActiveItems
            ? activeItems?.Contains(treeItem) ?? false
            : ReferenceEquals(treeItem, activeItem);
   }

   #endregion Methods
}
