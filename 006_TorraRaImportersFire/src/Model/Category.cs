/*
 * A category of an appliance, backed by a folder whose name becomes the category name; its
 * components load on first access.
 */
using System.IO;

namespace TorraRa.Importers.Fire.Model;

sealed class Category(Appliance appliance, DirectoryInfo categoryFolder)
  : ModelBase(appliance)
{
  internal string Name { get; } = categoryFolder.Name;
  internal DirectoryInfo Folder { get; } = categoryFolder;

  internal ComponentCollection Components { get => lazyComponents ?? (lazyComponents = new ComponentCollection(this)); }

  private ComponentCollection? lazyComponents;
}
