/*
 * Handles the reports page's commands: opening, renaming, duplicating, deleting and revealing
 * reports, plus creating a report or a library from one. Most handlers act on the command
 * parameter when one is given, else on the list's selected proxy, and are enabled only when that
 * item is a ReportManager.ContextProxy. The actual work goes to Globals and ReportManager.Shared.
 */
using BriroZo.Core.Settings;
using BriroZo.Windows.IO;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using TorraRa.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.StartPages;

public partial class ReportsStartPage : DockPanel
{


    private void InitializeCommands()
    {
        // ShowInExplorer has no CanExecute handler; a WPF CommandBinding with only an Executed
        // handler reports the command as always executable.
        CommandBindings
            .Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute)
            .Add(CommonCommands.Rename, Rename_Executed, Rename_CanExecute)
            .Add(Commands.NewReport, NewReport_Executed, NewReport_CanExecute)
            .Add(Commands.NewLibraryFromReport, NewLibraryFromReport_Executed, NewLibraryFromReport_CanExecute)
            .Add(CommonCommands.Duplicate, Duplicate_Executed, Duplicate_CanExecute)
            .Add(FileCommands.ShowInExplorer, ShowInExplorer_Executed)
            .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            ;

    }


    private void NewReport_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Marking the event handled stops it from routing on to bindings on ancestor elements.
        e.Handled = true;
        // Disabled while LibraryManager.Shared.Proxies is empty.
        e.CanExecute = LibraryManager.Shared.Proxies.Count > 0;
    }


    private void NewReport_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Globals.CreateReport(Window.GetWindow(this));
    }


    private void NewLibraryFromReport_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // This command looks only at the list's selection and ignores any command parameter.
        e.CanExecute = MainReportsList.SelectedProxy is not null;
    }


    private void NewLibraryFromReport_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var proxy = this.MainReportsList.SelectedProxy;
        if (proxy is null)
        {
            return;
        }
        Globals.CreateLibrary(proxy);
    }


    private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // A null parameter falls back to the selection. A non-null parameter that is not a proxy
        // disables the command even when a report is selected.
        e.CanExecute = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            is ReportManager.ContextProxy;
    }


    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var proxy = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            as ReportManager.ContextProxy;
        if (proxy is null)
        {
            return;
        }

        Globals.OpenReport(proxy.Context, false);
    }


    private void Rename_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            is ReportManager.ContextProxy;
    }


    private void Rename_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var proxy = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            as ReportManager.ContextProxy;
        if (proxy is null)
        {
            return;
        }
        Globals.RenameReport(proxy);
    }


    private void Duplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            is ReportManager.ContextProxy;
    }


    private void Duplicate_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var proxy = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            as ReportManager.ContextProxy;
        if (proxy is null)
        {
            return;
        }
        Globals.DuplicateReport(proxy);
    }


    private void ShowInExplorer_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // Only a proxy passed as the parameter is revealed; the selection is not consulted, and
        // any other case opens the default report folder.
        if (e.Parameter is ReportManager.ContextProxy proxy)
        {
            Functions.ShowInExplorer(proxy.ContextFile.FullName);
            return;
        }
        Report.DefaultFolder.ShowInExplorer();
    }


    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            is ReportManager.ContextProxy;
    }


    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var proxy = (e.Parameter ?? this.MainReportsList.SelectedProxy)
            as ReportManager.ContextProxy;
        if (proxy is null)
        {
            return;
        }

        var dialog = new StrongDeleteDialog("Report", proxy.Name, "YES");
        // The using statement covers the whole if statement, so the dimming lasts while the dialog
        // is open and is disposed after it closes. The report is deleted only when ShowDialog
        // returns true.
        using (new DimmingScope()) if (dialog.ShowDialog())
        {
            ReportManager.Shared.Delete(proxy);
        }
    }


    public ReportsStartPage()
    {
        InitializeComponent();
        // Commands are bound after the XAML is loaded, so the named list exists by the time any
        // handler runs.
        InitializeCommands();
    }
}
