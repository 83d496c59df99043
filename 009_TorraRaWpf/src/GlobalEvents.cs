/*
 * Registers a bubbling routed ItemSaved event owned by GlobalEvents, and ItemSaved raises it from
 * a source element with the saved ContextItem, so ancestors handling ItemSavedEvent learn of the
 * save.
 */
using TorraRa.Model;

using System.Windows;

namespace TorraRa.Wpf;

public static class GlobalEvents
{
    public static void ItemSaved(FrameworkElement source, ContextItem contextItem)
    {
        source.RaiseEvent(new ItemSavedEventArgs(contextItem));
    }

    public delegate void ItemSavedEventHandler(object sender, ItemSavedEventArgs e);

    public static RoutedEvent ItemSavedEvent = EventManager.RegisterRoutedEvent("ItemSaved", RoutingStrategy.Bubble, typeof(ItemSavedEventHandler), typeof(GlobalEvents));

    public class ItemSavedEventArgs : RoutedEventArgs
    {
        public readonly ContextItem ContextItem;
        /// <summary>
        /// The base constructor sets the args' RoutedEvent to ItemSavedEvent, so RaiseEvent needs
        /// nothing more.
        /// </summary>
        public ItemSavedEventArgs(ContextItem contextItem) : base(ItemSavedEvent) => ContextItem = contextItem;
    }
}
