/*
 * The static tab type here is shared by every kind of editor.
 */
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.TabbedEditors
{
    public abstract class EditorBase : TabControl
    {
        protected static Type? LastSelectedTabType;
    }
}
