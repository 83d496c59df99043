using System;

namespace BriroZo.Core;

[Flags]
public enum NumericOptions
{
    AllowPositives = 1 << 0,
    AllowNegatives = 1 << 1,
    AllowZero      = 1 << 2,

    // The names ParseUtil's callers use. AllowEmpty is the blank bit alone.
    AllowPositive  = AllowPositives,
    NonNegative    = AllowPositives | AllowZero,
    AllowEmpty     = 1 << 3,

    AllowBlank     = 12,
    /// <summary>
    /// The complement of 12 sets every other bit, so the value is negative.
    /// </summary>
    AllowNonBlank  = ~(AllowBlank),

    /// <summary>
    /// Every bit is set here, so AllowAll equals -1.
    /// </summary>
    AllowAll       = AllowNonBlank | AllowBlank,
}
