namespace BriroZo.Wpf;

using System;

/// <summary>
/// <see cref="Alignment"/> defines a combinable alignment.
/// </summary>
[Flags]
public enum Alignment
{
    /// <summary>
    /// Zero means no edge set, so HasFlag(Center) is always true.
    /// </summary>
    Center = 0,
    Left = 1,
    Top = 2,
    Right = 4,
    Bottom = 8,
    TopLeft = 3,
    TopRight = 6,
    BottomLeft = 9,
    BottomRight = 12,
}
