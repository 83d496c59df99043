/*
 * Tests a key press against a key and an exact modifier set. Alt combinations report Key.System,
 * so SystemKey is read instead.
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public static class KeyEventArgsExtensions
{
	public static bool Matches(this KeyEventArgs keyEventArgs, Key key, ModifierKeys modifierKeys = ModifierKeys.None) =>
		(keyEventArgs.Key == Key.System ? keyEventArgs.SystemKey : keyEventArgs.Key) == key && keyEventArgs.KeyboardDevice.Modifiers == modifierKeys;
}
