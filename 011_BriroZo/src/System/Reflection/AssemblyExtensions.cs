namespace System.Reflection;

public static class AssemblyExtensions
{
	public static string? GetCompanyName(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
	}

	public static string? GetProductName(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
	}

	public static string? GetTitle(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;
	}

	public static string? GetDescription(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;
	}

	public static string? GetCopyrightNotice(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
	}

	public static string? GetVersion(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		// This version comes from the assembly identity, which can differ from the string returned
		// by GetFileVersion.
		return assembly.GetName().Version?.ToString();
	}

	public static string? GetFileVersion(this Assembly assembly)
	{
		if (assembly is null)
			return null;

		return assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
	}

	public static string? GetEmbeddedResourceAsString(this Assembly assembly, string resourcePath)
	{
		// resourcePath must be the full manifest resource name; an unknown name yields a null
		// stream and a null result. The using declarations dispose the reader and the stream when
		// the method returns.
		using var resourceStream = assembly.GetManifestResourceStream(resourcePath);
		if (resourceStream is null)
			return null;

		using var streamReader = new IO.StreamReader(resourceStream);
		return streamReader.ReadToEnd();
	}
	public static IO.FileInfo GetAssemblyFile(this Assembly assembly) => new IO.FileInfo(assembly.Location);
	public static IO.DirectoryInfo? GetContainingDirectory(this Assembly assembly) => assembly.GetAssemblyFile().Directory;

	public static IEnumerable<Type> GetTypesAssignableTo<TAssignableTo>(this Assembly assembly, bool includeAbstract = false)
	{
		// As an iterator, nothing runs until enumeration. Exceptions from GetTypes, such as
		// ReflectionTypeLoadException, surface at that point.
		foreach (Type definedType in assembly.GetTypes())
		{
			// Interfaces report IsAbstract as true, so they are excluded along with abstract
			// classes unless includeAbstract is set.
			if (!definedType.IsAbstract || includeAbstract)
			{
				if (definedType.IsAssignableTo(typeof(TAssignableTo)))
					yield return definedType;
			}

		}
	}
}
