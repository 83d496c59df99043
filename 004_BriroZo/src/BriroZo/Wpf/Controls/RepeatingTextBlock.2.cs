/*
 * Draws its Text repeated side by side, as many whole copies as fit in the width it is given,
 * while asking layout for the size of only one copy. The Typeface and the single-copy
 * FormattedText are built lazily and cached. Property-changed callbacks clear those caches and
 * invalidate measure, so the next layout or render rebuilds them. A typeface change drops both
 * caches, because FormattedText is built from the Typeface. A size, brush or text change drops
 * only the formatted text. OnRender builds its own longer, uncached FormattedText on every pass
 * and draws it at the top-left corner.
 */
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

public class RepeatingTextBlock : FrameworkElement
{
    /// <summary>
    /// The default "." means a control with no Text set still has a nonzero width to repeat.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(".", InvalidateFormattedText));
    /// <summary>
    /// These four properties feed the Typeface, so they use the callback that clears both caches.
    /// </summary>
    public static readonly DependencyProperty FontFamilyProperty = TextElement.FontFamilyProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateTypeface));
    public static readonly DependencyProperty FontStyleProperty = TextElement.FontStyleProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateTypeface));
    public static readonly DependencyProperty FontWeightProperty = TextElement.FontWeightProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateTypeface));
    public static readonly DependencyProperty FontStretchProperty = TextElement.FontStretchProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateTypeface));
    /// <summary>
    /// Size and brush are arguments of FormattedText but not of Typeface, so only the
    /// formatted-text cache is dropped.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty = TextElement.FontSizeProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateFormattedText));
    public static readonly DependencyProperty ForegroundProperty = TextElement.ForegroundProperty.AddOwner(typeof(RepeatingTextBlock), new FrameworkPropertyMetadata(InvalidateFormattedText));

    public string Text {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    public FontFamily FontFamily {
        get => (FontFamily)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }
    public FontStyle FontStyle {
        get => (FontStyle)GetValue(FontStyleProperty);
        set => SetValue(FontStyleProperty, value);
    }
    public FontWeight FontWeight {
        get => (FontWeight)GetValue(FontWeightProperty);
        set => SetValue(FontWeightProperty, value);
    }
    public FontStretch FontStretch {
        get => (FontStretch)GetValue(FontStretchProperty);
        set => SetValue(FontStretchProperty, value);
    }
    public double FontSize {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }
    public Brush Foreground {
        get => (Brush)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    public Typeface Typeface {
        get {
            _typeface ??= new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            return _typeface;
        }
    }
    /// <summary>
    /// Measures one copy of Text at the current DPI. This is used both for the desired size and as
    /// the width of each repeat in OnRender.
    /// </summary>
    public FormattedText FormattedText {
        get {
            _formattedText ??= new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, Typeface, FontSize, Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            return _formattedText;
        }
    }
    private Typeface? _typeface = null;
    private FormattedText? _formattedText = null;

    private static void InvalidateTypeface(object sender, DependencyPropertyChangedEventArgs e)
    {
        var renderingTextBlock = (RepeatingTextBlock)sender;
        renderingTextBlock._typeface = null;
        renderingTextBlock._formattedText = null;
        renderingTextBlock.InvalidateMeasure();
    }
    private static void InvalidateFormattedText(object sender, DependencyPropertyChangedEventArgs e)
    {
        var renderingTextBlock = (RepeatingTextBlock)sender;
        renderingTextBlock._formattedText = null;
        renderingTextBlock.InvalidateMeasure();
    }

    /// <summary>
    /// The desired size is exactly one copy of the text. Any extra width that layout grants is
    /// filled with more copies when rendering.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
        base.MeasureOverride(availableSize);

        Size desiredSize = new Size(FormattedText.WidthIncludingTrailingWhitespace, FormattedText.Height);
        return desiredSize;
    }

    /// <summary>
    /// Counts whole copies by width. For example, with one copy 12 wide and a render width of 40,
    /// the loop runs three times (12, 24, 36), because a fourth copy would reach 48. A partial copy
    /// is never drawn.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        var repeatedRenderWidth = 0.0;
        var repeatWidth = FormattedText.WidthIncludingTrailingWhitespace;
        var sb = new StringBuilder();
        // The repeatWidth > 0 test stops an endless loop when Text measures zero wide, such as an
        // empty string. If the render width is narrower than one copy, nothing visible is drawn.
        while (repeatWidth > 0 && repeatedRenderWidth + repeatWidth <= RenderSize.Width)
        {
            sb.Append(Text);
            repeatedRenderWidth += repeatWidth;
        }
        FormattedText formattedText = new FormattedText(sb.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, Typeface, FontSize, Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        drawingContext.DrawText(formattedText, new Point(0, 0));
    }
}
