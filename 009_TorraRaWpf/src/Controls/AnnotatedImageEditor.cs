/*
 * Lets the user place, select, delete and clear annotation controls over one image, and moves
 * annotations between the BriroZo model and those controls. The constructor builds a toolbar, then
 * a scroller holding a grid in which the image and an AnnotationPanel share one pixel-sized area;
 * toolbar commands route to this element's command bindings, which create elements through AddNew
 * or remove them. SetAnnotations turns model objects into controls, GetAnnotations turns them
 * back, and GetAnnotatedImage renders image and panel into one bitmap. Every selection change goes
 * through Select, which keeps IsSelected and the adorner in step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BriroZo.Core.Media;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.ViewModels;
using BzModel = BriroZo.Model;
using Shapes = BriroZo.Wpf.Controls.Annotations;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Edits the annotations of one image with BriroZo.Wpf's annotation controls. The image (the
/// SourceImage of the AnnotatedImageVM in the DataContext) is shown at its pixel size, with an
/// AnnotationPanel over it holding one control per annotation. A click selects an annotation and
/// shows its adorner, through which it is moved and sized. The toolbar adds arrows, rectangles,
/// ellipses and text, deletes the selection or clears all.
/// </summary>
public class AnnotatedImageEditor : DockPanel
{
    /// <summary>
    /// Fill stretches the image to ImageArea, which is sized to the pixel dimensions, so image and
    /// panel share coordinates.
    /// </summary>
    private readonly Image SourceImage = new() { Stretch = Stretch.Fill };
    private readonly AnnotationPanel Panel = new();
    private readonly Grid ImageArea = new();
    /// <summary>
    /// Used only in zoom-to-fit mode; DownOnly shrinks large images but never enlarges small ones.
    /// </summary>
    private readonly Viewbox ZoomBox = new() { Stretch = Stretch.Uniform, StretchDirection = StretchDirection.DownOnly };
    private readonly ScrollViewer Scroller = new() { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    /// <summary>
    /// The panel child now selected, or null; only Select changes it.
    /// </summary>
    private FrameworkElement? Selected;

    public AnnotatedImageEditor()
    {
        // Focus() in the mouse handler needs this, so keyboard gestures of the bound commands
        // route to this editor.
        Focusable = true;

        var toolBar = new ToolBar();
        // CommandTarget = this makes each button's command run against this editor's bindings,
        // whatever element has focus.
        foreach (var command in new[] { AnnotationCommands.AddArrow, AnnotationCommands.AddBoxRectangle, AnnotationCommands.AddCircleEllipse })
            toolBar.Items.Add(new Button { Content = command.Text, Command = command, CommandTarget = this });
        // Add Text is carried by ApplicationCommands.New, which the binding below maps to a text
        // annotation.
        toolBar.Items.Add(new Button { Content = "Add Text", Command = ApplicationCommands.New, CommandTarget = this });
        toolBar.Items.Add(new Button { Content = "Delete", Command = ApplicationCommands.Delete, CommandTarget = this });
        toolBar.Items.Add(new Button { Content = AnnotationCommands.ClearAllAnnotations.Text, Command = AnnotationCommands.ClearAllAnnotations, CommandTarget = this });
        SetDock(toolBar, Dock.Top);
        Children.Add(toolBar);

        ImageArea.Children.Add(SourceImage);
        // Added after the image, the panel is drawn over it in the same grid cell.
        ImageArea.Children.Add(Panel);
        Scroller.Content = ImageArea;
        Children.Add(Scroller);

        // A transparent background makes every point of the panel hit-testable, so a click on
        // empty space reaches the handler and clears the selection.
        Panel.Background = Brushes.Transparent;
        Panel.PreviewMouseLeftButtonDown += Panel_PreviewMouseLeftButtonDown;

        CommandBindings.Add(new CommandBinding(AnnotationCommands.AddArrow, (s, e) => AddNew(new Shapes.Arrow())));
        CommandBindings.Add(new CommandBinding(AnnotationCommands.AddBoxRectangle, (s, e) => AddNew(new Shapes.OutlinedRect())));
        CommandBindings.Add(new CommandBinding(AnnotationCommands.AddCircleEllipse, (s, e) => AddNew(new Shapes.OutlinedEllipse())));
        CommandBindings.Add(new CommandBinding(ApplicationCommands.New, (s, e) => AddNew(new Shapes.TextAnnotation { Text = "Text" })));
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, Delete_Executed, (s, e) => e.CanExecute = Selected != null));
        // Deselecting first removes the adorner while its element is still in the visual tree.
        CommandBindings.Add(new CommandBinding(AnnotationCommands.ClearAllAnnotations, (s, e) => { Select(null); Panel.Children.Clear(); },
                                               (s, e) => e.CanExecute = Panel.Children.Count > 0));

        DataContextChanged += (s, e) =>
        {
            // One unit of the panel is one pixel of the image, whatever the image's DPI.
            var source = (e.NewValue as AnnotatedImageVM)?.SourceImage;
            SourceImage.Source = source;
            // PixelWidth rather than Width keeps one unit per pixel: a 1920-pixel image at 192 DPI
            // has a Width of 960 but the area stays 1920 wide. NaN restores automatic sizing when
            // there is no image.
            ImageArea.Width = source?.PixelWidth ?? double.NaN;
            ImageArea.Height = source?.PixelHeight ?? double.NaN;
        };
    }

    /// <summary>
    /// Shows the given annotations over the image, replacing any shown before. With zoomToFit the
    /// image is scaled down to fit the editor; otherwise it is shown at its pixel size and scrolls.
    /// </summary>
    public void SetAnnotations(IEnumerable<BzModel.Annotation> annotations, bool zoomToFit)
    {
        // Clearing the selection first takes the old element's adorner away before the element
        // leaves the panel.
        Select(null);
        Panel.Children.Clear();
        // Annotations of a type CreateElement does not know are skipped.
        foreach (var annotation in annotations)
            if (CreateElement(annotation) is { } element)
                Panel.Children.Add(element);

        if (zoomToFit && Scroller.Content == ImageArea)
        {
            // ImageArea is taken out of the scroller before ZoomBox gets it, since an element can
            // have only one parent.
            Scroller.Content = null;
            ZoomBox.Child = ImageArea;
            Scroller.Content = ZoomBox;
        }
        else if (!zoomToFit && Scroller.Content == ZoomBox)
        {
            ZoomBox.Child = null;
            Scroller.Content = ImageArea;
        }
    }

    /// <summary>
    /// The annotations as they now stand, as new model objects.
    /// </summary>
    public IEnumerable<BzModel.Annotation> GetAnnotations() =>
        Panel.Children.OfType<FrameworkElement>().Select(CreateAnnotation).OfType<BzModel.Annotation>().ToList();

    /// <summary>
    /// The image with its annotations drawn on it, at the image's pixel size.
    /// </summary>
    public ImageSource GetAnnotatedImage()
    {
        // Nothing is selected afterwards, so every annotation has IsSelected false when the panel
        // is drawn.
        Select(null);
        // An image must be set: a null Source fails at PixelWidth and a non-bitmap source at the
        // cast.
        var source = (BitmapSource)SourceImage.Source;
        int width = source.PixelWidth, height = source.PixelHeight;

        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
            context.DrawImage(source, new Rect(0, 0, width, height));
            // The brush maps panel units 0..width and 0..height onto the same pixel rectangle,
            // top-left aligned and unstretched, so annotations land where they appear over the
            // image and anything outside is cut off.
            context.DrawRectangle(new VisualBrush(Panel) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top, ViewboxUnits = BrushMappingMode.Absolute, Viewbox = new Rect(0, 0, width, height) },
                                  null, new Rect(0, 0, width, height));
        }

        // At 96 DPI one device-independent unit is one pixel, so the bitmap is exactly width ×
        // height pixels.
        var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        // Freezing makes the returned bitmap read-only and usable from other threads.
        bitmap.Freeze();
        return bitmap;
    }

    private void AddNew(FrameworkElement element)
    {
        // New annotations start in the middle of the image.
        var source = SourceImage.Source as BitmapSource;
        // For an 800×600 image the origin is (400,300); with no bitmap it is (50,50).
        AnnotationPanel.SetOrigin(element, source is null ? new Point(50, 50) : new Point(source.PixelWidth / 2.0, source.PixelHeight / 2.0));
        Panel.Children.Add(element);
        Select(element);
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (Selected is null) return;
        var element = Selected;
        // GetAdornerLayer walks up the visual tree, so the adorner must be removed before the
        // element is.
        Select(null);
        Panel.Children.Remove(element);
    }

    private void Panel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        Focus();
        // The annotation under the mouse is the panel child that holds the element hit.
        var hit = e.OriginalSource as DependencyObject;
        // Walks up from the element hit until its parent is the panel; a click on a TextBlock
        // inside a text annotation yields the annotation, while a click on the bare panel climbs
        // past it to null and deselects.
        while (hit != null && VisualTreeHelper.GetParent(hit) != Panel)
            hit = VisualTreeHelper.GetParent(hit);
        Select(hit as FrameworkElement);
    }

    private void Select(FrameworkElement? element)
    {
        // Selecting the selected element again returns here, so no second adorner is added.
        if (Selected == element) return;

        if (Selected != null)
        {
            AnnotationPanel.SetIsSelected(Selected, false);
            AdornerLayer.GetAdornerLayer(Selected)?.RemoveAdorners(Selected);
        }

        Selected = element;

        if (Selected != null)
        {
            AnnotationPanel.SetIsSelected(Selected, true);
            // Only elements that provide an adorner get one, and only when an adorner layer exists
            // above them.
            if (Selected is IAdornerProvider provider && AdornerLayer.GetAdornerLayer(Selected) is { } layer)
                layer.Add(provider.ProvideAdorner());
        }
    }

    #region Model <-> controls

    /// <summary>
    /// A null colour becomes a transparent brush; going back to the model, any brush that is not a
    /// solid colour becomes ColorInfo.Transparent.
    /// </summary>
    private static Brush ToBrush(ColorInfo? colorInfo) =>
        colorInfo is null ? Brushes.Transparent : new SolidColorBrush(colorInfo.ConvertTo<Color>());

    private static ColorInfo ToColorInfo(Brush? brush) =>
        brush is SolidColorBrush solid ? solid.Color.ConvertTo<ColorInfo>() : ColorInfo.Transparent;

    private static FrameworkElement? CreateElement(BzModel.Annotation annotation)
    {
        // Ellipse models get OutlinedEllipse; every other OutlinedShapeAnnotation gets
        // OutlinedRect. Any other annotation type gives null.
        FrameworkElement? element = annotation switch
        {
            BzModel.ArrowAnnotation arrow => new Shapes.Arrow
            {
                Width = arrow.Width, Height = arrow.Height,
                Fill = ToBrush(arrow.FillColor), Stroke = ToBrush(arrow.StrokeColor), StrokeThickness = arrow.StrokeThickness
            },
            BzModel.OutlinedShapeAnnotation outlined => WithShape(annotation is BzModel.EllipseAnnotation ? new Shapes.OutlinedEllipse() : new Shapes.OutlinedRect(), outlined),
            BzModel.TextAnnotation text => new Shapes.TextAnnotation
            {
                Text = text.Text, TextAlignment = text.TextAlignment,
                Background = ToBrush(text.BackgroundColor), Foreground = ToBrush(text.TextColor)
            },
            _ => null
        };

        if (element != null)
        {
            // Position and Rotation are shared by all annotation types, so they are set once here.
            AnnotationPanel.SetOrigin(element, annotation.Position);
            AnnotationPanel.SetRotationAngle(element, annotation.Rotation);
        }
        return element;
    }

    /// <summary>
    /// Copies size, colours, stroke and outline width from the model; the overload below copies the
    /// same six properties back.
    /// </summary>
    private static FrameworkElement WithShape(Shapes.OutlinedAnnotation shape, BzModel.OutlinedShapeAnnotation model)
    {
        shape.Width = model.Width;
        shape.Height = model.Height;
        shape.Fill = ToBrush(model.FillColor);
        shape.Stroke = ToBrush(model.StrokeColor);
        shape.StrokeThickness = model.StrokeThickness;
        shape.OutlineWidth = model.OutlineWidth;
        return shape;
    }

    private static BzModel.Annotation? CreateAnnotation(FrameworkElement element)
    {
        // The switch takes the first matching case; outlined shapes other than OutlinedEllipse
        // come back as RectangleAnnotation.
        BzModel.Annotation? annotation = element switch
        {
            Shapes.Arrow arrow => new BzModel.ArrowAnnotation
            {
                Width = arrow.Width, Height = arrow.Height,
                FillColor = ToColorInfo(arrow.Fill), StrokeColor = ToColorInfo(arrow.Stroke), StrokeThickness = arrow.StrokeThickness
            },
            Shapes.OutlinedAnnotation shape => WithShape(shape is Shapes.OutlinedEllipse ? new BzModel.EllipseAnnotation() : new BzModel.RectangleAnnotation(), shape),
            Shapes.TextAnnotation text => new BzModel.TextAnnotation
            {
                Text = text.Text, TextAlignment = text.TextAlignment,
                BackgroundColor = ToColorInfo(text.Background), TextColor = ToColorInfo(text.Foreground)
            },
            _ => null
        };

        if (annotation != null)
        {
            // Position is the Origin point, not the arranged top-left corner.
            annotation.Position = AnnotationPanel.GetOrigin(element);
            annotation.Rotation = AnnotationPanel.GetRotationAngle(element);
        }
        return annotation;
    }

    private static BzModel.Annotation WithShape(BzModel.OutlinedShapeAnnotation model, Shapes.OutlinedAnnotation shape)
    {
        model.Width = shape.Width;
        model.Height = shape.Height;
        model.FillColor = ToColorInfo(shape.Fill);
        model.StrokeColor = ToColorInfo(shape.Stroke);
        model.StrokeThickness = shape.StrokeThickness;
        model.OutlineWidth = shape.OutlineWidth;
        return model;
    }

    #endregion
}
