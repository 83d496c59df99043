using System.Reflection;

namespace BriroZo.Wpf
{
	public static class PackURI
	{
		/// <summary>
		/// GetCallingAssembly points at the direct caller, so inlining or wrapping this call can
		/// change the assembly it resolves.
		/// </summary>
		public static string ForLocalResource(string resourcePath) => ForResourceIn(Assembly.GetCallingAssembly(), resourcePath);
		public static string ForAppResource (string resourcePath) => ForResourceIn(Assembly.GetEntryAssembly()!, resourcePath);
		public static string ForResourceIn(Assembly assembly, string resourcePath) => BuildResourcePath(assembly.GetName().Name, resourcePath);
		/// <summary>
		/// The resource path must start with "/", since it is appended straight after ";component".
		/// </summary>
		public static string BuildResourcePath(string? assemblyName, string resourcePath) => $"pack://application:,,,/{assemblyName};component{resourcePath}";
	}
}
