/*
 * Tab that shows a narrative's annotated images in an image strip. Choosing an image opens an
 * editor dialog as the window's modal content. ConvertTitle builds the tab title from the count of
 * included images.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Model;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.ViewModels;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;

namespace TorraRa.Wpf.TabbedEditors.Tabs
{
    public partial class ImagesTab
    {
        public ImagesTab(AnnotatedImageCollection images)
        {
            // DataContext is set before InitializeComponent so the page's bindings see the
            // collection from the start.
            DataContext = images;
            Images = images;
            InitializeComponent();
            MainImageStrip.AnnotatedImages = images;
            MainImageStrip.MainListBox.ItemChosen += ImageStrip_MainListBox_ItemChosen;
        }
        
        public AnnotatedImageCollection Images { get; }

        private void ImageStrip_MainListBox_ItemChosen(object? sender, EnhancedListBox.ItemChosenEventArgs e)
        {
            if (Window.GetWindow(this) is not ContextEditorWindow mainWindow) return;
            if (e.Item is not AnnotatedImageVM annotatedImageVM) return;
            
            e.Handled = true;
            object? priorModalContent = mainWindow.ModalContent;
            // The closing callback restores whatever modal content was shown before.
            mainWindow.ModalContent = new AnnotatedImageEditorDialog(annotatedImageVM, () =>
            {
                mainWindow.ModalContent = priorModalContent;
            });
        }

        [InUse(nameof(ConvertTitle), "Used in an inline converter on the page")]
        private object ConvertTitle(object _)
        {
            int total  = Images.Count;
            int number = Images.Where(image => image.IsIncluded).Count();
            
            // For example, 1 of 1 gives "1 Image", 3 of 3 gives "3 Images", and 2 included out of
            // 5 gives "2 of 5 Images".
            return (total, number) switch
            {
                (1,1)       => "1 Image",
                (var t, var c) => t == c ? $"{t} Images" : $"{c} of {t} Images"
            };
        }
    }
}
