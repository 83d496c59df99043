using System;

namespace BriroZo.Wpf.Controls.ItemEditors;

/// <summary>
/// Attribute to define for which types a
/// control can be used as an item editor.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class ItemEditorForAttribute : Attribute
{
    /// <summary>
    /// Lookup matches this type and any type derived from or implementing it. The attribute is not
    /// inherited by subclasses of the editor.
    /// </summary>
    public readonly Type ItemType;

    public ItemEditorForAttribute(Type itemType)
    {
        ItemType = itemType;
    }
}
