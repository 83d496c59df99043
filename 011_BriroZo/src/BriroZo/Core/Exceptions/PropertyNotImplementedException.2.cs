/*
 * A NotImplementedException, not a PropertyException, for an unimplemented property; the name
 * defaults to the calling member, and an explicit null throws ArgumentNullException.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;
[method: DebuggerHidden]
public class PropertyNotImplementedException([CallerMemberName] string? propertyName = null) : NotImplementedException($"The property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' has not been implemented");
