/*
 * Wraps WPF message boxes, WinForms file and folder dialogs and the InputBox dialog behind static
 * methods that each show one modal prompt. Each method turns the answer into a bool, a
 * YesNoCancelResult, a FileInfo or DirectoryInfo, or an out string. Every message box is shown
 * while a CenterModalWindowScope is alive. The delete and unsaved-change prompts build their own
 * caption and text, then go through the same Yes/No or OK/Cancel message box calls. Name entry
 * builds on GetText by adding a validator that rejects blank names and names already in use.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Scopes;
using WinForms = System.Windows.Forms;

namespace BriroZo.Wpf;

public static class Prompts
{
    /// <summary>
    /// Cancel is zero, so the default value of this enum means Cancel.
    /// </summary>
    public enum YesNoCancelResult
    {
        Cancel = 0,
        Yes = 1,
        No = 2
    }

    /// <summary>
    /// Yes and No map directly, and every other result, including None, becomes Cancel, so closing
    /// the box counts as cancelling.
    /// </summary>
    private static YesNoCancelResult ConvertToYesNoCancelResult(MessageBoxResult messageBoxResult)
    {
        return messageBoxResult switch
        {
            MessageBoxResult.Yes => YesNoCancelResult.Yes,
            MessageBoxResult.No => YesNoCancelResult.No,
            _ => YesNoCancelResult.Cancel,
        };
    }

    public static void Message(string message)
    {
        Message("Information", message);
    }

    public static void Message(string caption, string message)
    {
        // The using declaration keeps the scope alive through the whole modal call and disposes it
        // only after the box closes and the method returns.
        using var scope = new CenterModalWindowScope();
        MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    public static void Error(string message)
    {
        Error("Error", message);
    }

    public static void Error(string caption, string message)
    {
        using var scope = new CenterModalWindowScope();
        MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    public static void Warning(string caption, string message)
    {
        using var scope = new CenterModalWindowScope();
        MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    public static bool YesNo(string caption, string message)
    {
        using var scope = new CenterModalWindowScope();
        // Only an explicit Yes gives true; No or closing the box gives false.
        return MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
    }

    public static bool OkCancelWarning(string caption, string message)
    {
        using var scope = new CenterModalWindowScope();
        // Cancel is the default button, so pressing Enter cancels; only OK returns true.
        return MessageBox.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) == MessageBoxResult.OK;
    }

    public static YesNoCancelResult YesNoCancel(string caption, string message)
    {
        using var scope = new CenterModalWindowScope();
        return ConvertToYesNoCancelResult(MessageBox.Show(message, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question));
    }

    /// <summary>
    /// Ask the user if they want to save changes.  
    /// </summary> 
    public static YesNoCancelResult SaveChanges()
    {
        using var scope = new CenterModalWindowScope();
        return ConvertToYesNoCancelResult(MessageBox.Show("You have unsaved changes. Would you like to save them now?",
                                                          "Unsaved Changes",
                                                          MessageBoxButton.YesNoCancel,
                                                          MessageBoxImage.Question));
    }

    public static bool DiscardChanges()
    {
        return YesNo("Discard Changes", "Are you sure you want to discard your changes?");
    }

    public static bool Delete(object item, string? itemName = null)
    {
        // The kind text comes from the item's runtime type through GetDescription, so the item
        // itself is never shown in the message.
        return Delete(item.GetType().GetDescription(false), itemName);
    }

    public static bool Delete(string itemKind, string? itemName = null)
    {
        string caption = $"Delete {itemKind}";
        // With a name, as in Delete("File", "a.txt"), the message lists a.txt on its own line;
        // with null it speaks of the selected File instead.
        string message = itemName != null
                             ? $"You are about to delete the following {itemKind}:\n\n{itemName}\n\nAre you sure?" 
                             : $"You are about to delete the selected {itemKind}:\n\nAre you sure?";

        using var scope = new CenterModalWindowScope();
        // No is the default button, so pressing Enter keeps the item.
        return MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
    }

    /// <summary>
    /// Prompts the user to delete a specified number of items.  
    /// </summary> 
    public static bool DeleteMany(int count, string pluralItemKind = "Items")
    {
        string caption = $"Delete {pluralItemKind}";
        // Only the message lowercases the kind: DeleteMany(3) gives the caption "Delete Items" and
        // the text "You are about to delete 3 items".
        string message = $"You are about to delete {count} {pluralItemKind.ToLower()}\n\nAre you sure?";

        using var scope = new CenterModalWindowScope();
        // Unlike Delete, this prompt uses OK and Cancel buttons, with Cancel as the default.
        return MessageBox.Show(message, caption, MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK;
    }

    public static bool DeleteQuantity(int count, string singleItemKind = "Item", string pluralItemKind = "Items")
    {
        // Exactly one item gets the singular Delete prompt with no name; every other count,
        // including zero or a negative number, goes to DeleteMany.
        return count == 1 ? Delete(singleItemKind, null) : DeleteMany(count, pluralItemKind);
    }

    public static FileInfo? OpenFile(string title, string filter, Window? owner = null, string? initialDirectory = null,
                                      string? initialFileName = null, bool checkFileExists = true)
    {
        var result = OpenFiles_Worker(title, filter, owner, initialDirectory, initialFileName, checkFileExists, false);
        // Single-select mode yields at most one file, and a cancelled dialog gives null, which the
        // null-conditional passes straight through.
        return result?.FirstOrDefault();
    }

    public static FileInfo[]? OpenMultipleFiles(string title, string filter, Window? owner = null, string? initialDirectory = null,
                                                string? initialFileName = null, bool checkFileExists = true)
    {
        return OpenFiles_Worker(title, filter, owner, initialDirectory, initialFileName, checkFileExists, true);
    }

    private static FileInfo[]? OpenFiles_Worker(string title, string filter, Window? owner, string? initialDirectory,
                                                string? initialFileName, bool checkFileExists, bool multiSelect)
    {
        // InitialDirectory and FileName start out as passed; the block below may shorten FileName
        // to a bare file name.
        var dialog = new WinForms.OpenFileDialog
        {
            Title = title,
            Filter = filter,
            CheckFileExists = checkFileExists,
            Multiselect = multiSelect,
            InitialDirectory = initialDirectory,
            FileName = initialFileName
        };

        // This fails if the directory and filenames don't match.  WTF!
        try
        {
            // FileName is cut down to the file's name only when both values are given, the file
            // exists and its directory matches initialDirectory. An exception from building the
            // FileInfo or DirectoryInfo is swallowed, and FileName then keeps the caller's value.
            if (initialFileName != null && initialDirectory != null)
            {
                FileInfo file = new FileInfo(initialFileName);
                DirectoryInfo directory = new DirectoryInfo(initialDirectory);

                if (file.Exists && file.Directory?.PathsAreEqual(directory) == true)      // Winforms dialog crashes if paths don't match
                    dialog.FileName = file.Name;
            }
        }
        catch { }

        var ownerWindowHandle = owner?.GetWindowHandle();
        if (ownerWindowHandle.HasValue)
            WinForms.NativeWindow.FromHandle(ownerWindowHandle.Value);

        // With an owner, the dialog is shown modal to that window's Win32 wrapper; otherwise the
        // parameterless overload is used.
        WinForms.IWin32Window? ownerWindow = owner?.GetWin32Window();
        var result = ownerWindow != null ? dialog.ShowDialog(ownerWindow)
                                         : dialog.ShowDialog();

        // Any result other than OK gives null; on OK each selected path becomes a FileInfo, in the
        // order FileNames lists them.
        return result != WinForms.DialogResult.OK
                   ? null
                   : dialog.FileNames.Select(fileName => new FileInfo(fileName)).ToArray();
    }

    public static FileInfo? SavePrompt(string title, string filter, string? initialDirectory = null,
                                       string? initialFileName = null, bool overwritePrompt = true)
    {
        var dialog = new WinForms.SaveFileDialog
        {
            Title = title,
            Filter = filter,
            FileName = initialFileName,
            OverwritePrompt = overwritePrompt
        };

        // A blank or whitespace directory is skipped, so the dialog keeps its own starting folder.
        if (string.IsNullOrWhiteSpace(initialDirectory) == false)
            dialog.InitialDirectory = initialDirectory;

        // This dialog is shown with no owner, and cancelling or a null FileName gives null.
        if (dialog.ShowDialog() != WinForms.DialogResult.OK || dialog.FileName is null)
            return null;

        return new FileInfo(dialog.FileName);
    }

    public static DirectoryInfo? BrowseForFolder(string description, string? initialFolderPath = null,
                                                 bool showNewFolderButton = true,
                                                 Environment.SpecialFolder? rootFolder = null)
    {
        var folderBrowserDialog = new WinForms.FolderBrowserDialog
        {
            Description = description,
            SelectedPath = initialFolderPath,
            ShowNewFolderButton = showNewFolderButton
        };

        // Without a root folder, the dialog's own default root stays in place.
        if (rootFolder.HasValue)
            folderBrowserDialog.RootFolder = rootFolder.Value;

        if (folderBrowserDialog.ShowDialog() != WinForms.DialogResult.OK || folderBrowserDialog.SelectedPath is null)
            return null;

        return new DirectoryInfo(folderBrowserDialog.SelectedPath);
    }

    public static bool GetText(string title, string message, [NotNullWhen(true)] out string? value,
                               string? defaultValue = null, InputBox.ValidationDelegate? validate = null,
                               Window? owner = null, ResourceDictionary? resources = null)
    {
        var dialog = new InputBox
        {
            Title = title,
            Message = message,
            Value = defaultValue,
            Validate = validate
        };

        // Caller resources are merged in and do not replace the dialog's own dictionary.
        if (resources is not null)
            dialog.Resources.MergedDictionaries.Add(resources);

        // Falls back to the application's active window; if that is null too, the dialog opens
        // unowned.
        owner ??= Application.Current.GetActiveWindow();
        bool? dialogResult = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();

        // A null dialog result counts as false.
        bool showModalResult = dialogResult.GetValueOrDefault();
        // value is read from the dialog even on cancel, so it may hold edited text when the method
        // returns false.
        value = dialog.Value;

        return showModalResult;
    }

    public static bool GetName(string title, string message, [NotNullWhen(true)] out string? value, string? defaultValue = null,
                               IEnumerable<string>? existingNames = null, Window? owner = null, ResourceDictionary? resources = null)
    {
        // Existing names are compared ordinally, ignoring case; a null sequence becomes an empty
        // set.
        var existingNamesSet = existingNames?.ToImmutableHashSet(StringComparer.OrdinalIgnoreCase)
                               ?? new List<string>().ToImmutableHashSet();

        // The default goes through MakeUnique against the existing names, numbering from Two,
        // before it fills the box; a null default stays null.
        string? uniqueDefaultName = defaultValue?.MakeUnique(existingNamesSet, StringComparison.CurrentCultureIgnoreCase, StringExtensions.StartNumberingAt.Two);

        // Provide validation
        // Empty names are not allowed and must be unique
        return GetText(title, message, out value, uniqueDefaultName, name =>
        {
            // The checks run on the trimmed text, so whitespace-only input counts as blank; a null
            // return means the name passed both checks.
            name = name.TrimToNull();

            return name == null
                       ? "Name cannot be blank"
                       : !existingNamesSet.Contains(name) ? null : "Name already in use.";
        }, owner, resources);
    }
}
