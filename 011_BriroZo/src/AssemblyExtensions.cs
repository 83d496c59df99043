/*
 * Reads descriptive metadata, embedded resources, on-disk location and type lists from an
 * Assembly. The metadata getters use null-conditional chains, so a null assembly or a missing
 * attribute yields null rather than an exception. The resource, file and type helpers call the
 * assembly directly, so they need a non-null instance.
 */
using System.Collections;
using System.IO;
using System.Reflection;

// ReSharper disable once CheckNamespace

/// <summary>
/// Assembly related extension methods grouped into a custom static class
/// </summary>
public static class AssemblyExtensions {
    public static string? GetCompanyName(this Assembly assembly) => assembly?.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;

    public static string? GetProductName (this Assembly assembly) => assembly?.GetCustomAttribute<AssemblyProductAttribute>()?.Product;

    public static string? GetTitle (this Assembly assembly) => assembly?.GetCustomAttribute<AssemblyTitleAttribute>()?.Title;

    public static string? GetDescription (this Assembly assembly) => assembly?.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;

    public static string? GetCopyrightNotice (this Assembly assembly)
        => assembly?.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;

    /// <summary>
    /// The version comes from the assembly's name (major.minor.build.revision), not from the
    /// file-version attribute read by GetFileVersion.
    /// </summary>
    public static string? GetVersion (this Assembly assembly) => assembly?.GetName().Version?.ToString();

    public static string? GetFileVersion (this Assembly assembly)
        => assembly?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;

    /// <summary>
    /// Returns null when no manifest resource matches resourcePath; a null assembly throws here
    /// because it is dereferenced without a null check.
    /// </summary>
    public static string? GetEmbeddedResourceAsString (this Assembly assembly, string resourcePath) {
        using Stream? stream = assembly.GetManifestResourceStream(resourcePath);

        if (stream == null) {
            return null;
        }

        StreamReader streamReader = new StreamReader(stream);
        // ReadToEnd finishes before the using declaration disposes the stream at method exit, so
        // the whole text is returned.
        return streamReader.ReadToEnd();
    }

    public static FileInfo GetAssemblyFile (this Assembly assembly) => new(assembly.Location);

    public static DirectoryInfo GetContainingDirectory (this Assembly assembly) => assembly.GetAssemblyFile().Directory!;
    
    /// <summary>
    /// Lazy iterator: GetTypes runs only when enumeration starts. Interfaces count as abstract in
    /// reflection, so by default they and abstract classes are skipped. TAssignableTo itself is
    /// yielded when it is concrete and in this assembly.
    /// </summary>
    public static IEnumerable<Type> GetTypesAssignableTo<TAssignableTo> (this Assembly assembly, bool includeAbstract = false) {
        foreach (Type type in assembly.GetTypes()) {
            if (type.IsAbstract && !includeAbstract) {
                continue;
            }

            if (type.IsAssignableTo(typeof(TAssignableTo))) {
                yield return type;
            }
        }
    }
}
