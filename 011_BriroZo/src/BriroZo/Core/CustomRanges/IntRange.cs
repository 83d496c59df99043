/*
 * Lazily yields From, From+step and so on while below To, so To is never included; IntRange(0, 10,
 * 3) gives 0, 3, 6, 9, and From >= To gives nothing.
 */
using System.Collections;
using System.Collections.Generic;

namespace BriroZo.Core.CustomRanges
{
	public record IntRange(int From, int To, int step = 1) : IEnumerable<int>
	{
		public IEnumerator<int> GetEnumerator()
		{
			for (int i = From; i < To; i += step)
			{
				yield return i;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
