/*
 * Edits an annotated image view model in place: the model becomes the DataContext and its
 * annotations load into the editor. Done writes the edited image and annotations back, then calls
 * Finished; Cancel calls Finished and writes nothing.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using BriroZo.Core;
using BriroZo.Core.Geometry;
using BriroZo.Wpf.ViewModels;

namespace TorraRa.Wpf.Dialogs;

/// <summary>
/// Interaction logic for AnnotatedImageEditorDialog.xaml
/// </summary>
public partial class AnnotatedImageEditorDialog : DialogBase
{
    public AnnotatedImageEditorDialog(AnnotatedImageVM annotatedImage, FinishedDelegate finishedDelegate)
    {
        // Set before InitializeComponent so bindings in the markup resolve against the view model
        // from the start.
        DataContext = annotatedImage;
        Finished = finishedDelegate;

        InitializeComponent();
        MainAnnotatedImageEditor.SetAnnotations(AnnotatedImage.Annotations, false);
        Loaded += This_Loaded;
    }

    private void This_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing means the focus call runs on the first load only.
        Loaded -= This_Loaded;
        MainAnnotatedImageEditor.Focus();
    }

    [InUse("ImageSourceToResolutionConverter", "InlineConverter")]
    private object ImageSourceToResolutionConverter(object value) =>
        value is BitmapSource bitmapSource ? new BriroZo.Core.Geometry.Size(bitmapSource.PixelWidth, bitmapSource.PixelHeight).ToString() : "Unknown";

    public AnnotatedImageVM AnnotatedImage => (AnnotatedImageVM)DataContext;

    public delegate void FinishedDelegate();
    public FinishedDelegate Finished { get; }

    private void Done_Click(object sender, RoutedEventArgs e)
    {
        AnnotatedImage.AnnotatedImage = (BitmapSource)MainAnnotatedImageEditor.GetAnnotatedImage();
        // Clearing then adding replaces the whole annotation list rather than merging into it.
        AnnotatedImage.Annotations.Clear();
        AnnotatedImage.Annotations.AddMany(MainAnnotatedImageEditor.GetAnnotations());
        Finished();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e) => Finished();
}
