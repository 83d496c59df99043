using System.Reflection;

namespace BriroZo.Wpf;

public static class PackURI
{
    /// <summary>
    /// GetCallingAssembly returns the assembly of the method that called this one.
    /// </summary>
    public static string ForLocalResource(string resourcePath)
    {
        return ForResourceIn(Assembly.GetCallingAssembly(), resourcePath);
    }

    public static string ForAppResource(string resourcePath)
    {
        return ForResourceIn(Assembly.GetEntryAssembly()!, resourcePath);
    }

    public static string ForResourceIn(Assembly assembly, string resourcePath)
    {
        return BuildResourcePath(assembly.GetName().Name!, resourcePath);
    }

    public static string BuildResourcePath(string assemblyName, string resourcePath)
    {
        return $"pack://application:,,,/{assemblyName};component{resourcePath}";
    }
}
