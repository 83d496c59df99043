using System;
using System.Diagnostics;
using System.MathEx;

namespace BriroZo.Core.Attributes;

/// <summary>
/// Attribute to add to properties that can be sorted with <see cref="System.ComponentModel.ListSortDirection"/> 
/// </summary>
/// <remarks>
/// Use <see cref="Grouping"/> and <see cref="Value"/> to create a "NNNN_MMMM" sort value
/// </remarks>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
public class SortValueAttribute : Attribute
{
    private static string Prep(string grouping)
        => !string.IsNullOrWhiteSpace(grouping) ? grouping.Trim() : throw new ArgumentException($"{nameof(grouping)} can't be null or whitespace-only");
    private static string Prep(int value)
    {
        // Accepts 0 through 9999 inclusive; -1 or 10000 throws ArgumentException.
        if (!value.IsInRange(0, 9999, RangeOptions.FullyInclusive)) throw new ArgumentException($"{nameof(value)} must be between 0 and 9999 inclusive");
        // Padding to four digits keeps string order numeric: 42 becomes "0042", sorting before
        // "0100".
        return value.ToString().PadLeft(4, '0');
    }
    [DebuggerHidden]
    public SortValueAttribute(string grouping) => Value = Prep(grouping);
    [DebuggerHidden]
    public SortValueAttribute(int value) => Value = Prep(value);
    /// <summary>
    /// ("Main", 7) gives "Main_0007"; the grouping is trimmed first.
    /// </summary>
    [DebuggerHidden]
    public SortValueAttribute(string grouping, int value) => Value = Prep(grouping) + "_" + Prep(value);
    public string Value { get; }
}
