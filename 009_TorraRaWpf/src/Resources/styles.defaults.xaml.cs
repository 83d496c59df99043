/*
 * Code-behind for the default styles that adds spell-check support to TextBoxes. When a TextBox
 * loads it is registered for user-dictionary change monitoring and gets command bindings for
 * adding a word and editing the user dictionary. Each time its context menu opens, the menu is
 * emptied and rebuilt, with spelling suggestions first and then Cut, Copy and Paste.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Spelling;

namespace TorraRa.Wpf.Resources
{

    /// <summary>
    /// Default styles resource dictionary class
    /// </summary>
    public partial class StyleDefaults
    {

        /// <summary>
        /// Hooks user dictionary monitoring and the spelling commands onto a loaded TextBox
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // A direct cast, so these handlers must only be attached to TextBox elements.
            var textBox = (TextBox) sender;

            SpellCheck.MonitorUserDictionaryChanges(textBox, true);

            textBox.CommandBindings
                   .Add(SpellingCommands.AddToDictionary, SpellingCommands.AddToDictionary_Executed)
                   .Add(SpellingCommands.EditUserDictionary, SpellingCommands.EditDictionary_Executed, SpellingCommands.EditDictionary_CanExecute);
        }
                                    

        private void TextBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var textBox = (TextBox) sender;
            var contextMenu = textBox.ContextMenu;

            // The menu is rebuilt on every opening, so suggestions always match the text under the
            // caret and items from the last opening do not pile up.
            contextMenu.Items.Clear();

            var spellingMenuItems = SpellCheck.GetSpellingMenuItems(textBox); ;
            // No spelling items may be returned, for example when there is no misspelled word, and
            // then only the clipboard commands appear.
            if (spellingMenuItems != null)
                contextMenu.Items.AddMany(spellingMenuItems);

            var items = new List<object>
                        {
                            new MenuItem { Command = ApplicationCommands.Cut },
                            new MenuItem { Command = ApplicationCommands.Copy },
                            new MenuItem { Command = ApplicationCommands.Paste },
                        };
            contextMenu.Items.AddMany(items);
        }
    }
}
