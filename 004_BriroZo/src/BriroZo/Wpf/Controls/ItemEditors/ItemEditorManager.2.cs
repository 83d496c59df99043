/*
 * Maps item types to the FrameworkElement types that edit them, by reflecting over assemblies for
 * ItemEditorForAttribute. The static constructor scans every assembly loaded at that moment.
 * ProcessAssemblies can be called again later to register more editors. A lookup returns the first
 * registered item type that the requested type can be assigned to, so an editor registered for a
 * base type or interface also serves derived types. When several keys match, dictionary
 * enumeration order decides which editor wins. The Get*Editor methods create the editor through
 * its parameterless constructor, and the item overload also binds the item as DataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace BriroZo.Wpf.Controls.ItemEditors
{
    /// <summary>
    /// Class to manage item editors.
    /// </summary>
    public static class ItemEditorManager
    {
        #region Type Editors
        
        /// <summary>
        /// Key is the edited item type; value is the editor element type.
        /// </summary>
        private static Dictionary<Type, Type> TypeEditors;

        static ItemEditorManager()
        {
            TypeEditors = new Dictionary<Type, Type>();
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            ProcessAssemblies(assemblies);
        }

        public static void ProcessAssemblies(params Assembly[] assemblies)
        {
            foreach (Assembly assembly in assemblies)
            {
                var types = assembly.GetTypes().Where(t => typeof(FrameworkElement).IsAssignableFrom(t));
                foreach (var elementType in types)
                {
                    var customAttributes = elementType.GetCustomAttributes<ItemEditorForAttribute>();
                    foreach (var customAttribute in customAttributes)
                    {
                        // The indexer overwrites existing entries, so when two editors claim the
                        // same item type, the last one processed wins.
                        TypeEditors[customAttribute.ItemType] = elementType;
                    }
                }
            }
        }

        #endregion

        #region GetEditorType to get a editor for certain types.

        /// <summary>
        /// Get the editor type for a given type.
        /// </summary>
        public static Type GetEditorTypeForType(Type itemType)
        {
            if (itemType == null) throw new ArgumentNullException("itemType");

            // When no key matches, FirstOrDefault yields a default pair whose Value is null, so
            // the method returns null instead of throwing.
            var kvp = TypeEditors.FirstOrDefault(keyValuePair => keyValuePair.Key.IsAssignableFrom(itemType));
            return kvp.Value;
        }

        /// <summary>
        /// Get the editor for a given type.
        /// </summary>
        public static FrameworkElement GetEditorForType(Type itemType)
        {
            if (itemType == null) throw new ArgumentNullException("itemType");
            var editorType = GetEditorTypeForType(itemType);
            // Every registered type is a FrameworkElement because of the filter in
            // ProcessAssemblies, and it must have a public parameterless constructor for
            // Activator.
            return editorType != null ? Activator.CreateInstance(editorType) as FrameworkElement : null;
        }

        #endregion

        #region Methods to get a editor for an item.

        /// <summary>
        /// Get the editor type for a given item.
        /// </summary>
        public static Type GetEditorTypeForItem(object item)
        {
            if (item == null) throw new ArgumentNullException("item");
            return GetEditorTypeForType(item.GetType());
        }

        /// <summary>
        /// Get the editor for a given item.
        /// </summary>
        public static FrameworkElement GetEditorForItem(object item)
        {
            if (item == null) throw new ArgumentNullException("item");
            var editor = GetEditorForType(item.GetType());
            // Binds the editor to the item so its bindings resolve against that item.
            if (editor != null) editor.DataContext = item;
            return editor;
        }

        #endregion
    }
}
