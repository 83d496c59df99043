/*
 * Represents a paper size as width, height and orientation, with three named presets, text
 * parsing, value equality and a designer type converter. Parse and the converter exchange text as
 * width and height joined by the culture's number group separator, so orientation does not survive
 * a round trip through text. ToString looks the value up in Presets to prefix a preset's name, and
 * GetHashCode hashes that string.
 */
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using BriroZo.Core.Attributes;

namespace BriroZo.Core.Printing;

[TypeConverter(typeof(Converter))]
public struct PaperSize : IEquatable<PaperSize>
{
	#region Static members

	[Preset]
	public static readonly PaperSize Letter = new PaperSize(8.5, 11, PaperOrientation.Portrait);

	[Preset]
	public static readonly PaperSize Legal = new PaperSize(8.5, 14, PaperOrientation.Portrait);

	[Preset]
	public static readonly PaperSize A4 = new PaperSize(8.27, 11.69, PaperOrientation.Portrait);

	/// <summary>
	/// Static initializers run in textual order, so Letter, Legal and A4 already hold their values
	/// when this one runs.
	/// </summary>
	public static PresetsCollection<PaperSize> Presets = PresetAttribute.GetPresets<PaperSize>();

	#endregion

	public PaperSize(
		double width = 8.5, double height = 11, PaperOrientation orientation = PaperOrientation.Portrait)
	{
		Width = width;
		Height = height;
		Orientation = orientation;
	}

	public double Width { get; set; }
	public double Height { get; set; }
	public PaperOrientation Orientation { get; set; }

	[Browsable(false)]
	public double Area => Width * Height;

	public static PaperSize Parse(string value)
		=> Parse(value, CultureInfo.CurrentCulture);

	public static PaperSize Parse(string value, CultureInfo culture)
	{
		// Splits on the group separator, not the decimal one: in en-US that is a comma, so
		// "8.5,11" yields width 8.5 and height 11. Orientation is not read from the text.
		var textAr = value.Split(culture.NumberFormat.NumberGroupSeparator);
		var newInstance = new PaperSize
		{
			Width = double.Parse(textAr[0], culture),
			Height = double.Parse(textAr[1], culture),
		};

		return newInstance;
	}

	#region IEquatable

	public override string ToString()
		=> Presets.TryGetValue(this, out var item)
			   ? $"{item.Name} [{Width}x{Height}]"
			   : $"{Width}x{Height}";

	public override bool Equals(object? obj)
	{
		if (obj is not PaperSize other) return false;
		return Equals(other);
	}

	public bool Equals(PaperSize other)
		=> Width == other.Width && Height == other.Height && Orientation == other.Orientation;

	public override int GetHashCode()
		=> ToString().GetHashCode();

	public static bool operator ==(PaperSize lhs, PaperSize rhs)
		=> lhs.Equals(rhs);

	public static bool operator !=(PaperSize lhs, PaperSize rhs)
		=> !lhs.Equals(rhs);

	#endregion

	public sealed class Converter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
			=> sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

		public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
		{
			if (value is not string textValue)
				return base.ConvertFrom(context, culture, value);

			return Parse(textValue, culture ?? CultureInfo.CurrentCulture);
		}

		public override bool CanConvertTo(ITypeDescriptorContext? context, [NotNullWhen(true)] Type? destinationType)
			=> destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

		public override object? ConvertTo(
			ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
		{
			if (destinationType != typeof(string) || value is not PaperSize paperSize)
				return base.ConvertTo(context, culture, value, destinationType);

			var formatCulture = culture ?? CultureInfo.CurrentCulture;
			// Writes the same separator Parse splits on, so text produced here parses back under
			// the same culture.
			return paperSize.Width.ToString(formatCulture) + formatCulture.NumberFormat.NumberGroupSeparator
				+ paperSize.Height.ToString(formatCulture);
		}
	}
}
