/*
 * Describes one plugin class found by reflection. TryCreate rejects non-classes, abstract classes
 * and unmarked types, then copies the attribute's values, choosing the TextGenerator.Info subtype
 * for TextGenerator subclasses so those can be shown as dialogs.
 */
using BriroZo.Core;

namespace TorraRa.Plugins;

public record PluginInfo
{
	public static PluginInfo? TryCreate(Type type)
	{
		if (!type.IsClass || type.IsAbstract)
			return null;

		var attribute = type.GetCustomAttribute<PluginAttribute>();
		if (attribute == null)
			return null;

		if (type.IsAssignableTo(typeof(TextGenerator)))
			return new TextGenerator.Info(type, attribute);
		else
			return new PluginInfo(type, attribute);
	}

	protected PluginInfo(Type pluginType, PluginAttribute attribute)
	{
		// The bare type name without namespace, so same-named classes in different namespaces get
		// the same ID.
		ID = pluginType.Name;
		PluginType = pluginType;
		Name = attribute.Name;
		Description = attribute.Description;
		IsGlobal = attribute.IsGlobal;
		IsDisabled = attribute.IsDisabled;
	}

	public string ID { get; }
	public Type PluginType { get; }
	public string Name { get; }
	public string? Description { get; }
	public bool IsGlobal { get; }
	public bool IsDisabled { get; }
}
