using System;

namespace TorraRa.Plugins;

/// <summary>
/// Defines the base PluginInfo record.
/// </summary>
public record PluginInfo
{
    /// <summary>
    /// Plugin lists call Distinct on these records, so two entries are equal only when every one of
    /// these fields is equal.
    /// </summary>
    private readonly string id;
    private readonly Type pluginType;
    private readonly string name;
    private readonly string? description;
    private readonly bool isGlobal;
    private readonly bool isDisabled;

    /// <summary>
    /// Creates a new plugin info object.
    /// </summary>
    /// <param name="pluginType">Plugin type.</param>
    /// <param name="attribute">Plugin attribute.</param>
    protected PluginInfo(Type pluginType, PluginAttribute attribute)
    {
        // The ID is the simple type name, so classes with the same name in different namespaces or
        // add-in files share one ID.
        id = pluginType.Name;
        this.pluginType = pluginType;
        name = attribute.Name;
        description = attribute.Description;
        isGlobal = attribute.IsGlobal;
        isDisabled = attribute.IsDisabled;
    }

    /// <summary>
    /// Tries to create a PluginInfo from the specified type.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <returns></returns>
    public static PluginInfo? TryCreate(Type type)
    {
        // Interfaces, structs and abstract classes cannot be created as plugins, so they are
        // skipped.
        if (!type.IsClass || type.IsAbstract) return null;
        if (type.GetCustomAttribute<PluginAttribute>() is not PluginAttribute attribute) return null;
        // Text generators get the Info subtype, which can open their dialog; other plugins get the
        // base record.
        if (type.IsAssignableTo(typeof(TextGenerator))) return new TextGenerator.Info(type, attribute);
        return new(type, attribute);
    }

    /// <summary>
    /// Gets the ID.
    /// </summary>
    public string ID => id;

    /// <summary>
    /// Gets the plugin type.
    /// </summary>
    public Type PluginType => pluginType;

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name => name;

    /// <summary>
    /// Gets the description.
    /// </summary>
    public string? Description => description;

    /// <summary>
    /// Gets whether the plugin is global (and can be used with any document type).
    /// </summary>
    public bool IsGlobal => isGlobal;

    /// <summary>
    /// Gets whether the plugin is disabled.
    /// </summary>
    public bool IsDisabled => isDisabled;
}
