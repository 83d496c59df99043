using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
/// <summary>
/// Categories of one appliance, read from "&lt;appliance name&gt;.lst" in the appliance folder. No
/// list file leaves the collection empty.
/// </summary>
sealed class CategoryCollection : ReadOnlyCollection<Category> {
    internal CategoryCollection(Appliance appliance) : base(new List<Category>()) {
        Owner = appliance;
        var file = appliance.Folder.GetFile(appliance.Name + ".lst");
        if (!file.Exists) {
            return;
        }
        HashSet<string> processedNames = new();
        // Duplicate names keep only their first occurrence; list order is kept.
        var subFolders = from name in file.ReadContentsAsLinesOfText(true) where processedNames.Add(name) select name;
        var categorieFolders = from categoryName in subFolders select appliance.Folder.GetSubdirectory(categoryName);
        // Names whose subfolder does not exist are skipped without error.
        var existentFolders = from dir in categorieFolders where dir.Exists select dir;
        foreach (var categorieFolder in existentFolders) {
            Category category = new Category(appliance, categorieFolder);
            Items.Add(category);
        }
    }
    internal Appliance Owner { get; }
}
