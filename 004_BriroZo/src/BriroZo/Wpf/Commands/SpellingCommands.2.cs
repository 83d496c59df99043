/*
 * Declares the spelling commands and static handlers that forward them to SpellCheck: one adds a
 * word to the user dictionary, the other opens a dictionary editor when one is set.
 */
using System.Windows.Input;

using BriroZo.Wpf.Spelling;

using static System.Windows.Input.CommandManager;
using static BriroZo.Wpf.Input.CommandHelper;

namespace BriroZo.Wpf.Commands;

public static class SpellingCommands
{
    public static readonly RoutedUICommand AddToDictionary = CreateUiCommand("Add to Dictionary", nameof(AddToDictionary), typeof(SpellingCommands));

    public static readonly RoutedUICommand EditUserDictionary = CreateUiCommand("Edit Dictionary", nameof(EditUserDictionary), typeof(SpellingCommands));

    public static void AddToDictionary_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Marking the event handled stops it routing on to outer bindings.
        e.Handled = true;
        // The cast throws for a non-string parameter; a null parameter passes through as null.
        string word = (string)e.Parameter;
        SpellCheck.AddUserDefinedWord(word);
    }

    public static void EditDictionary_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {

        e.Handled = true;
        // Enabled only while SpellCheck.EditUserDictionary holds a delegate.
        e.CanExecute = SpellCheck.EditUserDictionary != null;
    }

    public static void EditDictionary_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The null-conditional call makes this a no-op if the delegate is null when the command
        // runs.
        SpellCheck.EditUserDictionary?.Invoke();
    }
}
