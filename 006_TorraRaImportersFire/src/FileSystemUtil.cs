/*
 * Lets the user pick Fire libraries from disk through folder dialogs. GetLibrary asks for a single
 * library folder. GetAvailableLibraries first tries the saved data path, then the default path,
 * and scans that folder's subfolders for libraries. When none are found, it loops through a browse
 * dialog until the user picks a usable folder, cancels or declines to retry. A successful scan
 * saves the folder to Settings as the next starting point.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using BriroZo.Wpf;
using BriroZo.Wpf.Scopes;
using TorraRa.Importers.Fire.Model;

namespace TorraRa.Importers.Fire;

internal static class FileSystemUtil
{
    /// <summary>
    /// Returns null both when the dialog is cancelled and when the chosen folder fails
    /// Library.TryGetFromFolder, so callers cannot tell the two cases apart.
    /// </summary>
    internal static Library? GetLibrary()
    {
        var folderBrowseDialog = new FolderBrowserDialog
        {
            Description = "Select Folder of InspectVue Fire Library to Import",
            UseDescriptionForTitle = true,
            AutoUpgradeEnabled = true
        };
        var selectedFolder = folderBrowseDialog.ShowDialog() is DialogResult.OK
            ? new DirectoryInfo(folderBrowseDialog.SelectedPath)
            : null;

        if (selectedFolder is null)
            return null;
        
        var library = Library.TryGetFromFolder(selectedFolder);
        if (library is null)
        {
            Prompts.Error(caption: "Not A Valid Library", message: "The selected folder is not a valid library.");
            return null;
        }

        return library;
    }

    /// <summary>
    /// The outer null means the user gave up. Otherwise exactly one tuple member is set: either a
    /// specific library, when a browsed folder is itself a library, or a non-empty list found in
    /// the folder's subfolders.
    /// </summary>
    internal static (ReadOnlyCollection<Library>? foundLibraries, Library? foundLibrary)? GetAvailableLibraries(bool forceBrowse = false)
    {
        // Stays true only for the automatic first pass, so an empty saved folder leads straight to
        // the browse dialog instead of a retry prompt.
        var showSmartMessages = true;
        // Becomes true once the user has browsed, which allows the chosen folder itself to be a
        // library; the saved data path is only scanned for subfolders.
        var browsingForMaster = false;

        // NullIfMissing lets a missing saved folder fall back to the default one; if both are
        // missing, the loop opens the browse dialog at once.
        var currentFolder = new DirectoryInfo(Settings.Shared.DataPath).NullIfMissing()
            ?? new DirectoryInfo(Settings.DefaultDataPath).NullIfMissing();

        while (true)
        {
            if (forceBrowse || currentFolder is null)
            {
                // Cleared so the next pass reuses the chosen folder instead of reopening the
                // dialog; it is set again at the bottom when the folder yields nothing.
                forceBrowse = false;
                showSmartMessages = false;
                browsingForMaster = true;
                var folderBrowseDialog = new FolderBrowserDialog
                {
                    Description = "Please select the location that contains all of your " + Library.Description.PluralValue
                        + ". Alternately, you may select the folder of a specific library.",
                    SelectedPath = Settings.DefaultDataPath,
                    AutoUpgradeEnabled = true,
                };

                currentFolder = folderBrowseDialog.ShowDialog() is DialogResult.OK
                    ? new DirectoryInfo(folderBrowseDialog.SelectedPath)
                    : null;
            }

            if (currentFolder is null)
                return null;
            
            // First check to see if the folder is the folder of a specific library and return that library if so.
            // ReSharper disable once InvertIf
            if (browsingForMaster && Library.TryGetFromFolder(currentFolder, out var foundLibrary))
                return (foundLibraries: null, foundLibrary: foundLibrary);

            // Otherwise, scan all sub-folders for any that are a valid library folder.
            var foundLibraries = currentFolder.GetDirectories()
                .Select(Library.TryGetFromFolder)
                .OfType<Library>()
                .OrderByDescending(library => library.IsMaster)
                .ThenBy(library => library.Name)
                .ToList()
                .AsReadOnly();

            if (foundLibraries.Count > 0)
            {
                // If we found at least one library folder, we are done browsing, set this as the default browsing folder for next time and return the found libraries.
                Settings.Shared.DataPath = currentFolder.FullName;
                return (foundLibraries: foundLibraries, foundLibrary: null);
            }

            // After a browse, an empty folder triggers a retry prompt; No returns null, and Yes
            // reopens the dialog on the next pass.
            if (!showSmartMessages)
            {
                using (new CenterModalWindowScope())
                {
                    if (System.Windows.MessageBox.Show("The selected folder doesn't appear to contain any " + Library.Description.PluralValue
                        + ".\n\nWould you like to try again?", Library.Description.PluralValue + " Not Found", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                        return null;
                }
            }

            forceBrowse = true;
        }
    }
}
