namespace System.Windows.Media;

/// <summary>
/// <see cref="Shading"/> defines a shade level.
/// </summary>
public enum Shading
{
    /// <summary>
    /// Values run from lightest 0 to darkest 4, with Normal at 2.
    /// </summary>
    LightLight = 0,
    Light = 1,
    Normal = 2,
    Dark = 3,
    DarkDark = 4,
}
