/*
 * Two positions with explicit values, First 0 and Last 1, declared in the System.Collections
 * namespace.
 */
namespace System.Collections;

public enum StackPosition
{
    First = 0,
    Last = 1,
}
