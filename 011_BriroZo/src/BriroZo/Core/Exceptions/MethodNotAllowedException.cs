/*
 * InvalidOperationException naming a disallowed method; when no argument is passed the compiler
 * supplies the caller's member name, and an explicit null throws ArgumentNullException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public class MethodNotAllowedException : InvalidOperationException
	{
		[DebuggerHidden]
		public MethodNotAllowedException([CallerMemberName] string? methodName = null) : base(
			$"The method '{methodName ?? throw new ArgumentNullException(nameof(methodName))}' is not allowed")
		{
		}
	}
}
