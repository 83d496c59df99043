/*
 * The message gives the full names of the required attribute type and of the type lacking it.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class MissingAttributeException<TAttribute> : Exception where TAttribute : Attribute
	{
		public MissingAttributeException(Type targetType) : base(
			$"Missing {typeof(TAttribute).FullName} on {targetType.FullName}")
		{
		}
	}
}
