using System;
using System.Adornment;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Commands;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
/// Dialog that shows a prompt and a list box allowing a selection to be made, returning the selected value upon call
/// close.
/// </summary>
public partial class ItemSelector
{
    // Reveal RelayCommands for the UI
    public RelayCommand SelectCommand { get; }

    // Define methods for RelayCommands
    private bool SelectCommand_CanExecute(object parameter) => SelectedItem != null;

    /// <summary>
    /// Setting DialogResult closes the window. WPF allows this only when the window was opened with
    /// ShowDialog.
    /// </summary>
    private void SelectCommand_Executed(object parameter) => DialogResult = true;

    // Internal fields
    private Action<ItemSelector> _moreButtonAction;

    /// <summary>
    /// Sole constructor. Translates <see cref="RelayCommand"/> methods and reveals them for UI.
    /// </summary>
    public ItemSelector()
    {
        // This is created before InitializeComponent so the Select button's binding finds it. The
        // property raises no change notification.
        SelectCommand = new RelayCommand(SelectCommand_Executed, SelectCommand_CanExecute);

        InitializeComponent();

        // Only the close button is removed, so the IsCancel button still dismisses the dialog.
        this.RemoveWindowButtons(WindowButtons.Close);
    }

    public string Prompt
    {
        get => MainTextBlock.Text;
        set => MainTextBlock.Text = value;
    }

    public IEnumerable Items
    {
        get => MainListBox.ItemsSource;
        set => MainListBox.ItemsSource = value;
    }

    public string DisplayMemberPath
    {
        get => MainListBox.DisplayMemberPath;
        set => MainListBox.DisplayMemberPath = value;
    }

    public object SelectedItem
    {
        get => MainListBox.SelectedItem;
        set => MainListBox.SelectAndFocusItem(value);
    }

    public object SelectButtonContent
    {
        get => SelectButton.Content;
        set => SelectButton.Content = value;
    }

    public object MoreButtonContent
    {
        get => MoreButton.Content;
        set => MoreButton.Content = value;
    }

    /// <summary>
    /// The More button is visible only while an action is set. The layout is then remeasured so the
    /// automatic minimum sizes follow the changed button row.
    /// </summary>
    public Action<ItemSelector> moreButtonAction
    {
        get => _moreButtonAction;
        set
        {
            _moreButtonAction = value;

            MoreButton.Visibility = value != null ? Visibility.Visible : Visibility.Collapsed;
            InvalidateMeasure();
        }
    }

    private void MoreButton_Click(object sender, RoutedEventArgs e)
    {
        // The action receives this dialog, so it can change the items or the selection while the
        // dialog stays open.
        moreButtonAction?.Invoke(this);
    }

    private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Only a left double-click selects an item, and it is still subject to the command's
        // can-execute check.
        if (e.ChangedButton == MouseButton.Left)
            SelectCommand.TryExecute();
    }
}
