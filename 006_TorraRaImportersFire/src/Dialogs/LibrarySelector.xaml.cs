/*
 * A modal dialog that lists libraries for the user to pick from. Prompt builds it, shows it and
 * returns the chosen library only when the dialog closes with a true result; otherwise it returns
 * null. The choice comes either from the ItemChosen command on the list's selected item or from
 * Browse. Browse either accepts a found library directly or replaces the list contents.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Windows;

using TorraRa.Importers.Fire.Model;

namespace TorraRa.Importers.Fire.Dialogs;

public partial class LibrarySelector : Window
{
  private LibrarySelector(Window? owner, IEnumerable<Library> libraries)
  {
    // Runs once: it unsubscribes itself, so focus moves to the list only on the first load.
    void loaded(object sender, RoutedEventArgs e)
    {
      this.Loaded -= loaded;
      this.LibrariesListBox.Focus();
    }

    WindowStateManager.SetWindowStateKey(this, GetType());

    InitializeComponent();
    InitializeCommands();

    this.RemoveWindowButtons(WindowButtons.Close);
    this.Owner = owner;
    this.WindowStartupLocation = owner is not null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
    this.Title = "Select " + Library.Description.SingularValue;
    this.LibrariesListBox.ItemsSource = libraries;
    this.Loaded += loaded;
  }

  private void InitializeCommands()
  {
    this.CommandBindings.Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute);
  }

  private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
  {
    e.Handled = true;
    // Keeps the choose command disabled until the list has a selected library.
    e.CanExecute = SelectedLibrary is not null;
  }

  private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
  {
    e.Handled = true;
    ChosenLibrary = SelectedLibrary; // an explicit user choice
    // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
    this.DialogResult = true;
  }

  internal static Library? Prompt(Window? owner, IEnumerable<Library> libraries)
  {
    var dialog = new LibrarySelector(owner, libraries);
    bool? ok = dialog.ShowDialog();
    // A null or false dialog result, such as closing without choosing, yields null.
    return ok.GetValueOrDefault() ? dialog.ChosenLibrary : null;
  }

  internal IReadOnlyCollection<Library>? AvailableLibraries
  {
    get => (IReadOnlyCollection<Library>?)GetValue(AvailableLibrariesProperty);
    private set => SetValue(AvailableLibrariesPropertyKey, value);
  }
  static readonly DependencyPropertyKey AvailableLibrariesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(AvailableLibraries), typeof(IReadOnlyCollection<Library>), typeof(LibrarySelector), new FrameworkPropertyMetadata(propertyChangedCallback: null));
  internal static readonly DependencyProperty AvailableLibrariesProperty = AvailableLibrariesPropertyKey.DependencyProperty;

  /// <summary>
  /// Null when nothing is selected or when the selected item is not a Library.
  /// </summary>
  private Library? SelectedLibrary => LibrariesListBox.SelectedItem as Library;

  internal Library? ChosenLibrary { get; private set; } // i.e. chosen by the user

  private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
  {
  }

  private void Browse_Click(object sender, RoutedEventArgs e)
  {
    // If the user cancels all available libraries are listed plus one for the selected master library
    var available = FileSystemUtil.GetAvailableLibraries(forceBrowse: true);
    // The browse result may be null; the null-conditional access then leaves library null, and the
    // list source below becomes null too.
    var library = available?.foundLibrary;
    if (library is not null)
    {
      ChosenLibrary = library;
      this.DialogResult = true;
      return;
    }

    // refresh list
    this.LibrariesListBox.ItemsSource = available?.foundLibraries;
  }
}
