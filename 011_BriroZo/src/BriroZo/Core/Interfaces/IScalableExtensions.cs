namespace BriroZo.Core.Interfaces
{
	/// <summary>
	/// Provides extensions for an <see cref="IScalable"/> instance.
	/// </summary>
	public static class IScalableExtensions
	{
		/// <summary>
		///    Gets the supplied <paramref name="value"/> multiplied by the instance's
		///    scale factor.
		/// </summary>
		/// <param name="scalable">
		///    The target <see cref="IScalable"/> instance.
		///  </param>
		/// <param name="value">
		///    The value to scale.
		/// </param>
		/// <returns>
		///    The scaled value.
		/// </returns>
		public static float ScaleValue( this IScalable scalable, float value )
		{
			// For example, a factor of 2 turns 10 into 20.
			return value * scalable.ScaleFactor;
		}

		/// <summary>
		///    Gets the supplied non-scaled <paramref name="nonScaledValue"/> divided by the instance's
		///    scale factor.
		/// </summary>
		/// <param name="scalable">
		///    The target <see cref="IScalable"/> instance.
		///  </param>
		/// <param name="nonScaledValue">
		///    The value to scale.
		/// </param>
		/// <returns>
		///    The scaled value.
		/// </returns>
		public static float InScaledUnits( this IScalable scalable, float nonScaledValue )
		{
			// Float division, so a zero factor gives infinity or NaN rather than an exception. For
			// example, a factor of 2 turns 10 into 5.
			return nonScaledValue / scalable.ScaleFactor;
		}

		/// <summary>
		/// Returns the greater of the provided <paramref name="value" /> and the scaled <paramref name="nonScaledMin" />.
		/// </summary>
		/// <param name="scalable">The object providing the scaling factor.</param>
		/// <param name="value">The value to compare against the minimum.</param>
		/// <param name="nonScaledMin">The minimum value before scaling.</param>
		/// <returns>The maximum of <paramref name="value" /> and the scaled <paramref name="nonScaledMin" />.</returns>
		public static float ValueWithNonScaledMin( this IScalable scalable, float value, float nonScaledMin )
		{
			// The minimum is divided by the factor, not multiplied. With factor 2, min 10 and
			// value 3, the result is max(3, 5) = 5.
			float scaledNonScaledMin = scalable.InScaledUnits( nonScaledMin );
			return Math.Max( value, scaledNonScaledMin );
		}
	}
}
