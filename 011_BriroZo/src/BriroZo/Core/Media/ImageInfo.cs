using System.Text;
using BriroZo.Core.Geometry;
using Newtonsoft.Json;

namespace BriroZo.Core.Media
{
	/// <summary>
	///    Provides basic information about an image.
	/// </summary>
	public record ImageInfo
	{
		public ImageInfo( Size size, DPI dpi, byte[] imageData )
		{
			if( size.Width <= 0 || size.Height <= 0 )
			{
				throw new ArgumentException( "Size width and height must be positive", nameof( size ) );
			}

			this._size = size;
			// If either axis is not positive, both fall back to 96, which keeps the divisions in
			// SizeInInches and SizeInPoints off zero. For example, 0x72 becomes 96x96.
			this._dpi = dpi.X > 0 && dpi.Y > 0 ? dpi : new( 96 );
			// The array reference is kept as is, so later changes by the caller to that array show
			// up in ImageData.
			this._imageData = imageData;
		}

		private readonly Size _size;
		private readonly DPI _dpi;
		private readonly byte[] _imageData;

		/// <summary>
		///    Gets the size in pixels.
		/// </summary>
		public Size Size
		{
			get => this._size;
		}

		/// <summary>
		///    Gets the dpi information.
		/// </summary>
		public DPI Dpi
		{
			get => this._dpi;
		}

		/// <summary>
		///    Gets the size in inches.
		/// </summary>
		[JsonIgnore]
		public Size SizeInInches
		{
			get => new( this.Size.Width / this.Dpi.X, this.Size.Height / this.Dpi.Y );
		}

		/// <summary>
		///    Gets the size in points.
		/// </summary>
		[JsonIgnore]
		public Size SizeInPoints
		{
			// Points are inches times 72. For example, 192 px at 96 dpi is 2 in, which is 144 pt.
			get => new( this.Size.Width / this.Dpi.X * 72, this.Size.Height / this.Dpi.Y * 72 );
		}

		/// <summary>
		///    Gets the image data
		/// </summary>
		public byte[] ImageData
		{
			get => this._imageData;
		}

		// These members are required to keep the records' ToString in check

		/// <summary>
		///    Returns a string representation of the object.
		/// </summary>
		/// <returns>
		///    A string representation of the the object.
		/// </returns>
		public override string ToString()
		{
			// Replaces the record-generated ToString and keeps its "ImageInfo { ... }" shape.
			StringBuilder stringBuilder = new();
			stringBuilder.Append( "ImageInfo" );
			stringBuilder.Append( " { " );
			if( this.PrintMembers( stringBuilder ) )
			{
				stringBuilder.Append( ' ' );
			}
			stringBuilder.Append( '}' );
			return stringBuilder.ToString();
		}

		/// <summary>
		///    Adds a string representation of the object to the supplied
		///    <paramref name="builder"/>.
		/// </summary>
		/// <param name="builder">
		///    The string builder where the output will be sent to.
		/// </param>
		/// <returns>
		///     <see langword="true"/>
		/// </returns>
		protected virtual bool PrintMembers( StringBuilder builder )
		{
			// This matches the record-generated PrintMembers: it throws
			// InsufficientExecutionStackException instead of overflowing the stack on deep
			// nesting.
			System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
			builder.Append( "Size = " );
			builder.Append( this.Size.ToString() );
			builder.Append( ", Dpi = " );
			builder.Append( this.Dpi.ToString() );
			builder.Append( ", ImageData = " );
			// StringBuilder.Append(object) writes the array's type name, not its bytes, so large
			// images do not bloat the output.
			builder.Append( this.ImageData );
			builder.Append( ", SizeInInches = " );
			builder.Append( this.SizeInInches.ToString() );
			builder.Append( ", SizeInPoints = " );
			builder.Append( this.SizeInPoints.ToString() );
			return true;
		}
	}
}
