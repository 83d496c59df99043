namespace TorraRa.Model;

/// <summary>
/// Specifies the position of page breaks for print layout.
/// </summary>
public enum PageBreak
{
    None = 0,
    Before = 1,
    After = 2,
    /// <summary>
    /// Equals Before | After (1 | 2 = 3), though the enum is not marked Flags.
    /// </summary>
    BeforeAndAfter = 3
}
