using System.ComponentModel;
using System.Windows.Data;

using BriroZo.Model;

namespace BriroZo.Wpf.ViewModels;

/// <summary>
/// The included and hidden views split the images by IsIncluded. Items that are not AnnotatedImage
/// appear in neither.
/// </summary>
public static class AnnotatedImageCollectionExtensions
{
   public static ICollectionView CreateIncludedImagesView(this AnnotatedImageCollection images) => CreateFilteredView(images, true);
   public static ICollectionView CreateHiddenImagesView(this AnnotatedImageCollection images) => CreateFilteredView(images, false);

   /// <returns>Either a view of the collection that only includes the included images (for included == true) 
   ///   or a view of the collection that only includes the hidden images (for included == false).
   /// </returns>
   static ICollectionView CreateFilteredView(this AnnotatedImageCollection images, bool included)
   {
      // CollectionView path
      var view = new ListCollectionView(images); // note: collection view doesn't care about dispatchers
      view.Filter = item =>
      {
         AnnotatedImage? img = item as AnnotatedImage;
         return img == null ? false : img.IsIncluded == included;
      };

      // NOTE: Important; otherwise, the ListCollectionView's DefaultView won't re-filter on property changes
      view.LiveFilteringProperties.Add(nameof(AnnotatedImage.IsIncluded));
      // With live filtering, a change to IsIncluded that raises change notification moves the
      // image between the two views without a Refresh.
      view.IsLiveFiltering = true;
      return view;
   }
}
