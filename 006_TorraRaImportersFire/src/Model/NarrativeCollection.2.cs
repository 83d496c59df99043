/*
 * Reads "<component name> Category.lst" from the component folder and turns each line into a
 * Narrative, keeping the first narrative per summary in file order. A missing file leaves the
 * collection empty.
 */
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;
sealed class NarrativeCollection : ReadOnlyCollection<Narrative> {
    internal NarrativeCollection(Component component) : base(new List<Narrative>()) {
        FileInfo file = component.Folder.GetFile(component.Name + " Category.lst");
        if (!file.Exists) {
            return;
        }
        var lines = file.ReadContentsAsLinesOfText(true);
        HashSet<string> seenSummaries = new();
        foreach (string line in lines) {
            // Each line is fully parsed, including the read of its text file, before the duplicate
            // check. Lines "YR1 Foo" and "NB2 Foo" share the summary "Foo", so the second is
            // dropped.
            Narrative narrative = new Narrative(component, line);
            if (seenSummaries.Contains(narrative.Summary)) {
                continue;
            }
            seenSummaries.Add(narrative.Summary);
            Items.Add(narrative);
        }
    }
}
