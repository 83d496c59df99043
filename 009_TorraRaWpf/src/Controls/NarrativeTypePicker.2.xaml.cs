/*
 * An editable combo box for choosing a narrative type by name, resolved against the NarrativeTypes
 * of the Context reached through the DataContext. Each text change refreshes a color swatch and
 * may replace the typed text with the type's exact name. A recognized type is pushed into a bound
 * Narrative, and a bubbling TextChanged event is raised. ValidateNarrativeType lets a caller
 * accept the text, revert it, or create a new type after prompting. The EditList command swaps the
 * host window's modal content for a NarrativeTypesEditor and puts the earlier content back when
 * that editor finishes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.AttachedBehaviors;
using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Extensions;
using static BriroZo.Wpf.Prompts;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;

namespace TorraRa.Wpf.Controls;

public partial class NarrativeTypePicker : Border
{
	public static readonly DependencyProperty ShowEditListButtonProperty =
		DependencyProperty.Register(nameof(ShowEditListButton), typeof(bool), typeof(NarrativeTypePicker), new FrameworkPropertyMetadata(true));

	private void InitializeCommands()
	{
		CommandBindings.Add(new CommandBinding(Commands.EditList, EditNarrativeTypes_Executed));
	}

	private void EditNarrativeTypes_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Unresolved text is settled first, possibly by creating a type, so the list editor opens
		// with a known type.
		if (!ValidateNarrativeType(promptToCreate: true))
			return;

		Context? context;
		if (Window.GetWindow(this) is not ContextEditorWindow mainWindow || (context = mainWindow.Context) is null)
			return;

		// The earlier modal content is saved so the editor's completion callback can restore it,
		// and then focus and the swatch are refreshed.
		object priorModalContent = mainWindow.ModalContent;
		mainWindow.ModalContent = new NarrativeTypesEditor(context, narrativeType =>
		{
			mainWindow.ModalContent = priorModalContent;
			ComboBox.Focus();
			UpdateUI();
		});
	}

	public NarrativeType? SelectedNarrativeType
	{
		get
		{
			NarrativeTypeCollection? narrativeTypes = (DataContext as ContextItem)?.Context?.NarrativeTypes;
			// The raw text is looked up untrimmed. Without a ContextItem DataContext or a Context,
			// the result is null.
			return narrativeTypes?.TryGet(ComboBox.Text);
		}
	}

	/// <summary>
	/// Returns true when the text resolves, trimmed or exactly, or equals the narrative's current
	/// type name. A narrative with no type name and blank text therefore passes. Without
	/// promptToCreate, anything else is false. With it, blank text on a narrative offers a revert,
	/// and unknown text offers to create the type. On a narrative the user can also press No to
	/// revert, and Cancel returns false. Blank text with no narrative returns false without a
	/// prompt.
	/// </summary>
	public bool ValidateNarrativeType(bool promptToCreate)
	{
		if (SelectedNarrativeType is not null)
			return true;

		string? text                    = ComboBox.Text.TrimToNull();
		ContextItem? contextItem        = DataContext as ContextItem;
		Narrative?   narrative          = contextItem as Narrative;
		NarrativeTypeCollection? types = contextItem?.Context?.NarrativeTypes;

	// Text content is not an existing type:

		// Maybe it matches once trimmed?
		if (types is not null && text != null && types.TryGet(text) is not null)
			return true;

		// Maybe it's back to itself?
		if (narrative is not null && narrative.NarrativeTypeName == text)
			return true;

		if (!promptToCreate)
			return false;

		// Blank and we're not allowing that?
		if (narrative is not null && text is null)
		{
			bool result = Prompts.YesNo("Narrative Type Cannot Be Blank",
			                            "The narrative type cannot be blank.\r\n\t\r\nWould you like to revert to the previous value?");

			if (result)
			{
				// Revert:
				ComboBox.Text = narrative.NarrativeTypeName;
				return true;
			}
		}

		else if (types is not null && text is not null)
		{
			if (narrative is not null)
			{
				YesNoCancelResult result = Prompts.YesNoCancel("Unrecognized Narrative Type",
				                                               $"The narrative type '{text}' is not a known type.\r\n\t\r\nWould you like to create a new one? (Press 'no' to revert)");

				// Create new
				if (result is YesNoCancelResult.Yes)
				{
					NarrativeType newType = new (text);
					types.Add(newType);
					ComboBox.Text = text;
					return true;
				}

				// Revert:
				if (result is YesNoCancelResult.No)
				{
					ComboBox.Text = narrative.NarrativeTypeName;
					return true;
				}
			}
			else
			{
				bool result = Prompts.YesNo("Unrecognized Narrative Type",
				                            $"The narrative type '{text}' is not a known type.\r\n\t\r\nWould you like to create a new one?");

				if (result)
				{
					NarrativeType newType = new (text);
					types.Add(newType);
					ComboBox.Text = text;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Cached on first use of the TextBox property.
	/// </summary>
	private TextBox? _textBox = null;

	public NarrativeTypePicker()
	{
		InitializeComponent();
		InitializeCommands();

		Loaded += NarrativeTypePicker_Loaded;
	}

	private void NarrativeTypePicker_Loaded(object sender, RoutedEventArgs e)
	{
		// The handler detaches itself so the behaviors are attached only once, even if the control
		// is loaded again. By Loaded the combo box template supplying the inner TextBox has been
		// applied.
		Loaded -= NarrativeTypePicker_Loaded;

		// Select all text on triple-click:
		TripleClickSelectsAll.SetEnabled(TextBox, true);
		EnterAdvancesFocus.SetEnabled(TextBox, true);

		UpdateUI();
	}

	private TextBox TextBox => _textBox ??= ComboBox.GetTextBox();

	public bool ShowEditListButton
	{
		get => (bool)GetValue(ShowEditListButtonProperty);
		set => SetValue(ShowEditListButtonProperty, value);
	}

	public sealed class TextChangedEventArgs(RoutedEvent routedEvent, object source, string? text, NarrativeType? selectedNarrativeType) : RoutedEventArgs(routedEvent, source)
	{
		public string?        Text                { get; } = text;
		public NarrativeType? SelectedNarrativeType { get; } = selectedNarrativeType;

	}

	/// <summary>
	/// The event bubbles, so an ancestor can handle TextChanged from any picker below it.
	/// </summary>
	public static readonly RoutedEvent TextChangedEvent =
		EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(EventHandler<TextChangedEventArgs>), typeof(NarrativeTypePicker));


	private bool UpdateUI()
	{
		Context? context = this.GetPageContext();
		if (context is null)
			return false;

		// The lookup uses trimmed text. If the match's name differs from the typed text, for
		// example "drama" resolving to "Drama", the text is replaced with the type's name.
		string trimmedText = TextBox.Text.Trim();
		if (context.NarrativeTypes.TryGet(trimmedText, out NarrativeType? selectedNarrativeType))
		{
			Color color = selectedNarrativeType.ColorInfo.ConvertTo<Color>();
			ColorSwatch.Fill = new SolidColorBrush(color);

			if (!string.Equals(trimmedText, selectedNarrativeType.Name, StringComparison.Ordinal))
			{
				var priorSelection = (TextBox.SelectionStart, TextBox.SelectionLength);
				ComboBox.Text = selectedNarrativeType.Name;

				// The prior selection is restored only when the replacement has the same length as
				// the trimmed text, so the saved positions still fall inside the new text.
				if (TextBox.Text.Length == trimmedText.Length)
					TextBox.Select(priorSelection.SelectionStart, priorSelection.SelectionLength);
			}

			return true;
		}
		else
		{
			// Black marks unknown text, and transparent marks an empty box.
			ColorSwatch.Fill = trimmedText.Length > 0 ? Brushes.Black : Brushes.Transparent;

			return false;
		}
	}

	public event EventHandler<TextChangedEventArgs> TextChanged
	{
		add => AddHandler(TextChangedEvent, value);
		remove => RemoveHandler(TextChangedEvent, value);
	}

	private void ComboBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
	{
		// UpdateUI runs first because it may replace the text with the type's exact name before
		// the type is read below.
		UpdateUI();

		// Keep the narrative's type in step with the recognized text:
		if (DataContext is Narrative item && SelectedNarrativeType is {} newType)
		{
			// Unrecognized text leaves the narrative's current type unchanged.
			item.NarrativeType = newType;
		}

		RaiseEvent(new TextChangedEventArgs(TextChangedEvent, this, TextBox.Text, SelectedNarrativeType));
	}
}
