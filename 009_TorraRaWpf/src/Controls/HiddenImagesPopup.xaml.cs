using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BriroZo.Model;
using BriroZo.Wpf.ViewModels;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// A popup that allows the user to unhide images in the given collection.
/// The popup lists each hidden image, provides an "Unhide Selected" button
/// enabled when there's a selection, a separate "Load From Disk..." button
/// that invokes the image importer for the given collection, and a "Cancel"
/// button for dismissal.
/// </summary>
public partial class HiddenImagesPopup : Popup
{
    /// <summary>
    /// Opens the popup attached to the given anchor element (typically a button).
    /// The popup lists the hidden-images view of the supplied collection created via
    /// CreateHiddenImagesView. The anchor is made visible while the popup is open;
    /// when the popup closes, the anchor's Visibility local value is cleared.
    /// </summary>
    public static void Open(FrameworkElement placementTarget, AnnotatedImageCollection images)
    {
        var popup = new HiddenImagesPopup(images)
                    {
                        PlacementTarget = placementTarget
                    };
        // This sets a local Visibility value. Popup_Closed clears it, so the anchor returns to
        // whatever its style or binding gives it.
        placementTarget.Visibility = Visibility.Visible;

        popup.IsOpen = true;
    }

    /// <summary>
    /// Constructs the popup and populates its source with the hidden-image projection
    /// of the supplied collection.
    /// </summary>
    public HiddenImagesPopup(AnnotatedImageCollection images)
    {
        InitializeComponent();
        Images = images;
        HiddenImagesList.ItemsSource = images.CreateHiddenImagesView();
    }

    private AnnotatedImageCollection? Images;

    private void UnhideSelectedButton_Click(object sender, RoutedEventArgs e)
    {
        // Copied to a list first, so items leaving the hidden-images view as they are unhidden
        // don't change the sequence being enumerated.
        var selected = HiddenImagesList.SelectedItems.OfType<AnnotatedImageVM>().ToList();
        foreach (var image in selected) image.IsIncluded = true;
        IsOpen = false;
    }

    private void LoadFromDisk_Click(object sender, RoutedEventArgs e)
    {
        // The popup closes before the importer runs. It also closes when no collection is set.
        IsOpen = false;
        if (Images is null) return;
        ImageImporter.PromptAndImport(Images);
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        IsOpen = false;
    }

    private void Popup_Closed(object? sender, EventArgs e)
    {
        // Detach the hidden-images view from the list.
        HiddenImagesList.ItemsSource = null;
        // ClearValue is used rather than setting Collapsed, so the value removes only the override
        // made in Open.
        PlacementTarget?.ClearValue(VisibilityProperty);
    }

    private void HiddenImagesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UnhideSelectedButton.IsEnabled = HiddenImagesList.SelectedItems.Any();
    }
}
