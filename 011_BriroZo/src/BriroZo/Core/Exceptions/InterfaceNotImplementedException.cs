/*
 * NotImplementedException naming an interface; a null name throws ArgumentNullException while the
 * message is built.
 */
using System;
using System.Diagnostics;

namespace BriroZo.Core.Exceptions
{
	public class InterfaceNotImplementedException : NotImplementedException
	{
		[DebuggerHidden]
		public InterfaceNotImplementedException(string interfaceName)
			: base($"The interface '{interfaceName ?? throw new ArgumentNullException(nameof(interfaceName))}' has not been implemented")
		{
		}
	}
}
