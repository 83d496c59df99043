namespace BriroZo.Core.Media
{
	/// <summary>
	///    Encapsulates scale information on the two X and Y axes.
	/// </summary>
	public struct Scale2D : IEquatable<Scale2D>
	{
		/// <summary>
		///     An empty scale 2d, i.e., one with an X and Y scale of zero.
		/// </summary>
		public static readonly Scale2D Empty = new( scale: 0 );

		/// <summary>
		///     A unit scale 2d, i.e., one with an X and Y scale of one.
		/// </summary>
		public static readonly Scale2D Unit = new( scale: 1 );

		/// <summary>
		///     A void scale 2d, i.e., one with an X and Y scale of double.NaN
		/// </summary>
		public static readonly Scale2D Void = new( scale: double.NaN );

		/// <summary>
		///    Initializes the struct with the same value for the <see cref="XScale"/> and <see cref="YScale"/>
		///    parameters.
		/// </summary>
		/// <param name="scale"></param>
		public Scale2D( double scale )
		{
			this.XScale = scale;
			this.YScale = scale;
		}

		/// <summary>
		///    Initializes the struct with the supplied values for the <see cref="XScale"/> and <see cref="YScale"/>
		///    parameters.
		/// </summary>
		/// <param name="scaleX">
		///    The scale factor on the X axis.
		/// </param>
		/// <param name="scaleY">
		///    The scale factor on the Y axis.
		/// </param>
		public Scale2D( double scaleX, double scaleY )
		{
			this.XScale = scaleX;
			this.YScale = scaleY;
		}

		/// <summary>
		///    The X Scale.
		/// </summary>
		public double XScale;

		/// <summary>
		///    The Y Scale.
		/// </summary>
		public double YScale;

		/// <summary>
		///    Gets whether the structure is equal to the <see cref="Empty"/> one.
		/// </summary>
		public bool IsEmpty => this == Empty;

		/// <summary>
		///    Gets whether the structure is equal to the <see cref="Unit"/> one.
		/// </summary>
		public bool IsUnit => this == Unit;

		/// <summary>
		///    Gets whether the structure is equal to the <see cref="Void"/> one.
		/// </summary>
		public bool IsVoid => this == Void;

		/// <summary>
		///    Gets whether the structure is not equal to the <see cref="Unit"/> one.
		/// </summary>
		public bool IsScaled => this != Unit;

		/// <summary>
		/// This overload compares with ==, under which NaN never equals NaN. Two Void values
		/// therefore differ here, even though the typed overload treats them as equal.
		/// </summary>
		public override bool Equals( object? obj )
		{
			if( obj is Scale2D scale2D )
			{
				if( this.XScale == scale2D.XScale )
				{
					return this.YScale == scale2D.YScale;
				}
			}

			return false;
		}

		public bool Equals( Scale2D? other )
		{
			// A null nullable never equals a value.
			return other.HasValue && other.Value == this;
		}

		public bool Equals( Scale2D other )
		{
			// double.Equals treats NaN as equal to NaN, which is what lets IsVoid return true for
			// Void.
			return this.XScale.Equals( other.XScale ) && this.YScale.Equals( other.YScale );
		}

		public override int GetHashCode()
		{
			return HashCode.Combine( this.XScale, this.YScale );
		}

		public static bool operator ==( Scale2D left, Scale2D right )
		{
			return left.Equals( right );
		}

		public static bool operator !=( Scale2D left, Scale2D right )
		{
			return !( left == right );
		}

		/// <summary>
		///    Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>
		///    A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Formatted with the current culture, e.g. "1.5x2", and "NaNxNaN" for Void.
			return $"{this.XScale}x{this.YScale}";
		}
	}
}
