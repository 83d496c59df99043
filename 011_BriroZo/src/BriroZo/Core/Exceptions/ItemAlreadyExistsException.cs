/*
 * Exception with a fixed message for adding an item the collection already holds.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class ItemAlreadyExistsException : Exception
	{
		public ItemAlreadyExistsException() : base("Item already exists in the collection")
		{
		}
	}
}
