/*
 * Turns mouse drags on a small shape into a bubbling Drag routed event with DragStart, Dragging
 * and DragComplete stages. A single left press captures the mouse and creates a DragInfo. Each
 * move updates that DragInfo. Release or loss of capture ends the drag and clears the field, so a
 * non-null dragInfo marks an active drag. Positions are read relative to the adorned element's
 * visual parent. DragInfo turns the offset into the adorned element's own frame, drops the axes
 * the tracking mode excludes, and converts the result back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Wpf.Shapes;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Represents a draggable handle for use in adornments.
/// </summary>
public abstract class Handle : InteractiveShape, IAlignable
{
	/// <summary>
	/// Drag is registered as a bubbling event, so handlers on ancestors of the handle also receive
	/// it.
	/// </summary>
	static Handle()
	{
		Handle.DragEvent = EventManager.RegisterRoutedEvent(nameof(Drag), RoutingStrategy.Bubble, typeof(EventHandler<DragEventArgs>), typeof(Handle));
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(typeof(Handle)));
		FrameworkElement.HorizontalAlignmentProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
		FrameworkElement.VerticalAlignmentProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(VerticalAlignment.Center));
		global::System.Windows.Shapes.Shape.FillProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(global::System.Windows.Media.Brushes.White));
		global::System.Windows.Shapes.Shape.StrokeProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(global::System.Windows.Media.Brushes.Gray));
		global::System.Windows.Shapes.Shape.StrokeThicknessProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(1.5));
		InteractiveShape.IsHoverEnabledProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(true));
	}

	/// <summary>
	/// The adorned element must already have a visual parent here. VisualTreeHelper.GetParent gives
	/// null otherwise, which leaves MousePositionReference null for every later conversion, and a
	/// parent that is not a UIElement makes the cast throw.
	/// </summary>
	public Handle(UIElement adornedElement, Alignment alignment = Alignment.Center, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
	{
		this.AdornedElement = adornedElement;
		this.Alignment = alignment;
		this.TrackingMode = trackingMode;
		this.MousePositionReference = (UIElement)VisualTreeHelper.GetParent(adornedElement);
	}

	protected override bool ResizeInvalidatesGeometry => true;

	public Alignment Alignment { get; }
	public UIElement AdornedElement { get; }
	public HandleTrackingMode TrackingMode { get; }
	/// <summary>
	/// Positions are measured against this parent rather than the adorned element, because the
	/// adorners listening to Drag move, resize and rotate the adorned element mid-drag.
	/// </summary>
	public UIElement MousePositionReference { get; }

	public Point ConvertReferenceToLocal(Point point) => MousePositionReference.TranslatePoint(point, AdornedElement);
	public Vector ConvertReferenceToLocal(Vector vector) => MousePositionReference.TranslateVector(vector, AdornedElement);
	public Point ConvertLocalToReference(Point point) => AdornedElement.TranslatePoint(point, MousePositionReference);
	public Vector ConvertLocalToReference(Vector vector) => AdornedElement.TranslateVector(vector, MousePositionReference);

	public static RoutedEvent DragEvent;
	public event EventHandler<DragEventArgs> Drag
	{
		add => base.AddHandler(Handle.DragEvent, value);
		remove => base.RemoveHandler(Handle.DragEvent, value);
	}

	protected void OnDrag(DragModeEnum dragMode, DragInfo dragInfo)
	{
		var e = new DragEventArgs(dragMode, dragInfo);
		this.RaiseEvent(e);
	}

	protected override void OnMouseDown(MouseButtonEventArgs e)
	{
		// Only a single left click starts a drag; the second press of a double click goes straight
		// to the base.
		if ((e.ClickCount == 1) && (e.ChangedButton == MouseButton.Left))
		{
			e.Handled = true;
			this.FocusFirst();
			var window = Window.GetWindow(this);
			// Key events on the whole window are watched only while the drag lasts; OnMouseUp and
			// OnLostMouseCapture remove these subscriptions.
			window.PreviewKeyDown += this.Window_PreviewKeyEvent;
			window.PreviewKeyUp += this.Window_PreviewKeyEvent;
			var mousePosition = e.GetPosition(this.MousePositionReference);
			// The new DragInfo has zero deltas and DidMove false, so DragStart reports only the
			// start position.
			this.dragInfo = new DragInfo(this, mousePosition);
			this.CaptureMouse();
			this.OnDrag(DragModeEnum.DragStart, this.dragInfo);
		}
		base.OnMouseDown(e);
	}
	protected override void OnMouseMove(MouseEventArgs e)
	{
		// dragInfo is non-null only between a left-button down and its up or the loss of capture,
		// which marks an active drag.
		if (this.dragInfo is not null)
		{
			e.Handled = true;
			this.dragInfo.CurrentMousePosition = e.GetPosition(this.MousePositionReference);
			this.OnDrag(DragModeEnum.Dragging, this.dragInfo);
		}
		base.OnMouseMove(e);
	}
	protected override void OnMouseUp(MouseButtonEventArgs e)
	{
		if ((e.ChangedButton == MouseButton.Left) && (this.dragInfo is not null))
		{
			e.Handled = true;
			var window = Window.GetWindow(this);
			window.PreviewKeyDown -= this.Window_PreviewKeyEvent;
			window.PreviewKeyUp -= this.Window_PreviewKeyEvent;
			// DragComplete is raised and dragInfo cleared before capture is released. That way the
			// lost-capture handler, which runs when capture goes, finds no active drag and does
			// not raise a second DragComplete.
			this.OnDrag(DragModeEnum.DragComplete, this.dragInfo);
			this.dragInfo = null;
			this.ReleaseMouseCapture();
		}
		base.OnMouseUp(e);
	}
	protected override void OnLostMouseCapture(MouseEventArgs e)
	{
		// Capture can be lost without a left-button up (e.g. window deactivation), which also ends
		// the drag.
		if (this.dragInfo is not null)
		{
			var window = Window.GetWindow(this);
			if (window is not null)
			{
				window.PreviewKeyDown -= this.Window_PreviewKeyEvent;
				window.PreviewKeyUp -= this.Window_PreviewKeyEvent;
			}
			// The field is cleared before the event is raised, so a listener that checks or
			// re-enters the handle already sees the drag as over.
			var dragInfo = this.dragInfo;
			this.dragInfo = null;
			this.OnDrag(DragModeEnum.DragComplete, dragInfo);
		}
		base.OnLostMouseCapture(e);
	}

	/// <summary>
	/// A key going down or up mid-drag re-raises Dragging with unchanged positions, so listeners
	/// can recompute without the mouse moving.
	/// </summary>
	private void Window_PreviewKeyEvent(object sender, KeyEventArgs e)
	{
		if (this.dragInfo is not null)
			this.OnDrag(DragModeEnum.Dragging, this.dragInfo);
	}

	private DragInfo? dragInfo;

	public enum DragModeEnum { DragStart, Dragging, DragComplete }

	public class DragInfo
	{
		public DragInfo(Handle handle, Point startMousePosition)
		{
			this.Handle = handle;
			// The backing field is set directly, so DidMove stays false until the first mouse
			// move.
			this.StartMousePosition = this._currentMousePosition = startMousePosition;
		}

		public readonly Handle Handle;
		public readonly Point StartMousePosition;

		private Point _currentMousePosition;
		public Point CurrentMousePosition
		{
			get => this._currentMousePosition;
			set
			{
				this.DidMove = true;
				this._currentMousePosition = value;
				// Example with no rotation or scaling: a start of (100, 50) and a current position
				// of (130, 70) give (30, 20). A Vertical-only handle keeps (0, 20) for both
				// deltas. With rotation, the axes are zeroed along the adorned element's own axes.
				var startToCurrent = Point.Subtract(this.CurrentMousePosition, this.StartMousePosition);
				var localMouseDelta = this.Handle.ConvertReferenceToLocal(startToCurrent);
				if (!this.Handle.TrackingMode.HasFlag(HandleTrackingMode.Horizontal))
					localMouseDelta.X = 0;
				if (!this.Handle.TrackingMode.HasFlag(HandleTrackingMode.Vertical))
					localMouseDelta.Y = 0;
				this.LocalMouseDelta = localMouseDelta;
				this.MouseDelta = this.Handle.ConvertLocalToReference(localMouseDelta);
			}
		}
		public bool DidMove { get; private set; }
		public Vector MouseDelta { get; private set; }
		public Vector LocalMouseDelta { get; private set; }
	}
	public class DragEventArgs : RoutedEventArgs
	{
		public readonly DragModeEnum DragMode;
		public readonly Vector MouseDelta;
		public readonly Vector LocalMouseDelta;
		public readonly bool DidMove;
		public readonly Point StartMousePosition;
		public readonly Point CurrentMousePosition;

		/// <summary>
		/// Values are copied out of the shared DragInfo, which keeps changing during the drag, so
		/// each event keeps the state of its own moment.
		/// </summary>
		public DragEventArgs(DragModeEnum dragMode, DragInfo dragInfo)
			: base(Handle.DragEvent)
		{
			this.DragMode = dragMode;
			this.MouseDelta = dragInfo.MouseDelta;
			this.LocalMouseDelta = dragInfo.LocalMouseDelta;
			this.DidMove = dragInfo.DidMove;
			this.StartMousePosition = dragInfo.StartMousePosition;
			this.CurrentMousePosition = dragInfo.CurrentMousePosition;
		}
	}
}
