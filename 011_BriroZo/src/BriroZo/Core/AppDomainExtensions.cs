using System.Reflection;

namespace BriroZo.Core;

/// <summary>
/// Extension methods for System.AppDomain.
/// </summary>
public static class AppDomainExtensions
{
    /// <summary>
    /// Returns a collection of all of the types in the AppDomain.
    /// </summary>
    /// <param name="appDomain">The application domain.</param>
    /// <returns>A collection of all of the types in the AppDomain.</returns>
    public static IEnumerable<Type> GetAllTypes(this AppDomain appDomain)
    {
        // GetAssemblies runs at call time, but each GetTypes runs lazily during enumeration. An
        // assembly with unloadable types throws ReflectionTypeLoadException only then.
        return appDomain.GetAssemblies().SelectMany((Func<Assembly, IEnumerable<Type>>)((Assembly assembly) =>
        {
            return assembly.GetTypes();
        }));
    }
}
