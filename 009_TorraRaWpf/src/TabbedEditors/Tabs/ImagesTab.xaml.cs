/*
 * Tab that lists a narrative's annotated images in an image strip. Its header shows the total
 * count and, when they differ, how many images are included. Choosing an image opens an editor
 * dialog in the window's modal area and restores the previous modal content when the dialog
 * closes.
 */
using BriroZo.Core;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.ViewModels;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace TorraRa.Wpf.TabbedEditors.Tabs;


public partial class ImagesTab : CustomTabItemBase
{
    public ImagesTab(AnnotatedImageCollection images)
    {
        // Both are set before InitializeComponent so bindings in the markup see the collection.
        DataContext = images;
        Images = images;

        InitializeComponent();

        MainImageStrip.AnnotatedImages = images;
        // The header counts the images (see ConvertTitle); it is refreshed when the count changes.
        TabTitleTextBlock.SetBinding(TextBlock.TextProperty, new Binding(nameof(images.Count)) { Source = images, Converter = new InlineConverter { Convert = ConvertTitle } });
        MainImageStrip.MainListBox.ItemChosen += ImageStrip_MainListBox_ItemChosen;
    }


    public AnnotatedImageCollection Images { get; }


    [InUseAttribute("ConvertTitle", "Used in an inline converter on the page")]
    private object? ConvertTitle(object _)
    {
        // The converter's argument is ignored, and the counts are read from Images. For example, 3
        // images with 2 included gives "3 Images (2 Included)".
        var imageCount = Images.Count;
        var includedImageCount = Images.Where(image => image.IsIncluded).Count();

        if (imageCount == 1 && includedImageCount == 1)
            return "1 Image";

        if (imageCount != includedImageCount)
            return $"{imageCount} Images ({includedImageCount} Included)";

        return $"{imageCount} Images";
    }


    private void ImageStrip_MainListBox_ItemChosen(object sender, EnhancedListBox.ItemChosenEventArgs e)
    {
        if (Window.GetWindow(this) is not ContextEditorWindow mainWindow)
            return;

        if (e.Item is not AnnotatedImageVM annotatedImageVM)
            return;

        // Marked handled only when this tab actually opens the dialog.
        e.Handled = true;

        var priorModalContent = mainWindow.ModalContent;

        mainWindow.ModalContent = new AnnotatedImageEditorDialog(annotatedImageVM, () =>
        {
            mainWindow.ModalContent = priorModalContent;
        });
    }
}
