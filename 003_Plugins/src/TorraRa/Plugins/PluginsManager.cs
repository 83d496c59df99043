using BriroZo.Core;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TorraRa.Plugins;

/// <summary>
/// Manages plugins.
/// </summary>
public class PluginsManager
{
    /// <summary>
    /// Gets the all plugins.
    /// </summary>
    public ReadOnlyCollection<PluginInfo> AllPluginInfos { get; private set; } = new([]);

    /// <summary>
    /// Gets or sets the default plugins manager.
    /// </summary>
    public static PluginsManager Default = new();

    /// <summary>
    /// The first use of Default builds the manager, and that scans for plugins at once.
    /// </summary>
    private PluginsManager() => Refresh();

    // Plugins can be in one of four places:
    // - Within the 'plugin' project itself (base case) - any plugins that don't need to be more dynamic, and
    //   are 'core' to the 'plugin' software
    // - Within the folder containing the main executable
    // - Within a 'Plugins' subfolder of the executable folder
    // - Within a 'Plugins' subfolder of the user's local application data folder
    private IEnumerable<Assembly> GetPluginAssemblies()
    {
        // The assembly in this project's base case - none of the plug-ins in this project will be dynamic
        yield return System.Reflection.Assembly.GetExecutingAssembly();

        // Load 'smplugin' plugins from 
        // - the bin or executable root folder
        // - the executable root's 'Plugins' folder
        // - the user's local data folder's 'Plugins' folder

        const string FolderName = "Plugins";
        
        // Folders are searched in this order: the executable folder, its Plugins subfolder, then
        // the per-user Plugins subfolder.
        DirectoryInfo[] searchFolders =
        [
            ApplicationInfo.ExecutableAssembly.GetContainingDirectory(),
            ApplicationInfo.ExecutableAssembly.GetContainingDirectory().GetSubdirectory(FolderName),
            ApplicationInfo.UserLocalDataFolder.GetSubdirectory(FolderName)
        ];

        foreach (var searchFolder in searchFolders)
        {
            // A missing folder is skipped, so only existing folders need to be present.
            if (!searchFolder.Exists) continue;

            // Only files directly in the folder with the .smplugin extension are loaded.
            // Subfolders are not searched.
            FileInfo[] pluginFiles = searchFolder.GetFiles("*.smplugin", SearchOption.TopDirectoryOnly);
            foreach (var pluginFile in pluginFiles)
            {
                // C# does not allow yield return inside a try block that has a catch clause, so
                // the assembly is held here and yielded after the try.
                Assembly? assembly = null;
                try
                {
                    // A file that fails to load is skipped, so one bad add-in does not stop the
                    // others from being found.
                    assembly = Assembly.LoadFrom(pluginFile.FullName);
                }
                catch
                {

                }
                if (assembly is not null) yield return assembly;
            }
        }
    }

    /// <summary>
    /// Refreshes the all plugins collection by trying to find new plugins & clearing old ones.
    /// </summary>
    public void Refresh()
    {
        // This builds a new sorted, de-duplicated collection and assigns it. Anything holding the
        // previous collection keeps that old snapshot.
        AllPluginInfos = GetPluginAssemblies().SelectMany(GetLoadableTypes)
                                              .Select(PluginInfo.TryCreate)
                                              .OfType<PluginInfo>()
                                              .Distinct()
                                              .OrderBy(pluginInfo => pluginInfo.Name)
                                              .ToList()
                                              .AsReadOnly();
    }

    // Returns the types of the assembly that could be loaded, skipping those whose dependencies are missing.
    private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
            return ex.Types.OfType<Type>();
        }
    }

    /// <summary>
    /// Gets the plugin info for the specified plugin ID.
    /// </summary>
    /// <param name="pluginID">Plugin identifier.</param>
    /// <returns></returns>
    public PluginInfo? GetPluginByID(string? pluginID)
    {
        // A null ID returns null without searching.
        if (pluginID is null) return null;
        // When two plugins share an ID, the first in name order is returned.
        return AllPluginInfos.FirstOrDefault(pluginInfo => pluginInfo.ID == pluginID);
    }
}
