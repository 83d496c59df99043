/*
 * Static factories for IntRange that turn inclusive ends or counts into its exclusive To;
 * FromThru(1, 5) passes To = 6 and yields 1 through 5.
 */
namespace BriroZo.Core.CustomRanges;

public static class Definitions
{
    public static IntRange FromTo(int from, int to, int step=1) => new(from, to, step);
    public static IntRange FromThru(int from, int thru, int step=1) => new(from, thru+1, step);
    public static IntRange Range(int from, int to, bool includeTo=true) => new(from, includeTo ? to+1 : to, 1);
    public static IntRange Count(int count) => new(1, count + 1, 1);
    public static IntRange IndicesFor(int count) => new(0, count, 1);
}
