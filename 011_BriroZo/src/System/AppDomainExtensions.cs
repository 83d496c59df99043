using System.Collections.Generic;
using System.Linq;

namespace System;

/// <summary>
/// Extensions for the <see cref="AppDomain"/> type.
/// </summary>
public static class AppDomainExtensions
{
    /// <summary>
    /// Gets all the types available in a given <paramref name="appDomain"/>.
    /// </summary>
    /// <param name="appDomain">An application domain.</param>
    /// <returns>An <see cref="IEnumerable{Type}"/> instance with all types available in <paramref name="appDomain"/>.</returns>
    public static IEnumerable<Type> GetAllTypes(this AppDomain appDomain) =>
        appDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes());
}
