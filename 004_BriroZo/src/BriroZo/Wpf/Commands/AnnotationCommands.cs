/*
 * Declares the routed UI commands for annotation editing: adding arrows, rectangles and ellipses,
 * clearing annotations or rotation, and setting color, outline color and line weight. Each command
 * is built through CommandHelper from a label, its name and this owner type, and two of them carry
 * key gestures. A lookup ties each add command to the annotation control type it creates, so one
 * handler can serve all three add commands.
 */
using System.Windows.Input;
using BriroZo.Wpf.Controls.Annotations;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Commands;

public static class AnnotationCommands
{
    public static readonly RoutedUICommand AddArrow = CommandHelper.CreateUiCommand("Add Arrow", nameof(AddArrow), typeof(AnnotationCommands));

    public static readonly RoutedUICommand AddBoxRectangle = CommandHelper.CreateUiCommand("Add Box/Rectangle", nameof(AddBoxRectangle), typeof(AnnotationCommands));

    public static readonly RoutedUICommand AddCircleEllipse = CommandHelper.CreateUiCommand("Add Circle/Ellipse", nameof(AddCircleEllipse), typeof(AnnotationCommands));

    /// <summary>
    /// Static fields initialize in declaration order, so the three add commands must stay above
    /// this dictionary. If they were declared after it, they would still be null here and
    /// construction would throw on the null key. Only these three commands are keys, and indexing
    /// with any other throws KeyNotFoundException.
    /// </summary>
    public static readonly IReadOnlyDictionary<ICommand, Type> CommandToAnnotationTypeLookup = new Dictionary<ICommand, Type>
    {
        { AddArrow, typeof(Arrow) },
        { AddBoxRectangle, typeof(OutlinedRect) },
        { AddCircleEllipse, typeof(OutlinedEllipse) },
    }.AsReadOnly();

    public static readonly RoutedUICommand ClearAllAnnotations =
        CommandHelper.CreateUiCommand("Clear All", nameof(ClearAllAnnotations), typeof(AnnotationCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.Delete, ModifierKeys.Shift));

    public static readonly RoutedUICommand ClearRotation =
        CommandHelper.CreateUiCommand("Clear Rotation", nameof(ClearRotation), typeof(AnnotationCommands),
                                      inputGestures: CommandHelper.CreateKeyGesture(Key.R, ModifierKeys.Alt | ModifierKeys.Control));

    public static readonly RoutedUICommand SetColor = CommandHelper.CreateUiCommand("Set Color", nameof(SetColor), typeof(AnnotationCommands));

    public static readonly RoutedUICommand SetOutlineColor = CommandHelper.CreateUiCommand("Set Outline Color", nameof(SetOutlineColor), typeof(AnnotationCommands));

    public static readonly RoutedUICommand SetLineWeight = CommandHelper.CreateUiCommand("Set Line Weight", nameof(SetLineWeight), typeof(AnnotationCommands));
}
