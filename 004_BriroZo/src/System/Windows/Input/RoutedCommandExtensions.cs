namespace System.Windows.Input;

using System.Linq;

/// <summary>   Extensions for <see cref="RoutedCommand"/>. </summary>
public static class RoutedCommandExtensions
{
	/// <summary>   Determine if the command can respond to a key event based on <see cref="RoutedCommand.InputGestures"/>.  This will
	/// 		also check against <c>RoutedEventArgs.Handled</c> and return false if already handled. </summary>
	/// <param name="command">  The command in context. </param>
	/// <param name="e">        Key Event args. </param>
	/// <returns>   True if it can respond to the key event, false otherwise. </returns>
	public static bool CanRespondToKeyEvent(this RoutedCommand command, KeyEventArgs e)
	{
        // Only KeyGestures are matched, and their modifiers must match exactly: Ctrl+Shift+S does
        // not match a Ctrl+S gesture. An event that is already handled never matches.
        return !e.Handled && command.InputGestures.OfType<KeyGesture>().Any(keyGesture =>
				keyGesture.Key == e.Key && keyGesture.Modifiers == e.KeyboardDevice.Modifiers);
	}

	/// <summary>   Responds to a key event against the parent <see cref="RoutedCommand.InputGestures"/>. </summary>
	/// <param name="command">  The command in context. </param>
	/// <param name="e">        The key event args. </param>
	/// <param name="target">   The target on which to execute. </param>
	/// <param name="parameter">The parameter to pass to the command. </param>
	/// <returns>   True if the command executes, false if it does not. </returns>
	public static bool TryRespondToKeyEvent(this RoutedCommand command, KeyEventArgs e, IInputElement target, object? parameter = null)
	{
		// e.Handled is left unchanged even when the command runs, so the caller decides whether to
		// set it.
		if (!command.CanRespondToKeyEvent(e))
		{
			return false;
		}
		// Passing target routes CanExecute and Execute from that element instead of from keyboard
		// focus.
		return command.TryExecute(target, parameter);
	}

	/// <summary>   Execute the command if it can be. </summary>
	/// <exception cref="ArgumentNullException"><paramref name="target"/> is <see langword="null"/>.</exception>
	/// <param name="command">  The command to execute. </param>
	/// <param name="target">   The target on which to execute. </param>
	/// <param name="parameter">The parameter to pass to the command. </param>
	/// <returns>   True if the command executes, false if it does not. </returns>
	public static bool TryExecute(this RoutedCommand command, IInputElement target, object? parameter = null)
	{
		// This is also false when no CommandBinding on the route from target handles the command.
		if (!command.CanExecute(parameter, target))
		{
			return false;
		}
		command.Execute(parameter, target);
		return true;
	}
}
