/*
 * Adds each sort to the view and registers its property for live sorting, so the view re-sorts
 * when those properties change, then turns live sorting on.
 */
using System.ComponentModel;

namespace System.Windows.Data;

public static class ListColectionViewExtensions
{
    public static void InitializeLiveSorting(this ListCollectionView listCollectionView,
        params SortDescription[] sortDescriptions)
    {
        foreach (SortDescription sortDescription in sortDescriptions)
        {
            listCollectionView.SortDescriptions.Add(sortDescription);
            listCollectionView.LiveSortingProperties.Add(sortDescription.PropertyName);
        }

        listCollectionView.IsLiveSorting = true;
    }
}
