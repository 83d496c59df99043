namespace BriroZo.Wpf.Converters;

/// <summary>
/// <see cref="SizeComponent"/> defines a component of a size.
/// </summary>
public enum SizeComponent
{
    /// <summary>
    /// Zero value, so Width applies when no component is set.
    /// </summary>
    Width = 0,
    Height = 1,
}
