/*
 * A PropertyException for a property changed after being set; the name defaults to the caller, and
 * an explicit null throws ArgumentNullException.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;
[method: DebuggerHidden]
public class PropertyAlreadySetException([CallerMemberName] string? propertyName = null) : PropertyException($"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' cannot be changed once set");
