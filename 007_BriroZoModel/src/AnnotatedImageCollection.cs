/*
 * Observable list of annotated images that exposes whether any item is included or excluded. Both
 * flags are computed on every read, so it raises change notices for them after any collection
 * change and after any item's IsIncluded change.
 */
using BriroZo.Core;
using System.Collections.Specialized;
using System.ComponentModel;
using Newtonsoft.Json;

namespace BriroZo.Model;

public sealed class AnnotatedImageCollection : ObservableItemCollection<AnnotatedImage>
{
    /// <summary>
    /// An empty collection reports false for both flags. JsonIgnore keeps these computed values out
    /// of saved data.
    /// </summary>
    [JsonIgnore]
    public bool HasIncludedImages => this.Any(annotatedImage => annotatedImage.IsIncluded);

    [JsonIgnore]
    public bool HasExcludedImages => this.Any(annotatedImage => !annotatedImage.IsIncluded);

    private void Refresh_IncludedExcludedImages()
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasIncludedImages)));
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasExcludedImages)));
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        Refresh_IncludedExcludedImages();
    }

    protected override void OnItemPropertyChanged(AnnotatedImage item, PropertyChangedEventArgs e)
    {
        // Other item property changes cannot alter either flag, so they skip the refresh.
        if (e.PropertyName == nameof(AnnotatedImage.IsIncluded))
            Refresh_IncludedExcludedImages();

        base.OnItemPropertyChanged(item, e);
    }
}
