/*
 * Treats a folder as a library when it has an Appliance subfolder.
 */
using System.IO;

namespace TorraRa.Importers.Fire;

internal static class DirectoryInfoExtensions
{
	internal static bool IsLibraryFolder(this DirectoryInfo folder) => folder.GetSubdirectory("Appliance").Exists;
}
