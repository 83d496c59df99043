/*
 * InvalidOperationException for a failed rename, optionally wrapping the exception that caused it.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class RenameException : InvalidOperationException
	{
		public RenameException(
			string message,
			Exception? ex = null)
			: base(message, ex)
		{
		}
	}
}
