/*
 * Adds a key-gesture input binding for a command, with no modifiers by default, and returns the
 * collection for chaining.
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public static class InputBindingCollectionExtensions
{
	public static InputBindingCollection Add(this InputBindingCollection inputBindingCollection, ICommand command, Key key, ModifierKeys modifiers = ModifierKeys.None)
	{
		KeyGesture keyGesture = new(key, modifiers);
		InputBinding inputBinding = new(command, keyGesture);
		inputBindingCollection.Add(inputBinding);
		return inputBindingCollection;
	}
}
