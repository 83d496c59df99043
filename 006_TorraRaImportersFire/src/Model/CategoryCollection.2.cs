/*
 * Builds a fixed list of an appliance's categories from "<appliance name>.lst" in its folder. Each
 * distinct line names a subfolder, and only subfolders that exist become Category objects, in file
 * order. Without the list file the collection stays empty.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
sealed class CategoryCollection : ReadOnlyCollection<Category> {
    internal CategoryCollection(Appliance appliance) : base(new List<Category>()) {
        Owner = appliance;
        var file = appliance.Folder.GetFile(appliance.Name + ".lst");
        if (!file.Exists) {
            return;
        }
        HashSet<string> processedNames = new();
        // The queries are lazy, so HashSet.Add runs once per line during the foreach, keeping only
        // the first occurrence of each case-sensitive name.
        var categoryNames = from name in file.ReadContentsAsLinesOfText(true) where processedNames.Add(name) select name;
        var categoryFolders = from categoryName in categoryNames select appliance.Folder.GetSubdirectory(categoryName);
        var existentFolders = from dir in categoryFolders where dir.Exists select dir;
        foreach (var categoryFolder in existentFolders) {
            Category category = new Category(appliance, categoryFolder);
            Items.Add(category);
        }
    }
    internal Appliance Owner { get; }
}
