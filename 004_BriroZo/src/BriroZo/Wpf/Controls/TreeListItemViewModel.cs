/*
 * Wraps an item as a tree node with a parent link, a child collection, a depth, an expansion flag
 * and a computed visibility. Adding a child through the collection sets its parent and depth.
 * Changing depth or expansion pushes visibility down the subtree: a node is visible when it is a
 * root, or when its parent is both visible and expanded.
 */
using System.Collections;
using System.Collections.ObjectModel;
using BriroZo.Core;
using BriroZo.Core.Interfaces;

namespace BriroZo.Wpf.Controls;

public class TreeListItemViewModel : ObservableObject, IParent, IChild
{
    private TreeListItemViewModel? _parent;
    private bool _isVisibleInHierarchy;
    private bool _isExpanded;
    private int _hierarchyDepth;

    public TreeListItemViewModel(object item)
    {
        Item = item;
        Children = new TreeListItemViewModelCollection(this);
    }

    public object Item { get; }

    public TreeListItemViewModel? Parent
    {
        get => _parent;
        internal set => SetProperty(value, ref _parent);
    }

    object? IChild.Parent => Parent;

    public TreeListItemViewModelCollection Children { get; }

    IEnumerable IParent.Children => Children;
    
    public bool HasChildren { get; internal set; }

    public bool IsVisibleInHierarchy
    {
        get => _isVisibleInHierarchy || HierarchyDepth == 0;
        private set
        {
            // The old value is read through the getter, so setting false on a root raises no
            // change, because the getter still returns true.
            var old = IsVisibleInHierarchy;

            _isVisibleInHierarchy = value;

            if (value != old)
            {
                NotifyPropertyChanged(nameof(IsVisibleInHierarchy));
                UpdateChildrenVisibleInHierarchy();
            }
        }
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            if (SetProperty(value, ref _isExpanded))
                UpdateChildrenVisibleInHierarchy();
        }
    }

    private void UpdateChildrenVisibleInHierarchy()
    {
        foreach (var child in Children)
            child.IsVisibleInHierarchy = IsVisibleInHierarchy && IsExpanded;
    }

    public int HierarchyDepth
    {
        get => _hierarchyDepth;
        set
        {
            if (SetProperty(value, ref _hierarchyDepth))
            {
                var childHierarchyDepth = value + 1;
    
                foreach (var child in Children)
                    child.HierarchyDepth = childHierarchyDepth;
    
                // Visibility depends on depth, so a depth change is announced even though the
                // stored flag is untouched.
                NotifyPropertyChanged(nameof(IsVisibleInHierarchy));
            }
        }
    }

    public void ExpandAll()
    {
        IsExpanded = true;
        Children.ExpandAll();
    }
    
    public void CollapseAll()
    {
        IsExpanded = false;
        Children.CollapseAll();
    }
}

public class TreeListItemViewModelCollection : ReadOnlyCollection<TreeListItemViewModel>
{
    internal TreeListItemViewModelCollection(TreeListItemViewModel? owner) 
        : base(new List<TreeListItemViewModel>())
    {
        Owner = owner;
    }
    
    public TreeListItemViewModel? Owner { get; }

    internal void Add(TreeListItemViewModel item)
    {
        if (Owner != null) 
            Owner.HasChildren = true;

        item.Parent = Owner;
        Items.Add(item);
        // Depth is assigned after the parent link and the list insertion. A newly added node keeps
        // its stored visibility false, so below the root it stays hidden until its parent's
        // visibility or expansion actually changes, even if the parent is already expanded. For
        // example, a root at depth 0 gets a child at depth 1, which is hidden; setting the root's
        // IsExpanded to true then makes the child visible.
        item.HierarchyDepth = (Owner?.HierarchyDepth + 1) ?? 0;
    }

    public void ExpandAll() => this.ForEach(item => item.ExpandAll());
    public void CollapseAll() => this.ForEach(item => item.CollapseAll());
}
