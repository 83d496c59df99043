/*
 * Declares the general routed commands used across views: tree expand and collapse, moving items,
 * editing, choosing and toggling items, cancelling, clearing selection, duplicating, previews,
 * renaming, layout reset, and the About and Exit entries. Every command is a static readonly field
 * created once, in declaration order, through CreateUiCommand with display text, a name, an owner
 * type and zero or more key gestures. Several key gestures recur across these fields, as noted
 * where they are declared.
 */
using System.Windows.Input;

using BriroZo.Core;

using static BriroZo.Wpf.Input.CommandHelper;

namespace BriroZo.Wpf.Commands;

public static class CommonCommands
{
    /// <summary>
    /// The display text is the field name itself; plain Right arrow expands, while Alt+Right goes
    /// to ExpandAll and also to MoveRight.
    /// </summary>
    public static readonly RoutedUICommand Expand = CreateUiCommand(nameof(Expand),
                                                                    nameof(Expand),
                                                                    typeof(CommonCommands),
                                                                    CreateKeyGesture(Key.Right));

    public static readonly RoutedUICommand ExpandAll = CreateUiCommand("Expand All",
                                                                       nameof(ExpandAll),
                                                                       typeof(CommonCommands),
                                                                       CreateKeyGesture(Key.Right, ModifierKeys.Alt));

    /// <summary>
    /// The Under variants add Shift to the Alt gesture of the matching All variant, so
    /// Alt+Shift+Right stays distinct from Alt+Right.
    /// </summary>
    public static readonly RoutedUICommand ExpandAllUnder = CreateUiCommand("Expand All Under",
                                                                            nameof(ExpandAllUnder),
                                                                            typeof(CommonCommands),
                                                                            CreateKeyGesture(Key.Right, ModifierKeys.Alt | ModifierKeys.Shift));

    public static readonly RoutedUICommand ExpandEditor = CreateUiCommand("Expand Editor",
                                                                          nameof(ExpandEditor),
                                                                          typeof(CommonCommands),
                                                                          CreateKeyGesture(Key.X, ModifierKeys.Control | ModifierKeys.Alt));

    /// <summary>
    /// Mirrors Expand on the Left arrow; Alt+Left is given both to CollapseAll and to MoveLeft
    /// below.
    /// </summary>
    public static readonly RoutedUICommand Collapse = CreateUiCommand(nameof(Collapse),
                                                                      nameof(Collapse),
                                                                      typeof(CommonCommands),
                                                                      CreateKeyGesture(Key.Left));

    public static readonly RoutedUICommand CollapseAll = CreateUiCommand("Collapse All",
                                                                         nameof(CollapseAll),
                                                                         typeof(CommonCommands),
                                                                         CreateKeyGesture(Key.Left, ModifierKeys.Alt));

    public static readonly RoutedUICommand CollapseAllUnder = CreateUiCommand("Collapse All Under",
                                                                              nameof(CollapseAllUnder),
                                                                              typeof(CommonCommands),
                                                                              CreateKeyGesture(Key.Left, ModifierKeys.Alt | ModifierKeys.Shift));

    /// <summary>
    /// The four Move commands pair Alt with an arrow; Left and Right repeat the CollapseAll and
    /// ExpandAll gestures, while Up and Down appear nowhere else in this class.
    /// </summary>
    public static readonly RoutedUICommand MoveUp = CreateUiCommand("Move Up",
                                                                    nameof(MoveUp),
                                                                    typeof(CommonCommands),
                                                                    CreateKeyGesture(Key.Up, ModifierKeys.Alt));

    public static readonly RoutedUICommand MoveDown = CreateUiCommand("Move Down",
                                                                      nameof(MoveDown),
                                                                      typeof(CommonCommands),
                                                                      CreateKeyGesture(Key.Down, ModifierKeys.Alt));

    public static readonly RoutedUICommand MoveLeft = CreateUiCommand("Move Left",
                                                                      nameof(MoveLeft),
                                                                      typeof(CommonCommands),
                                                                      CreateKeyGesture(Key.Left, ModifierKeys.Alt));

    public static readonly RoutedUICommand MoveRight = CreateUiCommand("Move Right",
                                                                       nameof(MoveRight),
                                                                       typeof(CommonCommands),
                                                                       CreateKeyGesture(Key.Right, ModifierKeys.Alt));

    /// <summary>
    /// Takes two gestures, plain Enter and Ctrl+O; ItemChosen repeats both, and JumpTo also uses
    /// plain Enter.
    /// </summary>
    public static readonly RoutedUICommand EditItem = CreateUiCommand("Edit Item",
                                                                      nameof(EditItem),
                                                                      typeof(CommonCommands),
                                                                      CreateKeyGesture(Key.Enter, ModifierKeys.None),
                                                                      CreateKeyGesture(Key.O, ModifierKeys.Control));

    public static readonly RoutedUICommand ItemChosen = CreateUiCommand("Item Chosen",
                                                                        nameof(ItemChosen),
                                                                        typeof(CommonCommands),
                                                                        CreateKeyGesture(Key.Enter, ModifierKeys.None),
                                                                        CreateKeyGesture(Key.O, ModifierKeys.Control));

    public static readonly RoutedUICommand ToggleItem = CreateUiCommand("Toggle Item",
                                                                        nameof(ToggleItem),
                                                                        typeof(CommonCommands),
                                                                        CreateKeyGesture(Key.Space, ModifierKeys.None));


    /// <summary>
    /// The product name is concatenated once when this class is initialized, so the stored text
    /// does not change if that value later does.
    /// </summary>
    public static readonly RoutedUICommand About = CreateUiCommand("About " + ApplicationInfo.ProductName + "...", nameof(About), typeof(CommonCommands));

    /// <summary>
    /// Passes typeof(DialogCommands) as owner with the name Cancel, matching DialogCommands.Cancel,
    /// yet it is a separate object, so a binding for one does not handle the other; Escape is also
    /// given to ClearSelection.
    /// </summary>
    public static readonly RoutedUICommand Cancel = CreateUiCommand(nameof(Cancel), nameof(Cancel), typeof(DialogCommands),
                                                                    CreateKeyGesture(Key.Escape));

    /// <summary>
    /// The name is a literal equal to the field name rather than nameof; Escape here repeats the
    /// Cancel gesture above.
    /// </summary>
    public static readonly RoutedUICommand ClearSelection = CreateUiCommand("Clear Selection", "ClearSelection", typeof(CommonCommands),
                                                                            CreateKeyGesture(Key.Escape));

    public static readonly RoutedUICommand Duplicate = CreateUiCommand("Duplicate", "Duplicate", typeof(CommonCommands),
                                                                       CreateKeyGesture(Key.D, ModifierKeys.Control));

    /// <summary>
    /// Like About, the text includes the product name fixed at class initialization.
    /// </summary>
    public static readonly RoutedUICommand Exit = CreateUiCommand("Exit " + ApplicationInfo.ProductName, nameof(Exit), typeof(CommonCommands));

    /// <summary>
    /// Ctrl+Alt+P is given both to this command and to PrintPreview.
    /// </summary>
    public static readonly RoutedUICommand InteractivePreview = CreateUiCommand("Interactive Preview", nameof(InteractivePreview), typeof(CommonCommands),
                                                                               CreateKeyGesture(Key.P, ModifierKeys.Control | ModifierKeys.Alt));

    public static readonly RoutedUICommand JumpTo = CreateUiCommand("Jump to...", nameof(JumpTo), typeof(CommonCommands),
                                                                    CreateKeyGesture(Key.Enter, ModifierKeys.None));

    public static readonly RoutedUICommand PrintPreview = CreateUiCommand("Print preview...", nameof(PrintPreview), typeof(CommonCommands),
                                                                          CreateKeyGesture(Key.P, ModifierKeys.Control | ModifierKeys.Alt));

    public static readonly RoutedUICommand Rename = CreateUiCommand("Rename...", nameof(Rename), typeof(CommonCommands),
                                                                    CreateKeyGesture(Key.F2, ModifierKeys.None));

    /// <summary>
    /// Created with no key gesture.
    /// </summary>
    public static readonly RoutedUICommand ResetLayout = CreateUiCommand("Reset Layout", nameof(ResetLayout), typeof(CommonCommands));
}
