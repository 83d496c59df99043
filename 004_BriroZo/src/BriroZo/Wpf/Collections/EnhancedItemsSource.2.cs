/*
 * Places a source collection between editable PreItems and PostItems inside one
 * CompositeCollection and exposes it as an items source. Both enumeration and view creation are
 * handed to the composite, so an ItemsControl shows all three parts as one list. An optional
 * placeholder object is appended while all three parts are empty and removed as soon as any part
 * has an item. Change events from each part keep this state current.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace BriroZo.Wpf.Collections;

public sealed class EnhancedItemsSource<TSourceCollection> : IEnumerable, ICollectionViewFactory
    where TSourceCollection : class, IEnumerable, INotifyCollectionChanged
{
    #region FIELDS
    readonly CompositeCollection _compositeCollectionForView;
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// When autoCreateNoItemsPlaceholder is false, a null placeholder is passed on, which turns off
    /// all placeholder handling.
    /// </summary>
    public EnhancedItemsSource(TSourceCollection sourceCollection, bool autoCreateNoItemsPlaceholder = true) 
        : this(sourceCollection, autoCreateNoItemsPlaceholder ? Globals.NoItemsPlaceholder : null) { }
    #endregion

    #region PROPERTIES
    public ObservableCollection<object> PreItems { get; } = new ();
    public TSourceCollection SourceCollection { get; }
    public ObservableCollection<object> PostItems { get; } = new ();
    public object? NoItemsPlaceholder { get; }
    #endregion

    #region CONSTRUCTORS
    public EnhancedItemsSource(TSourceCollection sourceCollection, object? noItemsPlaceholder)
    {
        SourceCollection = sourceCollection;
        NoItemsPlaceholder = noItemsPlaceholder;

        //Add source to items
        _compositeCollectionForView = new CompositeCollection().AddCollections(PreItems, SourceCollection, PostItems);

        // Runs once at construction, because the change events only report later edits; an empty
        // source would otherwise show no placeholder at first.
        UpdatePlaceholderStatus();

        //Event handling
        SourceCollection.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
        // Pre and post items count as content, so adding a header row alone hides the placeholder.
        PreItems.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
        PostItems.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
    }
    #endregion

    #region METHODS
    #region IEnumerable implementation

    /// <summary>
    /// View creation is handed to the composite, so the view covers the pre items, source, post
    /// items and placeholder together.
    /// </summary>
    ICollectionView ICollectionViewFactory.CreateView() => ((ICollectionViewFactory)_compositeCollectionForView).CreateView();

    IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable)_compositeCollectionForView).GetEnumerator();
    #endregion

    #region Placeholder
    void UpdatePlaceholderStatus()
    {
        if (NoItemsPlaceholder == null) return;

        // The list counts as empty only when the source, PreItems and PostItems all have no items.
        var hasNoItems = SourceCollection.Any() is false && PreItems.Any() is false
        && PostItems.Any() is false;
        if (!hasNoItems)
        {
            _compositeCollectionForView.Remove(NoItemsPlaceholder);
        }
        else
        {
            // The Contains check keeps repeated change events from adding the placeholder more
            // than once.
            if (!_compositeCollectionForView.Contains(NoItemsPlaceholder)) _compositeCollectionForView.Add(NoItemsPlaceholder);
        }
    }

    #endregion
    #endregion
}
