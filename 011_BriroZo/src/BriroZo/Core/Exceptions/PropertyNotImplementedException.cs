/*
 * NotImplementedException naming a property, supplied from the calling member when omitted; an
 * explicit null throws ArgumentNullException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public class PropertyNotImplementedException : NotImplementedException
	{
		[DebuggerHidden]
		public PropertyNotImplementedException([CallerMemberName] string? propertyName = null) : base(
			$"The property '{propertyName ?? throw new ArgumentNullException(nameof(propertyName))}' has not been implemented")
		{
		}
	}
}
