/*
 * Holds an RGBA color as two synchronized channel sets, bytes 0 to 255 and doubles 0.0 to 1.0;
 * writing either property set updates the matching member of the other. It also parses and
 * produces RRGGBBAA hex text and supplies named preset colors. A TypeConverter maps strings to and
 * from that hex form. Equality and hashing use only the byte channels.
 */
using BriroZo.Core.Attributes;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace BriroZo.Core.Media;

[TypeConverter(typeof(Converter))]
public class ColorInfo :
    IEquatable<ColorInfo>
{
    /// <summary>
    /// The defaults give opaque black: alpha is 255 and 1.0, and the other channels are 0.
    /// </summary>
    private byte _r = 0;
    private byte _g = 0;
    private byte _b = 0;
    private byte _a = 255;
    private double _fr = 0;
    private double _fg = 0;
    private double _fb = 0;
    private double _fa = 1;
    public ColorInfo()
    {
    }

    public ColorInfo(string hexString) =>
        HexValue = hexString;

    public ColorInfo(byte r, byte g, byte b, byte a = 255)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }

    public ColorInfo(double fr, double fg, double fb, double fa = 1)
    {
        fR = fr;
        fG = fg;
        fB = fb;
        fA = fa;
    }

    /// <summary>
    /// Byte setters derive the double exactly, e.g. 128 gives 128 / 255 = 0.50196; an unchanged
    /// byte leaves both fields untouched.
    /// </summary>
    private void StoreValue(ref byte currentByteValue, byte proposedByteValue, ref double currentDoubleValue)
    {
        if (currentByteValue == proposedByteValue)
            return;

        currentByteValue = proposedByteValue;
        currentDoubleValue = currentByteValue / 255.0;
    }

    public byte R
    {
        get => _r;
        set => StoreValue(ref _r, value, ref _fr);
    }

    public byte G
    {
        get => _g;
        set => StoreValue(ref _g, value, ref _fg);
    }

    public byte B
    {
        get => _b;
        set => StoreValue(ref _b, value, ref _fb);
    }

    public byte A
    {
        get => _a;
        set => StoreValue(ref _a, value, ref _fa);
    }

    [DebuggerHidden]
    private void StoreValue(ref double currentDoubleValue, double proposedDoubleValue, ref byte currentByteValue)
    {
        if (!proposedDoubleValue.IsInRange(0, 1))
            throw new ArgumentOutOfRangeException("Value must be in the range 0.0 to 1.0");

        if (currentDoubleValue == proposedDoubleValue)
            return;

        currentDoubleValue = proposedDoubleValue;
        // The cast truncates, so the double stays as given while the byte rounds down: 0.5 gives
        // 127.5, stored as 127, and 0.75 gives 191. Two colors whose doubles differ by less than
        // one byte step can therefore compare equal.
        currentByteValue = (byte)(currentDoubleValue * 255.0);
    }

    public double fR
    {
        get => _fr;
        set => StoreValue(ref _fr, value, ref _r);
    }

    public double fG
    {
        get => _fg;
        set => StoreValue(ref _fg, value, ref _g);
    }

    public double fB
    {
        get => _fb;
        set => StoreValue(ref _fb, value, ref _b);
    }

    public double fA
    {
        get => _fa;
        set => StoreValue(ref _fa, value, ref _a);
    }

    public string HexValue
    {
        get => $"{R:X2}{G:X2}{B:X2}{A:X2}";
        set
        {
            // Six digits are treated as opaque by appending FF, so FF8000 parses as R 255, G 128,
            // B 0, A 255.
            if (value.Length == 6)
                value += "FF";

            // Lengths other than six or eight fail here, along with the character check.
            if (value.Length != 8 || !value.ContainsOnly("0123456789ABCDEFabcdef"))
                throw new("'" + value + "' is not a valid color hex value");

            string r = value[..2];
            string g = value.Substring(2, 2);
            string b = value.Substring(4, 2);
            string a = value.Substring(6, 2);

            // Each pair goes through the byte setters, so the double channels follow.
            R = byte.Parse(r, NumberStyles.HexNumber);
            G = byte.Parse(g, NumberStyles.HexNumber);
            B = byte.Parse(b, NumberStyles.HexNumber);
            A = byte.Parse(a, NumberStyles.HexNumber);
        }
    }

    public override string ToString() => $"R:{R} G:{G} B:{B} A:{A} (Hex:{HexValue})";

    public override bool Equals(object? obj) =>
        Equals(obj as ColorInfo);

    public bool Equals(ColorInfo? otherColorInfo)
    {
        return otherColorInfo is not null &&
               R == otherColorInfo.R &&
               G == otherColorInfo.G &&
               B == otherColorInfo.B &&
               A == otherColorInfo.A;
    }

    /// <summary>
    /// Hashes the same four bytes that Equals compares, which keeps the two consistent.
    /// </summary>
    public override int GetHashCode() =>
        Tuple.Create(R, G, B, A).GetHashCode();

    /// <summary>
    /// A null left side is equal only to a null right side.
    /// </summary>
    public static bool operator ==(ColorInfo? lhs, ColorInfo? rhs) => lhs?.Equals(rhs) ?? rhs is null;

    public static bool operator !=(ColorInfo? lhs, ColorInfo? rhs) =>
        !(lhs == rhs);

    [Preset]
    public static ColorInfo Transparent = new(0.0, 0.0, 0.0, 0.0);
    [Preset]
    public static ColorInfo Black = new(0.0, 0.0, 0.0, 1);
    [Preset]
    public static ColorInfo White = new(1, 1, 1, 1);
    [Preset]
    public static ColorInfo Red = new(1, 0, 0, 1);
    [Preset]
    public static ColorInfo DarkRed = new(0.75, 0, 0, 1);
    [Preset]
    public static ColorInfo Orange = new(1, 0.5, 0, 1);
    [Preset]
    public static ColorInfo Yellow = new(1, 1, 0, 1);
    [Preset]
    public static ColorInfo Green = new(0, 1, 0, 1);
    [Preset]
    public static ColorInfo DarkGreen = new(0, 0.75, 0, 1);
    [Preset]
    public static ColorInfo Cyan = new(0, 1, 1, 1);
    [Preset]
    public static ColorInfo Blue = new(0, 0, 1, 1);
    [Preset]
    public static ColorInfo DarkBlue = new(0, 0, 0.75, 1);
    [Preset]
    public static ColorInfo Fuchsia = new(1, 0, 1, 1);
    /// <summary>
    /// Half intensities truncate, so Purple's red and Orange's green are stored as 127.
    /// </summary>
    [Preset]
    public static ColorInfo Purple = new(0.5, 0, 1, 1);

    /// <summary>
    /// Static initializers run in textual order, so this must stay after the preset fields for them
    /// to be set when GetPresets runs.
    /// </summary>
    public static PresetsCollection<ColorInfo> Presets = PresetAttribute.GetPresets<ColorInfo>();


    public class Converter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            // Strings become colors through the hex setter; other non-null values go to the base
            // converter, and null yields null.
            return value is string v ?
                new ColorInfo(v) :
                value != null ?
                    base.ConvertFrom(context, culture, value) :
                    null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
        {
            return destinationType == typeof(string) ||
                   base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Only a ColorInfo converts; any other value, including null, gives null, and a string
        /// target yields the RRGGBBAA hex.
        /// </summary>
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType) =>
            value is ColorInfo ci
            ? destinationType == typeof(string)
                ? ci.HexValue
                : base.ConvertTo(context, culture, value, destinationType)
            : null;
    }
}
