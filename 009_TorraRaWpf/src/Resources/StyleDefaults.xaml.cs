/*
 * Backs the default TextBox style. On load, each text box watches the user dictionary and gets
 * command bindings for adding a word and editing the dictionary. Each time its context menu opens,
 * the menu is rebuilt with any spelling items followed by Cut, Copy and Paste.
 */
using System.Windows;
using System.Windows.Markup;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Spelling;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Collections;

namespace TorraRa.Wpf.Resources
{
	/// <summary>
	/// Interaction logic for Styles.Defaults.xaml
	/// </summary>
	public partial class StyleDefaults : ResourceDictionary
	{
		private void TextBox_Loaded(object sender, RoutedEventArgs e)
		{
			TextBox textBox = (TextBox)sender;

            BriroZo.Wpf.Spelling.SpellCheck.MonitorUserDictionaryChanges(textBox, true);

			// The chained Add registers the edit command with a CanExecute handler, while the
			// add-word command has none.
			textBox.CommandBindings.Add(SpellingCommands.AddToDictionary,
								SpellingCommands.AddToDictionary_Executed)
							 .Add(SpellingCommands.EditUserDictionary,
								SpellingCommands.EditDictionary_Executed,
								SpellingCommands.EditDictionary_CanExecute);
		}

		private void TextBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			var textBox = (TextBox)sender;
			var menu = textBox.ContextMenu!;
			// Clearing first stops items from earlier openings from piling up.
			menu.Items.Clear();

			List<object>? spellingItems = BriroZo.Wpf.Spelling.SpellCheck.GetSpellingMenuItems(textBox);
			// Spelling items come first when there are any; with none, the menu holds only the
			// three clipboard commands.
			if (spellingItems != null)
				menu.Items.AddMany(spellingItems);

			menu.Items.AddMany(
				new MenuItem { Command = ApplicationCommands.Cut },
				new MenuItem { Command = ApplicationCommands.Copy },
				new MenuItem { Command = ApplicationCommands.Paste }
				);
		}
	}
}
