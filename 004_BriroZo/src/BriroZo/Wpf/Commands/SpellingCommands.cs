/*
 * Routed UI commands for adding a word to the user dictionary and for editing that dictionary,
 * with static handlers that forward to SpellCheck. Each handler marks its event handled, so
 * routing stops at the binding that uses it.
 */
using System.Windows.Input;
using BriroZo.Wpf.Input;
using BriroZo.Wpf.Spelling;

namespace BriroZo.Wpf.Commands;

public static class SpellingCommands
{
    public static readonly RoutedUICommand AddToDictionary = CommandHelper.CreateUiCommand("Add to Dictionary", nameof(AddToDictionary), typeof(SpellingCommands));

    public static readonly RoutedUICommand EditUserDictionary = CommandHelper.CreateUiCommand("Edit Dictionary", nameof(EditUserDictionary), typeof(SpellingCommands));

    public static void AddToDictionary_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        // The command parameter must be the word as a string; a parameter of any other type makes
        // this cast throw.
        SpellCheck.AddUserDefinedWord((string)e.Parameter!);
    }

    public static void EditDictionary_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        // The command is enabled only while SpellCheck provides an edit action.
        e.CanExecute = SpellCheck.EditUserDictionary is not null;
    }

    public static void EditDictionary_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        SpellCheck.EditUserDictionary?.Invoke();
    }
}
