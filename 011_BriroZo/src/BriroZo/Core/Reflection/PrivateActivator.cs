/*
 * Builds a TInstance through a non-public instance constructor that matches the given arguments,
 * and throws when the created object is not a TInstance.
 */
using System.Reflection;

namespace BriroZo.Core.Reflection;

public static class PrivateActivator
{
	public static TInstance CreateInstance<TInstance>(params object[] constructorArgs)
	{
		object? obj = Activator.CreateInstance(
			typeof(TInstance), BindingFlags.NonPublic | BindingFlags.Instance, null, constructorArgs, null);

		return obj is TInstance instance
			       ? instance
			       : throw new Exception($"Cannot create type {typeof(TInstance)}");
	}
}
