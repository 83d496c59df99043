/*
 * InvalidOperationException for use before initialization, naming the class either by a given
 * string or by a Type's full name.
 */
using System;
using System.Diagnostics;

namespace BriroZo.Core.Exceptions
{
	public class NotInitializedException : InvalidOperationException
	{
		[DebuggerHidden]
		public NotInitializedException(string className) : base($"Class '{className}' has not yet been initialized")
		{
		}

		[DebuggerHidden]
		public NotInitializedException(Type type) : base($"'{type.FullName}' has not yet been initialized")
		{
		}
	}
}
