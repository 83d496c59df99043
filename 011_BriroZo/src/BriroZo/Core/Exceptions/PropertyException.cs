/*
 * Common base for exceptions about a single property, so catching PropertyException handles every
 * one of them. Each subclass takes the property name, filled in with the calling member's name
 * when omitted, and builds the message for its own case. An explicit null name throws
 * ArgumentNullException while the base call is built.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public abstract class PropertyException : Exception
	{
		protected PropertyException(string message) : base(message)
		{
		}
	}

	public class PropertyNullException : PropertyException
	{
		/// <summary>
		/// Thrown from inside a property accessor, the compiler-supplied name is that property's
		/// name, so callers usually pass nothing.
		/// </summary>
		[DebuggerHidden]
		public PropertyNullException([CallerMemberName] string? propertyName = null) : base(
			$"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' does not support nulls")
		{
		}
	}

	public class PropertyNotInitializedException : PropertyException
	{
		[DebuggerHidden]
		public PropertyNotInitializedException([CallerMemberName] string? propertyName = null) : base(
			$"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' is not yet initialized")
		{
		}
	}

	public class PropertyReadOnlyException : PropertyException
	{
		[DebuggerHidden]
		public PropertyReadOnlyException([CallerMemberName] string? propertyName = null) : base(
			$"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' is read-only")
		{
		}
	}

	public class PropertyAlreadySetException : PropertyException
	{
		[DebuggerHidden]
		public PropertyAlreadySetException([CallerMemberName] string? propertyName = null) : base(
			$"Property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' cannot be changed once set")
		{
		}
	}

	public class InvalidPropertyValueException : PropertyException
	{
		/// <summary>
		/// This is the only message in this file that ends with a period.
		/// </summary>
		[DebuggerHidden]
		public InvalidPropertyValueException([CallerMemberName] string? propertyName = null) : base(
			$"Invalid value for '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}'.")
		{
		}
	}
}
