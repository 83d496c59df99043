/*
 * Image collection that raises a change notification for HasUnselectedImages after each insert,
 * removal or clear, and when any item's IsIncluded changes.
 */
using System.ComponentModel;
using System.Windows;
using BriroZo.Core;
using Newtonsoft.Json;

namespace BriroZo.Model;

public sealed class AnnotatedImageCollection : ObservableItemCollection<AnnotatedImage>
{
    /// <summary>
    /// Worked out on each read by scanning the items: true if any image is excluded, false for an
    /// empty collection; it is not written to JSON.
    /// </summary>
    [JsonIgnore]
    public bool HasUnselectedImages => this.Any(annotatedImage => !annotatedImage.IsIncluded);

    private void Refresh_HasUnselectedImages()
    {
        PropertyChangedEventArgs propertyChangedEventArgs = new(nameof(HasUnselectedImages));

        OnPropertyChanged(propertyChangedEventArgs);
    }

    protected override void InsertItem(int index, AnnotatedImage item)
    {
        base.InsertItem(index, item);

        Refresh_HasUnselectedImages();
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);

        Refresh_HasUnselectedImages();
    }

    protected override void ClearItems()
    {
        base.ClearItems();

        Refresh_HasUnselectedImages();
    }

    /// <summary>
    /// Only IsIncluded triggers the refresh; every item change still reaches the base.
    /// </summary>
    protected override void OnItemPropertyChanged(AnnotatedImage item, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AnnotatedImage.IsIncluded))
            Refresh_HasUnselectedImages();

        base.OnItemPropertyChanged(item, e);
    }
}
