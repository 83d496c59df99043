/*
 * Flag set of release stages. NotAvailable is zero, and Available sets every stage bit.
 */
using System;

namespace BriroZo.Core.Attributes;

[Flags]
public enum RuntimeAvailability
{
    NotAvailable = 0,

    Internal = 1 << 0,
    Debug = 1 << 1,
    Alpha = 1 << 2,
    Beta = 1 << 3,
    Release = 1 << 4,

    Available = 255,
}
