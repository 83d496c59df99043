/*
 * A record that yields From, From+step and so on while below the exclusive To; (0, 5, 2) yields 0,
 * 2, 4.
 */
namespace BriroZo.Core.CustomRanges;

public record IntRange(int From, int To, int step=1) : IEnumerable<int>
{
    public IEnumerator<int> GetEnumerator()
    {
        for (int i = From; i < To; i += step) yield return i;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
