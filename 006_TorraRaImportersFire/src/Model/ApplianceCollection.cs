/*
 * Loads a library's appliances in the order given by the appliance.lst file inside its Appliance
 * folder, and leaves the collection empty when either of them is missing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;

internal sealed class ApplianceCollection : ReadOnlyCollection<Appliance>
{
    internal ApplianceCollection(Library library) : base([])
    {
        Owner = library;

        var appliancesParentFolder = library.Folder.GetSubdirectory("Appliance", false);
        if (!appliancesParentFolder.Exists)
            return;
        
        var applianceListFile = appliancesParentFolder.GetFile("appliance.lst");
        if (!applianceListFile.Exists)
            return;
        
        var processedNames = new HashSet<string>();
        // A repeated name keeps only its first occurrence, compared case-sensitively by the
        // default string comparer, and names whose folder does not exist are skipped.
        var applianceFolders = applianceListFile.ReadContentsAsLinesOfText(true, true)
            .Where(name =>
            {
                if (processedNames.Contains(name))
                    return false;
                
                processedNames.Add(name);
                return true;
            })
            .Select(applianceName => appliancesParentFolder.GetSubdirectory(applianceName, false))
            .Where(dir => dir.Exists);
        
        foreach (var applianceFolder in applianceFolders)
        {
            var appliance = new Appliance(library, applianceFolder);
            Items.Add(appliance);
        }

    }

    internal Library Owner { get; }
}
