/*
 * Binds a command to a key plus modifiers and returns the collection for chaining, e.g.
 * Add(saveCommand, Key.S, ModifierKeys.Control).
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public static class InputBindingCollectionExtensions
{
    public static InputBindingCollection Add(this InputBindingCollection inputBindingCollection, ICommand command, Key key, ModifierKeys modifiers = ModifierKeys.None)
    {
        var gesture = new KeyGesture(key, modifiers);
        var binding = new InputBinding(command, gesture);
        inputBindingCollection.Add(binding);
        return inputBindingCollection;
    }
}
