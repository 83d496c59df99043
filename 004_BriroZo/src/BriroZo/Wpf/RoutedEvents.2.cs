/*
 * Registers a bubbling MarkDirty routed event and adds an extension method that raises it from any
 * FrameworkElement, so ancestor elements can react when content below them changes.
 */
using System.Windows;

namespace BriroZo.Wpf;

#nullable enable

public static class RoutedEvents
{
	public class MarkDirtyEventArgs : RoutedEventArgs
	{
		public MarkDirtyEventArgs()
		:
		base(routedEvent: MarkDirtyEvent)
		{
		}
	}

	public delegate void
	MarkDirtyEventHandler(object sender, MarkDirtyEventArgs e);

	public static void
	MarkDirty(this FrameworkElement source)
	{
		var
		args = new MarkDirtyEventArgs();

		source.RaiseEvent(args);
	}

	/// <summary>
	/// The event is registered when the class is first initialized, so MarkDirtyEventArgs always
	/// receives a registered event.
	/// </summary>
	public static RoutedEvent
	MarkDirtyEvent
	=
	EventManager
	.RegisterRoutedEvent(
		name:			"MarkDirtyEvent",
		routingStrategy:RoutingStrategy.Bubble,
		handlerType:	typeof(MarkDirtyEventHandler),
		ownerType:		typeof(RoutedEvents));
}
