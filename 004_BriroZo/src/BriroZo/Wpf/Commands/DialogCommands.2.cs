/*
 * Declares the four dialog-button commands. Escape goes to Cancel, No has no gesture, and OK and
 * Yes both take plain Enter.
 */
using System.Windows.Input;

using static BriroZo.Wpf.Input.CommandHelper;
namespace BriroZo.Wpf.Commands;

public static class DialogCommands
{
    public static readonly RoutedUICommand Cancel = CreateUiCommand("Cancel", nameof(Cancel), typeof(DialogCommands), CreateKeyGesture(Key.Escape));
    public static readonly RoutedUICommand No = CreateUiCommand("No", nameof(No), typeof(DialogCommands));
    public static readonly RoutedUICommand OK = CreateUiCommand("OK", nameof(OK), typeof(DialogCommands), CreateKeyGesture(Key.Enter));
    public static readonly RoutedUICommand Yes = CreateUiCommand("Yes", nameof(Yes), typeof(DialogCommands), CreateKeyGesture(Key.Enter));

}
