/*
 * Creates a fresh view from the factory and returns only the items of type T, skipping all others.
 */
using System.Collections;
using System.Collections.Generic;

namespace System.ComponentModel
{
	public static class ICollectionViewFactoryExtensions
	{
		public static IEnumerable<T> CreateView<T>(this ICollectionViewFactory collectionViewFactory)
		{
			return collectionViewFactory.CreateView()
				.OfType<T>();
		}
	}
}
