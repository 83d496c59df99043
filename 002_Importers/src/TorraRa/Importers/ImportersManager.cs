/*
 * Finds and creates the available library importers. GetLibraryImporterAssemblies lazily yields
 * the running assembly and then any "*.smimporter" files it can load from three folders: the
 * executable's folder, that folder's Importers subfolder, and the user-local data Importers
 * subfolder. Refresh gathers the types from these assemblies, creates one instance of each
 * concrete LibraryImporter subclass, and publishes them as a read-only list. The shared Default
 * instance runs Refresh in its constructor, so discovery happens the first time the class is used.
 */
using BriroZo.Core;

using TorraRa.Model;

using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

namespace TorraRa.Importers;

public class ImportersManager
{
    public ReadOnlyCollection<LibraryImporter> AllLibraryImporters { get; private set; } = new List<LibraryImporter>().AsReadOnly();

    /// <summary>
    /// Private, so instances can only be created inside this class, such as through Default.
    /// </summary>
    private ImportersManager()
    {
        Refresh();
    }

    private IEnumerable<Assembly> GetLibraryImporterAssemblies()
    {
        // Yielded first, so importers built into this assembly come before plugin importers in the
        // list.
        yield return Assembly.GetExecutingAssembly();

        const string importersDirectoryName = "Importers";

        System.IO.DirectoryInfo[] allDirectories = new System.IO.DirectoryInfo[]
        {
            ApplicationInfo.ExecutableAssembly.GetContainingDirectory(),
            ApplicationInfo.ExecutableAssembly.GetContainingDirectory().GetSubdirectory(importersDirectoryName, false),
            ApplicationInfo.UserLocalDataFolder.GetSubdirectory(importersDirectoryName, false)
        };

        foreach (System.IO.DirectoryInfo currentDirectory in allDirectories)
        {
            // Folders that do not exist are skipped rather than treated as errors.
            if (currentDirectory.Exists)
            {
                // Only the top level of each folder is searched; subfolders are ignored.
                System.IO.FileInfo[] allFiles = currentDirectory.GetFiles("*.smimporter", System.IO.SearchOption.TopDirectoryOnly);

                foreach (var currentFile in allFiles)
                {
                    Assembly? assembly = null;
                    // A file that fails to load is skipped without an error. The result is yielded
                    // outside the try because C# does not allow yield return inside a try block
                    // that has a catch.
                    try
                    {
                        assembly = Assembly.LoadFrom(currentFile.FullName);
                    }
                    catch
                    {
                    }
                    if (assembly != null)
                    {
                        yield return assembly;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each concrete subclass needs a parameterless constructor. If Activator.CreateInstance throws
    /// for any type, the whole refresh fails.
    /// </summary>
    public void Refresh()
    {
        // Assignment happens only after the whole list is built, so a construction
        // failure throws and keeps the previous list. Types that cannot load are skipped.
        AllLibraryImporters = GetLibraryImporterAssemblies()
                                    .SelectMany(assembly =>
                                    {
                                        try
                                        {
                                            return assembly.GetTypes();
                                        }
                                        catch (ReflectionTypeLoadException e)
                                        {
                                            // Types that failed to load appear as null entries in
                                            // Types. OfType<Type> removes them and keeps the ones
                                            // that loaded.
                                            return e.Types.OfType<Type>().ToArray();
                                        }
                                    })
                                    .Where(type => type.IsAssignableTo(typeof(LibraryImporter)) && (type.IsAbstract == false))
                                    .Select(type => (LibraryImporter)Activator.CreateInstance(type)!)
                                    .ToList()
                                    .AsReadOnly();
    }

    /// <summary>
    /// Created during type initialization, so an exception from Refresh here is reported as a type
    /// initialization failure.
    /// </summary>
    public static ImportersManager Default = new();
}
