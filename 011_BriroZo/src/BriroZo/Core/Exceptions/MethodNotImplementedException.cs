/*
 * NotImplementedException naming the method, taken from the caller's member name when omitted; an
 * explicit null throws ArgumentNullException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public class MethodNotImplementedException : NotImplementedException
	{
		[DebuggerHidden]
		public MethodNotImplementedException([CallerMemberName] string? methodName = null)
			: base($"The method '{methodName ?? throw new ArgumentNullException(nameof(methodName))}' has not been implemented")
		{
		}
	}
}
