/*
 * A record that counts down from From by step while strictly above To, which is excluded; (5, 1)
 * yields 5, 4, 3, 2.
 */
namespace BriroZo.Core.CustomRanges;

public record ReverseIntRange(int From, int To, int step=1) : IEnumerable<int>
{
    public IEnumerator<int> GetEnumerator()
    {
        for (int i = From; i > To; i -= step) yield return i;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
