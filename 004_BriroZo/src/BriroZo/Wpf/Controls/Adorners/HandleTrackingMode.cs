namespace BriroZo.Wpf.Controls.Adorners;

using System;

/// <summary>
/// <see cref="HandleTrackingMode"/> defines the directions in which a handle can be moved.
/// </summary>
[Flags]
public enum HandleTrackingMode
{
    /// <summary>
    /// No zero member; the default value 0 matches no named mode.
    /// </summary>
    Horizontal = 1,
    Vertical = 2,
    HorizontalAndVertical = 3,
}
