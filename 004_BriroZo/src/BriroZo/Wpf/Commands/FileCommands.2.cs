/*
 * Declares the routed commands that act on a file: copying its path, reloading it with Ctrl+R and
 * showing it in Explorer with Ctrl+Enter. Ctrl+R is also the gesture of ImageCommands.Resize.
 */
using System.Windows.Input;

using static BriroZo.Wpf.Input.CommandHelper;
namespace BriroZo.Wpf.Commands;

public static class FileCommands
{
    public static readonly RoutedUICommand CopyPath = CreateUiCommand("Copy Path to Clipboard", nameof(CopyPath), typeof(FileCommands));

    public static readonly RoutedUICommand Reload = CreateUiCommand(nameof(Reload), nameof(Reload), typeof(FileCommands),
                                                                    CreateKeyGesture(Key.R, ModifierKeys.Control));

    public static readonly RoutedUICommand ShowInExplorer = CreateUiCommand("Show in Explorer", nameof(ShowInExplorer), typeof(FileCommands),
                                                                            CreateKeyGesture(Key.Enter, ModifierKeys.Control));
}
