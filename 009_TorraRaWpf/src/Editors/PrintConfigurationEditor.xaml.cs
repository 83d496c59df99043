/*
 * Code-behind for a panel that edits a print configuration: it shows the configuration's name in a
 * text box and lists report section generators in a list box. Choosing a list item adds that
 * generator's section, but only when the selection is a ReportSectionGenerator whose CanAdd is
 * true. AddSection shows a warning instead of adding when the generator reports a conflict. The
 * name is tidied when focus leaves the box or Enter is pressed: a blank name becomes a default,
 * and a name used by another configuration in the owning collection is made unique.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BriroZo.Core;
using TorraRa.Model.Printing;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.Editors;

/// <summary>
/// Interaction logic for PrintConfigurationEditor.xaml
/// </summary>
public partial class PrintConfigurationEditor : DockPanel
{
    #region Constructors
    public PrintConfigurationEditor(PrintConfiguration printConfiguration)
    {
        InitializeComponent();
        // Must follow InitializeComponent, because MainListBox exists only after the XAML is
        // loaded.
        InitializeCommands();

        PrintConfiguration = printConfiguration;
        DataContext = printConfiguration;

        NameTextBox.Text = PrintConfiguration.Name;
        ReportSectionGeneratorManager = new ReportSectionGeneratorManager(PrintConfiguration);
        MainListBox.ItemsSource = ReportSectionGeneratorManager;
    }
    #endregion
    #region Public properties
    public PrintConfiguration PrintConfiguration { get; }
    public ReportSectionGeneratorManager ReportSectionGeneratorManager { get; }
    #endregion
    #region Commands
    private void InitializeCommands()
    {
        // Bound on the list box, so the item-chosen command is handled here only when it is raised
        // from within this list.
        MainListBox.CommandBindings.Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute);
    }
    private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = MainListBox.SelectedItem is ReportSectionGenerator reportSectionGenerator && reportSectionGenerator.CanAdd;
    }
    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (MainListBox.SelectedItem is not ReportSectionGenerator reportSectionGenerator || !reportSectionGenerator.CanAdd)
        {
            return;
        }
        AddSection(reportSectionGenerator);
    }

    public static void AddSection(ReportSectionGenerator reportSectionGenerator)
    {
        // A non-null message means the section conflicts with what is already present, so Add is
        // skipped and the message is shown instead.
        string? message = reportSectionGenerator.AddConflictMessage;

        if (message is not null)
        {
            Prompts.Warning("Section Can't Be Added", message);
            return;
        }
        reportSectionGenerator.Add();
    }
    #endregion
    #region Event handlers
    private void NameTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        PrepNameBeforeSave();
    }

    private void NameTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Marked handled up front; the default branch clears it so ordinary typing still reaches
        // the text box.
        e.Handled = true;
        switch (e.Key)
        {
            case Key.Enter:
                PrepNameBeforeSave();
                // The name is tidied before the text is pushed, so a blank or duplicate name is
                // corrected before it reaches the binding.
                NameTextBox.UpdateBinding(TextBox.TextProperty);
                NameTextBox.SelectAll();
                break;

            case Key.Escape:
                NameTextBox.ResetBinding(TextBox.TextProperty);
                break;

            default:
                e.Handled = false;
                break;
        }
    }
    #endregion

    #region WorkFunctions
    private void PrepNameBeforeSave()
    {
        string? name = NameTextBox.Text.TrimToNull();
        // Null when the configuration has no owning collection, in which case no uniqueness check
        // is made.
        var usedNames = PrintConfiguration.OwningCollection?.GetUsedNamesExcluding(PrintConfiguration);
        if (name == null)
        {
            name = "Print Configuration";
            // For example, a cleared box becomes "Print Configuration", or a unique variant of it
            // if another configuration already uses that name.
            NameTextBox.Text = usedNames == null ? name : name.MakeUnique(usedNames);
            return;
        }

        if (usedNames != null && usedNames.Contains(name))
        {
            NameTextBox.Text = name.MakeUnique(usedNames);
        }
    }
    #endregion
}
