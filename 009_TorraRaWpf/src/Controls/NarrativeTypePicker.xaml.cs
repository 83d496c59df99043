/*
 * Lets the user pick a narrative type by name in an editable combo box, looked up in the narrative
 * types of the current context. Each text change refreshes a colour swatch, rewrites the text to
 * the stored name when the lookup returns a differently spelled name, assigns a resolved type to a
 * bound Narrative and raises a bubbling TextChanged event. ValidateNarrativeType settles unknown
 * or blank text by prompting to create a type or revert. The edit-list command swaps the host
 * window's modal content for a types editor and restores it when the editor finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Core.Media;
using BriroZo.Wpf.AttachedBehaviors;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;
using Prompts = BriroZo.Wpf.Prompts;
using YesNoCancelResult = BriroZo.Wpf.Prompts.YesNoCancelResult;

#pragma warning disable WPF0041  // Set mutable dependency properties using SetCurrentValue. Register an owner for dependency property.

namespace TorraRa.Wpf.Controls;

public partial class NarrativeTypePicker {

    #region Initialization

    private TextBox _textBox;

    private void InitializeCommands() {
        CommandBindings.Add(new CommandBinding(Commands.EditList, EditNarrativeTypes_Executed));
    }

    private void EditNarrativeTypes_Executed(object sender, ExecutedRoutedEventArgs e) {
        // Unresolved text is settled, or the user is prompted, before the editor opens; declining
        // or cancelling leaves the editor closed.
        if (!ValidateNarrativeType(true))
            return;
        var window = Window.GetWindow(this) as ContextEditorWindow;
        if (window?.Context is not { } context)
            return;
        // The previous modal content is captured so OnFinished can put it back; UpdateUI then
        // recolours the swatch in case types were changed in the editor.
        var priorModalContent = window.ModalContent;
        void OnFinished(NarrativeType narrativeType) {
            window.ModalContent = priorModalContent;
            ComboBox.Focus();
            UpdateUI();
        }
        window.ModalContent = new NarrativeTypesEditor(context, OnFinished);
    }

    #endregion

    #region Properties

    public NarrativeType SelectedNarrativeType
        => (DataContext as ContextItem)?.Context?.NarrativeTypes.TryGet(ComboBox.Text);

    public bool ValidateNarrativeType(bool promptToCreate) {
        if (SelectedNarrativeType is not null)
            return true;

        // SelectedNarrativeType looks up the raw text, so surrounding spaces can defeat it; here
        // the trimmed text is checked again. For example, " Drama " fails above but "Drama" is
        // found here.
        var text = ComboBox.Text.TrimToNull();
        var narrative = DataContext as Narrative;
        var context = (DataContext as ContextItem)?.Context;
        var narrativeTypes = context?.NarrativeTypes;
        if (narrativeTypes is not null && text is not null && narrativeTypes.TryGet(text) is not null)
            return true;
        // Text equal to the narrative's current type name counts as valid even when that name is
        // not in the list.
        if (narrative is not null && narrative.NarrativeTypeName == text)
            return true;
        if (!promptToCreate)
            return false;

        // Blank text on a narrative can only be reverted; no type with an empty name is offered.
        if (narrative is not null && text is null) {
            if (Prompts.YesNo("Narrative Type Cannot Be Blank", "The narrative type cannot be blank.\r\n\t\r\nWould you like to revert to the previous value?")) {
                ComboBox.Text = narrative.NarrativeTypeName;
                return true;
            }
            return false;
        }

        if (narrativeTypes is not null && text is not null) {
            if (narrative is not null) {
                // Yes adds the new type, No restores the narrative's existing name, and Cancel
                // leaves the text as typed and reports it invalid.
                switch (Prompts.YesNoCancel("Unrecognized Narrative Type", $"The narrative type '{text}' is not a known type.\r\n\t\r\nWould you like to create a new one? (Press 'no' to revert)")) {
                    case YesNoCancelResult.Yes:
                        narrativeTypes.Add(new NarrativeType(text));
                        ComboBox.Text = text;
                        return true;
                    case YesNoCancelResult.No:
                        ComboBox.Text = narrative.NarrativeTypeName;
                        return true;
                    case YesNoCancelResult.Cancel:
                        return false;
                }
            }
            else if (Prompts.YesNo("Unrecognized Narrative Type", $"The narrative type '{text}' is not a known type.\r\n\t\r\nWould you like to create a new one?")) {
                narrativeTypes.Add(new NarrativeType(text));
                ComboBox.Text = text;
                return true;
            }
        }

        // Reached when there is no context, when the text is blank and no narrative is bound, or
        // when the user declines to create the type.
        return false;
    }
        
    #endregion

    #region Constructor

    public NarrativeTypePicker() {
        InitializeComponent();
        InitializeCommands();

        Loaded += NarrativeTypePicker_Loaded;
    }

    #region Properties

    private void NarrativeTypePicker_Loaded(object sender, RoutedEventArgs e) {
        // Unsubscribing makes this setup run once, even though Loaded can fire again when the
        // control re-enters the visual tree.
        Loaded -= NarrativeTypePicker_Loaded;

        TripleClickSelectsAll.SetEnabled(TextBox, true);
        EnterAdvancesFocus.SetEnabled(TextBox, true);
        UpdateUI();
    }

    /// <summary>
    /// The combo box's text box is looked up once and cached in _textBox.
    /// </summary>
    private TextBox TextBox => _textBox ??= ComboBox.GetTextBox();

    #endregion

    #endregion

    #region Properties

    public static readonly DependencyProperty ShowEditListButtonProperty = DependencyProperty.Register(nameof(ShowEditListButton), typeof(bool), typeof(NarrativeTypePicker), new FrameworkPropertyMetadata(true));
    public bool ShowEditListButton {
        get => (bool)GetValue(ShowEditListButtonProperty);
        set => SetValue(ShowEditListButtonProperty, value);
    }


        #region TextChanged Event

        /// <summary>
        /// The event bubbles, so ancestors can react; it carries the raw text and the resolved
        /// type, which is null when the text does not resolve.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent(nameof(TextChanged), RoutingStrategy.Bubble, typeof(EventHandler<TextChangedEventArgs>), typeof(NarrativeTypePicker));

        public event EventHandler<TextChangedEventArgs> TextChanged {
            add => AddHandler(TextChangedEvent, value);
            remove => RemoveHandler(TextChangedEvent, value);
        }
            
        public sealed class TextChangedEventArgs : RoutedEventArgs {
            #region Constructor

            public TextChangedEventArgs(RoutedEvent routedEvent, object source, string text, NarrativeType selectedNarrativeType) : base(routedEvent, source) {
                Text = text;
                SelectedNarrativeType = selectedNarrativeType;
            }

            #endregion

            #region Properties
        
            public string Text { get; }
            public NarrativeType SelectedNarrativeType { get; }

            #endregion
        }
            
        #endregion
        #endregion

    #region Private Methods

    #region UpdateUI

    private bool UpdateUI() {
        if (this.GetPageContext() is not { } context) 
            return false;
        // This looks up types through the page context, while SelectedNarrativeType uses the
        // DataContext's context.
        var text = TextBox.Text.Trim();
        if (context.NarrativeTypes.TryGet(text, out var narrativeType)) {
            var color = narrativeType.ColorInfo.ConvertTo<Color>();
            ColorSwatch.Fill = new SolidColorBrush(color);
            // Setting ComboBox.Text here raises TextChanged again, and the nested call stops
            // because the text then equals the name exactly.
            if (!string.Equals(text, narrativeType.Name, StringComparison.Ordinal)) {
                var selection = (TextBox.SelectionStart, TextBox.SelectionLength);
                ComboBox.Text = narrativeType.Name;
                // The caret and selection are restored only when the stored name has the same
                // length as the trimmed text, for example "drama" becoming "Drama".
                if (TextBox.Text.Length == text.Length) {           //No rudeness
                    TextBox.Select(selection.SelectionStart, selection.SelectionLength);
                }
            }
            return true;
        }
        ColorSwatch.Fill = text is null ? Brushes.Transparent :  Brushes.Black;
        return false;
    }

    #endregion

    #endregion

    #region Event Handlers

    #region UI Control

    private void ComboBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
        UpdateUI();
        // Only a resolved type is assigned, so while the user types an unknown name the narrative
        // keeps its previous type.
        if (DataContext is Narrative narrative) {
            if (SelectedNarrativeType is { } nt)
                narrative.NarrativeType = nt;
        }
        RaiseEvent(new TextChangedEventArgs(TextChangedEvent, this, TextBox.Text, SelectedNarrativeType));
    }
        
    #endregion
            
    #endregion
}
