/*
 * Declares the routed commands for annotation editing: three that add a shape, one that clears
 * every annotation, one that clears rotation, and three that set colour, outline colour and line
 * weight. Each is built once through CreateUiCommand with its display text, its field name, this
 * owner type and any key gestures. The lookup lets a handler find which annotation control type an
 * add command creates.
 */
using BriroZo.Wpf.Controls.Annotations;

using System.Windows.Input;

using static BriroZo.Wpf.Input.CommandHelper;
namespace BriroZo.Wpf.Commands;
public static class AnnotationCommands
{
    public static readonly RoutedUICommand AddArrow = CreateUiCommand("Add Arrow", nameof(AddArrow), typeof(AnnotationCommands));

    public static readonly RoutedUICommand AddBoxRectangle = CreateUiCommand("Add Box/Rectangle", nameof(AddBoxRectangle), typeof(AnnotationCommands));

    public static readonly RoutedUICommand AddCircleEllipse = CreateUiCommand("Add Circle/Ellipse", nameof(AddCircleEllipse), typeof(AnnotationCommands));

    /// <summary>
    /// Static initializers run in textual order, so the three add commands must stay declared above
    /// this map; placed below it they would still be null here, and adding a null key throws.
    /// Example: AddBoxRectangle maps to OutlinedRect.
    /// </summary>
    public static readonly IReadOnlyDictionary<ICommand, Type> CommandToAnnotationTypeLookup = new Dictionary<ICommand, Type>()
    {
        { AddArrow, typeof(Arrow) },
        { AddBoxRectangle, typeof(OutlinedRect) },
        { AddCircleEllipse, typeof(OutlinedEllipse) },
    }.AsReadOnly();

    public static readonly RoutedUICommand ClearAllAnnotations =
                 CreateUiCommand("Clear All",
                                 nameof(ClearAllAnnotations),
                                 typeof(AnnotationCommands),
                                 CreateKeyGesture(Key.Delete, ModifierKeys.Shift));

    public static readonly RoutedUICommand ClearRotation = CreateUiCommand("Clear Rotation", nameof(ClearRotation), typeof(AnnotationCommands),
                                                                               CreateKeyGesture(Key.R, ModifierKeys.Control | ModifierKeys.Alt));

    public static readonly RoutedUICommand SetColor = CreateUiCommand("Set Color", nameof(SetColor), typeof(AnnotationCommands));

    public static readonly RoutedUICommand SetOutlineColor = CreateUiCommand("Set Outline Color", nameof(SetOutlineColor), typeof(AnnotationCommands));

    public static readonly RoutedUICommand SetLineWeight = CreateUiCommand("Set Line Weight", nameof(SetLineWeight), typeof(AnnotationCommands));
}
