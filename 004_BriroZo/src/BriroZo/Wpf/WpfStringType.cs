namespace BriroZo.Wpf;

/// <summary>
/// <see cref="WpfStringType"/> defines the kind of a displayed string.
/// </summary>
public enum WpfStringType
{
    /// <summary>
    /// Zero value, so an unset field reads as Default.
    /// </summary>
    Default = 0,
    Comment = 1,
    Information = 2,
    Warning = 3,
    Error = 4,
}
