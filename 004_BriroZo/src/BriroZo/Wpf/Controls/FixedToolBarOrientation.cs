namespace BriroZo.Wpf.Controls;

/// <summary>
/// <see cref="FixedToolBarOrientation"/> defines the orientation of a fixed tool bar.
/// </summary>
public enum FixedToolBarOrientation
{
    /// <summary>
    /// Zero value, so an uninitialised setting falls back to Auto.
    /// </summary>
    Auto = 0,
    Horizontal = 1,
    Vertical = 2,
}
