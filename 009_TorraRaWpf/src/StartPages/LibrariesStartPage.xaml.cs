/*
 * Binds library commands on a start page to operations on a LibraryManager.ContextProxy. The proxy
 * comes from the command parameter when one is given and otherwise from the list's current
 * selection. Each CanExecute handler enables its command only when that value is a ContextProxy,
 * and the matching Executed handler repeats the check before calling Globals or the shared
 * LibraryManager. Show in Explorer falls back to the default library folder instead of the
 * selection, and deletion asks for confirmation under a dimming scope.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using BriroZo.Windows.IO;
using TorraRa.Core;
using TorraRa.Model;

namespace TorraRa.Wpf.StartPages;

public partial class LibrariesStartPage : DockPanel {
	#region Life Cycle

	#region Private Methods


	private void InitializeCommands() {
		CommandBindings
			.Add(BriroZo.Wpf.Commands.CommonCommands.ItemChosen, ItemChosen_Executed, ItemChosen_CanExecute)

			.Add(BriroZo.Wpf.Commands.CommonCommands.Rename, Rename_Executed, Rename_CanExecute)
			.Add(Commands.NewLibrary, NewLibrary_Executed)
			.Add(Commands.NewReportFromLibrary, NewReport_Executed, NewReport_CanExecute)
			.Add(BriroZo.Wpf.Commands.CommonCommands.Duplicate, Duplicate_Executed, Duplicate_CanExecute)
			.Add(BriroZo.Wpf.Commands.FileCommands.ShowInExplorer, ShowInExplorer_Executed)
			.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);
	}

	#endregion
	#region Commands

	private void NewLibrary_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		Globals.CreateLibrary();
	}

	private void NewReport_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;

		// Unlike the other library commands, new report ignores the command parameter and looks
		// only at the selection.
		e.CanExecute = MainLibrariesList.SelectedProxy != null;
	}

	private void NewReport_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		var mainWindow = Window.GetWindow(this);
		var proxy = MainLibrariesList.SelectedProxy;

		Globals.CreateReport(mainWindow, proxy);
	}

	private void ItemChosen_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;

		// A non-null parameter wins even when it is not a proxy. A string parameter, for example,
		// disables the command instead of falling back to the selection.
		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		e.CanExecute = proxy is LibraryManager.ContextProxy;
	}

	private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		if (proxy is not LibraryManager.ContextProxy libraryProxy) {
			return;
		}

		Globals.OpenLibrary(libraryProxy, false);
	}

	private void Rename_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		e.CanExecute = proxy is LibraryManager.ContextProxy;
	}

	private void Rename_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		if (proxy is not LibraryManager.ContextProxy libraryProxy) {
			return;
		}

		Globals.RenameLibrary(libraryProxy);
	}

	private void Duplicate_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		e.CanExecute = proxy is LibraryManager.ContextProxy;
	}

	private void Duplicate_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		if (proxy is not LibraryManager.ContextProxy libraryProxy) {
			return;
		}

		Globals.DuplicateLibrary(libraryProxy);
	}

	private void ShowInExplorer_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		// Only the parameter is consulted here, never the selection, so invoking without a proxy
		// parameter opens the default library folder.
		if (e.Parameter is LibraryManager.ContextProxy proxy) {
			proxy.ContextFile.FullName.ShowInExplorer();
		} else {
			Library.DefaultFolder.ShowInExplorer();
		}
	}

	private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
		e.Handled = true;

		var proxy = e.Parameter ?? MainLibrariesList.SelectedProxy;

		e.CanExecute = proxy is LibraryManager.ContextProxy;
	}

	private void Delete_Executed(object sender, ExecutedRoutedEventArgs e) {
		e.Handled = true;

		// The as-cast turns a parameter of another type into null, so the selection is used here.
		// The CanExecute check would have disabled the command for that same parameter.
		var proxyFromParameter = e.Parameter as LibraryManager.ContextProxy;
		var proxy = proxyFromParameter ?? MainLibrariesList.SelectedProxy;

		if (proxy is not LibraryManager.ContextProxy libraryProxy) {
			return;
		}

		// The library is deleted only when the dialog returns true. The dimming scope stays active
		// until both the dialog and the delete finish.
		var dialog = new StrongDeleteDialog("Library", libraryProxy.Name, "YES");

		using (new DimmingScope()) {
			if (dialog.ShowDialog()) {
				LibraryManager.Shared.Delete(libraryProxy);
			}
		}
	}

	#endregion

	public LibrariesStartPage() {
		InitializeComponent();
		InitializeCommands();

		// The dark accent brush is stored under the normal accent key in this page's own
		// resources, so lookups of that key inside the page find the dark brush.
		Resources[BriroZo.Wpf.Resources.Brushes.AccentColorBrushKey] = TryFindResource(BriroZo.Wpf.Resources.Brushes.AccentColorDarkBrushKey);
	}

	#endregion
}
