/*
 * A node of a tree that is shown as a flat list. It wraps an item and tracks its parent, children,
 * depth, expansion and visibility. A node at depth 0 is always visible. Any other node becomes
 * visible only when its parent is both visible and expanded. Visibility changes cascade
 * recursively through descendants. Depth is assigned when a node is added to a collection and
 * cascades downward as parent depth plus one.
 */
using System.Collections;
using System.Windows;
using BriroZo.Core;
using BriroZo.Core.Interfaces;

namespace BriroZo.Wpf.Controls;

public class TreeListItemViewModel : ObservableObject, IParent, IChild
{
    private bool _isVisibleInHierarchy = false;
    private bool _isExpanded = false;
    private int _hierarchyDepth = 0;
    private TreeListItemViewModel _parent; 

    public TreeListItemViewModel(object item)
    {
        Item = item;
        Children = new TreeListItemViewModelCollection(this);
    }

    public object Item { get; }

    public TreeListItemViewModel Parent { get => _parent; internal set => SetProperty(value, ref _parent); }
    object IChild.Parent => Parent;
    IEnumerable IParent.Children => Children;

    public TreeListItemViewModelCollection Children { get; }

    /// <summary>
    /// Set to true by the children collection when a child is added; never set back to false here.
    /// </summary>
    public bool HasChildren { get; internal set; }    

    public bool IsVisibleInHierarchy
    {
        // Roots (depth 0) count as visible whatever the stored flag says.
        get { return _isVisibleInHierarchy || HierarchyDepth == 0; }
        private set
        {
            // Compares effective values, so setting false on a root causes no notification and no
            // cascade.
            var oldValue = IsVisibleInHierarchy;
            _isVisibleInHierarchy = value;
            if (value != oldValue)
            {
                NotifyPropertyChanged(nameof(IsVisibleInHierarchy));
                UpdateChildrenVisibleInHierarchy();
            }
        }
    }

    public bool IsExpanded
    {
        get { return _isExpanded; }
        set
        {
            if(SetProperty(value, ref _isExpanded))
                UpdateChildrenVisibleInHierarchy();
        }
    }

    private void UpdateChildrenVisibleInHierarchy()
    {
        foreach (var each in Children)
            each.IsVisibleInHierarchy = IsVisibleInHierarchy && IsExpanded;
    }

    public int HierarchyDepth
    {
        get
        {
            return _hierarchyDepth;
        }
        set
        {
            if (SetProperty(value, ref _hierarchyDepth))
            {
                // For example, setting depth 2 gives children 3 and grandchildren 4 through the
                // recursive setter.
                int childValue = value + 1;
                foreach (var each in Children)
                    each.HierarchyDepth = childValue;
                // A depth change can switch the depth-0 rule on or off, so bound views are told
                // visibility may have changed.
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
