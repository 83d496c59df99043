/*
 * Maps item types to FrameworkElement types marked as their editors, found by scanning assemblies
 * for the attribute, and creates editors on request with the item as their data context. First use
 * of the class scans every assembly loaded at that moment, and more can be added later through
 * ProcessAssemblies.
 */
using System.Reflection;
using System.Windows;

namespace BriroZo.Wpf.Controls.ItemEditors;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class ItemEditorForAttribute(Type itemType) : Attribute
{
    public readonly Type ItemType = itemType;
}

public static class ItemEditorManager
{
    static ItemEditorManager()
    {
        ProcessAssemblies(AppDomain.CurrentDomain.GetAssemblies());
    }
    
    public static void ProcessAssemblies(params Assembly[] assemblies)
    {
        // A later registration for the same item type replaces the earlier one.
        foreach (var assembly in assemblies)
            foreach (var type in assembly.GetTypes().Where(e => typeof(FrameworkElement).IsAssignableFrom(e)))
                foreach (var attribute in type.GetCustomAttributes<ItemEditorForAttribute>())
                    TypeEditors[attribute.ItemType] = type;
    }
    
    /// <summary>
    /// Static field initializers run before the static constructor body, so this exists when the
    /// constructor fills it.
    /// </summary>
    static Dictionary<Type, Type> TypeEditors = [];

    public static Type? GetEditorTypeForType(Type itemType)
    {
        if (itemType == null) 
            throw new ArgumentNullException(nameof(itemType));

        // Returns the first registered key the item type is assignable to, in dictionary
        // enumeration order. If both a base type and a derived type are registered, the match is
        // not guaranteed to be the most specific.
        return TypeEditors.FirstOrDefault(keyValuePair => keyValuePair.Key.IsAssignableFrom(itemType)).Value;
    }

    public static FrameworkElement? GetEditorForType(Type itemType) => (GetEditorTypeForType(itemType) is { } editorType ? Activator.CreateInstance(editorType) : null) as FrameworkElement;

    public static Type? GetEditorTypeForItem(object item) => item is not null ? GetEditorTypeForType(item.GetType()) : throw new ArgumentNullException(nameof(item));

    public static FrameworkElement? GetEditorForItem(object item)
    {
        var editor = GetEditorForType((item ?? throw new ArgumentNullException(nameof(item))).GetType());

        if (editor is not null)
            editor.DataContext = item;
        
        return editor;
    }
}
