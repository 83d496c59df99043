using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace BriroZo.Core.Media
{
	/// <summary>
	///    Encapsulates dots per inch information.
	/// </summary>
	[JsonConverter( typeof( Converter ) )]
	public struct DPI : IEquatable<DPI>
	{
		/// <summary>
		/// The struct is mutable through the X and Y setters, so copies can diverge.
		/// </summary>
		private double _x;
		private double _y;

		/// <summary>
		///    Initializes a new instance of the <see cref="DPI"/> class.
		/// </summary>
		/// <param name="X">
		///     The number of dots per inch along the X axis.
		/// </param>
		/// <param name="Y">
		///    The number of dots per inch along the Y axis.
		/// </param>
		public DPI( double X, double Y )
		{
			this._x = X;
			this._y = Y;
		}

		/// <summary>
		///    The number of dots per inch along the X axis.
		/// </summary>
		public double X
		{
			readonly get => _x;
			set => _x = value;
		}

		/// <summary>
		///    The number of dots per inch along the Y axis.
		/// </summary>
		public double Y
		{
			readonly get => _y;
			set => _y = value;
		}

		/// <summary>
		///    Initializes a new instance of the <see cref="DPI"/> class, using the same values
		///    for the X and Y parameters.
		/// </summary>
		/// <param name="value">
		///    the number of dots per inch.
		/// </param>
		public DPI( double value ) : this( value, value ) { }

		/// <summary>
		/// Gets the aspect ratio.
		/// </summary>
		[JsonIgnore]
		public double AspectRatio
		{
			get
			{
				// A zero Y gives an aspect ratio of 0, not infinity or NaN.
				if( this.Y != 0 )
				{
					return this.X / this.Y;
				}

				return 0;
			}
		}

		/// <summary>
		/// Returns a string representation of the DPI object.
		/// </summary>
		/// <returns>
		/// A string containing the DPI's X and Y components.
		/// </returns>
		public override readonly string ToString()
		{
			// Invariant culture keeps '.' as the decimal separator whatever the current culture,
			// and Converter.ReadJson parses this exact format back. Unequal axes print "96x72";
			// equal axes print just "96".
			if( this.X != this.Y )
			{
				return string.Format( CultureInfo.InvariantCulture, "{0:G}x{1:G}", this.X, this.Y );
			}
			else
			{
				return string.Format( CultureInfo.InvariantCulture, "{0:G}", this.X );
			}
		}

		/// <summary>
		///    Converts a double to a <see cref="DPI"/> instance.
		/// </summary>
		/// <param name="value">The double value to convert.</param>
		/// <returns>A new instance of type <see cref="DPI"/> using the supplied double value for its X and Y components.</returns>
		public static implicit operator DPI( double value )
		{
			// Lets a plain number stand for a square DPI, e.g. DPI d = 96 gives 96x96.
			return new( value, value );
		}

		/// <summary>
		///    Prints the record members to the supplied <paramref name="builder"/>
		/// </summary>
		/// <param name="builder">
		///    The builder where the output will be sent to.
		/// </param>
		/// <returns>
		///     True
		/// </returns>
		private bool PrintMembers( StringBuilder builder )
		{
			builder.Append( "X = " );
			builder.Append( X.ToString() );
			builder.Append( ", Y = " );
			builder.Append( Y.ToString() );
			builder.Append( ", AspectRatio = " );
			builder.Append( AspectRatio.ToString() );
			return true;
		}

		/// <summary>
		///    Checks whether this structure and the supplied structure are not equal.
		/// </summary>
		public static bool operator !=( DPI left, DPI right )
		{
			return !( left == right );
		}

		/// <summary>
		///    Checks whether this structure and the supplied structure are equal.
		/// </summary>
		public static bool operator ==( DPI left, DPI right )
		{
			return left.Equals( right );
		}

		/// <summary>
		///    Returns a hash code for this instance.
		/// </summary>
		public override readonly int GetHashCode()
		{
			// double.GetHashCode and double.Equals treat NaN as equal to NaN, so hashing agrees
			// with Equals for NaN values too.
			return ( _x.GetHashCode() * -1521134295 ) + _y.GetHashCode();
		}

		/// <summary>
		///    Checks whether this structure and the supplied structure are equal.
		/// </summary>
		public override readonly bool Equals( object obj )
		{
			return obj is DPI dpi && this.Equals( dpi );
		}

		/// <summary>
		///    Checks whether this structure and the supplied structure are equal.
		/// </summary>
		public readonly bool Equals( DPI other )
		{
			return _x.Equals( other._x ) && _y.Equals( other._y );
		}

		/// <summary>
		///    Allows deconstructing a <see cref="DPI"/> object into its constituent X and Y
		///    components.
		/// </summary>
		/// <param name="X">
		///    This parameter will hold the value of the <see cref="X"/> parameter.
		/// </param>
		/// <param name="Y">
		///    This parameter will hold the value of the <see cref="Y"/> parameter.
		/// </param>
		public readonly void Deconstruct( out double X, out double Y )
		{
			X = this.X;
			Y = this.Y;
		}

		/// <summary>
		///    A JSON converter for the DPI class.
		/// </summary>
		/// <seealso cref="Newtonsoft.Json.JsonConverter{BriroZo.Core.Media.DPI}" />
		public class Converter : JsonConverter<DPI>
		{
			/// <summary>Writes the JSON representation of the object.</summary>
			/// <param name="writer">The <see cref="JsonWriter"/> to write to.</param>
			/// <param name="dpi">The size.</param>
			/// <param name="serializer">The calling serializer.</param>
			public override void WriteJson( JsonWriter writer, DPI dpi, JsonSerializer serializer )
			{
				// Written as a single string in the ToString format, e.g. "96" or "96x72".
				writer.WriteValue( dpi.ToString() );
			}

			/// <summary>
			/// Reads the DPI string from the reader and converts it into a DPI object.
			/// </summary>
			/// <param name="reader">The JsonReader.</param>
			/// <param name="objectType">The type of object to read.</param>
			/// <param name="existingValue">The existing value of the object being read.</param>
			/// <param name="hasExistingValue">True if the existing value is present.</param>
			/// <param name="serializer">The JsonSerializer.</param>
			/// <returns>The DPI object.</returns>
			/// <exception cref="JsonSerializationException">Thrown when the value is not valid.</exception>
			public override DPI ReadJson( JsonReader reader, Type objectType, DPI existingValue, bool hasExistingValue, JsonSerializer serializer )
			{
				// A JSON null, a missing value or an empty string all read as 0x0 instead of
				// failing.
				if( reader.TokenType == JsonToken.Null )
				{
					return new DPI( 0, 0 );
				}

				// Read the string value
				if( reader.Value is null )
				{
					return new DPI( 0, 0 );
				}

				string str = reader.Value.ToString();

				// Validate the string value
				if( string.IsNullOrEmpty( str ) )
				{
					return new DPI( 0, 0 );
				}

				try
				{
					// "96" splits into one part and uses 96 for both axes. "96x72" splits into two
					// parts, X = 96 and Y = 72.
					string[] parts = str.Split( 'x' );

					double parsedX = double.Parse( parts[ 0 ], NumberStyles.Float, CultureInfo.InvariantCulture );
					double parsedY = parts.Length == 2
						? double.Parse( parts[ 1 ], NumberStyles.Float, CultureInfo.InvariantCulture )
						: parsedX;

					return new DPI( parsedX, parsedY );
				}
				catch
				{
					// Every parse failure, including a missing first part, is reported as a
					// JsonSerializationException.
					throw new JsonSerializationException( $"Invalid size format: '{str}'. Expected format: '{{width}}x{{height}}'" );
				}
			}
		}
	}
}
