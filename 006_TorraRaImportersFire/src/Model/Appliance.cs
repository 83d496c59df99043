/*
 * Represents one appliance folder of a library, named after the folder, whose categories are built
 * lazily on first access.
 */
using System.IO;

namespace TorraRa.Importers.Fire.Model;

internal sealed class Appliance(Library library, DirectoryInfo applianceFolder) : ModelBase(library)
{
    internal string Name { get; } = applianceFolder.Name;
    internal DirectoryInfo Folder { get; } = applianceFolder;

    private CategoryCollection? lazyCategories;
    internal CategoryCollection Categories => lazyCategories ??= new CategoryCollection(this);
}
