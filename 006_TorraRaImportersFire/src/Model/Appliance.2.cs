/*
 * Models source appliances as folders named in a list file under the library's Appliance folder.
 * ApplianceCollection reads the list once when built, and each Appliance builds its category
 * collection on first access and keeps it.
 */
using System.Collections.ObjectModel;
using System.IO;

namespace TorraRa.Importers.Fire.Model;

internal sealed class Appliance : ModelBase
{
    private CategoryCollection? lazyCategories;

    internal Appliance(Library library, DirectoryInfo applianceFolder) : base(library)
    {
        Name = applianceFolder.Name;
        Folder = applianceFolder;
    }

    internal string Name { get; }
    internal DirectoryInfo Folder { get; }

    internal CategoryCollection Categories => this.lazyCategories ??= new CategoryCollection(this);
}

internal sealed class ApplianceCollection : ReadOnlyCollection<Appliance>
{
    internal ApplianceCollection(Library library) : base(new List<Appliance>())
    {
        this.Owner = library;
        var appliancesParentFolder = library.Folder.GetSubdirectory("Appliance");
        // A missing Appliance folder or list file leaves the collection empty rather than failing.
        if (!appliancesParentFolder.Exists)
            return;

        var listFile = appliancesParentFolder.GetFile("appliance.lst");
        if (!listFile.Exists) return;

        // Repeated names are dropped, keeping the first, using the set's default exact comparison;
        // names without a matching folder are skipped, so a list of A, B, A and a missing C yields
        // A and B.
        var processedNames = new HashSet<string>();

        var candidateAppliances = listFile.ReadContentsAsLinesOfText()
                                          .Where(name =>
                                           {
                                               if (processedNames.Contains(name))
                                                   return false;
                                               processedNames.Add(name);
                                               return true;
                                           })
                                          .Select(applianceName =>
                                               appliancesParentFolder.GetSubdirectory(applianceName))
                                          .Where(dir => dir.Exists);

        foreach (var applianceFolder in candidateAppliances)
        {
            Appliance appliance = new Appliance(library, applianceFolder);
            this.Items.Add(appliance);
        }
    }

    internal Library Owner { get; }
}
