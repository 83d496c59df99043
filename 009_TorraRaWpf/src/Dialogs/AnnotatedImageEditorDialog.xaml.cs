/*
 * Lets the user edit an annotated image view model inside a dialog. The constructor binds the view
 * model as DataContext, loads its annotations into the embedded editor without zooming to fit, and
 * moves focus to the editor once the dialog loads. Done writes the rendered image and the editor's
 * annotations back to the view model, then calls the finished callback. Cancel calls the same
 * callback without writing anything back.
 */
using BriroZo.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using BriroZo.Core.Geometry;
using BriroZo.Model;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.ViewModels;

using TorraRa.Wpf.Converters;

namespace TorraRa.Wpf.Dialogs;

/// <summary>
/// Interaction logic for AnnotatedImageEditorDialog.xaml
/// </summary>
public partial class AnnotatedImageEditorDialog
{
	public delegate void FinishedDelegate();

	public AnnotatedImageEditorDialog( AnnotatedImageVM annotatedImage, FinishedDelegate finishedDelegate )
	{
		DataContext = annotatedImage;
		Finished    = finishedDelegate;

		InitializeComponent();


		// This must come after InitializeComponent, because MainAnnotatedImageEditor is created
		// there.
		MainAnnotatedImageEditor.SetAnnotations( AnnotatedImage.Annotations, zoomToFit: false );
		Loaded += This_Loaded;
	}

	private void This_Loaded( object sender, RoutedEventArgs e )
	{
		// Unsubscribing means focus is taken only on the first Loaded, not each time the dialog is
		// reloaded.
		Loaded -= This_Loaded;
		MainAnnotatedImageEditor.Focus();
	}

	[InUse( "ImageSourceToResolutionConverter", "InlineConverter" )]
	private object ImageSourceToResolutionConverter( object value )
	{
		// Any value that is not a BitmapSource, including null, is shown as "Unknown".
		if( value is not BitmapSource bitmapSource )
			return "Unknown";

		BriroZo.Core.Geometry.Size size = new( bitmapSource.PixelWidth, bitmapSource.PixelHeight );

		return size.ToString();
	}

	public AnnotatedImageVM AnnotatedImage => (AnnotatedImageVM)DataContext;

	public FinishedDelegate Finished { get; }

	private void Done_Click( object sender, RoutedEventArgs e )
	{
		// The cast throws InvalidCastException if the editor returns an image that is not a
		// BitmapSource.
		AnnotatedImage.AnnotatedImage = (BitmapSource)MainAnnotatedImageEditor.GetAnnotatedImage();

		// Clearing and refilling keeps the same collection instance, so anything bound to it sees
		// the change.
		AnnotatedImage.Annotations.Clear();
		AnnotatedImage.Annotations.AddMany( MainAnnotatedImageEditor.GetAnnotations() );

		Finished();
	}

	private void Cancel_Click( object sender, RoutedEventArgs e )
	{
		Finished();
	}
}
