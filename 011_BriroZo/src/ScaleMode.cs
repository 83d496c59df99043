/*
 * Flag set for resizing. None is 0, and CanGrowAndShrink combines both bits to give 3.
 */
using System;

[Flags]
public enum ScaleMode
{
    None        = 0,
    CanGrow     = 1 << 0,
    CanShrink   = 1 << 1,
    CanGrowAndShrink = CanGrow | CanShrink
}
