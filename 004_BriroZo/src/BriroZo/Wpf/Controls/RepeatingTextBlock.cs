/*
 * Draws its Text repeated side by side, as many whole copies as fit its width, while measuring
 * itself as just one copy. A Typeface and a one-copy FormattedText are built lazily and cached.
 * Font family, style, weight and stretch changes drop both caches, while text, size and foreground
 * changes drop only the formatted text, and every such change invalidates measure.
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
    /// Defaults to a single period; a change clears only the cached formatted text, since the
    /// typeface does not depend on the text.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(".", InvalidateFormattedText));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Shares the TextElement font family property, with a callback that discards both the cached
    /// typeface and the formatted text.
    /// </summary>
    public static readonly DependencyProperty FontFamilyProperty =
        TextElement.FontFamilyProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateTypeface));

    public FontFamily FontFamily
    {
        get => (FontFamily)GetValue(FontFamilyProperty);
        set => SetValue(FontFamilyProperty, value);
    }

    public static readonly DependencyProperty FontStyleProperty =
        TextElement.FontStyleProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateTypeface));

    public FontStyle FontStyle
    {
        get => (FontStyle)GetValue(FontStyleProperty);
        set => SetValue(FontStyleProperty, value);
    }

    public static readonly DependencyProperty FontWeightProperty =
        TextElement.FontWeightProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateTypeface));

    public FontWeight FontWeight
    {
        get => (FontWeight)GetValue(FontWeightProperty);
        set => SetValue(FontWeightProperty, value);
    }

    public static readonly DependencyProperty FontStretchProperty =
        TextElement.FontStretchProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateTypeface));

    public FontStretch FontStretch
    {
        get => (FontStretch)GetValue(FontStretchProperty);
        set => SetValue(FontStretchProperty, value);
    }

    /// <summary>
    /// Font size affects only the formatted text, not the typeface, so just that cache is dropped.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty =
        TextElement.FontSizeProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateFormattedText));

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public static readonly DependencyProperty ForegroundProperty =
        TextElement.ForegroundProperty.AddOwner(typeof(RepeatingTextBlock),
            new FrameworkPropertyMetadata(InvalidateFormattedText));

    public Brush Foreground
    {
        get => (Brush)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    /// <summary>
    /// Cached until a typeface-related property changes; null means it is rebuilt on the next read.
    /// </summary>
    Typeface? _typeface;

    public Typeface Typeface
    {
        get
        {
            _typeface ??= new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            return _typeface;
        }
    }

    FormattedText? _formattedText;

    public FormattedText FormattedText
    {
        get
        {
            // Built for one copy of Text, left to right in the current culture, using the
            // element's DPI scale so glyph sizes match the display.
            _formattedText ??= new FormattedText(
                Text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                Typeface,
                FontSize,
                Foreground,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);

            return _formattedText;
        }
    }

    /// <summary>
    /// Clears the formatted text as well, because it was built with the old typeface.
    /// </summary>
    static void InvalidateTypeface(object sender, DependencyPropertyChangedEventArgs e)
    {
        var instance = (RepeatingTextBlock)sender;
        instance._typeface = null;
        instance._formattedText = null;
        instance.InvalidateMeasure();
    }

    static void InvalidateFormattedText(object sender, DependencyPropertyChangedEventArgs e)
    {
        var instance = (RepeatingTextBlock)sender;
        instance._formattedText = null;
        instance.InvalidateMeasure();
    }

    /// <summary>
    /// Asks for the size of exactly one copy and ignores the available width, so the parent's
    /// layout decides how many copies OnRender can fit.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
        base.MeasureOverride(availableSize);

        var formattedText = this.FormattedText;
        var charWidth =
            formattedText.WidthIncludingTrailingWhitespace;

        return new Size(
            charWidth,
            formattedText.Height);
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        var currentWidth = 0D;
        var charWidth =
            FormattedText.WidthIncludingTrailingWhitespace;
        var stringBuilder = new StringBuilder();

        // Adds whole copies while the next one still fits: with a 6-wide copy and a 20-wide
        // element it appends three copies (6, 12, 18) and stops before 24. The zero-width check
        // keeps an empty Text from looping forever.
        while (charWidth > 0 && currentWidth + charWidth <= RenderSize.Width)
        {
            stringBuilder.Append(Text);
            currentWidth += charWidth;
        }

        // A separate FormattedText is needed because the cached one holds a single copy; this one
        // is rebuilt on every render.
        var formattedText = new FormattedText(
            stringBuilder.ToString(),
            CultureInfo.CurrentCulture,
            FlowDirection.LeftToRight,
            Typeface,
            FontSize,
            Foreground,
            VisualTreeHelper.GetDpi(this).PixelsPerDip);

        drawingContext.DrawText(formattedText, new Point(0, 0));
    }
}
