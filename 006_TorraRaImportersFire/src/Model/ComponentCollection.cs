/*
 * Lists a category's components from "<name>.lst", one per distinct line, in file order.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using IOPath = System.IO.Path;

namespace TorraRa.Importers.Fire.Model;

sealed class ComponentCollection : ReadOnlyCollection<Component>
{
  internal ComponentCollection(Category category)
    : base([])
  {
    this.Owner = category;

    var componentList = category.Folder.GetFile(category.Name + ".lst");
    if (!componentList.Exists)
    {
      // A missing list file leaves the collection empty.
      return;
    }

    var processedNames = new HashSet<string>();
    // The filter runs lazily during the loop, so names added below drop later repeats: lines A, B,
    // A give components A and B.
    var lstLines = componentList
      .ReadContentsAsLinesOfText(trimLines: true, omitBlankLines: true, collapseInnerWhiteSpace: true)
      .Where(name => !processedNames.Contains(name));

    foreach (var name in lstLines)
    {
      processedNames.Add(name);
      var item = new Component(category, name);
      this.Items.Add(item);
    }
  }

  internal Category Owner { get; }
}
