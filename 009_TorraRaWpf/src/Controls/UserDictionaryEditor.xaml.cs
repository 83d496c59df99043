/*
 * Edits a copy of the spell checker's user-defined words in a modal dialog. Show builds the editor
 * over a copied set and wraps it in a DialogWindow. Only the OK action writes the edited set back
 * to SpellCheck.UserDefinedWords, so closing any other way leaves the words unchanged. Inside the
 * editor, the standard New and Delete commands are bound on the list box. New prompts for a word
 * and adds it; Delete asks for confirmation before removing the selected words and is enabled only
 * while something is selected.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BriroZo.Core.Collections;
using BriroZo.Wpf;
using BriroZo.Wpf.Spelling;
using BriroZo.Wpf.Windows;

using DialogWindow = BriroZo.Wpf.Windows.DialogWindow;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Interaction logic for UserDictionaryEditor.xaml
/// </summary>
public partial class UserDictionaryEditor : UserControl
{
   #region Attributes

   public static readonly DependencyProperty UserDefinedWordsProperty =
      DependencyProperty.Register(nameof(UserDefinedWords),
                                    typeof(ObservableSortedSet<string>),
                                    typeof(UserDictionaryEditor));

   #endregion Attributes

   #region Properties

   public ObservableSortedSet<string> UserDefinedWords
   {
      get => (ObservableSortedSet<string>)GetValue(UserDefinedWordsProperty);
      set => SetValue(UserDefinedWordsProperty, value);
   }

   /// <summary>
   /// Takes a fresh snapshot of the selection on every read, so the delete loop walks a separate
   /// list instead of the live selection that the removals change.
   /// </summary>
   private ReadOnlyCollection<string> SelectedWords
      => MainListBox.SelectedItems.OfType<string>().ToList().AsReadOnly();

   #endregion

   #region Constructors

   public UserDictionaryEditor()
   {
      InitializeComponent();

      InitializeCommands();
   }

   #endregion Constructors

   #region Public Methods

   public static void Show()
   {
      // The collection expression copies the current words into a new set, so edits reach the
      // spell checker only when Save is pressed.
      var editor =
         new UserDictionaryEditor
         {
            UserDefinedWords = [.. BriroZo.Wpf.Spelling.SpellCheck.UserDefinedWords]
         };

      var dialog =
         new DialogWindow(editor)
         {
            Title         = "User Dictionary",
            OkAction      = (dialog) =>
                            {
                               dialog.DialogResult = true;
                               // Replaces the spell checker's word list with a sorted set built
                               // from the edited collection.
                               BriroZo.Wpf.Spelling.SpellCheck.UserDefinedWords = editor.UserDefinedWords.ToSortedSet();
                            },
            SizeToContent = SizeToContent.WidthAndHeight,
            MinWidth      = 300,
            MaxWidth      = 600,
            MinHeight     = 300,
            MaxHeight     = 600
         };
      dialog.ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
      dialog.OkButton.Content                         = "Save";

      // When an active window exists, the dialog is shown with it as owner; otherwise it opens
      // without an owner.
      var window =
         Application.Current.GetActiveWindow();

      if (window != null)
         dialog.ShowDialog(window);
      else
         dialog.ShowDialog();
   }

   #endregion Public Methods

   #region Private Methods

   private void InitializeCommands()
   {
      // Hook into the standard commands.
      MainListBox.CommandBindings
                 .Add(ApplicationCommands.New, NewWord_Executed)
                 .Add(ApplicationCommands.Delete, DeleteWord_Executed, DeleteWord_CanExecute);
   }

   private void NewWord_Executed(object sender, ExecutedRoutedEventArgs e)
   {
      e.Handled = true;

      // Clearing the selection makes SelectedWords empty, so Delete stays disabled while the
      // prompt is open.
      MainListBox.SelectedItems.Clear();

      _ = Prompts.GetText("New Word",
                          "Enter the new word for the dictionary:",
                          out var word);

      // The prompt's return value is discarded; a word is added only when the prompt yields a
      // non-null text.
      if (word != null)
         UserDefinedWords.Add(word);
   }

   private void DeleteWord_CanExecute(object sender, CanExecuteRoutedEventArgs e)
   {
      e.Handled = true;

      e.CanExecute =
         !SelectedWords.IsEmpty();
   }

   private void DeleteWord_Executed(object sender, ExecutedRoutedEventArgs e)
   {
      e.Handled = true;

      var words =
         SelectedWords;

      var count =
         words.Count;

      string title,
             message;

      // Any count other than one uses plural wording, so selecting 3 words gives the title "Delete
      // 3 Words"; exactly one word is quoted by name.
      if (count != 1)
      {
         title   = $"Delete {count} Words";
         message = $"Are you sure you want to delete the selected {count} words from your dictionary?";
      }
      else
      {
         message = $"Are you sure you want to delete the word '{words[0]}' from your dictionary?";
         title   = "Delete Word";
      }

      // Answering No returns before anything is removed, so the set stays unchanged.
      if (!Prompts.YesNo(title, message))
         return;

      foreach (var word in words)
         UserDefinedWords.Remove(word);
   }

   #endregion Private Methods
}
