/*
 * Adds an IsLibraryFolder check to DirectoryInfo, which treats a folder as a library when it has
 * an Appliance subdirectory.
 */
using System.IO;

namespace TorraRa.Importers.Fire;

internal static class DirectoryInfoExtensions
{
    extension(DirectoryInfo folder)
    {
        internal bool IsLibraryFolder()
        {
            var appliancesFolder = folder.GetSubdirectory("Appliance", false);
            return appliancesFolder.Exists;
        }
    }
}
