using System;

namespace BriroZo.Core
{
    public interface ISupportsMultiMode
    {
        ModeManager ModeManager { get; }
        void ModeChanged();
    }

    /// <summary>
    /// Specifies permissible characters for the input of the <see cref="NumericTextBox"/>.
    /// </summary>
    [Flags]
    public enum NumericOptions
    {
        /// <remarks>
        /// Allows Numeric characters 0-9 period decimals.
        /// </remarks>
        AllowPositives = 0b_0001,

        /// <remarks>
        /// Allows a leading dash prefix to indicate a negative number.
        /// </remarks>
        AllowNegatives = 0b_0010,

        /// <remarks>
        /// Allows Numeric character zero and elides invalid leading zeros and any whole number decimals 0.n becomes .n but .0 becomes 0.n.
        /// </remarks>
        AllowZero = 0b_0100,

        /// <remarks>
        /// Allows empty strings. Unlike the other options, this option doesn't insert anything until the <see cref="NumericTextBox.Text"/> property is changed.
        /// </remarks>
        AllowBlank = 0b_1100,

        /// <summary>
        /// AllowBlank (0b1100) shares the AllowZero bit, so its complement also clears AllowZero,
        /// keeping positives and negatives.
        /// </summary>
        AllowNonBlank = ~AllowBlank,
        /// <summary>
        /// Every bit is set, including bits that no member names.
        /// </summary>
        AllowAll = ~0b_0000,
    }
}

/// <summary>
/// Specifies how a wrapping item may adjust the size of the item being scaled.
/// </summary>
[Flags]
public enum ScaleMode
{
    None = 0,
    CanGrow = 0b_0001,
    CanShrink = 0b_0010,
    /// <summary>
    /// Equals CanGrow | CanShrink, so HasFlag on either single flag is true.
    /// </summary>
    CanGrowAndShrink = 0b_0011,
}
