/*
 * A text annotation that paints a band of background colour behind each line of its text and lets
 * that text be edited in place through an adorner. Most of its font and text properties are shared
 * with TextBlock through AddOwner, and the text alignment also sets where the annotation is
 * anchored. The nested Adorner adds a TextBox bound to the annotation's text and font settings, an
 * image that acts as an alignment toolbar, and two handles that only track horizontally. Its mode
 * manager switches between Normal and IsEditing, which turns the editor on and the handles off,
 * and back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Controls.Adorners;

namespace BriroZo.Wpf.Controls.Annotations;

public sealed partial class TextAnnotation : ContentPresenter, IAdornerProvider
{
    #region DependencyProperties

    public static readonly DependencyProperty OriginProperty = AnnotationPanel.OriginProperty.AddOwner(typeof(ShapeAnnotation));

    public Point Origin { get => (Point)GetValue(OriginProperty); set => SetValue(OriginProperty, value); }

    public static readonly DependencyProperty RotationAngleProperty = AnnotationPanel.RotationAngleProperty.AddOwner(typeof(ShapeAnnotation));

    public double RotationAngle { get => (double)GetValue(RotationAngleProperty); set => SetValue(RotationAngleProperty, value); }

    #region Padding DependencyProperty Definition

    /// <summary>
    /// The default gives the same padding of 4 on every side.
    /// </summary>
    public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
        "Padding",
        typeof(Thickness),
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(new Thickness(4))
    );

    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    #endregion

    #region CornerRadius DependencyProperty Definition

    public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
        "CornerRadius",
        typeof(double),
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(4d, FrameworkPropertyMetadataOptions.AffectsRender)
    );

    public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

    #endregion

    #region FontSize DependencyProperty Definition

    /// <summary>
    /// The font size affects both measure and render, so a change re-sizes the annotation as well
    /// as repainting it.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty = TextBlock.FontSizeProperty.AddOwner(
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(32d, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure)
    );

    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    #endregion

    #region FontWeight DependencyProperty Definition

    public static readonly DependencyProperty FontWeightProperty = TextBlock.FontWeightProperty.AddOwner(typeof(TextAnnotation));

    public FontWeight FontWeight { get => (FontWeight)GetValue(FontWeightProperty); set => SetValue(FontWeightProperty, value); }

    #endregion

    #region FontFamily DependencyProperty Definition

    public static readonly DependencyProperty FontFamilyProperty = TextBlock.FontFamilyProperty.AddOwner(typeof(TextAnnotation));

    public FontFamily FontFamily { get => (FontFamily)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

    #endregion

    #region Foreground DependencyProperty Definition

    public static readonly DependencyProperty ForegroundProperty = TextBlock.ForegroundProperty.AddOwner(
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(Brushes.White)
    );

    public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }

    #endregion

    #region Background DependencyProperty Definition

    /// <summary>
    /// The default brush is half-transparent black: the new Color starts with every channel at
    /// zero, and only ScA is set, to 0.5.
    /// </summary>
    public static readonly DependencyProperty BackgroundProperty = Control.BackgroundProperty.AddOwner(
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(
            new SolidColorBrush(new() { ScA = 0.5f }),
            FrameworkPropertyMetadataOptions.AffectsRender
        )
    );

    public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }

    #endregion

    #region Text DependencyProperty Definition

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        "Text",
        typeof(string),
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata("Enter text for your" + Environment.NewLine + "annotation here", Text_PropertyChanged)
    );

    /// <summary>
    /// Repaints when the text changes, because OnRender draws one background band for each line of
    /// the text.
    /// </summary>
    private static void Text_PropertyChanged(object sender, DependencyPropertyChangedEventArgs e) => ((TextAnnotation)sender).InvalidateVisual();

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    #endregion

    #region TextDecorations DependencyProperty Definition

    public static readonly DependencyProperty TextDecorationsProperty = TextBlock.TextDecorationsProperty.AddOwner(typeof(TextAnnotation));

    public TextDecorationCollection TextDecorations { get => (TextDecorationCollection)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }

    #endregion

    #region TextAlignment DependencyProperty Definition

    public static readonly DependencyProperty TextAlignmentProperty = TextBlock.TextAlignmentProperty.AddOwner(
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(TextAlignment.Center, TextAlignment_Changed)
    );

    /// <summary>
    /// Maps the alignment to an OriginOffset whose X is 0 for Left, 1 for Right and 0.5 for
    /// anything else, so Center and Justify share the 0.5 value.
    /// </summary>
    private static void TextAlignment_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        TextAnnotation textAnnotation = (TextAnnotation)sender;
        switch ((TextAlignment)e.NewValue)
        {
            case TextAlignment.Left:
                AnnotationPanel.SetOriginOffset(textAnnotation, new(0, 0));
                break;
            case TextAlignment.Right:
                AnnotationPanel.SetOriginOffset(textAnnotation, new(1, 0));
                break;
            default:
                AnnotationPanel.SetOriginOffset(textAnnotation, new(0.5, 0));
                break;
        }
    }

    public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }

    #endregion

    #region LineStackingStrategy DependencyProperty Definition

    public static readonly DependencyProperty LineStackingStrategyProperty = TextBlock.LineStackingStrategyProperty.AddOwner(
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(LineStackingStrategy.BlockLineHeight)
    );

    public LineStackingStrategy LineStackingStrategy { get => (LineStackingStrategy)GetValue(LineStackingStrategyProperty); set => SetValue(LineStackingStrategyProperty, value); }

    #endregion

    #region IsEditing DependencyProperty Definition

    public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(
        "IsEditing",
        typeof(bool),
        typeof(TextAnnotation),
        new FrameworkPropertyMetadata(false)
    );

    public bool IsEditing { get => (bool)GetValue(IsEditingProperty); set => SetValue(IsEditingProperty, value); }

    #endregion

    #endregion

    static TextAnnotation()
    {
        // The default offset of (0.5, 0) has to match the default Center alignment, because
        // TextAlignment_Changed only runs when the alignment changes and so never sets the offset
        // for the default value.
        AnnotationPanel.OriginOffsetProperty.OverrideMetadata(
            typeof(TextAnnotation),
            new FrameworkPropertyMetadata(new Point(0.5, 0))
        );
        HorizontalAlignmentProperty.OverrideMetadata(
            typeof(TextAnnotation),
            new FrameworkPropertyMetadata(HorizontalAlignment.Center)
        );
        VerticalAlignmentProperty.OverrideMetadata(
            typeof(TextAnnotation),
            new FrameworkPropertyMetadata(VerticalAlignment.Center)
        );
    }

    public TextAnnotation() => InitializeComponent();

    #region Rendering

    protected override void OnRender(DrawingContext drawingContext)
    {
        // Lines are split only on Environment.NewLine, the same separator used in the default
        // text.
        string[] lines = Text.Split(Environment.NewLine, StringSplitOptions.None);
        double x;
        double y = MainTextBlock.Margin.Top;
        foreach (string line in lines)
        {
            // A blank line is measured as a single space, so it still gets a band and still moves
            // y down.
            string lineText = line.Length == 0 ? " " : line;
            FormattedText formattedText = MainTextBlock.GetFormattedText(lineText);
            if (TextAlignment == TextAlignment.Left)
                x = MainTextBlock.Margin.Left;
            else if (TextAlignment == TextAlignment.Right)
                x = ActualWidth - formattedText.Width - MainTextBlock.Margin.Right;
            else
                x = (ActualWidth - formattedText.Width) / 2;

            Rect lineRect = new(x, y, formattedText.Width, formattedText.Height);
            // Grows the band by 3 on the left and right and by 1 on the top and bottom, so an 80
            // by 40 line gets an 86 by 42 band. Only the background is drawn, with no outline pen.
            lineRect.Inflate(3, 1);
            drawingContext.DrawRectangle(Background, null, lineRect);
            y += formattedText.Height;
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Releases any mouse capture this element holds when the left button goes down.
    /// </summary>
    private void Root_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => ReleaseMouseCapture();

    #endregion

    #region IAdornerProvider Members

    /// <summary>
    /// Each call creates a new editing adorner for this annotation.
    /// </summary>
    System.Windows.Documents.Adorner IAdornerProvider.ProvideAdorner() => new Adorner(this);
    #endregion

    #region Adorner for Editing Annotation

    public class Adorner : CompositeAdorner<TextAnnotation>,
        ISupportsMultiMode
    {
        public enum Mode
        {
            Normal,
            IsEditing
        }
        /// <summary>
        /// The editor, toolbar and handles are added to Children in the constructor, and this order
        /// is their drawing order, so the handles are drawn on top.
        /// </summary>
        public readonly TextBox Editor;
        public readonly Handle SizingHandle_Left;
        public readonly Handle SizingHandle_Right;
        public readonly Image AlignmentToolbar = new()
        {
            Stretch = Stretch.None
        };
        public Adorner(TextAnnotation adornedElement) : base(adornedElement)
        {
            ModeManager = new(this, Mode.Normal, Mode.IsEditing);
            // The editor accepts Return so the text can span several lines, and it stays hidden
            // until the mode becomes IsEditing.
            Children.Add(Editor = new TextBox
            {
                AcceptsReturn = true,
                Visibility = Visibility.Hidden
            });
            Editor.SetMultipleBindings(adornedElement, TextBlock.FontSizeProperty, TextBlock.FontWeightProperty, TextBlock.FontFamilyProperty, TextBlock.TextAlignmentProperty, TextBlock.LineStackingStrategyProperty);
            // Line height is bound to the font size. With the BlockLineHeight stacking strategy
            // this gives each editor line exactly the font size in height.
            Editor.SetBinding(TextBlock.LineHeightProperty, adornedElement, FontSizeProperty);
            Editor.SetBinding(TextBox.TextProperty, adornedElement, TextProperty);

            Children.Add(AlignmentToolbar);
            AlignmentToolbar.MouseDown += AlignmentToolbar_MouseDown;

            // The two handles only track horizontally and are placed at the adorned element's
            // top-left and top-right corners in ArrangeOverride.
            Children.Add(SizingHandle_Left = new RectHandle(adornedElement, Alignment.BottomLeft, HandleTrackingMode.Horizontal));
            Children.Add(SizingHandle_Right = new RectHandle(adornedElement, Alignment.BottomRight, HandleTrackingMode.Horizontal));
            SizingHandle_Left.Drag += SizingHandle_Drag;
            SizingHandle_Right.Drag += SizingHandle_Drag;
        }
        /// <summary>
        /// Builds the annotation's bounds from its actual size, starting at (0, 0), then picks the
        /// toolbar image and its anchor from the current alignment.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int x1 = 0;
            double x2 = x1 + AdornedElement.ActualWidth;
            int y1 = 0;
            double y2 = y1 + AdornedElement.ActualHeight;

            Alignment alignment;
            double toolbarX;
            // The toolbar is anchored on the bottom edge at x = 0 for Left, at the full width for
            // Right and at half the width otherwise, so for a width of 200 the centre anchor is at
            // 100.
            switch (AdornedElement.TextAlignment)
            {
                case TextAlignment.Left:
                    AlignmentToolbar.Source = Themes.Images.MiniAlignmentToolbar_Left;
                    toolbarX = 0;
                    alignment = Alignment.BottomRight;
                    break;
                case TextAlignment.Right:
                    AlignmentToolbar.Source = Themes.Images.MiniAlignmentToolbar_Right;
                    toolbarX = AdornedElement.ActualWidth;
                    alignment = Alignment.BottomLeft;
                    break;
                default:
                    AlignmentToolbar.Source = Themes.Images.MiniAlignmentToolbar_Center;
                    toolbarX = AdornedElement.ActualWidth / 2;
                    alignment = Alignment.Bottom;
                    break;
            }

            // The editor gets the whole final size, starting at the adorner's origin.
            Editor.Arrange(new(finalSize));
            AlignmentToolbar.Arrange(toolbarX, y2, alignment, false);
            SizingHandle_Left.Arrange(x1, y1, false);
            SizingHandle_Right.Arrange(x2, y1, false);
            return finalSize;
        }

        protected virtual void AlignmentToolbar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The click's X position becomes a fraction of the toolbar width, and the toolbar is
            // read in thirds: for a width of 60, a click at 30 gives 0.5, which means Center, and
            // a click at 50 gives about 0.83, which means Right.
            double position = e.GetPosition(AlignmentToolbar).X / AlignmentToolbar.ActualWidth;
            if (position <= 0.33)
                AdornedElement.TextAlignment = TextAlignment.Left;
            else if (position <= 0.66)
                AdornedElement.TextAlignment = TextAlignment.Center;
            else
                AdornedElement.TextAlignment = TextAlignment.Right;
        }

        protected virtual void SizingHandle_Drag(object sender, Handle.DragEventArgs e)
        {

        }

        #region ISupportsMultiMode Members

        public ModeManager<Mode> ModeManager { get; }

        /// <summary>
        /// Returns the same manager instance through the non-generic interface member.
        /// </summary>
        ModeManager ISupportsMultiMode.ModeManager => ModeManager;

        /// <summary>
        /// Sets the annotation's IsEditing flag from the current mode first, because the code below
        /// reads that flag. The editor is visible only in IsEditing and the handles only in Normal.
        /// </summary>
        public virtual void ModeChanged()
        {
            AdornedElement.IsEditing = ModeManager.CurrentMode == Mode.IsEditing;

            if (AdornedElement.IsEditing)
            {
                Editor.SelectAll();
                // Posted, because the editor is still hidden here and a hidden element cannot take
                // focus; the post runs after the editor is shown below.
                Editor.FocusFirst(post: true);
            }

            Editor.Visibility = ModeManager.CurrentMode == Mode.IsEditing ? Visibility.Visible : Visibility.Hidden;
            SizingHandle_Left.Visibility = SizingHandle_Right.Visibility = ModeManager.CurrentMode == Mode.Normal ? Visibility.Visible : Visibility.Hidden;
        }
        #endregion

    }
    #endregion
}
