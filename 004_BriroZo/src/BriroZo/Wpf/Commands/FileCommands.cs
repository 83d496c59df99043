/*
 * Routed UI commands acting on a file: showing it in Explorer on Ctrl+Return, copying its path (no
 * gesture), and reloading on Ctrl+R. The same two gestures are used by
 * CommonCommands.ShowProperties and ImageCommands.Resize.
 */
using System.Windows.Input;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Commands;

public static class FileCommands
{
    public static readonly RoutedUICommand ShowInExplorer =
        CommandHelper.CreateUiCommand("Show in Explorer", nameof(ShowInExplorer), typeof(FileCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.Control));

    public static readonly RoutedUICommand CopyPath = CommandHelper.CreateUiCommand("Copy Path to Clipboard", nameof(CopyPath), typeof(FileCommands));

    public static readonly RoutedUICommand Reload =
        CommandHelper.CreateUiCommand("Reload", nameof(Reload), typeof(FileCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.R, ModifierKeys.Control));
}
