/*
 * Finds importer types in this assembly and in plugin files ending in ".smimporter", then creates
 * one instance of each. Assemblies are produced lazily from up to three folders, and their types
 * are read even when some of them fail to load. Concrete types assignable to LibraryImporter are
 * built through their parameterless constructors. The shared instance runs this scan once when it
 * is built, and callers can rescan with Refresh.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

using BriroZo.Core;

namespace TorraRa.Importers;

public class ImportersManager
{
	public static ImportersManager Default = new();

	public ReadOnlyCollection<LibraryImporter> AllLibraryImporters { get; private set; } = new(new List<LibraryImporter>());

	private ImportersManager() => Refresh();

	private IEnumerable<Assembly> GetLibraryImporterAssemblies()
	{
		// Yielded first, so built-in importers come before any plugin importers in the list.
		yield return Assembly.GetExecutingAssembly();

		const string folder = "Importers";

		DirectoryInfo[] possibleImporterDirectories =
		[
            ApplicationInfo.ExecutableAssembly.GetContainingDirectory(),
			ApplicationInfo.ExecutableAssembly.GetContainingDirectory().GetSubdirectory(folder),
			ApplicationInfo.UserLocalDataFolder.GetSubdirectory(folder)
		];

        foreach( var potentialLocation in possibleImporterDirectories )
		{
			if( potentialLocation.Exists ) {
				FileInfo[] files = potentialLocation.GetFiles("*.smimporter", SearchOption.TopDirectoryOnly);

				foreach( var file in files ) {
					Assembly? a = null;
					// Files that cannot be loaded are skipped silently rather than stopping the
					// scan.
					try {
						a = Assembly.LoadFrom(file.FullName);
					}
					catch { }

					if( a != null )
						yield return a;
				}
			}
		}
	}
	public void Refresh()
	{
		// Interfaces count as abstract and are filtered out. If any constructor throws, the
		// property keeps its previous list.
		AllLibraryImporters = GetLibraryImporterAssemblies().SelectMany(GetLoadableTypes)
											.Where(type => type.IsAssignableTo(typeof(LibraryImporter)) && !type.IsAbstract)
											.Select(type => (LibraryImporter)Activator.CreateInstance(type)!)
											.ToList().AsReadOnly();
	}

	private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
	{
		// Types that failed to load appear as null entries in e.Types, and OfType drops them.
		try { return assembly.GetTypes(); }
		catch (ReflectionTypeLoadException e) { return e.Types.OfType<Type>(); }
	}
}
