/*
 * Shared placeholder instances, each created once with its display label, plus a Post shortcut
 * that forwards to the core Globals.
 */
using BriroZo.Wpf.Placeholders;

namespace BriroZo.Wpf;

public static class Globals
{
    public static NoSelectionPlaceholder NoSelectionPlaceholder { get; } = new NoSelectionPlaceholder("No Selection");
    public static NoItemsPlaceholder NoItemsPlaceholder { get; } = new NoItemsPlaceholder("No Items");
    public static EmptyPlaceholder EmptyPlaceholder { get; } = new EmptyPlaceholder("Empty");
    public static NullPlaceholder NullPlaceholder { get; } = new NullPlaceholder("None");

    /// <summary>
    /// Runs the action later on the UI thread (see BriroZo.Core.Globals.Post).
    /// </summary>
    public static void Post(Action action) => BriroZo.Core.Globals.Post(action);
}
