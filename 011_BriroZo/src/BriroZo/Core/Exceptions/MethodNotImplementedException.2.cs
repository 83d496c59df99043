/*
 * A NotImplementedException whose method name defaults to the calling member; an explicitly passed
 * null name throws ArgumentNullException instead.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;
[method: DebuggerHidden]
public class MethodNotImplementedException([CallerMemberName] string? methodName = null) : NotImplementedException($"The method '{methodName ?? throw new ArgumentNullException(nameof(methodName))}' has not been implemented");
