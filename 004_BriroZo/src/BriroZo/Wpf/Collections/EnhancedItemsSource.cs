/*
 * An items source that shows PreItems, the source collection and PostItems in that order, through
 * one CompositeCollection. As an ICollectionViewFactory, it lets WPF build its view from that
 * composite instead of from this wrapper. An optional placeholder is appended while all three
 * collections are empty. Changes to any of them re-run the check.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace BriroZo.Wpf.Collections;

public sealed class EnhancedItemsSource<TSourceCollection> : IEnumerable, ICollectionViewFactory
		where TSourceCollection : class, IEnumerable, INotifyCollectionChanged {
	private readonly CompositeCollection _compositeCollectionForView;

	public EnhancedItemsSource(TSourceCollection sourceCollection, bool autoCreateNoItemsPlaceholder = true)
		: this(sourceCollection, autoCreateNoItemsPlaceholder ? Globals.NoItemsPlaceholder : null) {
	}

	public EnhancedItemsSource(TSourceCollection sourceCollection, object? noItemsPlaceholder)
	{
		SourceCollection = sourceCollection;
		NoItemsPlaceholder = noItemsPlaceholder;

		// PreItems and PostItems already exist here, because their property initializers run
		// before this constructor body.
		_compositeCollectionForView = new CompositeCollection().AddCollections(PreItems, SourceCollection, PostItems);

		// The first check runs before the handlers are attached, so an empty start shows the
		// placeholder immediately.
		UpdatePlaceholderStatus();
		SourceCollection.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
		PreItems.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
		PostItems.CollectionChanged += (s, e) => UpdatePlaceholderStatus();
	}

	public TSourceCollection SourceCollection { get; }
	public ObservableCollection<object> PreItems { get; } = [];
	public ObservableCollection<object> PostItems { get; } = [];
	public object? NoItemsPlaceholder { get; }

	ICollectionView ICollectionViewFactory.CreateView() => ((ICollectionViewFactory) _compositeCollectionForView).CreateView();
	IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable) _compositeCollectionForView).GetEnumerator();

	private void UpdatePlaceholderStatus() {
		if (NoItemsPlaceholder == null) {
			return;
		}

		// The placeholder goes at the end of the composite, after PostItems. It is removed as soon
		// as any of the three collections gains an item.
		if (SourceCollection.Any() || PreItems.Any() || PostItems.Any()) {
			_compositeCollectionForView.Remove(NoItemsPlaceholder);
		} else {
			// The Contains check stops repeated empty notifications from adding the placeholder
			// twice.
			if (!_compositeCollectionForView.Contains(NoItemsPlaceholder)) {
				_compositeCollectionForView.Add(NoItemsPlaceholder);
			}
		}
	}
}
