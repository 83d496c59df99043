using System.Collections.Specialized;
using BriroZo.Wpf.Collections;

namespace System.Collections
{
	public static class EnhancedItemsSourceHelperExtensions
	{
		/// <summary>
		/// Create a container to dynamically show placeholders when a collection is empty.
		/// </summary>
		/// <typeparam name="TSourceCollection">The type of the backing collection.</typeparam>
		/// <param name="backingCollection">The backing collection to use as a data source.</param>
		/// <returns>An observable container for use in a UI element's items source.</returns>
		/// <remarks>
		/// Calling this extension method directly will create an EnhancedItemsSource with an auto-created
		/// NoItemsPlaceholder. If you want different behavior, or want to use a custom placeholder instead
		/// you need to use the other overload, or call the constructor directly.
		/// </remarks>
		public static EnhancedItemsSource<TSourceCollection> CreateEnhancedItemsSource<TSourceCollection>(this TSourceCollection backingCollection, bool autoCreateNoItemsPlaceholder = true)
			where TSourceCollection : class, IEnumerable, INotifyCollectionChanged
		{
			// A constructor variant that builds its own "no items" placeholder when the flag is
			// true.
			return new EnhancedItemsSource<TSourceCollection>(backingCollection, autoCreateNoItemsPlaceholder);
		}

		/// <summary>
		/// Create a container to dynamically show placeholders when a collection is empty.
		/// </summary>
		/// <typeparam name="TSourceCollection">The type of the backing collection.</typeparam>
		/// <param name="backingCollection">The backing collection to use as a data source.</param>
		/// <returns>An observable container for use in a UI element's items source.</returns>
		public static EnhancedItemsSource<TSourceCollection> CreateEnhancedItemsSource<TSourceCollection>(this TSourceCollection backingCollection, object noItemsPlaceholder)
			where TSourceCollection : class, IEnumerable, INotifyCollectionChanged
		{
			// The given object is shown in place of the items whenever the backing collection is
			// empty.
			return new EnhancedItemsSource<TSourceCollection>(backingCollection, noItemsPlaceholder);
		}
	}
}
