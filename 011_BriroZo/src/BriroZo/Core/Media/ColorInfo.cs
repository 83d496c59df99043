using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using BriroZo.Core.Attributes;

namespace BriroZo.Core.Media
{
	/// <summary>
	///    Encapsulates information about a color.
	/// </summary>
	/// <seealso cref="IEquatable&lt;ColorInfo&gt;" />
	[TypeConverter( typeof( Converter ) )]
	public class ColorInfo : IEquatable<ColorInfo>
	{
		/// <summary>
		/// Each channel is stored twice, as a byte and as a 0.0 to 1.0 double. The StoreValue
		/// overloads keep both forms in step whichever setter is used.
		/// </summary>
		private byte _r;
		private byte _g;
		private byte _b;
		private double _fr;
		private double _fg;
		private double _fb;
		/// <summary>
		/// Alpha starts opaque, so a default-constructed instance is opaque black (hex 000000FF).
		/// </summary>
		private byte _a = 0xff;
		private double _fa = 1d;

		/// <summary>
		///    Initializes a new instance of the <see cref="ColorInfo"/> class.
		/// </summary>
		public ColorInfo()
		{
		}

		/// <summary>
		///    Initializes a new instance of the <see cref="ColorInfo"/> class using the supplied
		///    <paramref name="hexString"/>.
		/// </summary>
		/// <param name="hexString">
		///    A hex string that represents the color in RRGGBB or RRGGBBAA format.
		/// </param>
		public ColorInfo( string hexString )
		{
			// The HexValue setter parses the string and throws on anything other than 6 or 8 hex
			// characters.
			HexValue = hexString;
		}

		/// <summary>
		///    Initializes a new instance of the <see cref="ColorInfo"/> class using the supplied
		///    <paramref name="r"/>, <paramref name="g"/>, <paramref name="b"/> and <paramref name="a"/>.
		/// </summary>
		/// <param name="r">
		///    the R value of the color, ranging from 0 to 255.
		/// </param>
		/// <param name="g">
		///    the G value of the color, ranging from 0 to 255.
		/// </param>
		/// <param name="b">
		///    the B value of the color, ranging from 0 to 255.
		/// </param>
		/// <param name="a">
		///    the A value of the color, ranging from 0 to 255.
		/// </param>
		public ColorInfo( byte r, byte g, byte b, byte a = 255 )
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		/// <summary>
		///    Initializes a new instance of the <see cref="ColorInfo"/> class using the supplied
		///    <paramref name="fr"/>, <paramref name="fg"/>, <paramref name="fb"/> and <paramref name="fa"/>.
		/// </summary>
		/// <param name="fr">
		///    the R value of the color, ranging from 0.0 to 1.0.
		/// </param>
		/// <param name="fg">
		///    the G value of the color, ranging from 0.0 to 1.0.
		/// </param>
		/// <param name="fb">
		///    the B value of the color, ranging from 0.0 to 1.0.
		/// </param>
		/// <param name="fa">
		///    the A value of the color, ranging from 0.0 to 1.0.
		/// </param>
		public ColorInfo( double fr, double fg, double fb, double fa = 1d )
		{
			// Each setter throws ArgumentOutOfRangeException for values outside 0.0 to 1.0.
			fR = fr;
			fG = fg;
			fB = fb;
			fA = fa;
		}

		/// <summary>
		///    Sets the supplied value if it is different from the reference value and, if so,
		///    updates the value of the other parameter.
		/// </summary>
		/// <param name="currentByteValue">
		///     A reference to the current byte value being managed.
		/// </param>
		/// <param name="proposedByteValue">
		///     The proposed new byte value.
		/// </param>
		/// <param name="currentDoubleValue">
		///     A reference to the current double (0.0 to 1.0) value being managed.
		/// </param>
		private void StoreValue( ref byte currentByteValue, byte proposedByteValue, ref double currentDoubleValue )
		{
			// An unchanged byte returns early and leaves the double alone. After fR = 0.5 (byte
			// 127), setting R = 127 keeps fR at 0.5 instead of 127/255.
			if( currentByteValue == proposedByteValue )
			{
				return;
			}

			currentByteValue = proposedByteValue;
			// For example, 128 becomes 128 / 255 ≈ 0.502.
			currentDoubleValue = currentByteValue / 255.0;
		}

		/// <summary>
		///    Gets or sets the R (red) value of the color, ranging from 0 to 255
		/// </summary>
		public byte R
		{
			get => _r;
			set => StoreValue( ref _r, value, ref _fr );
		}

		/// <summary>
		///    Gets or sets the G (green) value of the color, ranging from 0 to 255
		/// </summary>
		public byte G
		{
			get => _g;
			set => StoreValue( ref _g, value, ref _fg );
		}

		/// <summary>
		///    Gets or sets the B (blue) value of the color, ranging from 0 to 255
		/// </summary>
		public byte B
		{
			get => _b;
			set => StoreValue( ref _b, value, ref _fb );
		}

		/// <summary>
		///    Gets or sets the A (alpha/opacity) value of the color, ranging from 0 to 255
		/// </summary>
		public byte A
		{
			get => _a;
			set => StoreValue( ref _a, value, ref _fa );
		}

		/// <summary>
		///    Sets the supplied value if it is different from the reference value and, if so,
		///    updates the value of the other parameter
		/// </summary>
		/// <param name="currentDoubleValue">
		///     A reference to the current double (0.0 to 1.0) value being managed.
		/// </param>
		/// <param name="proposedDoubleValue">
		///     The proposed new double value (0.0 to 1.0)
		/// </param>
		/// <param name="currentByteValue">
		///     A reference to the current byte value being managed.
		/// </param>
		[DebuggerHidden]
		private void StoreValue( ref double currentDoubleValue, double proposedDoubleValue, ref byte currentByteValue )
		{
			// The range check comes before the equality check, so an out-of-range value throws
			// even when it matches the stored value.
			if( !proposedDoubleValue.IsInRange( 0.0, 1.0, System.MathEx.RangeOptions.FullyInclusive ) )
			{
				throw new ArgumentOutOfRangeException( "Value must be in the range 0.0 to 1.0" );
			}

			if( currentDoubleValue == proposedDoubleValue )
			{
				return;
			}

			currentDoubleValue = proposedDoubleValue;
			// The cast truncates instead of rounding. 0.5 gives 127.5, stored as 127, and 0.75
			// gives 191. Only 1.0 reaches 255.
			currentByteValue = (byte)( currentDoubleValue * 255.0 );
		}

		/// <summary>
		///    Gets or sets the R (red) value of the color, ranging from 0.0 to 1.0
		/// </summary>
		public double fR
		{
			get => _fr;
			set => StoreValue( ref _fr, value, ref _r );
		}

		/// <summary>
		///    Gets or sets the G (green) value of the color, ranging from 0.0 to 1.0
		/// </summary>
		public double fG
		{
			get => _fg;
			set => StoreValue( ref _fg, value, ref _g );
		}

		/// <summary>
		///    Gets or sets the B (blue) value of the color, ranging from 0.0 to 1.0
		/// </summary>
		public double fB
		{
			get => _fb;
			set => StoreValue( ref _fb, value, ref _b );
		}

		/// <summary>
		///    Gets or sets the A (alpha/opacity) value of the color, ranging from 0.0 to 1.0
		/// </summary>
		public double fA
		{
			get => _fa;
			set => StoreValue( ref _fa, value, ref _a );
		}

		/// <summary>
		///    Gets or sets the color as a 6- or 8-character hex value.
		/// </summary>
		/// <exception cref="Exception">
		///    When attempting to store a value that is not composed of 6 or 8 hex
		///    characters.
		/// </exception>
		public string HexValue
		{
			get
			{
				// The result is always 8 uppercase characters with alpha included, e.g. red gives
				// "FF0000FF".
				return R.ToString( "X2" ) + G.ToString( "X2" ) + B.ToString( "X2" ) + A.ToString( "X2" );
			}
			set
			{
				// We'll add a default alpha value if it was a six-character string
				if( value.Length == 6 )
				{
					// A six-character value is treated as fully opaque.
					value += "FF";
				}

				// It must now have eight characters
				if( value.Length != 8
				 || !value.ContainsOnly( "0123456789ABCDEFabcdef" ) )
				{
					throw new Exception( $"'{value}' is not a valid color hex value" );
				}

				// Two characters per channel in RR GG BB AA order; the check above has already
				// ensured the length is exactly 8.
				string redString = value[ ..2 ];
				string greenString = value[ 2..4 ];
				string blueString = value[ 4..6 ];
				string alphaString = value[ 6.. ];

				// Each assignment goes through the byte setters, so the double values are updated
				// too.
				R = byte.Parse( redString, NumberStyles.HexNumber );
				G = byte.Parse( greenString, NumberStyles.HexNumber );
				B = byte.Parse( blueString, NumberStyles.HexNumber );
				A = byte.Parse( alphaString, NumberStyles.HexNumber );
			}
		}

		/// <summary>
		///    Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>
		///    A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return $"R:{R} G:{G} B:{B} A:{A} (Hex:{HexValue})";
		}

		/// <summary>
		///    Determines whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
		/// <returns>
		///   <see langword="true"/> if the specified <see cref="object"/> is equal to this instance; otherwise, <see langword="false"/>.
		/// </returns>
		public override bool Equals( object? obj )
		{
			return Equals( obj as ColorInfo );
		}

		/// <summary>
		///    Determines whether the specified <see cref="ColorInfo" /> is equal to this instance.
		/// </summary>
		/// <param name="otherColorInfo">
		///    The <see cref="ColorInfo" /> to compare with this instance.
		/// </param>
		/// <returns>
		///    <see langword="true"/> if the specified <see cref="object" /> is equal to this instance;
		///    otherwise, <see langword="false"/>.
		/// </returns>
		public bool Equals( ColorInfo? otherColorInfo )
		{
			// If parameter is null, return false.
			if( otherColorInfo is null )
			{
				return false;
			}

			// Otherwise, compare the values
			return R == otherColorInfo.R &&
				   G == otherColorInfo.G &&
				   B == otherColorInfo.B &&
				   A == otherColorInfo.A;
		}

		/// <summary>
		///    Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		///    A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash uses the same four bytes as Equals, which keeps equal colors hashing alike.
			return Tuple.Create( R, G, B, A ).GetHashCode();
		}

		/// <summary>
		///    Determines whether the two specified references are equal.
		/// </summary>
		/// <param name="lhs">The first reference.</param>
		/// <param name="rhs">The second reference</param>
		/// <returns>
		///   <see langword="true" /> if both references are equal; otherwise, <see langword="false" />
		/// </returns>
		public static bool operator ==( ColorInfo? lhs, ColorInfo? rhs )
		{
			// Two nulls are equal; null and non-null are not.
			return lhs?.Equals( rhs ) ?? rhs is null;
		}

		/// <summary>
		///    Determines whether the two references are not equal.
		/// </summary>
		/// <param name="lhs">The first reference.</param>
		/// <param name="rhs">The second reference</param>
		/// <returns>
		///   <see langword="true" /> if the references are not equal; otherwise, <see langword="false" />
		/// </returns>
		public static bool operator !=( ColorInfo? lhs, ColorInfo? rhs )
		{
			return !( lhs == rhs );
		}

		/// <summary>
		/// Presets built from doubles go through truncation: DarkRed gives BF0000FF, Orange gives
		/// FF7F00FF, and Purple has R = 127.
		/// </summary>
		[Preset]
		public static ColorInfo Transparent = new( 0.0, 0.0, 0.0, 0.0 );

		[Preset]
		public static ColorInfo Black = new( 0.0, 0.0, 0.0 );

		[Preset]
		public static ColorInfo White = new( 1.0, 1.0, 1.0 );

		[Preset]
		public static ColorInfo Red = new( 1.0, 0.0, 0.0 );

		[Preset]
		public static ColorInfo DarkRed = new( 0.75, 0.0, 0.0 );

		[Preset]
		public static ColorInfo Orange = new( 1.0, 0.5, 0.0 );

		[Preset]
		public static ColorInfo Yellow = new( 1.0, 1.0, 0.0 );

		[Preset]
		public static ColorInfo Green = new( 0.0, 1.0, 0.0 );

		[Preset]
		public static ColorInfo DarkGreen = new( 0.0, 0.75, 0.0 );

		[Preset]
		public static ColorInfo Cyan = new( 0.0, 1.0, 1.0 );

		[Preset]
		public static ColorInfo Blue = new( 0.0, 0.0, 1.0 );

		[Preset]
		public static ColorInfo DarkBlue = new( 0.0, 0.0, 0.75 );

		[Preset]
		public static ColorInfo Fuchsia = new( 1.0, 0.0, 1.0 );

		[Preset]
		public static ColorInfo Purple = new( 0.5, 0.0, 1.0 );

		/// <summary>
		/// Static field initializers run in textual order. The preset fields above are therefore
		/// assigned before this line runs, and moving it above them would expose them unassigned.
		/// </summary>
		public static PresetsCollection<ColorInfo> Presets = PresetAttribute.GetPresets<ColorInfo>();

		/// <summary>
		/// Used through the TypeConverter attribute on the class to convert between ColorInfo and
		/// its hex string.
		/// </summary>
		public class Converter : TypeConverter
		{
			/// <summary>
			///    Returns if the supplied <paramref name="sourceType"/> can be converted from this type.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext" /> that provides a format context.</param>
			/// <param name="sourceType">A <see cref="Type" /> that represents the type you want to convert from.</param>
			/// <returns>
			///   <see langword="true" /> if this converter can perform the conversion; otherwise, <see langword="false" />.
			/// </returns>
			public override bool CanConvertFrom( ITypeDescriptorContext? context, Type sourceType )
				=> sourceType == typeof( string ) || base.CanConvertFrom( context, sourceType );

			/// <summary>
			///    Converts a <see cref="string"/> to a <see cref="ColorInfo"/>.
			/// </summary>
			/// <param name="context">
			///   The ITypeDescriptorContext in which to convert.
			/// </param>
			/// <param name="culture">
			///   The CultureInfo to use as the current culture.
			/// </param>
			/// <param name="value">
			///   The value to convert.
			/// </param>
			/// <returns>
			///   The converted value
			/// </returns>
			/// <exception cref="Exception">
			///   Thrown when the string is not composed of 6 or 8 hex characters.
			/// </exception>
			public override object? ConvertFrom( ITypeDescriptorContext? context, CultureInfo? culture, object? value )
			{
				switch( value )
				{
					case string hexString:
						// Invalid strings surface as the exception thrown by the HexValue setter.
						return new ColorInfo( hexString );

					case null:
						// Null converts to null and is not passed to the base converter.
						return null;

					default:
						return base.ConvertFrom( context, culture, value );
				}
			}

			/// <summary>
			///    Returns whether this converter can convert a <see cref="ColorInfo"/> to the
			///    supplied <paramref name="destinationType"/>.
			/// </summary>
			/// <param name="context">
			///   The ITypeDescriptorContext in which to convert.
			/// </param>
			/// <param name="destinationType">
			///   A Type that represents the type you want to convert to.
			/// </param>
			/// <returns>
			///   <see langword="true" /> if this converter can perform the conversion; otherwise, <see langword="false" />.
			/// </returns>
			public override bool CanConvertTo( ITypeDescriptorContext? context, Type? destinationType )
				=> destinationType == typeof( string ) || base.CanConvertTo( context, destinationType );

			/// <summary>
			///    Converts a <see cref="ColorInfo"/> to a <see cref="string"/>.
			/// </summary>
			/// <param name="context">
			///   The ITypeDescriptorContext in which to convert.
			/// </param>
			/// <param name="culture">
			///   The CultureInfo to use as the current culture.
			/// </param>
			/// <param name="value">
			///   The value to convert.
			/// </param>
			/// <param name="destinationType">
			///   A Type that represents the type you want to convert to.
			/// </param>
			/// <returns>
			///   The converted value
			/// </returns>
			public override object? ConvertTo( ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType )
			{
				if( value is ColorInfo colorInfo )
				{
					if( destinationType == typeof( string ) )
					{
						return colorInfo.HexValue;
					}
					else
					{
						return base.ConvertTo( context, culture, value, destinationType );
					}
				}
				else
				{
					// Any value that is not a ColorInfo, including null, yields null whatever the
					// destination type.
					return null;
				}
			}
		}
	}
}
