/*
 * Edits a PrintConfiguration. A list shows ReportSectionGenerators built from the configuration,
 * and choosing one adds a section when that generator allows it. A name text box keeps names
 * non-empty and unique within the owning collection: the name is normalized when focus is lost or
 * Enter is pressed, and Escape restores the bound value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model.Printing;

namespace TorraRa.Wpf.Editors
{
    /// <summary>
    /// Interaction logic for PrintConfigurationEditor.xaml
    /// </summary>
    public partial class PrintConfigurationEditor : DockPanel
    {
        private void InitializeCommands()
        {
            // Main Commands
            MainListBox.CommandBindings.Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute);
        }

        private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // A null selection, a non-generator item or CanAdd false all disable the command.
            e.CanExecute = MainListBox.SelectedItem is ReportSectionGenerator { CanAdd: true };
        }

        private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            var reportSectionGenerator = MainListBox.SelectedItem as ReportSectionGenerator;
            // The guard is checked again because Executed can run after the selection changed.
            if (reportSectionGenerator is not { CanAdd: true })
                return;

            reportSectionGenerator.Add();
        }

        public PrintConfigurationEditor(PrintConfiguration printConfiguration)
        {
            InitializeComponent();
            InitializeCommands();

            PrintConfiguration = printConfiguration;
            DataContext = printConfiguration;

            NameTextBox.Text = PrintConfiguration.Name;
            // The manager is built from the configuration and then becomes the list's item source.
            ReportSectionGeneratorManager = new(printConfiguration);
            MainListBox.ItemsSource = ReportSectionGeneratorManager;
        }

        public PrintConfiguration PrintConfiguration { get; }
        public ReportSectionGeneratorManager ReportSectionGeneratorManager { get; }

        private void NameTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) => PrepNameBeforeSave();

        private void NameTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Handled starts as true and is reset in the default branch, so ordinary typing still
            // reaches the text box.
            e.Handled = true;
            switch (e.Key)
            {
                case Key.Enter:
                    PrepNameBeforeSave();
                    // After the name is adjusted, the binding is pushed explicitly so that Enter
                    // commits the corrected name.
                    NameTextBox.UpdateBinding(TextBox.TextProperty);
                    NameTextBox.SelectAll();
                    break;

                case Key.Escape:
                    // Escape discards the edit by reloading the text from the binding.
                    NameTextBox.ResetBinding(TextBox.TextProperty);
                    break;

                default: e.Handled = false; break;
            }
        }

        private void PrepNameBeforeSave()
        {
            string? name = NameTextBox.Text.TrimToNull();
            // usedNames is null when the configuration has no owning collection, and then no
            // uniqueness check is made.
            var usedNames = PrintConfiguration.OwningCollection?.GetUsedNamesExcluding(PrintConfiguration);

            if (name is null)
            {
                name = "Print Configuration";
                // A blank name becomes "Print Configuration", which is numbered from one if needed
                // to differ, case-insensitively, from the other names.
                NameTextBox.Text = usedNames is null ? name : name.MakeUnique(usedNames, StringComparison.CurrentCultureIgnoreCase, StringExtensions.StartNumberingAt.One);
            }
            else if (usedNames is not null && usedNames.Contains(name))
            {
                // A non-blank name is changed only when it collides with a name already in use.
                NameTextBox.Text = name.MakeUnique(usedNames, StringComparison.CurrentCultureIgnoreCase, StringExtensions.StartNumberingAt.One);
            }
        }
    }
}
