/*
 * Collects a report name, library and optional notes, and creates the report through
 * ReportManager.Shared. ShowAsDialog wraps the control in a DialogWindow whose OK button is
 * allowed only while IsValid holds. The OK action calls CreateReport, and only a non-null report
 * closes the dialog and opens the report. ShowDialog runs inside a DimmingScope on the owner,
 * which is disposed when the method returns.
 */
namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for CreateReportControl.xaml
/// </summary>
public partial class CreateReportControl : UserControl
{
	public static bool? ShowAsDialog(Window? owner,string? proposedName,
		LibraryManager.ContextProxy? proposedLibraryProxy,string? proposedNotes)
	{
		var control=new CreateReportControl
		{
			ProposedName=proposedName,
			ProposedLibraryProxy=proposedLibraryProxy,
			ProposedNotes=proposedNotes,
		};
		var dialog=new DialogWindow(control)
		{
			Title="Create Report",
			IsOkAllowed=()=>control.IsValid,
			OkAction=dialogWindow =>
			{
				var report=control.CreateReport();
				// A null report means the name clash was already shown to the user, so the dialog
				// stays open for another try.
				if(report==null) return;
				dialogWindow.DialogResult=true;
				Globals.OpenReport(report,true);
			},
		};
		dialog.OkButton.Content="Create";

		using var scope=new DimmingScope(owner);
		return dialog.ShowDialog(owner);
	}

	public CreateReportControl()
	{
		InitializeComponent();
		// A sort setting of 0 lists libraries by name; any other value lists them by last access.
		LibraryComboBox.ItemsSource=Settings.Current.SortIndexes.AvailableLibraries==0
			? new LibraryProxies.ByName()
			: new LibraryProxies.ByLastAccessed();
		LibraryComboBox.ClearSelection();
	}

	public string?                              ProposedName        { get=>NameTextBox.Text.TrimToNull(); set=>NameTextBox.Text=value?.TrimToNull(); }
	public LibraryManager.ContextProxy?         ProposedLibraryProxy { get=>LibraryComboBox.SelectedItem as LibraryManager.ContextProxy; set=>LibraryComboBox.SelectedItem=value; }
	public string?                              ProposedNotes       { get=>NotesTextBox.Text.TrimToNull(); set=>NotesTextBox.Text=value.TrimToNull(); }

	public bool IsValid=>ProposedName!=null&&ProposedLibraryProxy!=null;

	public Report? CreateReport()
	{
		// Callers must check IsValid first, as the OK button does through IsOkAllowed.
		if(!IsValid) throw new InvalidOperationException("IsValid is false");

		var existingNames=ReportManager.Shared.Proxies.Select(proxy=>proxy.Name)
			.ToHashSet(StringComparer.OrdinalIgnoreCase);
		// The comparison ignores case, so 'Budget' clashes with an existing 'budget'.
		var nameAlreadyInUse=existingNames.Contains(ProposedName!);
		if(nameAlreadyInUse)
		{
			Prompts.Message("Report Name Exists","There is already a report with the same name.");
			return null;
		}
		var proposedLibrary=ProposedLibraryProxy!.Context;
		var report=ReportManager.Shared.CreateReport(ProposedName,proposedLibrary,ProposedNotes);
		return report;
	}
}
