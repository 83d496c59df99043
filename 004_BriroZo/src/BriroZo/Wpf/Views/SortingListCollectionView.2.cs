using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BriroZo.Wpf.Views;

/// <summary>
/// A <see cref="ListCollectionView"/> that sorts its collection at creation and live updates the sort when its collection updates. 
/// </summary>
/// <remarks>
/// This is a simple convenience class to make it easy to create a live sorted <see cref="ListCollectionView"/> for a collection in code.
/// </remarks>
/// <typeparam name="T">The type of the collection</typeparam>
public class SortingListCollectionView<T> : ListCollectionView
{
    /// <summary>
    /// Constructs an instance of this collection view from the specified list and sort properties.
    /// </summary>
    /// <param name="items">The collection to wrap in this view.</param>
    /// <param name="sortPropertyNames">The sort property names to use for sorting the collection.</param>
    /// <remarks>
    /// The sort properties are initally sorted in ascending order, and can be modified later.
    /// </remarks>
    public SortingListCollectionView(IList<T> items, params string[] sortPropertyNames) : this(items, sortPropertyNames.ToList()) { }

    /// <summary>
    /// Constructs an instance of this collection view from the specified list and sort properties.
    /// </summary>
    /// <param name="items">The collection to wrap in this view.</param>
    /// <param name="sortPropertyNames">The sort property names to use for sorting the collection.</param>
    /// <remarks>
    /// The sort properties are initally sorted in ascending order, and can be modified later.
    /// </remarks>
    public SortingListCollectionView(IList<T> items, IEnumerable<string> sortPropertyNames) : this(items,
        from sortPropertyName in sortPropertyNames select new SortDescription(sortPropertyName, ListSortDirection.Ascending)) { }

    /// <summary>
    /// Constructs an instance of this collection view from the specified list and sort property descriptions.
    /// </summary>
    /// <param name="items">The collection to wrap in this view.</param>
    /// <param name="sortDescription">The first sort property to use for sorting the collection.</param>
    /// <param name="sortDescriptions">Additional optional sort properties to use for sorting the collection.</param>
    public SortingListCollectionView(IList<T> items, SortDescription sortDescription, params SortDescription[] sortDescriptions)
        : this(items, new[] { sortDescription }.Union(sortDescriptions)) { }

    /// <summary>
    /// Constructs an instance of this collection view from the specified list and sort property descriptions.
    /// </summary>
    /// <param name="items">The collection to wrap in this view.</param>
    /// <param name="sortDescriptions">Sort properties to use for sorting the collection.</param>
    public SortingListCollectionView(IList<T> items, IEnumerable<SortDescription> sortDescriptions) : base((IList)items)
    {
        // Adding to SortDescriptions sorts the view at creation.
        SortDescriptions.AddMany(sortDescriptions);
        IEnumerable<string> sortProps = from sd in SortDescriptions select sd.PropertyName;
        // Live sorting watches exactly the sorted properties, so a change to one of them reorders
        // that item without a refresh.
        LiveSortingProperties.AddMany(sortProps);
        // Live sorting only reacts to property changes when the items raise change notifications.
        IsLiveSorting = true;
    }
}
