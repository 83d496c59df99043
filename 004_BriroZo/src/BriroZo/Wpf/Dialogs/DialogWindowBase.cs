/*
 * Gives dialog windows shared defaults: a tool-window frame, sizing to content, an owner taken
 * from the application's main window, and a minimum size that follows the measured content.
 * Setting Owner also picks the startup location. Each measure pass can raise MinWidth and
 * MinHeight, depending on the two flags, which both default to true.
 */
using System.Windows;

namespace BriroZo.Wpf.Dialogs;

public class DialogWindowBase : Window
{
	public static readonly DependencyProperty AutoMinWidthProperty = DependencyProperty.Register
	(
		nameof(AutoMinWidth), typeof(bool), typeof(DialogWindowBase), new FrameworkPropertyMetadata(true)
	);
	
	public static readonly DependencyProperty AutoMinHeightProperty = DependencyProperty.Register
	(
		nameof(AutoMinHeight), typeof(bool), typeof(DialogWindowBase), new FrameworkPropertyMetadata(true)
	);
	
	static DialogWindowBase()
	{
		// These metadata overrides change the defaults for this class and its subclasses; a
		// subclass or XAML can still set other values.
		WindowStyleProperty.OverrideMetadata(typeof(DialogWindowBase), new FrameworkPropertyMetadata(WindowStyle.ToolWindow));
		SizeToContentProperty.OverrideMetadata(typeof(DialogWindowBase), new FrameworkPropertyMetadata(SizeToContent.WidthAndHeight));
	}
	
	public DialogWindowBase()
	{
		this.Owner = Application.Current?.MainWindow; // We should always have an owner, unless it's a Splash Screen
	}
	
	/// <summary>
	/// This hides Window.Owner with new, so an owner assigned through a plain Window reference
	/// skips the startup-location logic below.
	/// </summary>
	public new Window? Owner
	{
		get => base.Owner;
		set
		{
			base.Owner = value;
			// An owner that is not loaded yet, or no owner at all, leads to centring on the screen
			// instead of on the owner.
			bool ownerDialogisVisible = Owner?.IsLoaded ?? false;
			base.WindowStartupLocation = ownerDialogisVisible ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
		}
	}
	
	public bool AutoMinWidth
	{
		get => (bool) this.GetValue(AutoMinWidthProperty);
		set => this.SetValue(AutoMinWidthProperty, value);
	}
	
	public bool AutoMinHeight
	{
		get => (bool) this.GetValue(AutoMinHeightProperty);
		set => this.SetValue(AutoMinHeightProperty, value);
	}
	
	protected override Size MeasureOverride(Size availableSize)
	{
		Size result = base.MeasureOverride(availableSize);
		// Pins the minimum size to the measured size, rounded up (312.4 becomes 313), so the user
		// cannot shrink the window below its content.
		if (this.AutoMinWidth)
			this.MinWidth = Math.Ceiling(result.Width);
		if (this.AutoMinHeight)
			this.MinHeight = Math.Ceiling(result.Height);
		return result;
	}
}
