/*
 * Adds user-dictionary support and a spelling context menu to TextBox. The dictionary is a text
 * file, read and written through UserDefinedWords and kept sorted, without duplicates or empty
 * lines. Each write raises UserDictionaryUpdated, by default after a one-second dispatcher delay.
 * A listening text box reacts by reloading its spell check. GetSpellingMenuItems turns the
 * spelling error at a character into suggestion, add, ignore and edit entries.
 */
using BriroZo.Wpf.Commands;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO;

namespace BriroZo.Wpf.Spelling;

public static partial class SpellCheck
{
	#region User Dictionary Members

	public static FileInfo UserDictionaryFile;
	public static Action EditUserDictionary;

	public static event EventHandler UserDictionaryUpdated;

	/// <summary>
	/// A delay of zero or less raises the event at once, on the calling thread.
	/// </summary>
	public static void NotifyUserDictionaryUpdated(int delayInMs = 1000)
	{
		if (delayInMs > 0)
			Application.Current.Dispatcher.InvokeAfter(delayInMs,
				() => UserDictionaryUpdated?.Invoke(null, EventArgs.Empty));
		else
			UserDictionaryUpdated?.Invoke(null, EventArgs.Empty);
	}

	static void TextBoxBase_Unloaded(object sender, RoutedEventArgs e)
	{
		var textBox = (TextBox)sender;

		textBox.MonitorUserDictionaryChanges(false);
	}

	static void OnUserDictionaryUpdated(this TextBox textBox, object sender, EventArgs e) =>
		textBox.ReloadSpellCheck();

	#endregion User Dictionary Members

	public static List<object> GetSpellingMenuItems(this TextBox textBox)
	{
		var p = Mouse.GetPosition(textBox);
		// With snapToText set to true, a point outside the text maps to the nearest character.
		var charIndex = textBox.GetCharacterIndexFromPoint(p, true);
		return textBox.GetSpellingMenuItems(charIndex);
	}

	public static List<object> GetSpellingMenuItems(this TextBox textBox, int charIndex)
	{
		if (!textBox.SpellCheck.IsEnabled) return null;
		// Returns null, not an empty list, when spell check is off or the index lies outside the
		// text. An empty text always gives null.
		if (charIndex < 0 || charIndex >= textBox.Text.Length) return null;

		var items = new List<object>();

		// Without an existing dictionary file, the add and edit entries are left out.
		var existsUserDictionary = UserDictionaryFile?.Exists ?? false;

		var editUserDictionary = new MenuItem
		{
			Header = "Edit User Dictionary...",
			Command = SpellingCommands.EditUserDictionary,
			CommandTarget = textBox
		};

		// Example with an error, an existing file and an editor, in order: suggestions, separator,
		// add, ignore, separator, edit, separator. With no error and no file, the list is empty.
		var error = textBox.GetSpellingError(charIndex);
		if (error != null)
		{
			var startIndex = textBox.GetSpellingErrorStart(charIndex);
			var length = textBox.GetSpellingErrorLength(charIndex);
			var errorText = textBox.Text.Substring(startIndex, length);

			var suggestions = error.Suggestions.Select(suggestion =>
				new MenuItem
				{
					Header = suggestion,
					FontWeight = FontWeights.Bold,
					Command = EditingCommands.CorrectSpellingError,
					CommandParameter = suggestion,
					CommandTarget = textBox
				});

			items.AddMany(
				[
					.. suggestions,
					new Separator()
				]
			);

			if (existsUserDictionary)
				items.Add(
					new MenuItem
					{
						Header = $"Add '{errorText}' to User Dictionary",
						Command = SpellingCommands.AddToDictionary,
						CommandParameter = errorText,
						CommandTarget = textBox
					}
				);


			MenuItem ignoreAll =
				new MenuItem
				{
					Header = $"Ignore '{errorText}'",
					Command = EditingCommands.IgnoreSpellingError,
					CommandParameter = errorText,
					CommandTarget = textBox
				};

			items.AddMany(
				[
					ignoreAll,
					new Separator()
				]
			);
		}

		if (existsUserDictionary &&
			EditUserDictionary is not null)
			items.AddMany(
				[
					editUserDictionary,
					new Separator()
				]
			);

		return items;
	}

	[DebuggerHidden]
	static FileInfo ValidateUserDictionary()
	{
		if (UserDictionaryFile is not { } dictionaryFile)
			throw new InvalidOperationException("UserDictionaryFile not set");
		// Refresh makes Exists reflect the file's current state rather than a cached value.
		dictionaryFile.Refresh();
		return dictionaryFile;
	}

	public static IEnumerable<string> UserDefinedWords
	{
		get
		{
			var dictionaryFile = ValidateUserDictionary();

			return dictionaryFile.Exists ?
				dictionaryFile
					.ReadContentsAsLinesOfText(true, true)
					.ToImmutableSortedSet() :
				[];
		}
		set
		{
			var dictionaryFile = ValidateUserDictionary();

			var lines = value
				.Where(s => s.Length > 0)
				.ToImmutableSortedSet()
				.ToArray();
			// Words are written sorted and deduplicated, one per line, as UTF-16.
			File.WriteAllLines(dictionaryFile.FullName, lines, Encoding.Unicode);

			NotifyUserDictionaryUpdated();
		}
	}

	public static void AddUserDefinedWord(string newWord)
	{
		// Reads the whole file, appends the word and rewrites the file. A word already present
		// stays once, because the setter deduplicates.
		var userDefinedWords = UserDefinedWords.ToList();
		userDefinedWords.Add(newWord);
		UserDefinedWords = userDefinedWords;
	}

	public static void ReloadSpellCheck(this TextBox textBox)
	{
		// Turning spell check off and on again makes the text box check its text anew.
		textBox.SpellCheck.IsEnabled = false;
		textBox.SpellCheck.IsEnabled = true;
	}
}
