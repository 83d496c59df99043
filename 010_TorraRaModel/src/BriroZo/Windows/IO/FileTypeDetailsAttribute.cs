using System.Reflection;
using BriroZo.Core;

namespace BriroZo.Windows.IO;

/// <summary>
/// Names the file type that a class is saved as: a description, the extension (kept without its
/// dot) and the folder, under the user's local data folder, that holds such files by default.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class FileTypeDetailsAttribute(string description, string extension, string? defaultFolderName = null) : Attribute
{
    public string Description { get; } = description;

    public string Extension { get; } = extension.TrimStart('.');

    public string? DefaultFolderName { get; } = defaultFolderName;

    /// <summary>
    /// For DirectoryInfo.GetFiles, e.g. "*.smlib".
    /// </summary>
    public string SearchPattern => "*." + Extension;

    /// <summary>
    /// Null when the attribute names no default folder.
    /// </summary>
    public DirectoryInfo? DefaultFolder =>
        DefaultFolderName is null ? null : new DirectoryInfo(Path.Combine(ApplicationInfo.UserLocalDataFolder.FullName, DefaultFolderName));

    public string AddExtensionTo(string fileName) => fileName + "." + Extension;

    public static FileTypeDetailsAttribute ForType(Type type) =>
        type.GetCustomAttribute<FileTypeDetailsAttribute>()
            ?? throw new InvalidOperationException(type.Name + " has no FileTypeDetailsAttribute");
}
