/*
 * Measures text as a TextBlock would show it. It builds FormattedText from the block's font
 * family, style, weight, stretch and size, plus its foreground, flow direction, line height, the
 * current UI culture and the element's DPI.
 */
using System.Globalization;
using System.Windows.Media;

namespace System.Windows.Controls
{
	public static class TextBlockExtensions
	{
		public static Typeface GetTypeface(this TextBlock textBlock)
		{
			var typeface = new Typeface(
				textBlock.FontFamily,
				textBlock.FontStyle,
				textBlock.FontWeight,
				textBlock.FontStretch);

			return typeface;
		}

		public static Size GetDesiredSizeForText(this TextBlock textBlock, double maxTextWidth = 0) => GetDesiredSizeForText(textBlock, textBlock.Text, maxTextWidth);

		public static FormattedText GetFormattedText(this TextBlock textBlock) => GetFormattedText(textBlock, textBlock.Text);
		public static FormattedText GetFormattedText(this TextBlock textBlock, string text)
		{
			// PixelsPerDip comes from the TextBlock's own DPI, so the measurement follows the
			// monitor it is on.
			var formattedText = new FormattedText
			(
				text,
				CultureInfo.CurrentUICulture,
				textBlock.FlowDirection,
				textBlock.GetTypeface(),
				textBlock.FontSize,
				textBlock.Foreground,
				VisualTreeHelper.GetDpi(textBlock).PixelsPerDip
			)
			{
				LineHeight = textBlock.LineHeight
			};

			return formattedText;
		}

		public static Size GetDesiredSizeForText(this TextBlock textBlock, string text, double maxTextWidth = 0)
		{
			var formattedText = textBlock.GetFormattedText(text);
			// A positive width makes the text wrap at that width, so the measured height grows
			// with the number of lines.
			formattedText.MaxTextWidth = maxTextWidth;
			var desiredSize = new Size(formattedText.Width, formattedText.Height);

			return desiredSize;
		}
	}
}
