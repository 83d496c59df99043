/*
 * Reports an object or type other than the one expected. The object overload passes the object's
 * runtime type to the Type overload, which builds the message and records in SubclassesAllowed
 * whether subclasses were acceptable.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class UnsupportedTypeException : Exception
	{
		public readonly bool SubclassesAllowed;

		private static string BuildMessage(Type expectedType, Type receivedType, bool subclassesAllowed)
		{
			var subclassesText = subclassesAllowed ? " or one if its subclasses" : string.Empty;
			return $"Expected a '{expectedType.FullName}'{subclassesText} but received a {receivedType.FullName}";
		}

		public UnsupportedTypeException(Type expectedType, object receivedObject, bool subclassesAllowed = true)
			: this(expectedType, receivedObject.GetType(), subclassesAllowed)
		{
		}

		public UnsupportedTypeException(Type expectedType, Type receivedType, bool subclassesAllowed = true)
			: base(BuildMessage(expectedType, receivedType, subclassesAllowed))
		{
			SubclassesAllowed = subclassesAllowed;
		}
	}
}
