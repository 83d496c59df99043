using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Causes ListBox item to be chosen when double-clicked or on ENTER key press.
/// </summary>
public static class ListBoxBehaviors
{
    /// <summary>
    /// Behavior invoked upon item chosen.
    /// </summary>
    /// <param name="listBox"> Listbox for which item was chosen. </param>
    /// <param name="chosenItem"> Item that was chosen. </param>
    public delegate void ItemChosenDelegate(ListBox listBox, object chosenItem);

    public static readonly DependencyProperty ItemChosenProperty = DependencyProperty.RegisterAttached(
        "ItemChosen",
        typeof(ItemChosenDelegate),
        typeof(ListBoxBehaviors),
        new FrameworkPropertyMetadata(null, ItemChosen_Changed));

    [AttachedPropertyBrowsableForType(typeof(ListBox))]
    public static ItemChosenDelegate GetItemChosen(ListBox listBox) => (ItemChosenDelegate)listBox.GetValue(ItemChosenProperty);
    public static void SetItemChosen(ListBox listBox, ItemChosenDelegate itemChosen) => listBox.SetValue(ItemChosenProperty, itemChosen);

    [SuppressMessage("CA1031", "CA1031", Justification = "Application root handles exceptions.")]
    private static void ItemChosen_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not ListBox listBox)
            return;
        // A null value detaches both handlers; any delegate attaches them.
        if (e.NewValue is ItemChosenDelegate)
        {
            // Detaching first keeps a single subscription when a second delegate is assigned,
            // so one double-click or Enter invokes the delegate once.
            listBox.MouseDoubleClick -= ListBox_MouseDoubleClick;
            listBox.KeyDown -= ListBox_KeyDown;
            listBox.MouseDoubleClick += ListBox_MouseDoubleClick;
            listBox.KeyDown += ListBox_KeyDown;
        }
        else
        {
            listBox.MouseDoubleClick -= ListBox_MouseDoubleClick;
            listBox.KeyDown -= ListBox_KeyDown;
        }
    }

    [SuppressMessage("CA1031", "CA1031", Justification = "Application root handles exceptions.")]
    private static void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ListBox listBox)
            return;
        // The event stays unhandled when nothing is selected, so other handlers still see it.
        e.Handled = PerformItemChosenAction(listBox);
    }

    [SuppressMessage("CA1031", "CA1031", Justification = "Application root handles exceptions.")]
    private static void ListBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not ListBox listBox)
            return;
        if (e.Key == Key.Enter)
        {
            e.Handled = PerformItemChosenAction(listBox);
        }
    }

    private static bool PerformItemChosenAction(ListBox listBox)
    {
        // An empty selection never invokes the delegate.
        if (listBox.SelectedItem == null)
            return false;
        var action = GetItemChosen(listBox);
        if (action == null)
            return false;
        action(listBox, listBox.SelectedItem);
        return true;
    }
}
