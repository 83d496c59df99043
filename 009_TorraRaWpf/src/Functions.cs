using System.Diagnostics;
using System.IO;

namespace TorraRa.Wpf;

/// <summary>
/// Opens Windows Explorer on a file or a folder.
/// </summary>
public static class Functions
{
    /// <summary>
    /// Opens the folder that holds the file (or folder) at path, with it selected.
    /// </summary>
    public static void ShowInExplorer(this string path) =>
        Process.Start(new ProcessStartInfo("explorer.exe", $"/select,\"{path}\"") { UseShellExecute = true });

    /// <summary>
    /// Opens the folder itself, creating it first if it does not exist yet.
    /// </summary>
    public static void ShowInExplorer(this DirectoryInfo folder)
    {
        folder.Create();
        Process.Start(new ProcessStartInfo("explorer.exe", $"\"{folder.FullName}\"") { UseShellExecute = true });
    }
}
