/*
 * Two exceptions whose property name defaults to the calling member; the first throws
 * ArgumentNullException on an explicit null, while PropertyNotSetException just concatenates, so
 * null gives " has not yet been set".
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions;

[method: DebuggerHidden]
public class InvalidPropertyValueException([CallerMemberName] string? propertyName = null) : PropertyException($"Invalid value for '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}'.");

public class PropertyNotSetException([CallerMemberName] string? propertyName = null) : InvalidOperationException(propertyName + " has not yet been set");
