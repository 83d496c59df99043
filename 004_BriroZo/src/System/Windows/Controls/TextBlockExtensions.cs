/*
 * Measures text the way a TextBlock would render it. The measurement uses the block's font family,
 * style, weight and stretch, its flow direction, size and brush, its line height and its current
 * DPI. The convenience overloads measure the block's own Text.
 */
using System.Globalization;
using System.Windows.Media;

namespace System.Windows.Controls;

public static class TextBlockExtensions
{
    public static Typeface GetTypeface(this TextBlock textBlock)
    {
        return new Typeface(
            textBlock.FontFamily,
            textBlock.FontStyle,
            textBlock.FontWeight,
            textBlock.FontStretch);
    }

    /// <summary>
    /// maxTextWidth 0, the FormattedText default, means no width limit, so the text is measured
    /// without wrapping.
    /// </summary>
    public static Size GetDesiredSizeForText(this TextBlock textBlock, double maxTextWidth = 0)
    {
        return GetDesiredSizeForText(textBlock, textBlock.Text, maxTextWidth);
    }

    public static FormattedText GetFormattedText(this TextBlock textBlock)
    {
        return GetFormattedText(textBlock, textBlock.Text);
    }

    public static FormattedText GetFormattedText(this TextBlock textBlock, string text)
    {
        return new(
            text,
            CultureInfo.CurrentUICulture,
            textBlock.FlowDirection,
            textBlock.GetTypeface(),
            textBlock.FontSize,
            textBlock.Foreground,
            VisualTreeHelper.GetDpi(textBlock).PixelsPerDip)
        {
            LineHeight = textBlock.LineHeight
        };
    }

    public static Size GetDesiredSizeForText(this TextBlock textBlock, string text, double maxTextWidth = 0)
    {
        var formattedText = textBlock.GetFormattedText(text);
        formattedText.MaxTextWidth = maxTextWidth;
        return new(formattedText.Width, formattedText.Height);
    }
}
