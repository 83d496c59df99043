/*
 * A modal WPF dialog that lists libraries and returns the one the user commits to. Prompt builds
 * the window, shows it modally and returns ChosenLibrary only when DialogResult ends up true,
 * otherwise null. A choice is committed either through the ItemChosen command, which is enabled
 * only while a Library is selected in the list, or through the Browse button. Browse accepts a
 * library directly from FileSystemUtil or else refills the list with the libraries it found.
 */
using BriroZo.Wpf.Commands;
using TorraRa.Importers.Fire.Model;
using BriroZo.Wpf.Windows;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

namespace TorraRa.Importers.Fire.Dialogs;
public partial class LibrarySelector : Window {
  void InitializeCommands() {
    CommandBindings.Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute);
  }
  /// <summary>
  /// WPF requeries this, so command sources stay disabled until the list box holds a selected
  /// Library.
  /// </summary>
  private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
    e.Handled = true;
    e.CanExecute = SelectedLibrary != null;
  }
  /// <summary>
  /// ChosenLibrary is set before DialogResult because setting DialogResult closes the modal window,
  /// and Prompt reads ChosenLibrary once ShowDialog returns.
  /// </summary>
  private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e) {
    e.Handled = true;
    ChosenLibrary = SelectedLibrary;
    DialogResult = true;
  }
  internal static Library? Prompt(Window? owner, IEnumerable<Library> libraries) {
    LibrarySelector selector = new(owner, libraries);
    // ShowDialog returns bool?, so comparing with true treats both false and null as a cancel.
    return selector.ShowDialog() == true ? selector.ChosenLibrary : null;
  }
  private LibrarySelector(Window? owner, IEnumerable<Library> libraries) {
    this.SetWindowStateKey();
    // InitializeComponent creates LibrariesListBox, so it must run before the ItemsSource
    // assignment below.
    InitializeComponent();
    InitializeCommands();
    this.RemoveWindowButtons(maximizeBox: false);
    Owner = owner;
    WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
    Title = $"Select {Library.Description.SingularValue}";
    LibrariesListBox.ItemsSource = libraries;
    Loaded += DefaultFocus_Loaded;
  }
  internal IReadOnlyCollection<Library> AvailableLibraries {
    get => (IReadOnlyCollection<Library>)GetValue(AvailableLibrariesProperty);
    private set => SetValue(AvailableLibrariesPropertyKey, value);
  }
  /// <summary>
  /// Registered read-only: only code holding this key can set the value, while others read it
  /// through AvailableLibrariesProperty; the default is null.
  /// </summary>
  static readonly DependencyPropertyKey AvailableLibrariesPropertyKey = DependencyProperty.RegisterReadOnly("AvailableLibraries", typeof(IReadOnlyCollection<Library>), typeof(LibrarySelector), new FrameworkPropertyMetadata(null));
  internal static readonly DependencyProperty AvailableLibrariesProperty = AvailableLibrariesPropertyKey.DependencyProperty;
  /// <summary>
  /// Null when nothing is selected or when the selected item is not a Library.
  /// </summary>
  private Library? SelectedLibrary => LibrariesListBox.SelectedItem as Library;
  internal Library? ChosenLibrary { get; private set; }
  private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
  }
  /// <summary>
  /// A library returned by FileSystemUtil closes the dialog as the choice; otherwise the list shows
  /// the returned libraries, or is emptied when the whole result is null.
  /// </summary>
  private void Browse_Click(object sender, RoutedEventArgs e) {
    var result = FileSystemUtil.GetAvailableLibraries(true);
    var chosen = result?.library;
    if (chosen != null) {
      ChosenLibrary = chosen;
      this.DialogResult = true;
    } else {
      LibrariesListBox.ItemsSource = result?.libraries;
    }
  }
  /// <summary>
  /// Unsubscribes first, so focus is moved to the list only on the first Loaded event.
  /// </summary>
  private void DefaultFocus_Loaded(object sender, RoutedEventArgs e) {
    Loaded -= DefaultFocus_Loaded;
    LibrariesListBox.Focus();
  }
}
