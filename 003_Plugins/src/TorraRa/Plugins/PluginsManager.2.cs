/*
 * Finds plugin types in the running assembly and in *.smplugin files and keeps their PluginInfo
 * list sorted by name. The shared Default instance scans once when constructed; Refresh rescans
 * and replaces the whole list, and GetPluginByID searches whatever list is current.
 */
using BriroZo.Core;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

namespace TorraRa.Plugins;

public class PluginsManager
{
	public static PluginsManager Default = new();

	public ReadOnlyCollection<PluginInfo> AllPluginInfos { get; private set; } = new([]);

	private PluginsManager() => Refresh();

	private IEnumerable<Assembly> GetPluginAssemblies()
	{
		// The executing assembly always comes first.
		yield return Assembly.GetExecutingAssembly();

		string PluginsSubdir = "Plugins";
		// Searches the executable's folder, its Plugins subfolder and Plugins under the user's
		// local data folder; none is created if missing.
		var directories = new DirectoryInfo[] {
			ApplicationInfo.ExecutableAssembly.GetContainingDirectory(),
			ApplicationInfo.ExecutableAssembly.GetContainingDirectory().GetSubdirectory(PluginsSubdir, createIfNotExists: false),
			ApplicationInfo.UserLocalDataFolder.GetSubdirectory(PluginsSubdir, createIfNotExists: false)
		};
		foreach (var directory in directories)
		{
			if (!directory.Exists)
				continue;

			foreach (var fileInfo in directory.GetFiles("*.smplugin", SearchOption.TopDirectoryOnly))
			{
				Assembly? assembly = null;
				// A file that fails to load is skipped without error.
				try { assembly = Assembly.LoadFrom(fileInfo.FullName); }
				catch { }
				if (assembly is not null)
					yield return assembly;
			}
		}
	}

	public void Refresh()
	{
		// Distinct uses record value equality, so it drops only entries that match in record type
		// and every property.
		AllPluginInfos = GetPluginAssemblies()
			.SelectMany(GetLoadableTypes)
			.Select(PluginInfo.TryCreate)
			.OfType<PluginInfo>()
			.Distinct()
			.OrderBy(pluginInfo => pluginInfo.Name)
			.ToList()
			.AsReadOnly();
	}

	private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
	{
		// When some types fail to load, keeps the ones that did; OfType drops the null slots for
		// the failed ones.
		try { return assembly.GetTypes(); }
		catch (ReflectionTypeLoadException e) { return e.Types.OfType<Type>(); }
	}

	public PluginInfo? GetPluginByID(string pluginID)
	{
		if (pluginID is null)
			return null;

		// Returns the first match; since IDs can repeat, the one with the alphabetically earliest
		// Name wins.
		return AllPluginInfos.FirstOrDefault(pluginInfo => pluginInfo.ID == pluginID);
	}
}
