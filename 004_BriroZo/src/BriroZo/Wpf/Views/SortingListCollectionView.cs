/*
 * Wraps a list in a WPF ListCollectionView that sorts ascending by property names or by given sort
 * descriptions, and keeps that order live as item properties change; the first three constructors
 * all funnel into the last one, and items must also implement the non-generic IList.
 */
using System.ComponentModel;
using System.Windows.Data;

namespace BriroZo.Wpf.Views;

public class SortingListCollectionView<T> : ListCollectionView
{
   public SortingListCollectionView(IList<T> items, params string[] sortPropertyNames)
      : this(items, sortPropertyNames.ToList())
   {
   }

   public SortingListCollectionView(IList<T> items, IEnumerable<string> sortPropertyNames)
      : this(items, sortPropertyNames.Select(sortPropertyName => new SortDescription(sortPropertyName, ListSortDirection.Ascending)))
   {
   }

   /// <summary>
   /// Union drops repeats, so passing the first description again in the rest adds it once.
   /// </summary>
   public SortingListCollectionView(IList<T> items, SortDescription sortDescription, params SortDescription[] sortDescriptions)
      : this(items, new[] { sortDescription }.Union(sortDescriptions))
   {
   }

   public SortingListCollectionView(IList<T> items, IEnumerable<SortDescription> sortDescriptions) : base((System.Collections.IList) items)
   {
      // Add sort descriptions and live sorting for each
      SortDescriptions.AddMany(sortDescriptions);
      // Live sorting watches the sorted properties, so an edited item is re-placed without a
      // Refresh.
      var liveSortProperties = SortDescriptions.Select(sd => sd.PropertyName);
      LiveSortingProperties.AddMany(liveSortProperties);
      IsLiveSorting = true;
   }
}
