/*
 * Hides System.NotSupportedException inside this namespace and appends " not supported" to the
 * item, which defaults to the caller's member name; an explicit null throws ArgumentNullException.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BriroZo.Core.Exceptions
{
	public class NotSupportedException : System.NotSupportedException
	{
		[DebuggerHidden]
		public NotSupportedException([CallerMemberName] string? notSupportedItem = null) : base(
			$"{notSupportedItem ?? throw new ArgumentNullException(nameof(notSupportedItem))} not supported")
		{
		}
	}
}
