namespace BriroZo.Wpf.Resources;

/// <summary>
/// <see cref="LayoutEdge"/> defines the size of a layout edge.
/// </summary>
public enum LayoutEdge
{
    /// <summary>
    /// Numeric values grow with edge size: None 0, Half 1, Full 2.
    /// </summary>
    None = 0,
    Half = 1,
    Full = 2,
}
