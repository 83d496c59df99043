/*
 * A null name is not rejected here; it interpolates as empty, leaving " has not yet been set".
 */
using System;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public class PropertyNotSetException : InvalidOperationException
	{
		public PropertyNotSetException([CallerMemberName] string? propertyName = null) : base($"{propertyName} has not yet been set")
		{
		}
	}
}
