namespace BriroZo.Wpf.Media;

/// <summary>
/// <see cref="CapStyle"/> defines the style of a line cap.
/// </summary>
public enum CapStyle
{
    /// <summary>
    /// Zero value, so an unset cap style reads as Flush.
    /// </summary>
    Flush = 0,
    Extended = 1,
    Rounded = 2,
}
