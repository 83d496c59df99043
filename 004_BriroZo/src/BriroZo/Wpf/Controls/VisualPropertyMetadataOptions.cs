namespace BriroZo.Wpf.Controls;

using System;

/// <summary>
/// <see cref="VisualPropertyMetadataOptions"/> defines which layout passes a visual property affects.
/// </summary>
[Flags]
public enum VisualPropertyMetadataOptions
{
    None = 0,
    AffectsMeasure = 1,
    AffectsArrange = 2,
    AffectsRender = 4,
    /// <summary>
    /// Union of the three layout passes: 1|2|4 = 7.
    /// </summary>
    All = 7,
}
