/*
 * Lower-cases keyType into the message, so "Name" gives "An item with the same name already
 * exists".
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class DuplicateKeyException : Exception
	{
		public DuplicateKeyException(string keyType) : base($"An item with the same {keyType.ToLower()} already exists")
		{
		}
	}
}
