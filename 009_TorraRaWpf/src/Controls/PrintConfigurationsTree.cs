/*
 * Provides a tree view that adds, renames, deletes and reorders print configurations and their
 * report sections through routed commands. Each command has a CanExecute handler that looks at the
 * selected item's type and its owning collection, and an Executed handler that prompts the user,
 * changes that collection and then reselects an item with DeepSelectItem. The bindings are
 * registered by the instance constructor. The static constructor makes the control look up a
 * default style keyed to its own type.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorraRa.Model.Printing;
using TorraRa.Wpf.Pages;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Controls
{
    public class PrintConfigurationsTree: TreeView
    {
        private void InitializeCommands()
        {
            CommandBindings
                .Add(Commands.AddPrintConfiguration, AddPrintConfiguration_Executed, AddPrintConfiguration_CanExecute)
                .Add(CommonCommands.Rename, Rename_Executed, Rename_CanExecute)
                .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
                .Add(CommonCommands.MoveUp, MoveUp_Executed, MoveUp_CanExecute)
                .Add(CommonCommands.MoveDown, MoveDown_Executed, MoveDown_CanExecute);
        }

        private void AddPrintConfiguration_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled=true;

            // Enabled as soon as a page context exists; its PrintConfigurations list is not
            // checked here, so the Executed handler tests it for null again.
            e.CanExecute = (this.GetPageContext() is not null);
        }

        private void AddPrintConfiguration_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled=true;

            var printConfigurations = this.GetPageContext()?.PrintConfigurations;
            if (printConfigurations is null) return;

            // The names already in use are handed to the prompt along with the suggested default
            // "New Configuration".
            var usedNames = printConfigurations.GetUsedNames();

            // When the prompt returns false, the command ends and nothing is added.
            if (!Prompts.GetName("New Print Configuration", "Enter name for the new print configuration:", 
                                 out var newName, "New Configuration", usedNames, null, null))
                return;

            var printConfiguration = new PrintConfiguration {Name = newName};
            printConfigurations.Add(printConfiguration);

            // Selects the newly added configuration, drilling into the tree as needed.
            this.DeepSelectItem(printConfiguration);
        }

        private void Rename_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled=true;

            e.CanExecute = (this.SelectedItem is PrintConfiguration);
        }

        private void Rename_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled=true;

            if (this.SelectedItem is not PrintConfiguration pc)
                return;

            var pcCollection = pc.OwningCollection;
            if (pcCollection is null) return;

            // Leaves the configuration's own name out of the used set, so keeping the current name
            // is not counted as a clash.
            var usedNames = pcCollection.GetUsedNamesExcluding(pc);

            // The name is assigned only when the prompt returns true.
            if (Prompts.GetName("Rename Print Configuration", "Enter new name:", 
                                out var newName, pc.Name, usedNames, null, null))
                pc.Name=newName;
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled=true;

            e.CanExecute = (this.SelectedItem is PrintConfiguration or ReportSectionInfo);
        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled=true;

            switch (this.SelectedItem)
            {
                case PrintConfiguration pc:

                    var parent = pc.OwningCollection;
                    if (parent is null) return;

                    if (!Prompts.Delete("Print Configuration", pc.Name)) return;

                    // The index is read before removal so the selection can move to the item that
                    // takes its place. With 4 items, removing index 1 selects the new index 1
                    // (formerly 2). Removing index 3 gives Min(3, 2) = 2, the previous item.
                    // Removing the only item gives -1, and the selection is left alone.
                    var index = parent.IndexOf(pc);
                    parent.Remove(pc);

                    var newSelectionIndex = Math.Min(index, parent.Count - 1);
                    if (newSelectionIndex >= 0)
                        this.DeepSelectItem(parent[newSelectionIndex]);

                    break;

                case ReportSectionInfo rsInfo:

                    var siblings = rsInfo.OwningCollection;
                    if (siblings is null) return;

                    if (!Prompts.Delete("Report Section", rsInfo.DisplayName)) return;

                    var pos = siblings.IndexOf(rsInfo);
                    siblings.Remove(rsInfo);

                    var selectionPos = Math.Min(pos, siblings.Count - 1);
                    // Same index rule as for configurations, except that when no sections remain
                    // the owning print configuration is selected instead.
                    object newSelection = selectionPos >= 0 ? siblings[selectionPos] : siblings.PrintConfiguration;
                    this.DeepSelectItem(newSelection);
                    break;
            }
        }

        private void MoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled=true;
            // True only if the selected item has an owning collection and that collection says the
            // item can move up; any other selection disables the command.
            e.CanExecute = this.SelectedItem switch
            {
                PrintConfiguration pc when pc.OwningCollection is {} pcc => pcc.CanMoveUp(pc),
                ReportSectionInfo rsi when rsi.OwningCollection is {} rsic => rsic.CanMoveUp(rsi),
                _ => false
            };
        }

        private void MoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled=true;

            switch (this.SelectedItem)
            {
                // If no case matches, for example because the owning collection is null, nothing
                // happens.
                case PrintConfiguration pc when pc.OwningCollection is {} pcc: pcc.MoveUp(pc); break;
                case ReportSectionInfo rsi when rsi.OwningCollection is {} rsic: rsic.MoveUp(rsi); break;
            }
        }

        private void MoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled=true;
            e.CanExecute = this.SelectedItem switch
            {
                PrintConfiguration pc when pc.OwningCollection is {} pcc => pcc.CanMoveDown(pc),
                ReportSectionInfo rsi when rsi.OwningCollection is {} rsic => rsic.CanMoveDown(rsi),
                _ => false
            };
        }

        private void MoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled=true;

            switch (this.SelectedItem)
            {
                case PrintConfiguration pc when pc.OwningCollection is {} pcc: pcc.MoveDown(pc); break;
                case ReportSectionInfo rsi when rsi.OwningCollection is {} rsic: rsic.MoveDown(rsi); break;
            }
        }

        /// <summary>
        /// Overrides DefaultStyleKey so a theme style keyed to PrintConfigurationsTree is applied
        /// instead of the TreeView style.
        /// </summary>
        static PrintConfigurationsTree() => DefaultStyleKeyProperty.OverrideMetadata(typeof (PrintConfigurationsTree), 
                                                                                     new FrameworkPropertyMetadata(typeof (PrintConfigurationsTree)));
        public PrintConfigurationsTree() => InitializeCommands();
    }
}
