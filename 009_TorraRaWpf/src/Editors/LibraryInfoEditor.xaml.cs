/*
 * Provides dialog content for two jobs: editing an existing library's name, notes and
 * format-dependent type fields, or creating a new library from them. The static Edit and Create
 * methods place it in a dimmed DialogWindow. IsValid decides whether the OK button is enabled, and
 * the OK action saves through UpdateLibrary or builds through CreateLibrary. Each combo box
 * selects a format info, and each selection change shows or collapses the matching type text box.
 * The Proposed properties return null for a type field that the selected format does not require,
 * so text in a hidden box is never saved.
 */
using TorraRa.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Windows;
using BriroZo.Wpf.Scopes;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Editors
{
	public partial class LibraryInfoEditor : UserControl
	{
		private LibraryInfoEditor()
		{
			InitializeComponent();

			// The item sources are set here, before the public constructors run their bodies,
			// because those bodies select items or indexes that must already exist in the lists.
			LibraryFormatComboBox.ItemsSource = LibraryFormatInfo.All;
			ReportFormatComboBox.ItemsSource = ReportFormatInfo.All;
		}

		// Editing existing
		public LibraryInfoEditor(Library library)
			: this()
		{
			ProposedName = library.Name;
			ProposedLibraryTemplateType = library.LibraryTemplateType;
			ProposedReportItemType = library.ReportItemType;
			ProposedNotes = library.Notes;
			// If the library's format is not in All, FirstOrDefault gives null, and
			// SelectedLibraryFormatInfo then falls back to Default.
			LibraryFormatComboBox.SelectedItem = LibraryFormatInfo.All.FirstOrDefault(info => info.Format == library.LibraryFormat);
			ReportFormatComboBox.SelectedItem = ReportFormatInfo.All.FirstOrDefault(info => info.Format == library.ReportFormat);
		}

		// Creating new
		public LibraryInfoEditor(string? proposedName = null, string? proposedNotes = null)
			: this()
		{
			ProposedName = proposedName;
			ProposedNotes = proposedNotes;
			LibraryFormatComboBox.SelectedIndex = 0;
			ReportFormatComboBox.SelectedIndex = 0;
		}

		private string? ProposedName
		{
			// Trims the text, so a name made only of spaces reads as empty and fails IsValid.
			get => NameTextBox.Text.Trim();
			set => NameTextBox.Text = value?.Trim();
		}

		private string? ProposedLibraryTemplateType
		{
			// Returns null when the selected format needs no template type, so text left in the
			// collapsed box is ignored by both validation and saving.
			get => SelectedLibraryFormatInfo.RequiresTemplateType
					? LibraryTemplateTypeTextBox.Text.TrimToNull()
					: null;
			set => LibraryTemplateTypeTextBox.Text = value != null
					? value.TrimToNull()
					: null;
		}

		private string? ProposedReportItemType
		{
			get => SelectedReportFormatInfo.RequiresItemType
					? ReportItemTypeTextBox.Text.TrimToNull()
					: null;
			set => ReportItemTypeTextBox.Text = value != null
					? value.TrimToNull()
					: null;
		}

		public string? ProposedNotes
		{
			get => NotesTextBox.Text.TrimToNull();
			set => NotesTextBox.Text = value.TrimToNull();
		}

		/// <summary>
		/// Falls back to Default when nothing is selected, so the format checks never see null.
		/// </summary>
		private LibraryFormatInfo SelectedLibraryFormatInfo => LibraryFormatComboBox.SelectedItem as LibraryFormatInfo ?? LibraryFormatInfo.Default;

		private ReportFormatInfo SelectedReportFormatInfo => ReportFormatComboBox.SelectedItem as ReportFormatInfo ?? ReportFormatInfo.Default;

		public bool IsValid
		{
			get
			{
				// The checks run in this order: name, then template type, then item type; each
				// type check applies only when the selected format requires it.
				if (string.IsNullOrWhiteSpace(ProposedName))
				{
					return false;
				}
				if (SelectedLibraryFormatInfo.RequiresTemplateType && string.IsNullOrWhiteSpace(ProposedLibraryTemplateType))
				{
					return false;
				}
				if (SelectedReportFormatInfo.RequiresItemType && string.IsNullOrWhiteSpace(ProposedReportItemType))
				{
					return false;
				}
				return true;
			}
		}

		public static bool? Edit(Window? owner, Library library)
		{
			var libraryInfoEditor = new LibraryInfoEditor(library);
			var d = new DialogWindow(libraryInfoEditor)
			{
				Title = "Library Information",
				SizeToContent = SizeToContent.WidthAndHeight,
				IsOkAllowed = () => libraryInfoEditor.IsValid,
				OkAction = (dialogWindow) =>
				{
					// DialogResult is set only when the update succeeds, so a rejected update
					// leaves the dialog open for correction.
					if (libraryInfoEditor.UpdateLibrary(library))
					{
						dialogWindow.DialogResult = true;
					}
				}
			};
			d.OkButton.Content = "Save";
			// The owner stays dimmed until ShowDialog returns and the scope is disposed.
			using (new DimmingScope(owner))
			{
				return d.ShowDialog(owner);
			}
		}

		public static bool? Create(Window? owner, string? proposedName = null, string? proposedNotes = null, Func<Context>? getSourceContext = null)
		{
			var libraryInfoEditor = new LibraryInfoEditor(proposedName, proposedNotes);
			var d = new DialogWindow(libraryInfoEditor)
			{
				Title = "Create Library",
				SizeToContent = SizeToContent.WidthAndHeight,
				IsOkAllowed = () => libraryInfoEditor.IsValid,
				OkAction = (dialogWindow) =>
				{
					// The source context is fetched only when OK is pressed, not when the dialog
					// opens; a null result, meaning the name is taken, keeps the dialog open.
					var library = libraryInfoEditor.CreateLibrary(getSourceContext?.Invoke());
					if (library == null)
					{
						return;
					}
					dialogWindow.DialogResult = true;
					Globals.OpenLibrary(library, true);
				}
			};
			d.OkButton.Content = "Create";
			using (new DimmingScope(owner))
			{
				return d.ShowDialog(owner);
			}
		}

		public Library? CreateLibrary(Context? sourceContext = null)
		{
			if (!IsValid)
			{
				// Callers must check IsValid first; the dialog enforces this through IsOkAllowed.
				throw new InvalidOperationException("IsValid is false");
			}

			// Names are compared case-insensitively, so "Stock" conflicts with an existing
			// "stock".
			var existingLibraryNames = ContextManager<Library, LibraryManager>.Shared.Proxies
				.Select(proxy => proxy.Name)
				.ToHashSet(StringComparer.OrdinalIgnoreCase);

			if (existingLibraryNames.Contains(ProposedName!))
			{
				Prompts.Message("Library Name Exists", "There is already a library with the same name.");
				return null;
			}

			return ContextManager<Library, LibraryManager>.Shared.CreateLibrary(
					ProposedName!,
					sourceContext,
					ProposedLibraryTemplateType,
					ProposedReportItemType,
					ProposedNotes);
		}

		private bool UpdateLibrary(Library library)
		{
			if (!IsValid)
			{
				Prompts.Message("Invalid Input", "Please ensure all required fields are filled out correctly.");
				return false;
			}
			try
			{
				// A rejection arrives as an InvalidOperationException whose message is shown to
				// the user; the library's own proxy is passed along with the name.
				ContextManager<Library, LibraryManager>.Shared.ValidateProposedName(ProposedName!, library.Proxy);
			}
			catch (InvalidOperationException ex)
			{
				Prompts.Message("Invalid Library Name", ex.Message);
				return false;
			}
			// The fields are assigned only after both checks pass, so a rejected save leaves the
			// library unchanged.
			library.Name = ProposedName!;
			library.Notes = ProposedNotes;
			library.LibraryTemplateType = ProposedLibraryTemplateType;
			library.ReportItemType = ProposedReportItemType;
			return true;
		}

		private void UpdateUI()
		{
			// Collapsed rather than hidden, so the box takes no layout space and the
			// size-to-content dialog shrinks.
			LibraryTemplateTypeTextBox.Visibility = SelectedLibraryFormatInfo.RequiresTemplateType
					? Visibility.Visible
					: Visibility.Collapsed;

			ReportItemTypeTextBox.Visibility = SelectedReportFormatInfo.RequiresItemType
					? Visibility.Visible
					: Visibility.Collapsed;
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
			var sb = new StringBuilder();
			foreach (var (index, info) in LibraryFormatInfo.All.Enumerated())
			{
				// A blank line separates entries, and none comes before the first; two formats
				// give a header and description, then an empty line, then the second header and
				// description.
				if (index > 0)
				{
					sb.AppendLine();
				}
				sb.AppendLine($"LibraryFormat: {info.DisplayName}\r\n{info.Description}");
			}
			var message = sb.ToString();
			Prompts.Message("Library Format Help", message);
		}

		private void ReportFormatHelpButton_Click(object sender, RoutedEventArgs e)
		{
			var sb = new StringBuilder();
			foreach (var (index, info) in ReportFormatInfo.All.Enumerated())
			{
				if (index > 0)
				{
					sb.AppendLine();
				}
				sb.AppendLine($"Format: {info.DisplayName}\r\n{info.Description}");
			}
			var message = sb.ToString();
			Prompts.Message("Report Format Help", message);
		}
	}
}
