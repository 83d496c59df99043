/*
 * Models a source category as a folder of its appliance, named after the folder, whose components
 * are created on first access and then reused.
 */
using System.IO;

namespace TorraRa.Importers.Fire.Model;

internal sealed class Category : ModelBase
{
    private ComponentCollection? lazyComponents;

    internal Category(Appliance appliance, DirectoryInfo categoryFolder) : base(appliance)
    {
        Name = categoryFolder.Name;
        Folder = categoryFolder;
    }

    internal string Name { get; }
    internal DirectoryInfo Folder { get; }

    internal ComponentCollection Components => this.lazyComponents ??= new ComponentCollection(this);
}
