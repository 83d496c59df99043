/*
 * Shows the shared document list beside an editor for the selected documents. List commands depend
 * on whether the editor has unsaved edits. The grid layout is restored at construction and saved
 * when the hosting window begins closing.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core.Settings;
using TorraRa.Model;

namespace TorraRa.Wpf.StartPages;

public partial class DocumentsStartPage : DockPanel {

	#region Life Cycle

	public DocumentsStartPage() {
		InitializeComponent();

		MainDocumentsList.ItemsSource = JsonPersistedFile<GlobalDocuments>.Shared.Items;
		
		// The lambda is evaluated each time it is asked, so list commands become available again
		// once the editor is no longer dirty.
		MainDocumentsList.AllowCommands = () => !MainDocumentEditor.IsDirty;

		Settings.Current.LayoutDefinitions.Initialize("DocumentsStartPage", MainLayoutGrid);

		Loaded += DocumentsStartPage_Loaded;
		Unloaded += DocumentsStartPage_Unloaded;
	}

	#endregion

	#region Event Handlers

	private void MainDocumentsList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
		var selectedDocuments = MainDocumentsList.SelectedItems
			.OfType<Document>()
			.ToList();

		MainDocumentEditor.Documents = selectedDocuments;
	}


	private void DocumentsStartPage_Loaded(object sender, RoutedEventArgs e) {
		MainDocumentsList.EnsureSelection();

		// The page may not be in a window yet. The handler is removed on unload so that a page
		// loaded again does not subscribe twice.
		if (Window.GetWindow(this) is { } window) {
			window.Closing += Window_Closing;
		}
	}

	private void DocumentsStartPage_Unloaded(object sender, RoutedEventArgs e) {
		if (Window.GetWindow(this) is { } window) {
			window.Closing -= Window_Closing;
		}
	}

	private void Window_Closing(object? sender, System.ComponentModel.CancelEventArgs e) {
		Settings.Current.LayoutDefinitions.Save(MainLayoutGrid);
	}

	#endregion
}
