/*
 * Two-value enum, First or Last; First is zero, so it is the default.
 */
namespace System.Collections
{
    public enum StackPosition
    {
        First,
        Last
    }
}
