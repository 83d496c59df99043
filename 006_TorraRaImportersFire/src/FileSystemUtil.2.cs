/*
 * Lets the user pick source folders through folder browser dialogs and turns the choice into
 * importer library models. GetLibrary asks for one library folder and shows an error when the
 * chosen folder is not a library. GetAvailableLibraries starts from the saved or default data path
 * and keeps browsing until it finds libraries or the user gives up. A successful pick of a folder
 * holding several libraries is written back to the shared settings, so the next call starts there.
 */
using BriroZo.Core.Settings;
using BriroZo.Wpf.Scopes;

using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

namespace TorraRa.Importers.Fire;

internal static class FileSystemUtil
{
	internal static Model.Library? GetLibrary()
	{
		var dialog = new FolderBrowserDialog
		{
			Description = "Select Folder of InspectVue Fire Library to Import",
			UseDescriptionForTitle = true,
			AutoUpgradeEnabled = true
		};

		var selectedFolder = dialog.ShowDialog() is DialogResult.OK
			? new DirectoryInfo(dialog.SelectedPath)
			: null;

		if (selectedFolder is null)
			return null;

		// A folder that is not a library gives null here too, but unlike a cancelled dialog the
		// user is told why first.
		var fireLibrary = Model.Library.TryGetFromFolder(selectedFolder);
		if (fireLibrary is null)
		{
			BriroZo.Wpf.Prompts.Error("Not A Valid Library", "The selected folder is not a valid library.");
			return null;
		}

		return fireLibrary;
	}

	/// <summary>
	/// Get F4 Data Location and All available Libraries
	/// </summary>
	internal static (ReadOnlyCollection<Model.Library>? AvailableLibraries, Model.Library? SingleLibrary)? GetAvailableLibraries(bool forceBrowse = false)
	{
		// firstAttempt stays true only while the saved path is checked, so a saved folder without
		// libraries leads straight to the browse dialog with no retry prompt.
		var firstAttempt = true;
		var singleLibraryMode = false;

		var F4DataFolder = new DirectoryInfo(Settings.Shared.DataPath).NullIfMissing()
						   ?? new DirectoryInfo(Settings.DefaultDataPath).NullIfMissing();


		while (true)
		{
			if (forceBrowse || F4DataFolder is null)
			{
				forceBrowse = false;
				firstAttempt = false;
				singleLibraryMode = true;

				var dialog = new FolderBrowserDialog
				{
					Description =
						$"Please select the location that contains all of your {Model.Library.Description.PluralValue}. Alternately, you may select the folder of a specific library.",
					SelectedPath = Settings.DefaultDataPath,
					AutoUpgradeEnabled = true,
				};


				F4DataFolder = dialog.ShowDialog() is DialogResult.OK
					? new DirectoryInfo(dialog.SelectedPath)
					: null;
			}

			if (F4DataFolder is null)
				return null;

			// Only a folder chosen in the dialog may itself be a library; the saved path is always
			// treated as a parent of libraries.
			if (singleLibraryMode && Model.Library.TryGetFromFolder(F4DataFolder, out var singleLibrary))
				return (null, singleLibrary);

			// Subfolders that are not libraries drop out; master libraries sort first, then the
			// rest by name.
			var availableLibraries = F4DataFolder.GetDirectories()
										 .Select(Model.Library.TryGetFromFolder)
										 .OfType<Model.Library>()
										 .OrderByDescending(library => library.IsMaster)
										 .ThenBy(library => library.Name)
										 .ToList()
										 .AsReadOnly();

			if (availableLibraries.Any())
			{
				Settings.Shared.DataPath = F4DataFolder.FullName;
				return (availableLibraries, null);
			}

			if (!firstAttempt)
			{
				using (new CenterModalWindowScope())
				{
					if (System.Windows.MessageBox.Show(
							$"The selected folder doesn't appear to contain any {Model.Library.Description.PluralValue}.\n\nWould you like to try again?",
							$"{Model.Library.Description.PluralValue} Not Found", System.Windows.MessageBoxButton.YesNo) is
						System.Windows.MessageBoxResult.No)
					{
						return null;
					}
				}
			}

			forceBrowse = true;
		}
	}
}
