/*
 * Shortcuts for adding and removing command bindings in bulk, or for building one binding from a
 * command and its handlers. The single-binding Add overloads return the same collection so calls
 * can be chained, as in bindings.Add(a, onA).Add(b, onB, canB).
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public static class CommandBindingCollectionExtensions
{
	public static void AddMany(this CommandBindingCollection commandBindingCollection, params CommandBinding[] commandBindings) =>
		commandBindingCollection.AddRange(commandBindings);

	public static void RemoveMany(this CommandBindingCollection commandBindingCollection, params CommandBinding[] commandBindings)
	{
		// Each binding is removed by instance, so the same objects that were added must be passed
		// here.
		foreach (CommandBinding commandBinding in commandBindings)
			commandBindingCollection.Remove(commandBinding);
	}

	public static CommandBindingCollection Add(this CommandBindingCollection commandBindingCollection, ICommand command, ExecutedRoutedEventHandler executed)
	{
		CommandBinding commandBinding = new(command, executed);
		commandBindingCollection.Add(commandBinding);
		return commandBindingCollection;
	}

	public static CommandBindingCollection Add(this CommandBindingCollection commandBindingCollection, ICommand command, ExecutedRoutedEventHandler executed, CanExecuteRoutedEventHandler canExecute)
	{
		CommandBinding commandBinding = new(command, executed, canExecute);
		commandBindingCollection.Add(commandBinding);
		return commandBindingCollection;
	}
}
