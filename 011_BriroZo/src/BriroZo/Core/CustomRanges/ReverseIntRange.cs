/*
 * Counts down from From by step while above To, so To is excluded; ReverseIntRange(10, 0, 3)
 * yields 10, 7, 4, 1, and From <= To yields nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace BriroZo.Core.CustomRanges
{
	public record ReverseIntRange(int From, int To, int step = 1) : IEnumerable<int>
	{
		public IEnumerator<int> GetEnumerator()
		{
			for (int i = From; i > To; i -= step)
			{
				yield return i;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
