/// <summary>
/// <see cref="WindowButtons"/> defines the caption buttons of a window.
/// </summary>
[System.Flags]
public enum WindowButtons
{
    Minimize = 1,
    Maximize = 2,
    Close = 4,
    /// <summary>
    /// Bitwise union of Minimize, Maximize and Close: 1|2|4 = 7.
    /// </summary>
    All = 7,
}
