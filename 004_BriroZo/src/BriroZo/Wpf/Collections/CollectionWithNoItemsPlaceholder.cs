/*
 * Presents an observable collection inside a CompositeCollection and adds a placeholder item while
 * the source has no items. Every CollectionChanged event on the source re-runs the check, which
 * adds or removes the placeholder. The subscription ties this wrapper's lifetime to the source.
 */
using BriroZo.Wpf.Placeholders;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Data;

namespace BriroZo.Wpf.Collections;

public class CollectionWithNoItemsPlaceholder<TCollection> : CompositeCollection
		where TCollection : IEnumerable, INotifyCollectionChanged {
	/// <summary>
	/// Uses "No Items" as the default placeholder text.
	/// </summary>
	public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, object? associatedObject = null)
		: this(sourceCollection, new NoItemsPlaceholder("No Items", associatedObject)) {
	}

	public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, string noItemsText, object? associatedObject = null)
		: this(sourceCollection, new NoItemsPlaceholder(noItemsText, associatedObject)) {
	}

	public CollectionWithNoItemsPlaceholder(TCollection sourceCollection, NoItemsPlaceholder noItemsPlaceholder) {
		SourceCollection = sourceCollection;
		NoItemsPlaceholder = noItemsPlaceholder;

		this.AddCollections(sourceCollection);
		// The placeholder state is set before listening, so an initially empty source shows it at
		// once.
		UpdatePlaceholder();

		SourceCollection.CollectionChanged += (s, e) => UpdatePlaceholder();
	}

	public TCollection SourceCollection { get; }
	public NoItemsPlaceholder NoItemsPlaceholder { get; }

	private void UpdatePlaceholder() {
		if (SourceCollection.Any()) {
			Remove(NoItemsPlaceholder);
		} else {
			// The Contains check keeps repeated change events from adding the placeholder twice.
			if (!Contains(NoItemsPlaceholder)) {
				Add(NoItemsPlaceholder);
			}
		}
	}
}
