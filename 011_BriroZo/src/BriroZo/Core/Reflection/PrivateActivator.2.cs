/*
 * Builds an instance of TInstance through one of its non-public instance constructors, matched to
 * the given arguments, and throws if the created object is not a TInstance.
 */
using System.Reflection;

namespace BriroZo.Core.Reflection;
public static class PrivateActivator
{
    public static TInstance CreateInstance<TInstance>(params object[] constructorArgs)
    {
        var tempInstance = Activator.CreateInstance(typeof(TInstance), BindingFlags.NonPublic | BindingFlags.Instance, null, constructorArgs, null);

        if (tempInstance is TInstance instance)
            return instance;
        else
            throw new Exception($"Cannot create type {typeof(TInstance)}");
    }
}
