/*
 * Backs the reports start page with routed command bindings. Each command gets an Executed handler
 * and, in most cases, a CanExecute handler that applies the same test. Most handlers act on the
 * command parameter when one is given and otherwise on the list's selected report proxy. They then
 * pass the work to Globals or Report.Manager.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using TorraRa.Model;

using BriroZo.Windows.IO;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;

namespace TorraRa.Wpf.StartPages;

public partial class ReportsStartPage : DockPanel
{
	#region Setup

	void InitializeCommands()
	{
		// Each handler sets e.Handled, so a command bound here stops routing further up the tree.
		CommandBindings
		   .Add(CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute)
			
			.Add(CommonCommands.Rename, Rename_Executed, Rename_CanExecute)
			.Add(Commands.NewReport, NewReport_Executed, NewReport_CanExecute)
			.Add(Commands.NewLibraryFromReport, NewLibraryFromReport_Executed, NewLibraryFromReport_CanExecute)

			.Add(CommonCommands.Duplicate, Duplicate_Executed, Duplicate_CanExecute)
			.Add(FileCommands.ShowInExplorer, ShowInExplorer_Executed) // CanExecute = default

			.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
			;
	}

	#endregion Setup

	#region NewReport
	void NewReport_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// A report can only be created while Library.Manager holds at least one proxy; with none,
		// the command stays disabled.
		e.CanExecute = Library.Manager.Proxies.Count > 0;
	}

	void NewReport_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		Window window = Window.GetWindow(this);
		Globals.CreateReport(window);
	}
	#endregion NewReport

	#region NewLibraryFromReport

	void NewLibraryFromReport_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// Unlike the other commands, this one ignores the command parameter and uses only the list
		// selection.
		e.CanExecute = MainReportsList.SelectedProxy is not null;
	}

	void NewLibraryFromReport_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if (MainReportsList.SelectedProxy is not Report.Proxy p) return;
		Globals.CreateLibrary(p);
	}

	#endregion NewLibraryFromReport

	#region ItemChosen

	private void ItemChosen_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// The parameter takes precedence: a non-null parameter that is not a Report.Proxy disables
		// the command even when a report is selected.
		e.CanExecute = (e.Parameter ?? MainReportsList.SelectedProxy) is Report.Proxy;
	}

	private void ItemChosen_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if ((e.Parameter ?? MainReportsList.SelectedProxy) is not Report.Proxy p) return;

		Globals.OpenReport(p.Context, asTemplate: false);
	}
	#endregion ItemChosen

	#region Rename

	private void Rename_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = (e.Parameter ?? MainReportsList.SelectedProxy) is Report.Proxy;
	}

	void Rename_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if ((e.Parameter ?? MainReportsList.SelectedProxy) is not Report.Proxy p) return;
		Globals.RenameReport(p);
	}
	#endregion Rename

	#region Duplicate
	void Duplicate_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = (e.Parameter ?? MainReportsList.SelectedProxy) is Report.Proxy;
	}

	void Duplicate_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if ((e.Parameter ?? MainReportsList.SelectedProxy) is not Report.Proxy p) return;
		Globals.DuplicateReport(p);
	}
	#endregion Duplicate

	#region ShowInExplorer
	void ShowInExplorer_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		// Only the parameter is consulted. Without a report proxy, the report file type's default
		// folder opens instead of the selected report's file.
		if (e.Parameter is Report.Proxy p) Functions.ShowInExplorer(p.ContextFile.FullName);
		else Report.FileType.DefaultFolder.ShowInExplorer();
	}
	#endregion ShowInExplorer

	#region Delete

	void Delete_CanExecute(object? sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = (e.Parameter ?? MainReportsList.SelectedProxy) is Report.Proxy;
	}

	void Delete_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		if ((e.Parameter ?? MainReportsList.SelectedProxy) is not Report.Proxy p) return;

		// Deletion happens only when the dialog returns true. The dimming scope stays alive until
		// the method returns, so it covers the whole modal dialog.
		var dialog = new StrongDeleteDialog ("Report", p.Name, "YES");
		using var _ = new DimmingScope();
		
		if (dialog.ShowDialog()) Report.Manager.Delete(p);
	}

	#endregion Delete

	public ReportsStartPage() : base()
	{
		// Named controls such as MainReportsList are created by InitializeComponent, which runs
		// before the bindings are added.
		InitializeComponent();
		InitializeCommands();
	}
}
