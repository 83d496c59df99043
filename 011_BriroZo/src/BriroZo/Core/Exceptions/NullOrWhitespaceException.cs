/*
 * The message names the rejected value, "Value" unless another name is passed.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class NullOrWhitespaceException : Exception
	{
		public NullOrWhitespaceException(string valueName = "Value") : base($"'{valueName}' cannot be null, empty or whitespace-only")
		{
		}
	}
}
