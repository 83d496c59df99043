/*
 * Defines the routed UI commands for dialog answers: Cancel on Escape, OK and Yes on Return, and
 * No without a gesture. Because OK and Yes share Return, the Return key raises whichever of them
 * is bound where focus is.
 */
using System.Windows.Input;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Commands;

public static class DialogCommands
{
    public static readonly RoutedUICommand Cancel = CommandHelper.CreateUiCommand("Cancel", nameof(Cancel),
                                                                                  typeof(DialogCommands),
                                                                                  inputGestures: CommandHelper.CreateKeyGesture(Key.Escape, ModifierKeys.None));

    /// <summary>
    /// The name is passed as a literal instead of nameof, with the same text; Yes below does the
    /// same.
    /// </summary>
    public static readonly RoutedUICommand No = CommandHelper.CreateUiCommand("No", "No", typeof(DialogCommands));

    public static readonly RoutedUICommand OK = CommandHelper.CreateUiCommand("OK", nameof(OK), typeof(DialogCommands),
                                                                              inputGestures: CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.None));

    public static readonly RoutedUICommand Yes = CommandHelper.CreateUiCommand("Yes", "Yes", typeof(DialogCommands),
                                                                               inputGestures: CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.None));
}
