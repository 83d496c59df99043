/*
 * Routed UI commands for image edits, each with a key gesture: rotation on Ctrl+Left or
 * Ctrl+Right, flips on Ctrl+Alt with Right or Down, crop on Ctrl+K and resize on Ctrl+R. As routed
 * commands they carry only labels and gestures, and the edits run in whatever handlers are bound
 * to them.
 */
using System.Windows.Input;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Commands;

public static class ImageCommands
{
    public static readonly RoutedUICommand RotateLeft = CommandHelper.CreateUiCommand("Rotate Left", nameof(RotateLeft), typeof(ImageCommands),
                                                                                       inputGestures: CommandHelper.CreateKeyGesture(Key.Left, ModifierKeys.Control));

    public static readonly RoutedUICommand RotateRight = CommandHelper.CreateUiCommand("Rotate Right", nameof(RotateRight), typeof(ImageCommands),
                                                                                       inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.Control));

    /// <summary>
    /// Ctrl+Alt+Right is distinct from Alt+Right, which CommonCommands gives to ExpandAll and
    /// MoveRight, because a KeyGesture matches only its exact modifier set.
    /// </summary>
    public static readonly RoutedUICommand FlipHorizontally =
        CommandHelper.CreateUiCommand("Flip Horizontally", nameof(FlipHorizontally), typeof(ImageCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand FlipVertically =
        CommandHelper.CreateUiCommand("Flip Vertically", nameof(FlipVertically), typeof(ImageCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Down, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand Crop = CommandHelper.CreateUiCommand("Crop", nameof(Crop), typeof(ImageCommands),
                                                                                inputGestures: CommandHelper.CreateKeyGesture(Key.K, ModifierKeys.Control));

    /// <summary>
    /// Ctrl+R is the same gesture as FileCommands.Reload.
    /// </summary>
    public static readonly RoutedUICommand Resize = CommandHelper.CreateUiCommand("Resize", nameof(Resize), typeof(ImageCommands),
                                                                                  inputGestures: CommandHelper.CreateKeyGesture(Key.R, ModifierKeys.Control));
}
