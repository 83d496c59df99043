/*
 * Flattens a tree of items into a list in depth-first order, each parent before its children,
 * while also building the nested Hierarchy of root nodes. Its default view filters out nodes whose
 * IsVisibleInHierarchy is false and filters again live as that property changes. For roots A
 * (children A1, A2) and B, the flat list is A, A1, A2, B.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using BriroZo.Core;
using BriroZo.Core.Interfaces;

namespace BriroZo.Wpf.Controls;

public class TreeListViewModel : ReadOnlyCollection<TreeListItemViewModel>, ICollectionViewFactory
{
    private readonly Func<object, IEnumerable?> getChildren;

    public TreeListViewModel(Func<object, IEnumerable?> getChildren, IEnumerable items) : base(new List<TreeListItemViewModel>())
    {
        this.getChildren = getChildren;
        Populate(items, Hierarchy);
    }

    /// <summary>
    /// The cast selects the IEnumerable overload instead of this constructor itself.
    /// </summary>
    public TreeListViewModel(params object[] items) : this((IEnumerable)items) 
    { }

    public TreeListViewModel(IEnumerable items) : this(DefaultGetChildren, items) 
    { }
    
    public TreeListViewModel(Func<object, IEnumerable> getChildren, params object[] items) : this(getChildren, items as IEnumerable)
    { }
    
    private void Populate(IEnumerable items, TreeListItemViewModelCollection collection) 
    {
        foreach (var item in items)
        {
            var newItem = new TreeListItemViewModel(item);
            collection.Add(newItem);
            Items.Add(newItem);
            
            var children = getChildren(item);

            if (children != null) 
                Populate(children, newItem.Children);
        }
    }

    private static IEnumerable? DefaultGetChildren(object item) => (item as IParent)?.Children;

    public TreeListItemViewModelCollection Hierarchy { get; } = new(null);

    /// <summary>
    /// WPF calls this factory when asked for the collection's default view, which is what
    /// BatchUpdate relies on when it casts to ListCollectionView.
    /// </summary>
    public ICollectionView CreateView()
    {
        var view = new ListCollectionView(this)
        {
            LiveFilteringProperties = { nameof(TreeListItemViewModel.IsVisibleInHierarchy) },
            Filter = item => ((TreeListItemViewModel)item).IsVisibleInHierarchy,
            IsLiveFiltering = true
        };

        return view;
    }

    public void ExpandAll() => ExpandWorker(true);
    public void CollapseAll() => ExpandWorker(false);

    private void ExpandWorker(bool isExpanded)
    {
        BatchUpdate(() => this.ForEach(item => item.IsExpanded = isExpanded));
    }

    /// <summary>
    /// Live filtering is switched off while the action runs, so many property changes do not filter
    /// again one by one. It is then restored, and if it is on, a single Refresh applies the result.
    /// </summary>
    public void BatchUpdate(Action action)
    {
        var listView = (ListCollectionView)CollectionViewSource.GetDefaultView(this);
        
        var liveFiltering = listView.IsLiveFiltering;
        
        listView.IsLiveFiltering = false;
        
        action();

        listView.IsLiveFiltering = liveFiltering;
        
        if (listView.IsLiveFiltering == true) 
            listView.Refresh();
    }
}
