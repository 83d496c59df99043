/*
 * A rich-text editor for narrative plain text. The first paragraph always starts with an inline
 * type-picker control, and when SupportsJumpToButton is true the last paragraph always ends with
 * an inline jump-to button. Text comes in through NarrativeText, where LoadText rebuilds the whole
 * document, and goes back out on each document change, where ExtractText writes the text between
 * the controls into NarrativeText. The _repairing, _clamping and _updatingFromDocument flags stop
 * these two directions, and selection clamping, from feeding back into each other. Command
 * previews, key handlers on the controls and clamping keep edits and the caret off the controls,
 * and send focus into a control when an arrow key reaches it. Paste and copy are reduced to
 * Unicode text, formatting commands are blocked, and an adorner draws a faint prompt while the
 * text is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Wpf.AttachedBehaviors;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Spelling;
using TorraRa.Model;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Windows;

namespace TorraRa.Wpf.Controls;

public class InteractiveNarrativeTextBox : RichTextBox
{
    public InteractiveNarrativeTextBox()
    {
        // IsDocumentEnabled lets the UI elements hosted in InlineUIContainers inside the document
        // take mouse and keyboard input; without it the picker and button would be inert.
        IsDocumentEnabled = true;
        AcceptsReturn = true;
        AcceptsTab = false;
        BorderThickness = new Thickness(0);
        Padding = new Thickness(0);
        Background = Brushes.Transparent;
        VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

        SpellCheck.IsEnabled = true;

        // WPF paragraphs have a default margin, so without this style each '\n' in the text would
        // show as extra vertical space between paragraphs.
        Resources.Add(typeof(Paragraph), new Style(typeof(Paragraph))
        {
            Setters = { new Setter(Block.MarginProperty, new Thickness(0)) }
        });

        TripleClickSelectsAll.SetEnabled(this, true);

        // These bindings let the spelling menu items built in OnContextMenuOpening, which target
        // this control, execute and query CanExecute here.
        CommandBindings
            .Add(SpellingCommands.AddToDictionary, SpellingCommands.AddToDictionary_Executed)
            .Add(SpellingCommands.EditUserDictionary,
                 SpellingCommands.EditDictionary_Executed,
                 SpellingCommands.EditDictionary_CanExecute);

        // Must run before any handler is attached or any property callback fires. CreateControls,
        // called from LoadText, is what assigns the null! control fields that ClampSelection,
        // EnsureControls and the callbacks read.
        LoadText(string.Empty);

        DataObject.AddPastingHandler(this, OnPasting);
        DataObject.AddCopyingHandler(this, OnCopying);
        CommandManager.AddPreviewExecutedHandler(this, OnPreviewExecuted);
        // Clamping on selection change, on focus and before text input keeps the caret and any
        // typed text inside the range from MinPosition to MaxPosition, so nothing is typed before
        // the label or after the jump button.
        SelectionChanged += (_, _) => ClampSelection();
        TextChanged += (_, _) => OnDocumentChanged();
        GotKeyboardFocus += (_, _) => ClampSelection();
        PreviewTextInput += (_, _) => ClampSelection();
        ContextMenuOpening += OnContextMenuOpening;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    #region Dependency properties

    /// <summary>
    /// A new value is passed on to the current picker. CreateControls also copies Narrative into
    /// each new picker it builds.
    /// </summary>
    public static readonly DependencyProperty NarrativeProperty =
        DependencyProperty.Register("Narrative", typeof(Narrative), typeof(InteractiveNarrativeTextBox),
            new FrameworkPropertyMetadata(null, (d, e) =>
                ((InteractiveNarrativeTextBox)d)._label.Narrative = e.NewValue as Narrative));

    public Narrative? Narrative
    {
        get => (Narrative?)GetValue(NarrativeProperty);
        set => SetValue(NarrativeProperty, value);
    }

    /// <summary>
    /// Two-way by default, so a plain binding receives the text the user types, which
    /// OnDocumentChanged pushes here.
    /// </summary>
    public static readonly DependencyProperty NarrativeTextProperty =
        DependencyProperty.Register("NarrativeText", typeof(string), typeof(InteractiveNarrativeTextBox),
            new FrameworkPropertyMetadata(string.Empty,
                                          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                          OnNarrativeTextChanged));

    public string NarrativeText
    {
        get => (string)GetValue(NarrativeTextProperty);
        set => SetValue(NarrativeTextProperty, value);
    }

    /// <summary>
    /// Reloads only for values set from outside. When OnDocumentChanged writes the extracted text,
    /// _updatingFromDocument is true, and skipping the reload keeps each keystroke from rebuilding
    /// the document and resetting the caret to MinPosition.
    /// </summary>
    private static void OnNarrativeTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        InteractiveNarrativeTextBox textBox = (InteractiveNarrativeTextBox)d;
        if (!textBox._updatingFromDocument)
            textBox.LoadText((string?)e.NewValue ?? string.Empty);
    }

    /// <summary>
    /// The adorner exists only between Loaded and Unloaded, so before load a prompt change simply
    /// waits for the first render.
    /// </summary>
    public static readonly DependencyProperty PromptProperty =
        DependencyProperty.Register("Prompt", typeof(string), typeof(InteractiveNarrativeTextBox),
            new FrameworkPropertyMetadata(string.Empty, (d, _) =>
                ((InteractiveNarrativeTextBox)d)._promptAdorner?.InvalidateVisual()));

    public string Prompt
    {
        get => (string)GetValue(PromptProperty);
        set => SetValue(PromptProperty, value);
    }

    /// <summary>
    /// Changing this rebuilds the whole document from the current NarrativeText so that the button
    /// is added or dropped. The caret returns to MinPosition.
    /// </summary>
    public static readonly DependencyProperty SupportsJumpToButtonProperty =
        DependencyProperty.Register("SupportsJumpToButton", typeof(bool), typeof(InteractiveNarrativeTextBox),
            new FrameworkPropertyMetadata(true, (d, _) =>
            {
                InteractiveNarrativeTextBox textBox = (InteractiveNarrativeTextBox)d;
                textBox.LoadText(textBox.NarrativeText);
            }));

    public bool SupportsJumpToButton
    {
        get => (bool)GetValue(SupportsJumpToButtonProperty);
        set => SetValue(SupportsJumpToButtonProperty, value);
    }

    /// <summary>
    /// Hidden, the default, keeps the button's layout space but does not draw it. A new value is
    /// copied straight onto the current button.
    /// </summary>
    public static readonly DependencyProperty JumpToButtonVisibilityProperty =
        DependencyProperty.Register("JumpToButtonVisibility", typeof(Visibility), typeof(InteractiveNarrativeTextBox),
            new FrameworkPropertyMetadata(Visibility.Hidden, (d, _) =>
                ((InteractiveNarrativeTextBox)d).UpdateJumpToVisibility()));

    public Visibility JumpToButtonVisibility
    {
        get => (Visibility)GetValue(JumpToButtonVisibilityProperty);
        set => SetValue(JumpToButtonVisibilityProperty, value);
    }

    private void UpdateJumpToVisibility() => _jumpTo.Visibility = JumpToButtonVisibility;

    /// <summary>
    /// Bubbling event raised with this control as source when the inline button's Activated event
    /// fires.
    /// </summary>
    public static readonly RoutedEvent JumpToRequestedEvent =
        EventManager.RegisterRoutedEvent("JumpToRequested", RoutingStrategy.Bubble,
                                         typeof(RoutedEventHandler), typeof(InteractiveNarrativeTextBox));

    public event RoutedEventHandler JumpToRequested
    {
        add => AddHandler(JumpToRequestedEvent, value);
        remove => RemoveHandler(JumpToRequestedEvent, value);
    }

    #endregion

    #region Structure

    /// <summary>
    /// These four fields are replaced by CreateControls on every LoadText and every repair in
    /// EnsureControls, so handlers must read the fields rather than keep old instances.
    /// </summary>
    private InlineNarrativeTypePicker _label = null!;
    private InlineUIContainer _labelContainer = null!;
    private InlineJumpToButton _jumpTo = null!;
    private InlineUIContainer _jumpToContainer = null!;
    private PromptAdorner? _promptAdorner;

    /// <summary>
    /// Set while ClampSelection calls Selection.Select, which raises SelectionChanged and would
    /// otherwise re-enter ClampSelection.
    /// </summary>
    private bool _clamping;
    /// <summary>
    /// Set while LoadText or EnsureControls rebuilds content. OnDocumentChanged and ClampSelection
    /// return at once, so half-built documents are neither written to NarrativeText nor clamped.
    /// </summary>
    private bool _repairing;
    /// <summary>
    /// Set while OnDocumentChanged assigns NarrativeText, so OnNarrativeTextChanged does not reload
    /// the document it came from.
    /// </summary>
    private bool _updatingFromDocument;

    /// <summary>
    /// Walks context positions from position up to the next forward insertion position. It returns
    /// the first InlineUIContainer whose start it meets and returns null as soon as a text
    /// character comes first. Example: a caret just before the picker sees ElementStart of the
    /// picker's container and returns it, while a caret before "a" sees Text and returns null.
    /// </summary>
    private static InlineUIContainer? ContainerAfter(TextPointer position)
    {
        TextPointer? boundary = position.GetNextInsertionPosition(LogicalDirection.Forward);
        if (boundary is null) return null;
        for (TextPointer probe = position;
             probe.CompareTo(boundary) < 0;
             probe = probe.GetNextContextPosition(LogicalDirection.Forward))
        {
            switch (probe.GetPointerContext(LogicalDirection.Forward))
            {
            case TextPointerContext.Text:
                return null;
            case TextPointerContext.ElementStart:
                if (probe.GetAdjacentElement(LogicalDirection.Forward) is InlineUIContainer container)
                    return container;
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Mirror of ContainerAfter: walks backward to the previous insertion position and returns a
    /// container whose end comes before any text character.
    /// </summary>
    private static InlineUIContainer? ContainerBefore(TextPointer position)
    {
        TextPointer? boundary = position.GetNextInsertionPosition(LogicalDirection.Backward);
        if (boundary is null) return null;
        for (TextPointer probe = position;
             probe.CompareTo(boundary) > 0;
             probe = probe.GetNextContextPosition(LogicalDirection.Backward))
        {
            switch (probe.GetPointerContext(LogicalDirection.Backward))
            {
            case TextPointerContext.Text:
                return null;
            case TextPointerContext.ElementEnd:
                if (probe.GetAdjacentElement(LogicalDirection.Backward) is InlineUIContainer container)
                    return container;
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Only containers whose child is an InlineControl count. Any other InlineUIContainer is not
    /// treated as a fixed control by the caret and delete logic.
    /// </summary>
    private static bool IsControl(InlineUIContainer? container) => container?.Child is InlineControl;

    /// <summary>
    /// First caret position after all leading inline controls; in a normal document, just after the
    /// type picker. The loop steps over several adjacent controls, and the final snap moves the
    /// result back onto an insertion position.
    /// </summary>
    private TextPointer MinPosition
    {
        get
        {
            TextPointer position = Document.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
            while (ContainerAfter(position) is { } container && IsControl(container)) position = container.ElementEnd;
            return position.GetInsertionPosition(LogicalDirection.Forward) ?? position;
        }
    }

    /// <summary>
    /// Last caret position before all trailing inline controls; in a normal document, just before
    /// the jump button.
    /// </summary>
    private TextPointer MaxPosition
    {
        get
        {
            TextPointer position = Document.ContentEnd.GetInsertionPosition(LogicalDirection.Backward);
            while (ContainerBefore(position) is { } container && IsControl(container))
                position = container.ElementStart;
            return position.GetInsertionPosition(LogicalDirection.Backward) ?? position;
        }
    }

    /// <summary>
    /// Focus moves only into controls that accept it. For others the call does nothing, and callers
    /// still mark the command handled.
    /// </summary>
    private static void FocusControl(InlineUIContainer container)
    {
        if (container.Child is InlineControl { Focusable: true } control) control.Focus();
    }

    /// <summary>
    /// Builds plain text context by context. Text runs are appended, clipped at end. Any
    /// InlineUIContainer is skipped whole, so controls add nothing. Each paragraph close adds '\n'.
    /// Example: paragraphs [picker,"ab"] and ["c",button], read from MinPosition to MaxPosition,
    /// give "ab\nc": the first paragraph's close adds '\n', and end lies before the last
    /// paragraph's close.
    /// </summary>
    private static string PlainText(TextPointer start, TextPointer end)
    {
        StringBuilder builder = new();
        TextPointer position = start;
        while (position.CompareTo(end) < 0)
        {
            switch (position.GetPointerContext(LogicalDirection.Forward))
            {
            case TextPointerContext.Text:
                TextPointer next = position.GetNextContextPosition(LogicalDirection.Forward);
                // Clipping to end makes a selection that stops inside a run copy only the selected
                // characters.
                if (next is null || next.CompareTo(end) > 0) next = end;
                builder.Append(new TextRange(position, next).Text);
                position = next;
                continue;

            case TextPointerContext.ElementStart:
                if (position.GetAdjacentElement(LogicalDirection.Forward) is InlineUIContainer container)
                {
                    position = container.ElementEnd;
                    continue;
                }
                break;

            case TextPointerContext.ElementEnd:
                if (position.GetAdjacentElement(LogicalDirection.Backward) is Paragraph)
                    builder.Append('\n');
                break;
            }
            // Starts and ends of other elements, such as runs and nested inlines, add no text and
            // are only stepped over.
            position = position.GetNextContextPosition(LogicalDirection.Forward)!;
        }
        return builder.ToString();
    }

    /// <summary>
    /// Builds new picker and button instances on each call. TypeChosen returns focus to the text at
    /// MinPosition, EditTypesRequested opens the type editor, and both controls route their keys
    /// through Control_PreviewKeyDown. The picker sits on the text baseline; the button is centred.
    /// </summary>
    private void CreateControls()
    {
        _label = new InlineNarrativeTypePicker { Narrative = Narrative };
        _label.TypeChosen += (_, _) =>
        {
            Focus();
            CaretPosition = MinPosition;
        };
        _label.EditTypesRequested += (_, _) => EditNarrativeTypes();
        _label.PreviewKeyDown += Control_PreviewKeyDown;
        _labelContainer = new InlineUIContainer(_label) { BaselineAlignment = BaselineAlignment.Baseline };

        _jumpTo = new InlineJumpToButton { Visibility = JumpToButtonVisibility };
        _jumpTo.Activated += (_, _) => RaiseEvent(new RoutedEventArgs(JumpToRequestedEvent, this));
        _jumpTo.PreviewKeyDown += Control_PreviewKeyDown;
        _jumpToContainer = new InlineUIContainer(_jumpTo) { BaselineAlignment = BaselineAlignment.Center };
    }

    /// <summary>
    /// Builds a new FlowDocument with one paragraph per line, the picker at the front of the first
    /// paragraph and the button at the end of the last. Example: "a\n\nb" gives [picker,"a"], [],
    /// ["b",button]; an empty string gives a single paragraph [picker,button]. Empty lines get no
    /// Run.
    /// </summary>
    private void LoadText(string text)
    {
        // Replacing Document raises TextChanged. With the flag set, that change is neither
        // extracted back into NarrativeText nor clamped.
        _repairing = true;
        try
        {
            CreateControls();

            FlowDocument document = new() { PagePadding = new Thickness(0) };

            string[] lines = text.NormalizeLineEndings().Split('\n');
            for (int i = 0; i < lines.Length; ++i)
            {
                Paragraph paragraph = new();
                if (i == 0) paragraph.Inlines.Add(_labelContainer);
                if (lines[i].Length > 0) paragraph.Inlines.Add(new Run(lines[i]));
                if (i == lines.Length - 1 && SupportsJumpToButton) paragraph.Inlines.Add(_jumpToContainer);
                document.Blocks.Add(paragraph);
            }

            Document = document;
            Document.PagePadding = new Thickness(0);
        }
        finally
        {
            _repairing = false;
        }

        // Runs after _repairing is cleared, so the SelectionChanged raised here clamps the caret
        // against the finished document.
        CaretPosition = MinPosition;
        _promptAdorner?.InvalidateVisual();
    }

    /// <summary>
    /// Trailing newlines are trimmed because a trailing empty paragraph yields a final '\n'.
    /// Example: LoadText("a\n") gives [picker,"a"] and [button]; PlainText returns "a\n" and the
    /// result is "a".
    /// </summary>
    private string ExtractText() => PlainText(MinPosition, MaxPosition).TrimEnd('\n');

    /// <summary>
    /// The controls are restored before clamping and extracting, because ClampSelection does
    /// nothing while the picker is out of the document, and MinPosition and MaxPosition are only
    /// meaningful with the controls in place.
    /// </summary>
    private void OnDocumentChanged()
    {
        if (_repairing) return;

        EnsureControls();
        ClampSelection();

        _updatingFromDocument = true;
        try
        {
            NarrativeText = ExtractText();
        }
        finally
        {
            _updatingFromDocument = false;
        }

        _promptAdorner?.InvalidateVisual();
    }

    /// <summary>
    /// Edits such as selecting across paragraphs and deleting or pasting can move or remove the
    /// controls. The prefix is intact only if the picker is the first inline of the first block;
    /// the suffix only if the button is the last inline of the last block, or the button is not
    /// supported.
    /// </summary>
    private void EnsureControls()
    {
        bool prefixIntact = Document.Blocks.FirstBlock is Paragraph first
                         && ReferenceEquals(first.Inlines.FirstInline, _labelContainer);
        bool suffixIntact = !SupportsJumpToButton
                         || Document.Blocks.LastBlock is Paragraph last
                         && ReferenceEquals(last.Inlines.LastInline, _jumpToContainer);
        if (prefixIntact && suffixIntact) return;

        // On any break, both containers are taken out of wherever they are and fresh controls are
        // inserted. The TextChanged raised at EndChange arrives while _repairing is still true and
        // is ignored.
        _repairing = true;
        try
        {
            BeginChange();

            if (_labelContainer.Parent is Paragraph oldFirst) oldFirst.Inlines.Remove(_labelContainer);
            if (_jumpToContainer.Parent is Paragraph oldLast) oldLast.Inlines.Remove(_jumpToContainer);

            CreateControls();

            // A first block that is not a Paragraph, or an empty document, gets a new first
            // paragraph so the picker always has an inline collection to sit in.
            if (Document.Blocks.FirstBlock is not Paragraph firstParagraph)
            {
                firstParagraph = new Paragraph();
                if (Document.Blocks.FirstBlock is { } existingFirst)
                    Document.Blocks.InsertBefore(existingFirst, firstParagraph);
                else
                    Document.Blocks.Add(firstParagraph);
            }
            if (firstParagraph.Inlines.FirstInline is { } firstInline)
                firstParagraph.Inlines.InsertBefore(firstInline, _labelContainer);
            else
                firstParagraph.Inlines.Add(_labelContainer);

            if (SupportsJumpToButton)
            {
                if (Document.Blocks.LastBlock is not Paragraph lastParagraph)
                {
                    lastParagraph = new Paragraph();
                    Document.Blocks.Add(lastParagraph);
                }
                lastParagraph.Inlines.Add(_jumpToContainer);
            }

            EndChange();
        }
        finally
        {
            _repairing = false;
        }
    }

    /// <summary>
    /// Runs a full ExtractText on each call; the prompt adorner calls it on every render.
    /// </summary>
    private bool IsTextEmpty => ExtractText().Length == 0;

    #endregion

    #region Behavior

    /// <summary>
    /// Works only inside a ContextEditorWindow. It uses the narrative's Context and falls back to
    /// the window's. The editor replaces the window's ModalContent, and the callback puts the
    /// earlier content back before acting.
    /// </summary>
    private void EditNarrativeTypes()
    {
        ContextEditorWindow? mainWindow = Window.GetWindow(this) as ContextEditorWindow;
        Context? context = Narrative?.Context ?? mainWindow?.Context;
        if (mainWindow is null || context is null) return;

        object? priorModalContent = mainWindow.ModalContent;
        mainWindow.ModalContent = new NarrativeTypesEditor(context,
            (NarrativeType? narrativeType) =>
            {
                mainWindow.ModalContent = priorModalContent;
                // If a type was chosen and a narrative is bound, the type is assigned and the
                // caret goes back to the text. On a null result or no narrative, focus returns to
                // the picker and it is activated again.
                if (narrativeType is not null && Narrative is not null)
                {
                    Narrative.NarrativeType = narrativeType;
                    Focus();
                    CaretPosition = MinPosition;
                }
                else
                {
                    _label.Focus();
                    _label.Activate();
                }
            });
    }

    /// <summary>
    /// Moves each selection end into the range from MinPosition to MaxPosition. It does nothing
    /// during a rebuild, during its own Select call, or while the picker is detached.
    /// </summary>
    private void ClampSelection()
    {
        if (_clamping || _repairing || _labelContainer.Parent is null) return;

        TextPointer min = MinPosition;
        TextPointer max = MaxPosition;
        TextPointer start = Clamp(Selection.Start, min, max);
        TextPointer end = Clamp(Selection.End, min, max);

        if (start == Selection.Start && end == Selection.End) return;

        (TextPointer first, TextPointer last) = start == Selection.Start ? (start, end) : (end, start);
        _clamping = true;
        try
        {
            Selection.Select(first, last);
        }
        finally
        {
            _clamping = false;
        }
    }

    /// <summary>
    /// Example: a position before the picker compares below min and returns min; a position after
    /// the button returns max; anything between comes back unchanged.
    /// </summary>
    private static TextPointer Clamp(TextPointer position, TextPointer min, TextPointer max) =>
        position.CompareTo(min) < 0 ? min : position.CompareTo(max) > 0 ? max : position;

    /// <summary>
    /// Handles keys while focus is inside one of the inline controls. Enter and Space activate it.
    /// Tab from the picker enters the text. Arrow keys leave the control for the nearest text
    /// position on that side, or the next or previous line for Down and Up.
    /// </summary>
    private void Control_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not InlineControl control ||
            control.Parent is not InlineUIContainer container)
            return;

        TextPointer min = MinPosition;
        TextPointer max = MaxPosition;

        switch (e.Key)
        {
        case Key.Enter or Key.Space:
            control.Activate();
            e.Handled = true;
            break;

        case Key.Tab when control == _label:
            Focus();
            CaretPosition = min;
            e.Handled = true;
            break;

        case Key.Right or Key.Down:
            TextPointer? below = e.Key == Key.Down
                ? LineBelow(container.ElementEnd)
                : container.ElementEnd.GetInsertionPosition(LogicalDirection.Forward);
            // The key is marked handled even when the target falls outside the text range, so
            // focus stays on the control. Example: Right on the button leads past MaxPosition, so
            // the button keeps focus.
            if (below is not null && below.CompareTo(max) <= 0)
            {
                Focus();
                CaretPosition = below;
            }
            e.Handled = true;
            break;

        case Key.Left or Key.Up:
            TextPointer? above = e.Key == Key.Up
                ? LineAbove(container.ElementStart)
                : container.ElementStart.GetInsertionPosition(LogicalDirection.Backward);
            if (above is not null && above.CompareTo(min) >= 0)
            {
                Focus();
                CaretPosition = above;
            }
            e.Handled = true;
            break;
        }
    }

    /// <summary>
    /// GetLineStartPosition(-1) reports how many lines it actually moved. On the first line movedBy
    /// is 0, so null is returned rather than the current line's start.
    /// </summary>
    private static TextPointer? LineAbove(TextPointer position)
    {
        TextPointer? atOrAbove = position.GetLineStartPosition(-1, out int movedBy);
        return atOrAbove is not null && movedBy == -1 ? atOrAbove : null;
    }

    private static TextPointer? LineBelow(TextPointer position)
    {
        TextPointer? atOrBelow = position.GetLineStartPosition(+1, out int movedBy);
        return atOrBelow is not null && movedBy == +1 ? atOrBelow : null;
    }

    /// <summary>
    /// Runs before the RichTextBox executes any command. Formatting commands are swallowed, nothing
    /// is done while the picker is detached, and the selection is clamped first so that position
    /// lies inside the text.
    /// </summary>
    private void OnPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        if (BlockedCommands.Contains(e.Command))
        {
            e.Handled = true;
            return;
        }

        if (_labelContainer.Parent is null)
            return;
            
        ClampSelection();

        ICommand command = e.Command;
        TextPointer position = Selection.Start;

        // With an empty selection, Backspace or word delete right after a control, and Delete
        // right before one, are swallowed, so the controls cannot be deleted by keys.
        if ((command == EditingCommands.Backspace ||
             command == EditingCommands.DeletePreviousWord) &&
            Selection.IsEmpty &&
            IsControl(ContainerBefore(position)))
        {
            e.Handled = true;
        }
        else if ((command == EditingCommands.Delete ||
                  command == EditingCommands.DeleteNextWord) &&
                 Selection.IsEmpty &&
                 IsControl(ContainerAfter(position)))
        {
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveRightByCharacter ||
                 command == EditingCommands.MoveRightByWord)
        {
            if (Selection.IsEmpty &&
                ContainerAfter(position) is { } after &&
                IsControl(after))
            {
                FocusControl(after);
                e.Handled = true;
            }
        }
        else if (command == EditingCommands.MoveLeftByCharacter ||
                 command == EditingCommands.MoveLeftByWord)
        {
            if (Selection.IsEmpty &&
                ContainerBefore(position) is { } before &&
                IsControl(before))
            {
                FocusControl(before);
                e.Handled = true;
            }
        }
        else if (command == EditingCommands.MoveToLineStart)
        {
            CaretPosition = PastLeadingControls(position.GetLineStartPosition(0) ?? position);
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveToLineEnd)
        {
            CaretPosition = BeforeTrailingControls(LineEnd(position));
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveToDocumentStart)
        {
            CaretPosition = MinPosition;
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveToDocumentEnd)
        {
            CaretPosition = MaxPosition;
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveUpByLine)
        {
            if (IsOnFirstLine(position))
                CaretPosition = MinPosition;
            else
                MoveVertically(position, -1);
            e.Handled = true;
        }
        else if (command == EditingCommands.MoveDownByLine)
        {
            if (IsOnLastLine(Selection.End))
                CaretPosition = MaxPosition;
            else
                MoveVertically(Selection.End, +1);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Steps over any run of adjacent controls directly after position; returns position unchanged
    /// when text follows.
    /// </summary>
    private static TextPointer PastLeadingControls(TextPointer position)
    {
        while (ContainerAfter(position) is { } container && IsControl(container))
            position = container.ElementEnd;
        return position;
    }

    private static TextPointer BeforeTrailingControls(TextPointer position)
    {
        while (ContainerBefore(position) is { } container && IsControl(container))
            position = container.ElementStart;
        return position;
    }

    /// <summary>
    /// Finds the start of the next visual line and steps one insertion position back from it. With
    /// no next line, it falls back to the last insertion position in the document, which
    /// BeforeTrailingControls then moves before the button.
    /// </summary>
    private TextPointer LineEnd(TextPointer position)
    {
        TextPointer lineStart = position.GetLineStartPosition(0) ?? position;
        TextPointer? nextLine = lineStart.GetLineStartPosition(+1, out int movedBy);
        return movedBy != +1 || nextLine is null
             ? Document.ContentEnd.GetInsertionPosition(LogicalDirection.Backward)!
             : nextLine.GetNextInsertionPosition(LogicalDirection.Backward) ?? nextLine;
    }

    /// <summary>
    /// Hit-tests a point 2 px above or below the caret's character box at the same X and snaps the
    /// result to an insertion position. If that lands next to a control whose horizontal extent,
    /// with 1 px slack on the left, contains X, the control is focused instead of the caret moving.
    /// </summary>
    private void MoveVertically(TextPointer from, int direction)
    {
        Rect rect = from.GetCharacterRect(LogicalDirection.Forward);
        double y = direction < 0 ? rect.Top - 2 : rect.Bottom + 2;
        Point point = new(rect.X, y);

        TextPointer? landed = GetPositionFromPoint(point, true)?.GetInsertionPosition(LogicalDirection.Forward);
        if (landed is null) return;

        foreach (InlineUIContainer? container in new[] { ContainerAfter(landed), ContainerBefore(landed) })
        {
            if (container is null || !IsControl(container)) continue;
            double left = container.ElementStart.GetCharacterRect(LogicalDirection.Forward).X;
            double right = container.ElementEnd.GetCharacterRect(LogicalDirection.Backward).X;
            if (point.X >= left - 1 && point.X < right)
            {
                FocusControl(container);
                return;
            }
        }

        CaretPosition = landed;
    }

    /// <summary>
    /// Without valid layout it returns false, so the caller uses MoveVertically. movedBy of 0 means
    /// no earlier line exists.
    /// </summary>
    private static bool IsOnFirstLine(TextPointer position)
    {
        if (!position.HasValidLayout) return false;
        position.GetLineStartPosition(-1, out int movedBy);
        return movedBy == 0;
    }

    private static bool IsOnLastLine(TextPointer position)
    {
        if (!position.HasValidLayout) return false;
        position.GetLineStartPosition(+1, out int movedBy);
        return movedBy == 0;
    }

    /// <summary>
    /// Every paste is reduced to a new DataObject holding only the Unicode text, so no formatting,
    /// images or elements enter the document. Data without Unicode text cancels the paste.
    /// </summary>
    private void OnPasting(object sender, DataObjectPastingEventArgs e)
    {
        if (!e.DataObject.GetDataPresent(DataFormats.UnicodeText))
        {
            e.CancelCommand();
            return;
        }
        string text = (string)e.DataObject.GetData(DataFormats.UnicodeText);
        e.DataObject = new DataObject(DataFormats.UnicodeText, text);
    }

    /// <summary>
    /// Sets both text formats to PlainText of the selection, so controls contribute nothing and
    /// paragraph breaks become '\n'. Drag-and-drop copies keep WPF's default data.
    /// </summary>
    private void OnCopying(object sender, DataObjectCopyingEventArgs e)
    {
        if (e.IsDragDrop)
            return;

        string text = PlainText(Selection.Start, Selection.End);
        e.DataObject.SetData(DataFormats.UnicodeText, text);
        e.DataObject.SetData(DataFormats.Text, text);
    }


    #endregion

    #region Context Menu

    /// <summary>
    /// Rebuilds the menu on every opening. A right-click inside an inline control returns early, so
    /// the text menu is not built for it.
    /// </summary>
    private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (e.OriginalSource is DependencyObject source && source.FindAncestorOfType<InlineControl>() is not null)
            return;

        ContextMenu contextMenu = ContextMenu ?? (ContextMenu = new ContextMenu());

        contextMenu.Items.Clear();

        bool userDictExists = BriroZo.Wpf.Spelling.SpellCheck.UserDictionaryFile?.Exists ?? false;

        // The mouse position is mapped to a text position so the menu offers suggestions for the
        // word under the pointer, not the one at the caret.
        TextPointer? mousePosition = GetPositionFromPoint(Mouse.GetPosition(this), true);
        SpellingError? spellingError = mousePosition is null ?
            null : GetSpellingError(mousePosition);

        if (spellingError is not null)
        {
            string word = GetSpellingErrorRange(mousePosition!)?.Text ?? string.Empty;

            foreach (string s in spellingError.Suggestions)
            {
                contextMenu.Items.Add(new MenuItem
                {
                    Header = s,
                    FontWeight = FontWeights.Bold,
                    Command = EditingCommands.CorrectSpellingError,
                    CommandParameter = s,
                    CommandTarget = this
                });
            }

            contextMenu.Items.Add(new Separator());

            // Adding to the user dictionary is offered only when its file exists and a word was
            // found under the pointer.
            if (userDictExists && word.Length > 0)
            {
                contextMenu.Items.Add(new MenuItem
                {
                    Header = $"Add '{word}' to User Dictionary",
                    Command = SpellingCommands.AddToDictionary,
                    CommandParameter = word,
                    CommandTarget = this
                });
            }

            contextMenu.Items.Add(new MenuItem
            {
                Header = $"Ignore '{word}'",
                Command = EditingCommands.IgnoreSpellingError,
                CommandParameter = word,
                CommandTarget = this
            });

            contextMenu.Items.Add(new Separator());
        }

        if (userDictExists && BriroZo.Wpf.Spelling.SpellCheck.EditUserDictionary is not null)
        {
            // Add "edit user dictionary" menu item
            contextMenu.Items.Add(new MenuItem
            {
                Header = "Edit User Dictionary...",
                Command = SpellingCommands.EditUserDictionary,
                CommandTarget = this
            });

            contextMenu.Items.Add(new Separator());
        }

        contextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Cut });
        contextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Copy });
        contextMenu.Items.Add(new MenuItem { Command = ApplicationCommands.Paste });
    }

    #endregion

    #region Spelling

    /// <summary>
    /// The static UserDictionaryUpdated subscription is paired with removal in OnUnloaded. The
    /// adorner is created only once an adorner layer is available.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        Document.PagePadding = new Thickness(0);
        BriroZo.Wpf.Spelling.SpellCheck.UserDictionaryUpdated += OnUserDictionaryUpdated;

        if (_promptAdorner is null &&
            AdornerLayer.GetAdornerLayer(this) is { } adornerLayer)
        {
            _promptAdorner = new PromptAdorner(this);
            adornerLayer.Add(_promptAdorner);
        }
    }

    /// <summary>
    /// Unsubscribing keeps the static event from holding this control after unload. Clearing
    /// _promptAdorner lets the next Loaded create a new one.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        BriroZo.Wpf.Spelling.SpellCheck.UserDictionaryUpdated -= OnUserDictionaryUpdated;

        if (_promptAdorner is not null)
        {
            AdornerLayer.GetAdornerLayer(this)?.Remove(_promptAdorner);
            _promptAdorner = null;
        }
    }

    /// <summary>
    /// Turning spell check off and on again makes WPF re-check the text, so words just added to the
    /// user dictionary lose their error marks.
    /// </summary>
    private void OnUserDictionaryUpdated(object? sender, EventArgs e)
    {
        SpellCheck.IsEnabled = false;
        SpellCheck.IsEnabled = true;
    }

    /// <summary>
    /// Formatting commands swallowed in OnPreviewExecuted, so the content stays plain text that
    /// ExtractText can round-trip.
    /// </summary>
    private static readonly HashSet<ICommand> BlockedCommands =
    [
        EditingCommands.ToggleBold,
        EditingCommands.ToggleItalic,
        EditingCommands.ToggleUnderline,
        EditingCommands.ToggleBullets,
        EditingCommands.ToggleNumbering,
        EditingCommands.ToggleSubscript,
        EditingCommands.ToggleSuperscript,
        EditingCommands.IncreaseFontSize,
        EditingCommands.DecreaseFontSize,
        EditingCommands.IncreaseIndentation,
        EditingCommands.DecreaseIndentation,
        EditingCommands.AlignCenter,
        EditingCommands.AlignJustify,
        EditingCommands.AlignLeft,
        EditingCommands.AlignRight
    ];

    #endregion

    #region Prompt

    /// <summary>
    /// Draws Prompt at 30% opacity where the first typed character would appear, but only while the
    /// text is empty. It ignores hit testing, so clicks pass through to the text box. It redraws
    /// when the owner resizes, and the owner invalidates it on text and prompt changes.
    /// </summary>
    private sealed class PromptAdorner : Adorner
    {
        public PromptAdorner(InteractiveNarrativeTextBox owner) : base(owner)
        {
            _owner = owner;
            IsHitTestVisible = false;
            owner.SizeChanged += (_, _) => InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            string prompt = _owner.Prompt;
            if (string.IsNullOrEmpty(prompt) || !_owner.IsTextEmpty)
                return;

            TextPointer position = _owner.MinPosition;
            // GetCharacterRect needs valid layout; until then nothing is drawn and a later
            // invalidation draws the prompt.
            if (!position.HasValidLayout) return;

            Rect rect = position.GetCharacterRect(LogicalDirection.Forward);
            // MaxTextWidth wraps the prompt within the width left to the right of MinPosition;
            // Math.Max keeps it from going negative when that rectangle lies past the control's
            // width.
            FormattedText formattedText = new(prompt,
                                              System.Globalization.CultureInfo.CurrentUICulture,
                                              _owner.FlowDirection,
                                              new Typeface(_owner.FontFamily, _owner.FontStyle, _owner.FontWeight, _owner.FontStretch),
                                              _owner.FontSize,
                                              _owner.Foreground,
                                              VisualTreeHelper.GetDpi(_owner).PixelsPerDip)
            {
                MaxTextWidth = Math.Max(0, _owner.ActualWidth - rect.X)
            };
            drawingContext.PushOpacity(0.3);
            drawingContext.DrawText(formattedText, rect.TopLeft);
            drawingContext.Pop();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e) => InvalidateVisual();

        private readonly InteractiveNarrativeTextBox _owner;
    }

    #endregion
}
