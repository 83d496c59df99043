/*
 * Extension methods that mirror the three constructors of CollectionWithNoItemsPlaceholder.
 */
using System.Collections;
using System.Collections.Specialized;
using BriroZo.Wpf.Placeholders;

namespace BriroZo.Wpf.Collections;

public static class CollectionWrapperExtensions {
	/// <summary>
	/// Wraps the collection with the default "No Items" placeholder tied to associatedObject.
	/// </summary>
	public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>(this TCollection sourceCollection, object? associatedObject = null)
			where TCollection : IEnumerable, INotifyCollectionChanged {
		return new(sourceCollection, associatedObject);
	}

	/// <summary>
	/// Wraps the collection with a placeholder showing the given text.
	/// </summary>
	public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>(this TCollection sourceCollection, string noItemsText, object? associatedObject = null)
			where TCollection : IEnumerable, INotifyCollectionChanged {
		return new(sourceCollection, noItemsText, associatedObject);
	}

	/// <summary>
	/// Wraps the collection with a caller-made placeholder, which allows one instance to be shared.
	/// </summary>
	public static CollectionWithNoItemsPlaceholder<TCollection> WithNoItemsPlaceholder<TCollection>(this TCollection sourceCollection, NoItemsPlaceholder noItemsPlaceholder)
			where TCollection : IEnumerable, INotifyCollectionChanged {
		return new(sourceCollection, noItemsPlaceholder);
	}
}
