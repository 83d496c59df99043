/*
 * Appends each given collection to a CompositeCollection, wrapped in a CollectionContainer, so
 * their items show as one merged list; returns the same instance for chaining.
 */
using System.Collections;
using System.Windows.Data;

namespace BriroZo.Wpf.Extensions;

public static class CompositeCollectionExtensions
{
	public static CompositeCollection AddCollections(
		this CompositeCollection compositeCollection,
		params IEnumerable[] collections
	)
	{
		foreach (IEnumerable collection in collections)
		{
			compositeCollection.Add(new CollectionContainer() { Collection = collection });
		}
		return compositeCollection;
	}
}
