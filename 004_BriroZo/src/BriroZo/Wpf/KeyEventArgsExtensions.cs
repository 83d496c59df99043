using System.Windows.Input;

namespace BriroZo.Wpf;

/// <summary>
/// Modifiers must match exactly. With Ctrl+Shift held, a test for Ctrl alone returns false.
/// </summary>
public static class KeyEventArgsExtensions
{
    /// <summary>
    /// Check if the KeyEvent for a given Key and modifier keys, in particular shift, alt or control.
    /// </summary>
    /// <param name="keyEventArgs">The event args to test.</param>
    /// <param name="key">The key to test for.</param>
    /// <param name="modifierKeys">The modifier keys to test for.</param>
    public static bool Matches(this KeyEventArgs keyEventArgs, Key key, ModifierKeys modifierKeys = ModifierKeys.None) => (keyEventArgs.Key == Key.System ? keyEventArgs.SystemKey : keyEventArgs.Key) == key && keyEventArgs.KeyboardDevice.Modifiers == modifierKeys;
}
