using BriroZo.Wpf.Attributes;
using BriroZo.Wpf.MarkupExtensions;

namespace BriroZo.Wpf.VectorMasks;

// Icons of the start window and the tools page, drawn like the other vector masks: one path on a
// 128 x 128 grid whose points lie between 16 and 112. F0 (even-odd) leaves inner figures as holes.

/// <summary>
/// A folded newspaper: the page with a picture block and text lines cut out.
/// </summary>
[GeometrySource("F0 M 16,24 L 112,24 L 112,104 L 16,104 Z M 26,34 L 60,34 L 60,62 L 26,62 Z M 68,34 L 102,34 L 102,40 L 68,40 Z M 68,48 L 102,48 L 102,54 L 68,54 Z M 68,62 L 102,62 L 102,68 L 68,68 Z M 26,74 L 102,74 L 102,80 L 26,80 Z M 26,88 L 102,88 L 102,94 L 26,94 Z")]
public sealed class News : GeometryMarkup<News>
{
    public News()
    {
    }
}

/// <summary>
/// Three ticked boxes, each followed by a line.
/// </summary>
[GeometrySource("F1 M 16,20 L 40,20 L 40,44 L 16,44 Z M 52,28 L 112,28 L 112,36 L 52,36 Z M 16,52 L 40,52 L 40,76 L 16,76 Z M 52,60 L 112,60 L 112,68 L 52,68 Z M 16,84 L 40,84 L 40,108 L 16,108 Z M 52,92 L 112,92 L 112,100 L 52,100 Z")]
public sealed class Checklist : GeometryMarkup<Checklist>
{
    public Checklist()
    {
    }
}

/// <summary>
/// Books on a shelf: three upright spines and one leaning on them.
/// </summary>
[GeometrySource("F1 M 16,104 L 112,104 L 112,112 L 16,112 Z M 20,28 L 36,28 L 36,100 L 20,100 Z M 40,20 L 58,20 L 58,100 L 40,100 Z M 62,32 L 76,32 L 76,100 L 62,100 Z M 80,34 L 94,30 L 112,96 L 98,100 Z")]
public sealed class Library : GeometryMarkup<Library>
{
    public Library()
    {
    }
}

/// <summary>
/// A page with its top right corner folded over.
/// </summary>
[GeometrySource("F0 M 28,16 L 80,16 L 104,40 L 104,112 L 28,112 Z M 76,20 L 76,44 L 100,44 Z M 40,56 L 92,56 L 92,62 L 40,62 Z M 40,72 L 92,72 L 92,78 L 40,78 Z M 40,88 L 92,88 L 92,94 L 40,94 Z")]
public sealed class Document : GeometryMarkup<Document>
{
    public Document()
    {
    }
}

/// <summary>
/// A lens ring of outer radius 36 centred at (56, 56), with a handle running to the bottom right.
/// </summary>
[GeometrySource("F0 M 56,20 A 36,36 0 1 1 55.99,20 Z M 56,32 A 24,24 0 1 0 56.01,32 Z M 80,88 L 88,80 L 112,104 L 104,112 Z")]
public sealed class MagnifyingGlass : GeometryMarkup<MagnifyingGlass>
{
    public MagnifyingGlass()
    {
    }
}

/// <summary>
/// A gear of eight teeth round a hub with a round hole, centred at (64, 64).
/// </summary>
[GeometrySource("F0 M 58,16 L 70,16 L 72,30 L 84,35 L 95,26 L 104,35 L 95,46 L 100,58 L 112,58 L 112,70 L 100,72 L 95,84 L 104,95 L 95,104 L 84,95 L 72,100 L 70,112 L 58,112 L 56,100 L 44,95 L 33,104 L 24,95 L 33,84 L 28,72 L 16,70 L 16,58 L 28,56 L 33,44 L 24,33 L 33,24 L 44,33 L 56,28 Z M 64,48 A 16,16 0 1 0 64.01,48 Z")]
public sealed class Gears : GeometryMarkup<Gears>
{
    public Gears()
    {
    }
}

/// <summary>
/// A closed padlock: the shackle arch above a body with a keyhole.
/// </summary>
[GeometrySource("F0 M 40,56 L 40,44 A 24,24 0 0 1 88,44 L 88,56 L 100,56 L 100,112 L 28,112 L 28,56 Z M 52,56 L 76,56 L 76,44 A 12,12 0 0 0 52,44 Z M 60,76 L 68,76 L 68,96 L 60,96 Z")]
public sealed class Padlock : GeometryMarkup<Padlock>
{
    public Padlock()
    {
    }
}

/// <summary>
/// A question mark inside a ring of outer radius 48 centred at (64, 64).
/// </summary>
[GeometrySource("F0 M 64,16 A 48,48 0 1 1 63.99,16 Z M 64,26 A 38,38 0 1 0 64.01,26 Z M 46,50 A 18,18 0 1 1 70,66 L 70,78 L 58,78 L 58,60 A 7,7 0 1 0 58,44 A 8,8 0 0 0 58,50 Z M 58,84 L 70,84 L 70,96 L 58,96 Z")]
public sealed class Help : GeometryMarkup<Help>
{
    public Help()
    {
    }
}

public static class Outlet
{
    /// <summary>
    /// A wall outlet with its two slots, and a plug with two prongs coming in from the right.
    /// </summary>
    [GeometrySource("F0 M 16,24 L 72,24 L 72,104 L 16,104 Z M 32,44 L 40,44 L 40,64 L 32,64 Z M 48,44 L 56,44 L 56,64 L 48,64 Z M 80,52 L 112,52 L 112,84 L 80,84 Z M 72,58 L 80,58 L 80,62 L 72,62 Z M 72,74 L 80,74 L 80,78 L 72,78 Z")]
    public sealed class WithPlug : GeometryMarkup<WithPlug>
    {
        public WithPlug()
        {
        }
    }
}
