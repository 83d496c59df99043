/*
 * Factory helpers for IntRange, whose upper bound is exclusive; each helper converts its own bound
 * convention, e.g. FromThru(1, 3) and Count(3) both yield 1, 2, 3 while IndicesFor(3) yields 0, 1,
 * 2.
 */
namespace BriroZo.Core.CustomRanges
{
	public static class Definitions
	{
		public static IntRange FromTo(
			int from,
			int to,
			int step = 1)
		{
			return new(from, to, step);
		}

		public static IntRange FromThru(int from, int thru, int step = 1)
		{
			return new(from, thru + 1, step);
		}

		public static IntRange Range(
			int from,
			int to,
			bool includeTo = true)
		{
			return new(from, includeTo ? to + 1 : to);
		}

		public static IntRange Count(int count)
		{
			return new(1, count + 1);
		}

		public static IntRange IndicesFor(int count)
		{
			return new(0, count);
		}
	}
}
