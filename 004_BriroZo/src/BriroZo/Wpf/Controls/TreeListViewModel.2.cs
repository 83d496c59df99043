/*
 * Flat collection of tree nodes that supplies its own live-filtered view, in which only nodes
 * whose IsVisibleInHierarchy is true appear. By default a node's children come from
 * IParent.Children. BatchUpdate turns live filtering off during a bulk change and refreshes the
 * view once afterwards.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using BriroZo.Core;
using BriroZo.Core.Interfaces;

namespace BriroZo.Wpf.Controls;

public partial class TreeListViewModel : ReadOnlyCollection<TreeListItemViewModel>, ICollectionViewFactory
{
    public TreeListViewModel(params object[] items) : this((IEnumerable)items) { }
    public TreeListViewModel(IEnumerable items) : this(DefaultGetChildren, items) { }
    public TreeListViewModel(Func<object, IEnumerable> getChildren, params object[] items) : this(getChildren,(IEnumerable)items) { }

    private static IEnumerable DefaultGetChildren(object item)
        => item is IParent parent ? parent.Children : null;

    public TreeListItemViewModelCollection Hierarchy { get; }

    public ICollectionView CreateView()
    {
        // As an ICollectionViewFactory, this collection makes CollectionViewSource.GetDefaultView
        // use this method, which is why BatchUpdate can cast the default view.
        ListCollectionView view = new ListCollectionView(this);
        // Re-filters a node as soon as its IsVisibleInHierarchy changes.
        view.LiveFilteringProperties.Add(nameof(TreeListItemViewModel.IsVisibleInHierarchy));
        view.Filter = item => (item as TreeListItemViewModel).IsVisibleInHierarchy;
        view.IsLiveFiltering = true;
        return view;
    }
    public void ExpandAll() => ExpandWorker(true);
    public void CollapseAll() => ExpandWorker(false);

    /// <summary>
    /// Each IsExpanded change cascades visibility through descendants, which is why the whole pass
    /// runs inside BatchUpdate.
    /// </summary>
    private void ExpandWorker(bool isExpanded) => BatchUpdate(() => this.ForEach(item => item.IsExpanded = isExpanded));

    public void BatchUpdate(Action action)
    {
        ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(this);
        var currentIsLiveFiltering = view.IsLiveFiltering;
        // Suspends per-change re-filtering so a bulk change is not re-filtered once per node.
        view.IsLiveFiltering = false;
        action();
        view.IsLiveFiltering = currentIsLiveFiltering;
        // Restores the previous setting and, if live filtering is on, re-applies the filter once
        // to every item.
        if (view.IsLiveFiltering == true)
            view.Refresh();                        
    }
}
