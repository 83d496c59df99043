namespace BriroZo.Core;

public static class ArrayUtils
{
	/// <summary>
	/// Copies the arrays one after another into a new array that ends with extraSpace unused
	/// (default) elements, e.g. room for a signature written afterwards.
	/// </summary>
	public static T[] MergeArrays<T>(int extraSpace, params T[][] arrays)
	{
		if (extraSpace < 0)
			throw new ArgumentOutOfRangeException(nameof(extraSpace));

		var result = new T[arrays.Sum(array => array.Length) + extraSpace];

		var offset = 0;
		foreach (var array in arrays)
		{
			array.CopyTo(result, offset);
			offset += array.Length;
		}

		return result;
	}
}
