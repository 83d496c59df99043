/*
 * An observable inspector list that passes each added inspector's non-blank name through
 * MakeUnique against the names already in the list.
 */
using BriroZo.Core;
using System.Collections.ObjectModel;

namespace TorraRa.Model;

public class InspectorCollection : ObservableCollection<Inspector>
{
    protected override void InsertItem(int index, Inspector inspector)
    {
        // Null or blank names are inserted unchanged.
        if (!string.IsNullOrWhiteSpace(inspector.Name))
        {
            var existingNames = this.Select(x => x.Name).OfType<string>();
            inspector.Name = inspector.Name.MakeUnique(existingNames);
        }

        base.InsertItem(index, inspector);
    }
}
