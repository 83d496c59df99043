/*
 * Declares the routed commands for image transforms: rotating left or right, flipping horizontally
 * or vertically, cropping and resizing. Each is built once through CreateUiCommand with its
 * display text, field name, this owner type and one key gesture.
 */
using System.Windows.Input;

using static BriroZo.Wpf.Input.CommandHelper;
namespace BriroZo.Wpf.Commands;
public static class ImageCommands
{
    public static readonly RoutedUICommand RotateLeft = CreateUiCommand("Rotate Left", nameof(RotateLeft), typeof(ImageCommands),
                                                                        CreateKeyGesture(Key.Left, ModifierKeys.Control));

    public static readonly RoutedUICommand RotateRight = CreateUiCommand("Rotate Right", nameof(RotateRight), typeof(ImageCommands),
                                                                         CreateKeyGesture(Key.Right, ModifierKeys.Control));

    /// <summary>
    /// The flip gestures add Alt to Ctrl with an arrow, so Ctrl+Alt+Right stays distinct from the
    /// Ctrl+Right of RotateRight; Ctrl+Alt+Down flips vertically.
    /// </summary>
    public static readonly RoutedUICommand FlipHorizontally = CreateUiCommand("Flip Horizontally", nameof(FlipHorizontally), typeof(ImageCommands),
                                                                              CreateKeyGesture(Key.Right, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand FlipVertically = CreateUiCommand("Flip Vertically", nameof(FlipVertically), typeof(ImageCommands),
                                                                            CreateKeyGesture(Key.Down, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand Crop = CreateUiCommand(nameof(Crop), nameof(Crop), typeof(ImageCommands),
                                                                  CreateKeyGesture(Key.K, ModifierKeys.Control));
    /// <summary>
    /// Ctrl+R here is the same gesture as FileCommands.Reload.
    /// </summary>
    public static readonly RoutedUICommand Resize = CreateUiCommand(nameof(Resize), nameof(Resize), typeof(ImageCommands),
                                                                  CreateKeyGesture(Key.R, ModifierKeys.Control));
}
