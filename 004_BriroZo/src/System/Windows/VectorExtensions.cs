namespace System.Windows;

public static class VectorExtensions
{
	/// <summary>   Returns a new Vector with one or both coordinates changed. </summary>
	/// <param name="thisVector"> The vector to return or modify. </param>
	/// <param name="x">          (Optional) The x coordinate. </param>
	/// <param name="y">          (Optional) The y coordinate. </param>
	/// <returns>   A new vector with the changes applied. </returns>
	public static Vector With(this Vector thisVector, double? x = null, double? y = null) =>
		new Vector(x ?? thisVector.X, y ?? thisVector.Y);

	/// <summary>
	/// Degrees, using the same convention as AngleTo. For example, (0,1) gives 90.
	/// </summary>
	public static double GetAngle(this Vector thisVector) => default(Point).AngleTo((Point)thisVector);

	/// <summary>
	/// A zero-length vector gives NaN components, because 0 × (n / 0) is NaN. A negative newLength
	/// reverses the direction.
	/// </summary>
	public static Vector GetResizedVector(this Vector thisVector, double newLength) => thisVector * (newLength / thisVector.Length);
}
