/*
 * Two page orientations: Portrait is the default value 0, and Landscape is 1.
 */
namespace BriroZo.Core.Printing;

public enum PaperOrientation
{
    Portrait,
    Landscape,
}
