/*
 * A PropertyException for writing a read-only property; the name defaults to the calling member,
 * and an explicit null throws ArgumentNullException.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;
[method: DebuggerHidden]
public class PropertyReadOnlyException([CallerMemberName] string? propertyName = null) : PropertyException($"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' is read-only");
