/*
 * Adds and removes command bindings in bulk, and builds a binding from a command plus its
 * handlers. The single-binding Add overloads return the same collection so calls can be chained.
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public static class CommandBindingCollectionExtensions
{
    public static void AddMany(this CommandBindingCollection commandBindingCollection, params CommandBinding[] commandBindings)
    {
        // AddRange receives the whole array and adds the bindings in array order.
        commandBindingCollection.AddRange(commandBindings);
    }

    public static void RemoveMany(this CommandBindingCollection commandBindingCollection, params CommandBinding[] commandBindings)
    {
        foreach (var commandBinding in commandBindings)
        {
            commandBindingCollection.Remove(commandBinding);
        }
    }

    public static CommandBindingCollection Add(this CommandBindingCollection commandBindingCollection, ICommand command, ExecutedRoutedEventHandler executed)
    {
        var commandBinding = new CommandBinding(command, executed);
        commandBindingCollection.Add(commandBinding);
        // Returning the collection lets calls chain, e.g. bindings.Add(copy, onCopy).Add(paste,
        // onPaste).
        return commandBindingCollection;
    }

    public static CommandBindingCollection Add(this CommandBindingCollection commandBindingCollection, ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
    {
        // The canExecute handler decides whether the command counts as enabled through this
        // binding.
        var commandBinding = new CommandBinding(command, executed, canExecute);
        commandBindingCollection.Add(commandBinding);
        return commandBindingCollection;
    }
}
