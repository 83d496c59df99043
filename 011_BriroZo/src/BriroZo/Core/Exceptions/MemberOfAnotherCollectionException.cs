/*
 * Fixed-message exception for an item that already belongs to a different collection.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class MemberOfAnotherCollectionException : Exception
	{
		public MemberOfAnotherCollectionException() : base("Item already a member of another collection")
		{
		}
	}
}
