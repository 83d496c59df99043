/*
 * Registers a bubbling MarkDirty routed event and adds an extension method that raises it from any
 * FrameworkElement, so ancestors can handle it.
 */
using System.Windows;

namespace BriroZo.Wpf;

public static class RoutedEvents
{
    public delegate void MarkDirtyEventHandler(object sender, MarkDirtyEventArgs e);

    public static void MarkDirty(this FrameworkElement source)
    {
        MarkDirtyEventArgs args = new MarkDirtyEventArgs();
        source.RaiseEvent(args);
    }

    public static RoutedEvent MarkDirtyEvent = EventManager.RegisterRoutedEvent(nameof(MarkDirtyEvent), RoutingStrategy.Bubble, 
                                                                                typeof(MarkDirtyEventHandler), typeof(RoutedEvents));

    public class MarkDirtyEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Binding the args to MarkDirtyEvent lets RaiseEvent route them without setting
        /// RoutedEvent separately.
        /// </summary>
        public MarkDirtyEventArgs() : base(MarkDirtyEvent) { }
    }
}
