/*
 * Adds each sort description and registers its property for live sorting, so the view re-sorts
 * when those properties change.
 */
using System.ComponentModel;

namespace System.Windows.Data
{
	public static class ListColectionViewExtensions
	{
		public static void InitializeLiveSorting(this ListCollectionView listCollectionView, params SortDescription[] sortDescriptions)
		{
			foreach (var sortDescription in sortDescriptions)
			{
				listCollectionView.SortDescriptions.Add(sortDescription);
				listCollectionView.LiveSortingProperties.Add(sortDescription.PropertyName);
			}
			// Live sorting is switched on only after every property has been registered.
			listCollectionView.IsLiveSorting = true;
		}
	}
}
