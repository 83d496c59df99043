/*
 * A named category component whose narratives load lazily.
 */
using System.IO;

namespace TorraRa.Importers.Fire.Model;

sealed class Component(Category category, string componentName)
  : ModelBase(category)
{
  internal string Name { get; } = componentName;
  /// <summary>
  /// Shares the category's folder; there is no per-component subfolder.
  /// </summary>
  internal DirectoryInfo Folder { get; } = category.Folder;

  internal NarrativeCollection Narratives { get => lazyNarratives ?? (lazyNarratives = new NarrativeCollection(this)); }

  private NarrativeCollection? lazyNarratives;
}
