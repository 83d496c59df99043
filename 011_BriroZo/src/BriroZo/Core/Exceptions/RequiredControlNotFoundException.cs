/*
 * The message gives the expected control type's short name and the name searched for.
 */
using System;

namespace BriroZo.Core.Exceptions
{
	public class RequiredControlNotFoundException<T> : InvalidOperationException
	{
		public RequiredControlNotFoundException(string name) : base($"Could not find a {typeof(T).Name} with name '{name}'")
		{
		}
	}
}
