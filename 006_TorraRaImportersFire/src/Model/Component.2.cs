/*
 * A named component of a category that shares the category's folder and builds its narrative list
 * on first access, then reuses it.
 */
namespace TorraRa.Importers.Fire.Model;
sealed class Component : ModelBase {
    internal Component(Category category, string componentName) : base(category) {
        Name = componentName;
        Folder = category.Folder;
    }
    internal string Name { get; }
    internal DirectoryInfo Folder { get; }
    internal NarrativeCollection Narratives => lazyNarratives ??= new NarrativeCollection(this);
    NarrativeCollection? lazyNarratives;
}
