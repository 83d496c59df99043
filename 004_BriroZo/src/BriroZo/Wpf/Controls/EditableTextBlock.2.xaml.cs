using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Resources;

namespace BriroZo.Wpf.Controls;

public partial class EditableTextBlock : TextBox
{
    private XamlAdorner PART_EditingAdorner;
    private Button PART_SaveButton;

    /// <summary>
    /// Null means every text is valid; see IsTextValid.
    /// </summary>
    public Func<string, bool> ValidateText;

    public EditableTextBlock() => InitializeComponent();

    public static readonly DependencyProperty F2ToEditProperty = DependencyProperty.Register(nameof(F2ToEdit), typeof(bool), typeof(EditableTextBlock), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty SelectsAllOnEditProperty = DependencyProperty.Register(nameof(SelectsAllOnEdit), typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(false));

    public static readonly DependencyProperty SingleClickToEditProperty = DependencyProperty.Register(nameof(SingleClickToEdit), typeof(bool), typeof(EditableTextBlock), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty DoubleClickToEditProperty = DependencyProperty.Register(nameof(DoubleClickToEdit), typeof(bool), typeof(EditableTextBlock), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty ShowEditingAdornerProperty = DependencyProperty.Register(nameof(ShowEditingAdorner), typeof(bool), typeof(EditableTextBlock),
        new PropertyMetadata(true, (s, e) => ((EditableTextBlock)s).ShowEditingAdorner_Changed((bool)e.NewValue)));

    /// <summary>
    /// Indicates if the F2 key can be used to start editing the text. If this property is
    /// set to 'True', the F2 key can be used to start editing. If the property is set to
    /// 'False', the F2 key will be considered non handled.
    /// </summary>
    public bool F2ToEdit
    {
        get => (bool)GetValue(F2ToEditProperty);
        set => SetValue(F2ToEditProperty, value);
    }

    /// <summary>
    ///     <para>
    ///         If this property is set to 'True', all of the text in the control will be selected when edition is initiated.
    ///     </para>
    /// </summary>
    public bool SelectsAllOnEdit
    {
        get => (bool)GetValue(SelectsAllOnEditProperty);
        set => SetValue(SelectsAllOnEditProperty, value);
    }

    /// <summary>
    /// Indicates if the control will allow edition by simply clicking on the control once the control loose the focus.
    /// </summary>
    public bool SingleClickToEdit
    {
        get => (bool)GetValue(SingleClickToEditProperty);
        set => SetValue(SingleClickToEditProperty, value);
    }

    /// <summary>
    /// Indicates if the control will allow edition by simply double clicking on the control.
    /// </summary>
    public bool DoubleClickToEdit
    {
        get => (bool)GetValue(DoubleClickToEditProperty);
        set => SetValue(DoubleClickToEditProperty, value);
    }

    /// <summary>
    /// Visual distinction when editing
    /// </summary>
    public bool ShowEditingAdorner
    {
        get => (bool)GetValue(ShowEditingAdornerProperty);
        set => SetValue(ShowEditingAdornerProperty, value);
    }

    /// <summary>
    /// When <see cref="ShowEditingAdorner"/> changes, update <see cref="PART_EditingAdorner"/>
    /// </summary>
    private void ShowEditingAdorner_Changed(bool value)
    {
        // The template may not be applied yet; BeginEditing shows the adorner later if still
        // wanted.
        if (PART_EditingAdorner == null) return;
        // The adorner is only ever shown while editing, so turning the property on in read-only
        // mode keeps it hidden.
        PART_EditingAdorner.IsAdornerVisible = !IsReadOnly && value;
    }

    /// <summary>
    /// Keys handling: <term>Escape</term> cancels editing, <term>Enter</term> (<term>Ctrl</term>+<term>Enter</term> when returns are accepted) ends editing and <term>F2</term> starts editing.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Escape && !IsReadOnly)
        {
            EndEditing(saveChanges: false);
            e.Handled = true;
        }
        else if (IsReadOnly && F2ToEdit && e.Key == Key.F2)
        {
            BeginEditing();
            e.Handled = true;
        }
        else if (!IsReadOnly && e.Key == Key.Enter && (!AcceptsReturn || e.KeyboardDevice.Modifiers == ModifierKeys.Control))
        {
            EndEditing(saveChanges: true);
            e.Handled = true;
        }

        base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Called when the control receives a <see cref="UIElement.MouseDownEvent"/>.<br/>Starts editing if <see cref="SingleClickToEdit"/> is set to true.
    /// </summary>
    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        if (IsReadOnly && SingleClickToEdit && e.LeftButton == MouseButtonState.Pressed)
        {
            e.Handled = true;
            BeginEditing();
        }

        base.OnMouseDown(e);
    }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        if (IsReadOnly && DoubleClickToEdit && e.LeftButton == MouseButtonState.Pressed)
        {
            e.Handled = true;
            BeginEditing();
        }

        base.OnMouseDoubleClick(e);
    }

    /// <summary>
    /// Prepares the component to receive text modifications.
    /// </summary>
    public void BeginEditing()
    {
        // Already editing: do nothing, so the current selection and caret are not reset.
        if (!IsReadOnly) return;

        IsReadOnly = false;

        if (SelectsAllOnEdit)
            SelectAll();

        if (ShowEditingAdorner && PART_EditingAdorner != null)
            PART_EditingAdorner.IsAdornerVisible = true;

        // Focus is needed so that leaving the control later ends editing through
        // OnPreviewLostKeyboardFocus.
        Focus();
    }

    /// <summary>
    /// Returns false if validation fails
    /// </summary>
    private bool IsTextValid => ValidateText?.Invoke(Text) ?? true;

    /// <summary>
    /// <para>Finishes edition and makes the text BOX readonly.</para>
    /// </summary>
    /// <param name="saveChanges">Indicates if the changes should be saved (true) or descarted (false).</param>
    public bool EndEditing(bool saveChanges)
    {
        // Already read-only counts as success, so repeated calls (Enter followed by focus loss)
        // are harmless.
        if (IsReadOnly) return true;

        if (saveChanges)
        {
            // Rejected text keeps the control in editing mode and leaves the binding untouched.
            if (!IsTextValid) return false;
        }

        BindingExpressionBase? bindingExpression = BindingOperations.GetBindingExpressionBase(this, TextBox.TextProperty);

        // Empty or whitespace text is never written to the source; refreshing the target instead
        // restores the bound value, the same as cancelling.
        if (saveChanges && !string.IsNullOrWhiteSpace(Text))
            bindingExpression?.UpdateSource();
        else
            bindingExpression?.UpdateTarget();

        if (bindingExpression?.HasError == true)
        {
            // Error content is read as "title|message"; without '|' the whole text is the title
            // and the message is null.
            string[] messages = Validation.GetErrors(this)[0].ErrorContent.ToString().Split('|');
            string title = messages[0];
            string message = messages.Length >= 2 ? messages[1] : null;
            Prompts.Message(message, title);
            // Editing stays open so the user can correct the text.
            return false;
        }
        else
        {
            if (PART_EditingAdorner != null && ShowEditingAdorner)
                PART_EditingAdorner.IsAdornerVisible = false;

            IsReadOnly = true;
            return true;
        }
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);

        BindingExpressionBase bindingExpression = BindingOperations.GetBindingExpressionBase(this, TextProperty);
        if (bindingExpression != null)
            Validation.ClearInvalid(bindingExpression);

        if (PART_SaveButton is { } saveButton)
            saveButton.IsEnabled = IsTextValid;
    }

    /// <summary>
    ///<para>Set while a context menu is opening, so that the focus moving to it does not end editing.</para>
    /// </summary>
    bool contextMenuOpening = false;
    protected override void OnContextMenuOpening(ContextMenuEventArgs e)
    {
        contextMenuOpening = true;
        base.OnContextMenuOpening(e);
    }

    protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        // Opening a context menu takes focus away; that single focus loss must not end editing.
        // The flag is cleared after any focus loss.
        if (!contextMenuOpening)
        {
            // End editing when the user leaves the component
            bool hasError = Validation.GetHasError(this);
            // If the binding already reports an error, changes are discarded instead of saved.
            var endEditingResult = EndEditing(saveChanges: !hasError);
            // Marking the preview handled cancels the focus change, keeping the user in the box
            // when ending fails.
            e.Handled = !endEditingResult;
        }

        contextMenuOpening = false;

        base.OnPreviewLostKeyboardFocus(e);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // The names must match x:Name in the template, so renaming these fields breaks the lookup.
        PART_EditingAdorner = this.GetRequiredTemplatePart<XamlAdorner>(nameof(PART_EditingAdorner));
        PART_SaveButton = this.GetRequiredTemplatePart<Button>(nameof(PART_SaveButton));
    }

    private void SaveButton_Click(object sender, RoutedEventArgs e) => EndEditing(saveChanges: true);

    private void CancelButton_Click(object sender, RoutedEventArgs e) => EndEditing(saveChanges: false);
}
