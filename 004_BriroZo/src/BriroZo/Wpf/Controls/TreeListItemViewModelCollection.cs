/*
 * Read-only list of one node's children, extendable only from inside the assembly. Add links the
 * child to the owner, marks the owner as having children and sets the child's depth.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls;

public class TreeListItemViewModelCollection : ReadOnlyCollection<TreeListItemViewModel>
{
    internal TreeListItemViewModelCollection(TreeListItemViewModel owner) : base(new List<TreeListItemViewModel>())
    {
        Owner = owner;
    }

    public TreeListItemViewModel Owner { get; }

    internal void Add(TreeListItemViewModel item)
    {
        if(Owner != null) Owner.HasChildren = true;
        item.Parent = Owner;
        Items.Add(item);
        // An owner at depth 1 gives the child depth 2. With no owner, the null propagates and the
        // ?? fallback gives 0.
        item.HierarchyDepth = (Owner?.HierarchyDepth + 1) ?? 0;
    }

    public void ExpandAll() => this.ForEach(item => item.ExpandAll());
    public void CollapseAll() => this.ForEach(item => item.CollapseAll());
}
