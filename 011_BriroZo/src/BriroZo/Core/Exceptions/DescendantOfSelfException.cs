/*
 * Exception with a fixed message for an item placed beneath itself.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class DescendantOfSelfException : Exception
	{
		public DescendantOfSelfException() : base("Item cannot be a descendant of itself")
		{
		}
	}
}
