/*
 * Adds items to an ItemCollection one at a time, in order; the params overload casts its array so
 * the call goes to the IEnumerable form.
 */
namespace BriroZo.Wpf.Extensions;

public static class ItemCollectionExtensions
{
	public static void AddMany(this ItemCollection itemCollection, params object[] newItems)
		=> itemCollection.AddMany((IEnumerable)newItems);

	public static void AddMany(this ItemCollection itemCollection, IEnumerable newItems)
	{
		foreach (object? item in newItems)
			itemCollection.Add(item);
	}
}
