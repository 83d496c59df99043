/*
 * A read-only list of categories that records the appliance owning them.
 */
using System.IO;
using System.Collections.ObjectModel;

using IOPath = System.IO.Path;

namespace TorraRa.Importers.Fire.Model;

sealed partial class CategoryCollection : ReadOnlyCollection<Category>
{
  internal Appliance Owner { get; }
}
