/*
 * Two-value enum for paper orientation; Portrait is zero, so it is the default.
 */
namespace BriroZo.Core.Printing
{
    public enum PaperOrientation
    {
        Portrait,
        Landscape
    }
}
