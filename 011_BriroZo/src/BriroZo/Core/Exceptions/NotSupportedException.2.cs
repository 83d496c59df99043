/*
 * This type shadows System.NotSupportedException in this namespace and appends " not supported" to
 * an item name that defaults to the caller; the two subclasses pass fixed names, giving
 * "Duplicates not supported".
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;
[method: DebuggerHidden]
public class NotSupportedException([CallerMemberName] string? notSupportedItem = null) : System.NotSupportedException((notSupportedItem ?? throw new ArgumentNullException(nameof(notSupportedItem))) + " not supported");
public class DuplicatesNotSupportedException() : NotSupportedException("Duplicates");
public class NullsNotSupportedException() : NotSupportedException("Nulls");
