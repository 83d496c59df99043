/*
 * Adds user-dictionary support and a spelling context menu to WPF TextBoxes. The user dictionary
 * is a file of words read as sorted unique lines and written back as UTF-16. Writing it raises
 * UserDictionaryUpdated, delayed by one second by default, and text boxes handle that event by
 * toggling spell checking so the checker reloads. GetSpellingMenuItems builds menu entries for the
 * error under the mouse or at a given index: suggestions, add and ignore entries, and an edit
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Wpf.Commands;

namespace BriroZo.Wpf.Spelling;

public static partial class SpellCheck
{
    /// <summary>
    /// Must be set before UserDefinedWords is used, or ValidateUserDictionary throws. While it is
    /// null or the file does not exist, the add-word and edit-dictionary menu entries are left out.
    /// </summary>
    public static FileInfo UserDictionaryFile;

    /// <summary>
    /// The edit-dictionary menu entry appears only when this is set and the dictionary file exists.
    /// </summary>
    public static Action EditUserDictionary;

    public static event EventHandler UserDictionaryUpdated;

    /// <summary>
    /// With a positive delay, the event is raised later through the application dispatcher's
    /// InvokeAfter. With zero or a negative delay, it is raised at once on the calling thread. The
    /// sender is always null.
    /// </summary>
    public static void NotifyUserDictionaryUpdated(Int32 delayInMs = 1000)
    {
        if (delayInMs > 0)
        {
            Application.Current.Dispatcher.InvokeAfter(delayInMs, () =>
                {
                    UserDictionaryUpdated?.Invoke(null, EventArgs.Empty);
                }
            );
        }
        else
        {
            UserDictionaryUpdated?.Invoke(null, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Stops monitoring user-dictionary changes for a text box once it unloads.
    /// </summary>
    private static void TextBoxBase_Unloaded(Object        sender, RoutedEventArgs e)
    {
        MonitorUserDictionaryChanges((TextBox) sender, false);
    }

    private static void OnUserDictionaryUpdated(this TextBox textBox, Object sender, EventArgs e)
    {
        textBox.ReloadSpellCheck();
    }


    public static List<Object> GetSpellingMenuItems(this TextBox textBox)
    {
        var mousePosition = Mouse.GetPosition(textBox);
        // With snapToText set to true, a point that is not over a character maps to the nearest
        // character instead of −1.
        var charIndex     = textBox.GetCharacterIndexFromPoint(mousePosition, true);

        return textBox.GetSpellingMenuItems(charIndex);
    }

    public static List<Object> GetSpellingMenuItems(this TextBox textBox, Int32 charIndex)
    {
        // Returns null, not an empty list, when spell checking is off or the index falls outside
        // the text, so callers must check for null.
        if (!textBox.SpellCheck.IsEnabled)
        {
            return null;
        }

        // An empty text box rejects every index.
        if ((charIndex < 0) || (charIndex >= textBox.Text.Length))
        {
            return null;
        }

        var menuItems        = new List<Object>();
        var isUserDictionary = UserDictionaryFile?.Exists ?? false;

        var editUserDictMenu = new MenuItem
        {
            Header        = "Edit User Dictionary...",
            Command       = SpellingCommands.EditUserDictionary,
            CommandTarget = textBox
        };

        var spellingError = textBox.GetSpellingError(charIndex);

        if (spellingError != null)
        {
            var spellingErrorStart  = textBox.GetSpellingErrorStart(charIndex);
            var spellingErrorLength = textBox.GetSpellingErrorLength(charIndex);
            var misspelledWord      = textBox.Text.Substring(spellingErrorStart, spellingErrorLength);

            // Each suggestion is shown in bold and applies CorrectSpellingError with itself as the
            // parameter.
            var suggestions = spellingError.Suggestions.Select(suggestion => new MenuItem
                                                                 {
                                                                     Header           = suggestion,
                                                                     FontWeight       = FontWeights.Bold,
                                                                     Command          = EditingCommands.CorrectSpellingError,
                                                                     CommandParameter = suggestion,
                                                                     CommandTarget    = textBox
                                                                 }
                                                           );

            // The final order is: suggestions, separator, optional Add, Ignore, separator,
            // optional Edit, separator. For example, for "teh" with suggestions "the" and "then"
            // and an existing dictionary: the, then, separator, Add 'teh', Ignore 'teh',
            // separator, Edit User Dictionary..., separator. With no suggestions, the list starts
            // with a separator.
            menuItems.AddMany(new List<Object>(suggestions)
                              {
                                  new Separator()
                              }
                             .ToArray()
                             );

            if (isUserDictionary)
            {
                var addToDictionaryMenuItem = new MenuItem
                {
                    Header           = $"Add '{misspelledWord}' to User Dictionary",
                    Command          = SpellingCommands.AddToDictionary,
                    CommandParameter = misspelledWord,
                    CommandTarget    = textBox
                };

                menuItems.Add(addToDictionaryMenuItem);
            }

            var ignoreMenuItem = new MenuItem
            {
                Header           = $"Ignore '{misspelledWord}'",
                Command          = EditingCommands.IgnoreSpellingError,
                CommandParameter = misspelledWord,
                CommandTarget    = textBox
            };

            menuItems.AddMany(ignoreMenuItem, new Separator());
        }

        // The edit entry depends on the same file check as the add entry, and also on a handler
        // being assigned.
        if (isUserDictionary && EditUserDictionary != null)
        {
            menuItems.AddMany(editUserDictMenu, new Separator());
        }

        return menuItems;
    }

    [System.Diagnostics.DebuggerHidden]
    static FileInfo ValidateUserDictionary()
    {
        var dictionaryFileInfo = UserDictionaryFile
         ?? throw new InvalidOperationException("UserDictionaryFile not set");

        dictionaryFileInfo.Refresh();

        return dictionaryFileInfo;
    }

    public static IEnumerable<String> UserDefinedWords
    {
        get
        {
            var dictionaryFileInfo = ValidateUserDictionary();

            // A missing file reads as an empty set, so callers always get sorted words with no
            // blank lines.
            return dictionaryFileInfo.Exists
                ? dictionaryFileInfo.ReadContentsAsLinesOfText(omitBlankLines: true).ToImmutableSortedSet()
                : new SortedSet<String>();
        }
        set
        {
            var dictionaryFileInfo = ValidateUserDictionary();

            // Drops empty strings, removes duplicates and sorts. For example, {"b", "a", "", "b"}
            // is written as "a" and "b".
            String[] sortedUnique = value.Where(s => s.Length > 0)
                                         .ToImmutableSortedSet()
                                         .ToArray();

            // Replaces the whole file each time, encoded as UTF-16, then raises the update
            // notification after the default delay.
            File.WriteAllLines(dictionaryFileInfo.FullName, sortedUnique, System.Text.Encoding.Unicode);

            NotifyUserDictionaryUpdated();
        }
    }

    /// <summary>
    /// Reads the whole list, appends and rewrites it. Adding a word that is already present leaves
    /// the file contents unchanged, because the setter removes duplicates.
    /// </summary>
    public static void AddUserDefinedWord(String newWord)
    {
        var wordList = UserDefinedWords.ToList();
        wordList.Add(newWord);

        UserDefinedWords = wordList;
    }

    public static void ReloadSpellCheck(this TextBox textBox)
    {
        //
        // toggling the SpellCheck.IsEnabled property seems to cause a new checker to get
        // created which will load the new user dictionary
        //
        textBox.SpellCheck.IsEnabled = false;
        textBox.SpellCheck.IsEnabled = true;
    }
}
