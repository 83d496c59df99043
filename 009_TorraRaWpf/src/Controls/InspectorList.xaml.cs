/*
 * Lets the user add, edit, delete, reorder and set photos for the inspectors held by the current
 * company info, with every command bound when the control is built. Each change raises a MarkDirty
 * routed event, which bubbles to this control's handler and restarts a two-second timer that calls
 * the company info Save. Edits are made on a JSON copy, so the list changes only when the editor
 * dialog returns true. Any key press inside the control is also treated as a change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Core.Printing;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Media;
using Newtonsoft.Json;
using TorraRa.Model;
using TorraRa.Plugins;
using TorraRa.Wpf.Editors;

namespace TorraRa.Wpf.Controls;

/// <summary>
///     Inspector list as a user control
/// </summary>
public partial class InspectorList
{
    /// <summary>
    /// Runs CompanyInfo.Current.Save after a two-second delay; every MarkDirty event handled below
    /// restarts it.
    /// </summary>
    DelayedActionManager SaveTimer = new(TimeSpan.FromSeconds(2), CompanyInfo.Current.Save);
	public InspectorList()
    {
        InitializeComponent();
        InitializeCommands();
        // Holds the same collection object as the company info, so the adds, moves and removals
        // below change the company data directly.
        Inspectors = CompanyInfo.Current.Inspectors;
        // DataContext is the control itself, so the XAML bindings resolve against Inspectors.
        DataContext = this;
        AddHandler(RoutedEvents.MarkDirtyEvent, new RoutedEvents.MarkDirtyEventHandler((s, e) => SaveTimer.Restart()));
        PreviewKeyDown += (s, e) => RoutedEvents.MarkDirty(this);

    }

	public InspectorCollection Inspectors {
        get => (InspectorCollection)GetValue(InspectorsProperty);
        set => SetValue(InspectorsProperty, value);
    }

    public static readonly DependencyProperty InspectorsProperty = DependencyProperty.Register(nameof(Inspectors),
        typeof(InspectorCollection), typeof(InspectorList), new FrameworkPropertyMetadata(null));

    #region Inspector Management

    void InitializeCommands()
    {
        // Only New and the move commands get CanExecute handlers here; Open and Delete have none.
        CommandBindings.Add(ApplicationCommands.New, NewInspector_Executed, NewInspector_CanExecute);
        CommandBindings.Add(ApplicationCommands.Open, EditInspector_Executed);
        CommandBindings.Add(ApplicationCommands.Delete, DeleteInspector_Executed);
        CommandBindings.Add(CommonCommands.MoveUp, MoveItemUp_Executed, MoveItemUp_CanExecute);
        CommandBindings.Add(CommonCommands.MoveDown, MoveItemDown_Executed, MoveItemDown_CanExecute);
    }

    void NewInspector_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = Inspectors != null;
    }

    void NewInspector_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var newInspector = new Inspector();
        if (InspectorEditor.Show(Window.GetWindow(this), newInspector, true))
        {
            // Added only after the dialog confirms, and the view scrolls to the end because new
            // items are appended last.
            Inspectors?.Add(newInspector);
            MainScrollViewer.ScrollToEnd();
            RoutedEvents.MarkDirty(this);
        }

    }

    void EditInspector_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is not Inspector originalInspector || Inspectors == null) return;

        // A deep copy made by a JSON round trip, so cancelling the dialog leaves the original
        // untouched; on confirm the copy replaces the original object.
        var editedInspector = JsonConvert.DeserializeObject<Inspector>(JsonConvert.SerializeObject(originalInspector));
        if (InspectorEditor.Show(Window.GetWindow(this), editedInspector, false))
        {
            var index = Inspectors.IndexOf(originalInspector);
            // If the original left the collection while the dialog was open, the edited copy is
            // appended instead.
            if (index >= 0) Inspectors[index] = editedInspector;
            else Inspectors.Add(editedInspector);
            RoutedEvents.MarkDirty(this);
        }
    }

    void DeleteInspector_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is not Inspector inspector) return;
        // Stops unless the user confirms the deletion.
        if (!Prompts.Delete(inspector)) return;
        Inspectors?.Remove(inspector);
        RoutedEvents.MarkDirty(this);
    }

    void MoveItemUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // When the parameter is not an Inspector or there is no collection, CanExecute keeps its
        // default of false.
        if (e.Parameter is not Inspector item || Inspectors is not { } c) return;
        var oldIndex = c.IndexOf(item);
        // The first item, at index 0, cannot move up.
        e.CanExecute = oldIndex > 0;
    }

    void MoveItemUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is not Inspector item || Inspectors is not { } c) return;
        var oldIndex = c.IndexOf(item);
        c.Move(oldIndex, oldIndex - 1);
        // Brings the named template part of the moved item into view.
        InspectorsItemsControl.ScrollItemIntoView(item, "PART_PhotoAndButtons");
        RoutedEvents.MarkDirty(this);
    }

    void MoveItemDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is not Inspector item || Inspectors is not { } c) return;
        var oldIndex = c.IndexOf(item);
        // With three items, index 2 gives 2 < 2, which is false, so the last item cannot move
        // down.
        e.CanExecute = oldIndex < c.Count - 1;
    }

    void MoveItemDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is not Inspector item || Inspectors is not { } c) return;
        var oldIndex = c.IndexOf(item);
        c.Move(oldIndex, oldIndex + 1);
        InspectorsItemsControl.ScrollItemIntoView(item, "PART_PhotoAndButtons");
        RoutedEvents.MarkDirty(this);
    }

    void PhotoButton_Click(object sender, RoutedEventArgs e)
    {
        // The button's DataContext is the Inspector that its item template was built for.
        if ((sender as FrameworkElement)?.DataContext is not Inspector inspector) return;
        ImageInfo? ii = ImageInfoUtil.OpenImageFile("Select Profile Photo");
        // A null result leaves the photo unchanged and marks nothing dirty.
        if (ii != null)
        {
            inspector.ProfilePhoto = ii;
            RoutedEvents.MarkDirty(this);
        }
    }

    #endregion
}
