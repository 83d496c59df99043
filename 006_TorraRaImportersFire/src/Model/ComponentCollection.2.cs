/*
 * Lists a category's components from "<category name>.lst" in the category folder, one per
 * distinct line in file order. Names are not checked against existing subfolders. A missing list
 * file gives an empty collection.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
sealed class ComponentCollection : ReadOnlyCollection<Component> {
    internal ComponentCollection(Category category) : base(new List<Component>()) {
        Owner = category;
        var file = category.Folder.GetFile(category.Name + ".lst");
        if (!file.Exists) {
            return;
        }
        HashSet<string> processedNames = new();
        // Add returns false for a repeat, so later duplicates are dropped; the default comparer is
        // case-sensitive, so "A" and "a" both stay.
        var subFolders = from name in file.ReadContentsAsLinesOfText(true) where processedNames.Add(name) select name;
        foreach (var subFolder in subFolders) {
            Component component = new Component(category, subFolder);
            Items.Add(component);
        }
    }
    internal Category Owner { get; }
}
