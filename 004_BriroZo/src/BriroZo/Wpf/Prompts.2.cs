/*
 * Wraps the WPF message box, the WinForms open, save and folder dialogs, and a custom InputBox as
 * static calls that return plain results: a bool, a three-way enum, a FileInfo or DirectoryInfo,
 * or null when the user cancels. Each message box is shown while a CenterModalWindowScope is held,
 * and that scope is disposed when the method returns. The file pickers share one worker that can
 * trim the starting file name to a bare name. GetName builds on GetText by adding a uniqueness
 * check against names already in use.
 */
using BriroZo.Core;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace BriroZo.Wpf;

#nullable enable

public static class Prompts
{
	/// <summary>
	/// Cancel is 0, so an unset or default value of this enum reads as a cancel.
	/// </summary>
	public enum YesNoCancelResult
	{
		Cancel				= 0,
		Yes					= 1,
		No					= 2
	}

	/// <summary>
	/// Yes and No map directly; every other MessageBoxResult, such as Cancel, OK or None, becomes
	/// Cancel.
	/// </summary>
	private static YesNoCancelResult
	ConvertToYesNoCancelResult(MessageBoxResult messageBoxResult)
	{
		var
		result = messageBoxResult switch
		{
			MessageBoxResult.Yes	=> YesNoCancelResult.Yes,
			MessageBoxResult.No		=> YesNoCancelResult.No,
			_						=> YesNoCancelResult.Cancel
		};

		return
		result;
	}


	public static void
	Message(string message)
	=>
	Message(caption: "Information", message: message);

	public static void
	Message(string caption, string message)
	{
		// The scope lives until the end of the method, which is after the modal Show call has
		// returned.
		using var _ = new CenterModalWindowScope();

		MessageBox.Show(
			messageBoxText	: message,
			caption			: caption,
			button			: MessageBoxButton.OK,
			icon			: MessageBoxImage.Information);
	}


	public static void
	Error(string message)
	=>
	Error(caption: "Error", message: message);

	public static void
	Error(string caption, string message)
	{
		using var _ = new CenterModalWindowScope();

		MessageBox.Show(
			messageBoxText	: message,
			caption			: caption,
			button			: MessageBoxButton.OK,
			icon			: MessageBoxImage.Error);
	}

	/// <summary>
	/// Returns true only for Yes; any other result counts as false.
	/// </summary>
	public static bool
	YesNo(string caption, string message)
	{
		using var _ = new CenterModalWindowScope();

		var
		result = MessageBox.Show(
						messageBoxText	: message,
						caption			: caption,
						button			: MessageBoxButton.YesNo,
						icon			: MessageBoxImage.Question);

		var
		isYes = result == MessageBoxResult.Yes;

		return
		isYes;
	}

	public static YesNoCancelResult
	YesNoCancel(string caption, string message)
	{
		using var _ = new CenterModalWindowScope();

		var
		result = MessageBox.Show(
				messageBoxText		: message,
				caption				: caption,
				button				: MessageBoxButton.YesNoCancel,
				icon				: MessageBoxImage.Question);

		var
		yesNoCancelResult = ConvertToYesNoCancelResult(result);

		return
		yesNoCancelResult;
	}

	/// <summary>
	/// This is YesNoCancel with fixed text: Yes means save first, No means go on without saving,
	/// and Cancel means stop the operation.
	/// </summary>
	public static YesNoCancelResult
	SaveChanges()
	{
		using var _ = new CenterModalWindowScope();

		var
		result = MessageBox.Show(
				messageBoxText	: "You have unsaved changes. Would you like to save them now?",
				caption			: "Unsaved Changes",
				button			: MessageBoxButton.YesNoCancel,
				icon			: MessageBoxImage.Question);

		var
		yesNoCancelResult = ConvertToYesNoCancelResult(result);

		return
		yesNoCancelResult;
	}


	/// <summary>
	/// True means the user has confirmed that the changes should be thrown away.
	/// </summary>
	public static bool
	DiscardChanges()
	=>
	YesNo(caption: "Discard Changes", message: "Are you sure you want to discard your changes?");


	public static bool
	Delete(object item, string? itemName = null)
	{
		// The kind shown to the user comes from the item's runtime type passed through
		// GetDescription, so a null item throws before any box appears.
		var
		itemKind = item.GetType().GetDescription();

		var
		delete = Delete(itemKind: itemKind, itemName: itemName);

		return
		delete;
	}


	public static bool
	Delete(string itemKind, string? itemName = null)
	{
		var
		caption = "Delete " + itemKind;

		// With no itemName the text refers to "the selected" kind; otherwise the name is placed on
		// its own line between blank lines.
		var
		message = itemName is null ?
					"You are about to delete the selected " + itemKind + ":\n\n" +
					"Are you sure?"
						:
					"You are about to delete the following " + itemKind + ":\n\n" +
					itemName	+ "\n\n" +
					"Are you sure?";

		using var _ = new CenterModalWindowScope();

		// The default button is No, so pressing Enter declines the delete.
		var
		result = MessageBox.Show(
							messageBoxText	: message,
							caption			: caption,
							button			: MessageBoxButton.YesNo,
							icon			: MessageBoxImage.Question,
							defaultResult	: MessageBoxResult.No);

		var
		delete = result == MessageBoxResult.Yes;

		return
		delete;
	}


	public static bool
	DeleteMany(int count, string pluralItemKind = "Items")
	{
		var
		caption = "Delete " + pluralItemKind;

		// For example, count 3 with "Items" gives the caption "Delete Items" and the text "You are
		// about to delete 3 items"; only the message is lower-cased.
		var
		message =	$"You are about to delete {count} {pluralItemKind.ToLower()}\n\n" +
					"Are you sure?";

		using var _ = new CenterModalWindowScope();

		// This box uses OK and Cancel rather than Yes and No, and Cancel is the default, so only
		// OK returns true.
		var
		result = MessageBox.Show(
							messageBoxText		: message,
							caption				: caption,
							button				: MessageBoxButton.OKCancel,
							icon				: MessageBoxImage.Question,
							defaultResult		: MessageBoxResult.Cancel);

		var
		delete = result == MessageBoxResult.OK;

		return
		delete;
	}

	/// <summary>
	/// A count of exactly 1 uses the single-item wording with no name ("the selected Item"). Any
	/// other count, including 0, uses the plural wording, so 0 gives "delete 0 items".
	/// </summary>
	public static bool
	DeleteQuantity(int count, string singleItemKind = "Item", string pluralItemKind = "Items")
	=>
	count == 1	?
	Delete(itemKind: singleItemKind)
				:
	DeleteMany(count: count, pluralItemKind: pluralItemKind);


	public static FileInfo?
	OpenFile(
		string		title,
		string		filter,
		Window?		owner				= null,
		string?		initialDirectory	= null,
		string?		initialFileName		= null,
		bool		checkFileExists		= true)
	{
		var
		files = OpenFiles_Worker(
							title				: title,
							filter				: filter,
							owner				: owner,
							initialDirectory	: initialDirectory,
							initialFileName		: initialFileName,
							checkFileExists		: checkFileExists,
							multiSelect			: false);

		// The worker returns null on cancel, and this passes that null on; otherwise it takes the
		// first and only selected file.
		var
		file = files?.FirstOrDefault();

		return
		file;
	}

	public static FileInfo[]?
	OpenMultipleFiles(
		string		title,
		string		filter,
		Window?		owner				= null,
		string?		initialDirectory	= null,
		string?		initialFileName		= null,
		bool		checkFileExists		= true)
	{
		var
		result = OpenFiles_Worker(
							title				: title,
							filter				: filter,
							owner				: owner,
							initialDirectory	: initialDirectory,
							initialFileName		: initialFileName,
							checkFileExists		: checkFileExists,
							multiSelect			: true);

		return
		result;
	}

	/// <summary>
	/// Shared by OpenFile and OpenMultipleFiles, which differ only in multiSelect. The result is
	/// null when the dialog is not confirmed, never an empty array.
	/// </summary>
	private static FileInfo[]?
	OpenFiles_Worker(
		string		title,
		string		filter,
		Window?		owner,
		string?		initialDirectory,
		string?		initialFileName,
		bool		checkFileExists,
		bool		multiSelect)
	{
		var
		dlg = new OpenFileDialog
		{
			Title					= title,
			Filter					= filter,
			CheckFileExists			= checkFileExists,
			Multiselect				= multiSelect,
			InitialDirectory		= initialDirectory,
			FileName				= initialFileName,
		};

		try
		{
			// When both values are given and the file exists inside initialDirectory, FileName is
			// cut down to the bare name. For example, "dir\a.txt" with directory "dir" becomes
			// "a.txt".
			if (initialFileName is not null && initialDirectory is not null)
			{
				// A path that is malformed or too long can make these constructors throw; the
				// catch below then leaves FileName as the full initialFileName.
				var
				initialFile = new FileInfo(initialFileName);

				var
				initialDir = new DirectoryInfo(initialDirectory);

				if (initialFile.Exists && initialFile.Directory?.PathsAreEqual<DirectoryInfo>(initialDir) == true)
					dlg.FileName = initialFile.Name;
			}
		}
		catch
		{
			// Ignore bad paths, out of range exceptions, etc.
		}


		var
		ownerHwnd = owner?.GetWindowHandle();

		var
		hwnd =	ownerHwnd is not null
					?
				NativeWindow.FromHandle(handle: (nint)ownerHwnd)
					:
				null;


		// Passing the owner's Win32 wrapper makes the dialog modal to that window; with no owner,
		// the parameterless overload is used.
		var
		ownerW32 = owner?.GetWin32Window();

		var
		result = ownerW32 is not null 
						?
					dlg.ShowDialog(owner: ownerW32)
						:
					dlg.ShowDialog();

		// FileNames lists every selected path; when multiSelect is false it holds a single entry.
		var
		files =	result == DialogResult.OK
				?
				dlg.FileNames.Select(fileName	=> new FileInfo(fileName)).ToArray()
				:
				null;

		return
		files;
	}

	/// <summary>
	/// Takes no owner parameter, so the dialog is always shown through the parameterless
	/// ShowDialog.
	/// </summary>
	public static FileInfo?
	SavePrompt(
		string		title,
		string		filter,
		string?		initialDirectory	= null,
		string?		initialFileName		= null,
		bool		overwritePrompt		= true)
	{
		var
		dlg = new SaveFileDialog
		{
			Title				= title,
			Filter				= filter,
			FileName			= initialFileName,
			OverwritePrompt		= overwritePrompt,
		};

		// A null, empty or whitespace-only directory is never assigned, so the dialog keeps its
		// own starting folder.
		if (!string.IsNullOrWhiteSpace(initialDirectory))
			dlg.InitialDirectory = initialDirectory;

		var
		result = dlg.ShowDialog();

		var
		file =	result == DialogResult.OK && dlg.FileName != null
					?
				new FileInfo(dlg.FileName)
					:
				null;

		return
		file;
	}


	public static DirectoryInfo?
	BrowseForFolder(
		string									description,
		string?									initialFolderPath	= null,
		bool									showNewFolderButton	= true,
		Environment.SpecialFolder?				rootFolder			= null)
	{
		var
		dlg = new System.Windows.Forms.FolderBrowserDialog
		{
			Description			= description,
			SelectedPath		= initialFolderPath,
			ShowNewFolderButton	= showNewFolderButton,
		};

		// RootFolder is set only when a value is given; otherwise the dialog keeps its default
		// root.
		if (rootFolder is not null)
			dlg.RootFolder = rootFolder.Value;

		var
		result = dlg.ShowDialog();

		var
		directory = result == DialogResult.OK && dlg.SelectedPath is not null ? new DirectoryInfo(dlg.SelectedPath) : null;

		return
		directory;
	}

	public static bool
	GetText(
		string				title,
		string				message,
		[NotNullWhen(true)]	out string?	value,
		string?				defaultValue	= null,
		InputBox.ValidationDelegate
							? validate		= null,
		Window?				owner			= null,
		ResourceDictionary?	resources		= null)
	{
		var
		box = new InputBox
		{
			Title		= title,
			Message		= message,
			Value		= defaultValue,
			Validate	= validate,
		};

		// A merged dictionary lets the caller supply styles or resources for the box.
		if (resources is not null)
			box.Resources.MergedDictionaries.Add(resources);

		if (owner is null)
		{
			// With no owner, the application's active window is used; if that is null too, the box
			// is shown unowned.
			owner = ApplicationExtensions.GetActiveWindow(Application.Current);
		}

		var
		result =	owner is not null
						?
					box.ShowDialog(owner)
						:
					box.ShowDialog();

		// value is assigned whether or not the user confirmed, so after a cancel it holds whatever
		// the box last contained.
		value = box.Value;

		// The dialog result can be true, false or null; only true counts as confirmed.
		return
		result is true;
	}


	public static bool
	GetName(
		string				title,
		string				message,
		[NotNullWhen(true)]	out string?	value,
		string?				defaultValue	= null,
		IEnumerable<string>?
							existingNames	= null,
		Window?				owner			= null,
		ResourceDictionary?	resources		= null)
	{
		// The lookup ignores case using ordinal comparison. The fallback set is empty, so its
		// default comparer never matters.
		var
		existingNamesSet =
			existingNames?.ToImmutableHashSet(StringComparer.OrdinalIgnoreCase)
								?? ImmutableHashSet.ToImmutableHashSet(new List<string>());

		return
		GetText(title			: title,
				message			: message,
				out value,
				defaultValue	: defaultValue?.MakeUnique(
									existingNames		: existingNamesSet,
									comparisonType		: StringComparison.CurrentCultureIgnoreCase,
									startNumberingAt	: StringExtensions.StartNumberingAt.Two),
				validate		: name =>
								{
									// The name is trimmed before both checks, so padding around an
									// existing name is still reported as a duplicate.
									name = name.TrimToNull();

									if (name == null)									return "Name cannot be blank";
									if (existingNamesSet.Contains(name))				return "Name already in use.";

									// Returning null marks the input as valid; any string returned
									// is the message shown to the user.
									return null;
								},
				owner			: owner,
				resources		: resources);
	}
}
