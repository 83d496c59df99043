/*
 * Represents a paper size as width, height and orientation, with Letter, Legal and A4 presets
 * gathered through their Preset attribute. A type converter and Parse turn it to and from a
 * culture's text form, with width and height joined by the number group separator; orientation is
 * not part of that text. Equality compares all three values, and ToString names a matching preset.
 */
using System.ComponentModel;
using BriroZo.Core.Attributes;

namespace BriroZo.Core.Printing;

[TypeConverter(typeof(PaperSize.Converter))]
public struct PaperSize : IEquatable<PaperSize>
{
    public PaperSize(double width = 8.5, double height = 11, PaperOrientation orientation = PaperOrientation.Portrait)
    {
        Width = width;
        Height = height;
        Orientation = orientation;
    }

    [Preset]
    public static readonly PaperSize Letter = new PaperSize(8.5, 11, PaperOrientation.Portrait);

    [Preset]
    public static readonly PaperSize Legal = new PaperSize(8.5, 14, PaperOrientation.Portrait);

    [Preset]
    public static readonly PaperSize A4 = new PaperSize(8.27, 11.69, PaperOrientation.Portrait);

    public sealed class Converter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext? context, System.Globalization.CultureInfo culture, object value)
        {
            if( value is string stringValue )
                return Parse(stringValue, culture);

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
            => destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

        /// <summary>
        /// For en-US the Letter size becomes 8.5,11, which Parse reads back as width 8.5 and height
        /// 11.
        /// </summary>
        public override object? ConvertTo(ITypeDescriptorContext? context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            => destinationType == typeof(string) && value is PaperSize paperSize
                ? paperSize.Width.ToString(culture) + (culture ?? System.Globalization.CultureInfo.CurrentCulture).NumberFormat.NumberGroupSeparator + paperSize.Height.ToString(culture)
                : base.ConvertTo(context, culture, value, destinationType);
    }

    public static PaperSize Parse(string value) => Parse(value, System.Globalization.CultureInfo.CurrentCulture);

    public static PaperSize Parse(string value, System.Globalization.CultureInfo culture)
    {
        // Text without a separator gives one part, so parts[1] throws; Orientation is left at its
        // default value.
        var parts = value.Split(culture.NumberFormat.NumberGroupSeparator);

        return new PaperSize
        {
            Width = double.Parse(parts[0], culture),
            Height = double.Parse(parts[1], culture)
        };
    }

    /// <summary>
    /// Static initializers run in textual order, so the three presets above already exist when this
    /// collection is built.
    /// </summary>
    public static PresetsCollection<PaperSize> Presets = PresetAttribute.GetPresets<PaperSize>();

    public double Width { get; set; }
    public double Height { get; set; } 
    public PaperOrientation Orientation { get; set; }

    [Browsable(false)]
    public double Area => Width * Height;

    /// <summary>
    /// Lookup uses Equals, so a size matching a preset in all three values prints the preset name
    /// followed by, for example, [8.5x11].
    /// </summary>
    public override string ToString() => Presets.TryGetValue(this, out var presetSize) ? $"{presetSize.Name} [{Width}x{Height}]" : $"{Width}x{Height}";

    #region IEquatable

    public override bool Equals(object? obj) => obj is PaperSize paperSize && Equals(paperSize);

    public bool Equals(PaperSize other) => Width == other.Width && Height == other.Height && Orientation == other.Orientation;

    /// <summary>
    /// Equal sizes share width, height and preset match, so they produce the same string and
    /// therefore the same hash.
    /// </summary>
    public override int GetHashCode() => ToString().GetHashCode();

    public static bool operator ==(PaperSize lhs, PaperSize rhs) => lhs.Equals(rhs);

    public static bool operator !=(PaperSize lhs, PaperSize rhs) => !lhs.Equals(rhs);

    #endregion
}
