/*
 * Adds several items to an ItemCollection one at a time.
 */
using System.Collections;
using System.Windows.Controls;

namespace BriroZo.Wpf.Extensions;

public static class ItemCollectionExtensions
{
    public static void AddMany(this ItemCollection itemCollection, params object[] newItems)
    {
        // Without the cast this call would resolve back to this same overload instead of the
        // IEnumerable one.
        itemCollection.AddMany((IEnumerable) newItems);
    }
    
    public static void AddMany(this ItemCollection itemCollection, IEnumerable newItems)
    {
        foreach (var item in newItems)
        {
            itemCollection.Add(item);
        }
    }
}
