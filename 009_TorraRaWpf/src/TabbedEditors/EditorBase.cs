/*
 * Tabbed editors built on a shared tab control base class. The generic base asks its subclass for
 * the tabs, adds them, and on first load reselects the tab type the user last had open in any
 * editor. Dirty checking, saving and discarding go to whichever tab is currently selected.
 */
using BriroZo.Core.Interfaces;
using BriroZo.Wpf.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.TabbedEditors;


public abstract class EditorBase : BriroZo.Wpf.Controls.TabControl
{
    /// <summary>
    /// Declared in the non-generic class, so one value is shared by every EditorBase&lt;T&gt;
    /// instantiation and every instance, whatever the edited type.
    /// </summary>
    protected static Type? LastSelectedTabType;
}


public abstract class EditorBase<TEditedItem> : EditorBase, ISupportsIsDirtyCheck, ISupportsFocusFirst
{
    protected EditorBase(TEditedItem editedItem)
    {
        EditedItem = editedItem;

        // Subclasses build their tabs from the passed item.
        var tabs = InitializeTabs(editedItem);
        Items.AddMany(tabs);

        Loaded += EditorBase_Loaded;
    }


    protected abstract TabItem[] InitializeTabs(TEditedItem editedItems);


    public TEditedItem EditedItem { get; }


    private void EditorBase_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes so the initial selection runs only on the first load.
        Loaded -= EditorBase_Loaded;

        // Good a place as any to set up our initial selection...
        var availableTabs = Items.OfType<TabItem>();

        // Matches on exact runtime type. If nothing matches, the first tab's type is recorded
        // instead.
        var tab = availableTabs.FirstOrDefault(tab => tab.GetType() == LastSelectedTabType);
        if (tab is not null)
            SelectedItem = tab;
        else
            LastSelectedTabType = availableTabs.FirstOrDefault()?.GetType();

        // Subscribed only after the initial selection is set.
        SelectionChanged += EditorBase_SelectionChanged;
    }


    private void EditorBase_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
        LastSelectedTabType = SelectedItem?.GetType();


    /// <summary>
    /// Only the selected tab is consulted. A tab without ISupportsIsDirtyCheck counts as clean, and
    /// saving it reports success.
    /// </summary>
    public bool IsDirty => (SelectedItem as ISupportsIsDirtyCheck)?.IsDirty ?? false;
    public bool SaveChanges() => (SelectedItem as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;
    public void DiscardChanges() => (SelectedItem as ISupportsIsDirtyCheck)?.DiscardChanges();


    void ISupportsFocusFirst.FocusFirst()
    {
        SelectedIndex = 0;

        // If that worked, we should have a first tab with which to work...
        if (Items.OfType<TabItem>().FirstOrDefault() is not TabItem tab)
            return;

        tab.FocusFirst();
    }
}
