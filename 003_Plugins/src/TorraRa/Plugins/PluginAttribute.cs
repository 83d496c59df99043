using System;

namespace TorraRa.Plugins;

/// <summary>
/// Defines a plugin. Apply this to every plugin class.
/// </summary>
/// <remarks>
/// Defines the attribute for a plugin.
/// </remarks>
/// <param name="name">Plugin name.</param>
/// <param name="description">Plugin description.</param>
/// <param name="isGlobal">Is global.</param>
/// <param name="isDisabled">Is disabled.</param>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class PluginAttribute(string name, string? description = null, bool isGlobal = false,
                             bool isDisabled = false) : Attribute
{
    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; } = name;

    /// <summary>
    /// Gets the description.
    /// </summary>
    public string? Description { get; } = description;

    /// <summary>
    /// Gets whether the plugin is global (and can be used with any document type).
    /// </summary>
    public bool IsGlobal { get; } = isGlobal;

    /// <summary>
    /// Gets whether the plugin is disabled.
    /// </summary>
    public bool IsDisabled { get; } = isDisabled;

    /// <summary>
    /// Gets plugin attributes from the specified type.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <returns></returns>
    public static PluginAttribute? FromType(Type type) => type.GetCustomAttribute<PluginAttribute>();
}
