/*
 * Holds the shared routed UI commands for expanding and collapsing, moving items, editing and
 * choosing items, clearing selection, previews, renaming and application-level actions. Every
 * command is a static readonly field built once through CommandHelper from a label, its name and
 * an owner type, and most have a key gesture attached. Several commands here share a gesture with
 * another command in this class or in the sibling command classes. Which command a key press
 * raises then depends on the command bindings present along the route from the focused element.
 */
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Commands;

#region CommonCommands

public static class CommonCommands
{
    /// <summary>
    /// Plain Right and Left drive the single-step expand and collapse. Alt selects the "All"
    /// variants and Alt+Shift selects the "Under" variants.
    /// </summary>
    public static readonly RoutedUICommand Expand =
        CommandHelper.CreateUiCommand("Expand", nameof(Expand), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.None));

    public static readonly RoutedUICommand ExpandAll =
        CommandHelper.CreateUiCommand("Expand All", nameof(ExpandAll), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.Alt));

    public static readonly RoutedUICommand ExpandAllUnder =
        CommandHelper.CreateUiCommand("Expand All Under", nameof(ExpandAllUnder), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.Alt | ModifierKeys.Shift));

    public static readonly RoutedUICommand ExpandEditor =
        CommandHelper.CreateUiCommand("Expand Editor", nameof(ExpandEditor), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.X, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand Collapse =
        CommandHelper.CreateUiCommand("Collapse", nameof(Collapse), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Left, ModifierKeys.None));

    public static readonly RoutedUICommand CollapseAll =
        CommandHelper.CreateUiCommand("Collapse All", nameof(CollapseAll), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Left, ModifierKeys.Alt));

    public static readonly RoutedUICommand CollapseAllUnder =
        CommandHelper.CreateUiCommand("Collapse All Under", nameof(CollapseAllUnder), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Left, ModifierKeys.Alt | ModifierKeys.Shift));

    public static readonly RoutedUICommand MoveUp =
        CommandHelper.CreateUiCommand("Move Up", nameof(MoveUp), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Up, ModifierKeys.Alt));

    public static readonly RoutedUICommand MoveDown =
        CommandHelper.CreateUiCommand("Move Down", nameof(MoveDown), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Down, ModifierKeys.Alt));

    /// <summary>
    /// Alt+Left is also CollapseAll's gesture, and Alt+Right below is also ExpandAll's gesture. A
    /// scope that binds both commands of a pair therefore has two commands on one key.
    /// </summary>
    public static readonly RoutedUICommand MoveLeft =
        CommandHelper.CreateUiCommand("Move Left", nameof(MoveLeft), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Left, ModifierKeys.Alt));

    public static readonly RoutedUICommand MoveRight =
        CommandHelper.CreateUiCommand("Move Right", nameof(MoveRight), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Right, ModifierKeys.Alt));

    /// <summary>
    /// The two gestures are passed positionally rather than through the named inputGestures
    /// argument, and both Return and Ctrl+O apply.
    /// </summary>
    public static readonly RoutedUICommand EditItem =
        CommandHelper.CreateUiCommand("Edit Item", nameof(EditItem), typeof(CommonCommands),
                                      CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.None),
                                      CommandHelper.CreateKeyGesture(Key.O, ModifierKeys.Control));

    /// <summary>
    /// Carries exactly the same gestures as EditItem, Return and Ctrl+O. Which of the two runs
    /// depends on which one the focused scope binds.
    /// </summary>
    public static readonly RoutedUICommand ItemChosen = CommandHelper.CreateUiCommand("Item Chosen", nameof(ItemChosen), typeof(CommonCommands),
                                                                                      CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.None),
                                                                                      CommandHelper.CreateKeyGesture(Key.O, ModifierKeys.Control));

    public static readonly RoutedUICommand ToggleItem = CommandHelper.CreateUiCommand("Toggle Item", nameof(ToggleItem), typeof(CommonCommands),
                                                                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Space, ModifierKeys.None));

    /// <summary>
    /// Ctrl+Return is also the gesture of FileCommands.ShowInExplorer.
    /// </summary>
    public static readonly RoutedUICommand ShowProperties =
        CommandHelper.CreateUiCommand("Show Properties", nameof(ShowProperties), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Return, ModifierKeys.Control));

    /// <summary>
    /// The label embeds ApplicationInfo.ProductName when the static fields initialize. A later
    /// change to that value does not reach this label, and the same holds for Exit.
    /// </summary>
    public static readonly RoutedUICommand About = CommandHelper.CreateUiCommand($"About {ApplicationInfo.ProductName}...", nameof(About), typeof(CommonCommands));

    /// <summary>
    /// Escape is also the gesture of ClearSelection below and of DialogCommands.Cancel.
    /// </summary>
    public static readonly RoutedUICommand Cancel = CommandHelper.CreateUiCommand("Cancel", nameof(Cancel),
                                                                                  typeof(DialogCommands),
                                                                                  inputGestures: CommandHelper.CreateKeyGesture(Key.Escape, ModifierKeys.None));

    public static readonly RoutedUICommand ClearSelection = CommandHelper.CreateUiCommand("Clear Selection", nameof(ClearSelection), typeof(CommonCommands),
                                                                                          inputGestures: CommandHelper.CreateKeyGesture(Key.Escape, ModifierKeys.None));

    public static readonly RoutedUICommand Duplicate = CommandHelper.CreateUiCommand("Duplicate", nameof(Duplicate), typeof(CommonCommands),
                                                                                     inputGestures: CommandHelper.CreateKeyGesture(Key.D, ModifierKeys.Control));

    public static readonly RoutedUICommand Exit = CommandHelper.CreateUiCommand($"Exit {ApplicationInfo.ProductName}", nameof(Exit), typeof(CommonCommands));

    public static readonly RoutedUICommand InteractivePreview =
        CommandHelper.CreateUiCommand("Interactive Preview", nameof(InteractivePreview), typeof(CommonCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.P, ModifierKeys.Alt | ModifierKeys.Control));

    /// <summary>
    /// Key.Enter and Key.Return are the same enum value in WPF, so this command shares plain Return
    /// with EditItem and ItemChosen.
    /// </summary>
    public static readonly RoutedUICommand JumpTo = CommandHelper.CreateUiCommand("Jump to...", nameof(JumpTo), typeof(CommonCommands), inputGestures: CommandHelper.CreateKeyGesture(Key.Enter, ModifierKeys.None));

    /// <summary>
    /// Ctrl+Alt+P is the same gesture as InteractivePreview above.
    /// </summary>
    public static readonly RoutedUICommand PrintPreview = CommandHelper.CreateUiCommand("Print preview...", nameof(PrintPreview), typeof(CommonCommands),
                                                                                         inputGestures: CommandHelper.CreateKeyGesture(Key.P, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand Rename = CommandHelper.CreateUiCommand("Rename...", nameof(Rename), typeof(CommonCommands),
                                                                                  inputGestures: CommandHelper.CreateKeyGesture(Key.F2, ModifierKeys.None));

    public static readonly RoutedUICommand ResetLayout = CommandHelper.CreateUiCommand("Reset Layout", nameof(ResetLayout), typeof(CommonCommands));
}

#endregion
