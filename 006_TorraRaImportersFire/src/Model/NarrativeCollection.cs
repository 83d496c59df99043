/*
 * Lists a component's narratives from "<component name> Category.lst", keeping the first narrative
 * for each summary text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorraRa.Importers.Fire.Model;

sealed class NarrativeCollection : ReadOnlyCollection<Narrative>
{
  internal NarrativeCollection(Component component)
    : base([])
  {
    var componentList = component.Folder.GetFile(component.Name + " Category.lst");
    if (!componentList.Exists)
    {
      // Without the list file the collection stays empty.
      return;
    }

    var namesList = componentList.ReadContentsAsLinesOfText(trimLines: true, omitBlankLines: true, collapseInnerWhiteSpace: true);
    var processedNames = new HashSet<string>();
    foreach (var info in namesList)
    {
      // Each line is parsed first, since the duplicate key is its summary.
      var item = new Narrative(component, info);
      if (!processedNames.Contains(item.Summary))
      {
        processedNames.Add(item.Summary);
        Items.Add(item);
      }
    }
  }
}
