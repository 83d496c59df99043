/*
 * A dialog body for creating or editing a library's name, notes and library and report format
 * settings, where the two type text boxes matter only for formats that require them. The static
 * Edit and Create methods build the control, wrap it in a DialogWindow and show it modally while
 * the owner is dimmed. The OK button is enabled through IsValid. The OK action re-checks the input
 * before it commits: Edit copies the values onto the existing library, and Create builds a new one
 * through CreateLibrary and then opens it.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using BriroZo.Wpf.Windows;
using TorraRa.Model;

namespace TorraRa.Wpf.Controls;

public partial class LibraryInfoEditor : UserControl
{
	public LibraryInfoEditor()
	{
		InitializeComponent();

		// Index 0 is selected so a format is always chosen on a fresh control; otherwise the
		// Selected*FormatInfo properties would fall back to Default.
		LibraryFormatComboBox.ItemsSource = LibraryFormatInfo.All;
		LibraryFormatComboBox.SelectedIndex = 0;

		ReportFormatComboBox.ItemsSource = ReportFormatInfo.All;
		ReportFormatComboBox.SelectedIndex = 0;
	}

	private string? ProposedName
	{
		get => NameTextBox.Text.Trim();
		set => NameTextBox.Text = value?.Trim() ?? string.Empty;
	}

	private string? ProposedLibraryTemplateType
	{
		// Returns null whenever the selected format does not require a template type, so text left
		// in a hidden box is neither validated nor saved.
		get => SelectedLibraryFormatInfo.RequiresTemplateType? LibraryTemplateTypeTextBox.Text.TrimToNull(): null;
		set => LibraryTemplateTypeTextBox.Text = value != null? value.TrimToNull(): null;
	}

	private string? ProposedReportItemType
	{
		get => SelectedReportFormatInfo.RequiresItemType? ReportItemTypeTextBox.Text.TrimToNull(): null;
		set => ReportItemTypeTextBox.Text = value != null? value.TrimToNull(): null;
	}

	public string? ProposedNotes
	{
		get => NotesTextBox.Text.TrimToNull();
		set => NotesTextBox.Text = value.TrimToNull();
	}

	/// <summary>
	/// Falls back to Default when nothing is selected, for example after Edit assigns a null from
	/// FirstOrDefault.
	/// </summary>
	private LibraryFormatInfo SelectedLibraryFormatInfo => LibraryFormatComboBox.SelectedItem as LibraryFormatInfo ?? LibraryFormatInfo.Default;
	private ReportFormatInfo SelectedReportFormatInfo => ReportFormatComboBox.SelectedItem as ReportFormatInfo ?? ReportFormatInfo.Default;

	public bool IsValid
	{
		get
		{
			// A blank or all-space name always fails. A type field is checked only when the
			// selected format requires it.
			if (string.IsNullOrWhiteSpace(ProposedName))
				return false;

			if (SelectedLibraryFormatInfo.RequiresTemplateType && string.IsNullOrWhiteSpace(ProposedLibraryTemplateType))
				return false;

			if (SelectedReportFormatInfo.RequiresItemType && string.IsNullOrWhiteSpace(ProposedReportItemType))
				return false;

			return true;
		}
	}

	public static bool? Edit(Window owner, Library library)
	{
		// The object initializer sets the text boxes before the combo box selections are restored
		// on the next two lines.
		LibraryInfoEditor createLibraryControl = new ()
		{
			ProposedName = library.Name,
			ProposedLibraryTemplateType = library.LibraryTemplateType,
			ProposedReportItemType = library.ReportItemType,
			ProposedNotes = library.Notes,
		};

		// If no entry matches the library's format, FirstOrDefault yields null and the selection
		// is cleared.
		createLibraryControl.LibraryFormatComboBox.SelectedItem = LibraryFormatInfo.All.FirstOrDefault(info => info.Format == library.LibraryFormat);
		createLibraryControl.ReportFormatComboBox.SelectedItem = ReportFormatInfo.All.FirstOrDefault(info => info.Format == library.ReportFormat);

		DialogWindow dialog = new (createLibraryControl)
		{
			Title = "Library Information",
			SizeToContent = SizeToContent.WidthAndHeight,

			IsOkAllowed = () => createLibraryControl.IsValid,
			OkAction = (DialogWindow dialogWindow) =>
			{
				// The check is repeated here because IsOkAllowed only gates the button, and the
				// action returns early without setting DialogResult so the dialog stays open.
				if (!createLibraryControl.IsValid)
				{
					Prompts.Message("Invalid Input", "Please ensure all required fields are filled out correctly.");
					return;
				}

				try
				{
					// A name rejected by ValidateProposedName is reported through an
					// InvalidOperationException. The library's own proxy is passed, so the check
					// can take the library's current name into account.
					Library.Manager.ValidateProposedName(createLibraryControl.ProposedName, library.Proxy);
				}
				catch (InvalidOperationException exception)
				{
					Prompts.Message("Invalid Library Name", exception.Message);
					return;
				}

				// Fields are assigned only after all checks have passed, so a rejected attempt
				// leaves the library unchanged.
				library.Name                  = createLibraryControl.ProposedName;
				library.LibraryTemplateType = createLibraryControl.ProposedLibraryTemplateType;
				library.ReportItemType        = createLibraryControl.ProposedReportItemType;
				library.Notes                 = createLibraryControl.ProposedNotes;

				dialogWindow.DialogResult = true;
			},
		};

		dialog.OkButton.Content = "Save";

		// The using block disposes the dimming scope when ShowDialog returns, even if it throws.
		using (new DimmingScope(owner))
			return dialog.ShowDialog(owner);
	}

	public static bool? Create(Window owner, string? proposedName = null, string? proposedNotes = null)
	{
		LibraryInfoEditor createLibraryControl = new ()
		{
			ProposedName = proposedName,
			ProposedNotes = proposedNotes,
		};

		DialogWindow dialog = new (createLibraryControl)
		{
			Title = "Create Library",
			SizeToContent = SizeToContent.WidthAndHeight,

			IsOkAllowed = () => createLibraryControl.IsValid,
			OkAction = (DialogWindow dialogWindow) =>
			{
				Library? library = createLibraryControl.CreateLibrary();
				// A null result means CreateLibrary already told the user the name is taken.
				// Returning here leaves the dialog open so the name can be corrected.
				if (library is null)
					return;

				dialogWindow.DialogResult = true;
				Globals.OpenLibrary(library);
			},
		};

		dialog.OkButton.Content = "Create";

		using (new DimmingScope(owner))
			return dialog.ShowDialog(owner);
	}

	public Library? CreateLibrary() // Returns null if library name is a duplicate
	{
		// Callers must check IsValid first. This also makes the null-forgiving uses of
		// ProposedName below hold.
		if (!IsValid)
			throw new InvalidOperationException("IsValid is false");

		// The comparison ignores case, so "Notes" clashes with an existing "notes".
		var existingNames = Library.Manager.Proxies.Select(proxy => proxy.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
		if (existingNames.Contains(ProposedName!))
		{
			Prompts.Message("Library Name Exists", "There is already a library with the same name.");
			return null;
		}

		Library library = Library.Manager.CreateLibrary(ProposedName!, null, ProposedLibraryTemplateType, ProposedReportItemType, ProposedNotes);
		return library;
	}

	private void UpdateUI()
	{
		// Collapsed rather than Hidden, so the dialog, which sizes to its content, shrinks when a
		// type box is not needed.
		LibraryTemplateTypeTextBox.Visibility = SelectedLibraryFormatInfo.RequiresTemplateType ? Visibility.Visible : Visibility.Collapsed;
		ReportItemTypeTextBox.Visibility      = SelectedReportFormatInfo.RequiresItemType        ? Visibility.Visible : Visibility.Collapsed;
	}

	private void LibraryFormatComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		UpdateUI();
	}

	private void ReportFormatComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		UpdateUI();
	}

	private void LibraryFormatHelpButton_Click(object sender, RoutedEventArgs e)
	{
		StringBuilder builder = new ();

		foreach ((int i, LibraryFormatInfo info) in LibraryFormatInfo.All.Enumerated(includeLast: false))
		{
			// A blank line goes before every entry after the first, separating the format
			// descriptions in the message.
			if (i > 0)
				builder.AppendLine();

			builder.AppendLine(
				$"LibraryFormat: {info.DisplayName}\r\n" +
				$"{info.Description}");
		}

		string message = builder.ToString();
		Prompts.Message("Library Format Help", message);

	}

	private void ReportFormatHelpButton_Click(object sender, RoutedEventArgs e)
	{
		StringBuilder builder = new ();

		foreach ((int i, ReportFormatInfo info) in ReportFormatInfo.All.Enumerated(includeLast: false))
		{
			if (i > 0)
				builder.AppendLine();

			builder.AppendLine(
				$"Format: {info.DisplayName}\r\n" +
				$"{info.Description}");
		}

		string message = builder.ToString();
		Prompts.Message("Report Format Help", message);
	}
}
