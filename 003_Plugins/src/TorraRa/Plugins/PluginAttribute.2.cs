/*
 * Marks a class as a plugin with a display name, optional description and global and disabled
 * flags, which FromType reads back from a type.
 */
using BriroZo.Core;

namespace TorraRa.Plugins;

/// <summary>
/// At most one per class and not inherited, so a subclass of a plugin needs its own attribute to
/// count as one.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class PluginAttribute : Attribute
{
	public PluginAttribute(string name, string? description = null, bool isGlobal = false, bool isDisabled = false)
	{
		Name = name;
		Description = description;
		IsGlobal = isGlobal;
		IsDisabled = isDisabled;
	}

	public string Name { get; }
	public string? Description { get; }
	public bool IsGlobal { get; }
	public bool IsDisabled { get; }

	public static PluginAttribute? FromType(Type type) => type.GetCustomAttribute<PluginAttribute>();
}
