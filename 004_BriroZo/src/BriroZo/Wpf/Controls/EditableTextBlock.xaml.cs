/*
 * Turns a TextBox into a text block that the user can switch into editing, using IsReadOnly as the
 * only record of whether an edit is in progress. BeginEditing clears IsReadOnly; F2, a single
 * click or a double click can call it when the matching flag is set. EndEditing either pushes the
 * text to the Text binding's source or reverts it from the source, and leaves editing only if no
 * binding error remains. Enter, Escape, the template's buttons and loss of keyboard focus all end
 * editing through EndEditing. The editing adorner and save button come from the control template
 * and stay null until OnApplyTemplate has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Wpf.Controls.Adorners;

namespace BriroZo.Wpf.Controls;

public partial class EditableTextBlock : TextBox
{
  public static readonly DependencyProperty F2ToEditProperty =
    DependencyProperty.Register(
      nameof(F2ToEdit),
      typeof(bool),
      typeof(EditableTextBlock),
      new FrameworkPropertyMetadata(false));

  public bool F2ToEdit
  {
    get => (bool)GetValue(F2ToEditProperty);
    set => SetValue(F2ToEditProperty, value);
  }

  public static readonly DependencyProperty SelectsAllOnEditProperty =
    DependencyProperty.Register(
      nameof(SelectsAllOnEdit),
      typeof(bool),
      typeof(EditableTextBlock));

  public bool SelectsAllOnEdit
  {
    get => (bool)GetValue(SelectsAllOnEditProperty);
    set => SetValue(SelectsAllOnEditProperty, value);
  }

  public static readonly DependencyProperty SingleClickToEditProperty =
    DependencyProperty.Register(
      nameof(SingleClickToEdit),
      typeof(bool),
      typeof(EditableTextBlock),
      new FrameworkPropertyMetadata(false));

  public bool SingleClickToEdit
  {
    get => (bool)GetValue(SingleClickToEditProperty);
    set => SetValue(SingleClickToEditProperty, value);
  }

  public static readonly DependencyProperty DoubleClickToEditProperty =
    DependencyProperty.Register(
      nameof(DoubleClickToEdit),
      typeof(bool),
      typeof(EditableTextBlock),
      new FrameworkPropertyMetadata(false));

  public bool DoubleClickToEdit
  {
    get => (bool)GetValue(DoubleClickToEditProperty);
    set => SetValue(DoubleClickToEditProperty, value);
  }

  public static readonly DependencyProperty ShowEditingAdornerProperty =
    DependencyProperty.Register(
      nameof(ShowEditingAdorner),
      typeof(bool),
      typeof(EditableTextBlock),
      new PropertyMetadata(true, (s, e) => (s as EditableTextBlock)?.ShowEditingAdorner_Changed((bool)e.NewValue)));

  public bool ShowEditingAdorner
  {
    get => (bool)GetValue(ShowEditingAdornerProperty);
    set => SetValue(ShowEditingAdornerProperty, value);
  }

  /// <summary>
  /// The adorner shows only while editing is in progress (IsReadOnly false) and the flag is on, so
  /// turning the flag on while the control is idle keeps it hidden.
  /// </summary>
  private void ShowEditingAdorner_Changed(bool value)
  {
    if (PART_EditingAdorner == null) return;
    PART_EditingAdorner.IsAdornerVisible = !IsReadOnly && value;
  }

  private XamlAdorner PART_EditingAdorner;
  private Button PART_SaveButton;

  /// <summary>
  /// When null, all text counts as valid. When set, it runs on every text change to enable the save
  /// button, and again before a save.
  /// </summary>
  public Func<string, bool> ValidateText;

  public EditableTextBlock()
  {
    InitializeComponent();
  }

  protected override void OnPreviewKeyDown(KeyEventArgs e)
  {
    if (e.Key == Key.Escape && !IsReadOnly)
    {
      EndEditing(false);
      e.Handled = true;
    }
    else if (IsReadOnly && F2ToEdit && e.Key == Key.F2)
    {
      BeginEditing();
      e.Handled = true;
    }
    else if (!IsReadOnly && e.Key == Key.Return)
    {
      //  We only want to process the ENTER key when they are using a single line
      //    which is the normal and default mode of operation.  
      if (!AcceptsReturn || e.KeyboardDevice.Modifiers == ModifierKeys.Control)
      {
        EndEditing(true);
        e.Handled = true;
      }
    }

    base.OnPreviewKeyDown(e);
  }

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

  public void BeginEditing()
  {
    // Calling this while already editing does nothing, so the selection and caret are left alone.
    if (!IsReadOnly) return;
    IsReadOnly = false;
    if (SelectsAllOnEdit) SelectAll();

    if (ShowEditingAdorner && PART_EditingAdorner != null)
    {
      PART_EditingAdorner.IsAdornerVisible = true;
    }
    Focus();
  }

  private bool IsTextValid => ValidateText?.Invoke(Text) ?? true;

  public bool EndEditing(bool saveChanges)
  {
    // Reports success when no edit is in progress, so callers such as the focus handler can call
    // it at any time.
    if (IsReadOnly) return true;
    
    // Returning false here keeps the control in editing mode with the user's text intact.
    if (saveChanges && !IsTextValid)
    {
      // Invalid.
      return false;
    }

    var expression = BindingOperations.GetBindingExpressionBase(this, TextProperty);
    // Saving empty or whitespace-only text is treated as a cancel. For example, "  " saved with a
    // binding present triggers UpdateTarget, which restores the source value, and editing then
    // ends normally.
    if (saveChanges && !string.IsNullOrWhiteSpace(Text))
    {
      if (expression != null)
      {
        //  This will call the binding to save the value, IF it validates
        expression.UpdateSource();
      }
    }
    else if(expression != null)
    {
      //  This will revert the value back to the current source value
      expression.UpdateTarget();
    }

    // Only the first validation error is shown. Its text is split on '|' and the parts are passed
    // in reverse order: "a|b" calls Message("b", "a"), and "a" calls Message(null, "a"). Returning
    // false keeps the editor open.
    if (expression != null && expression.HasError)
    {
      //  The validator did not allow the value to be saved
      var errorMessage = Validation.GetErrors(this)[0].ErrorContent?.ToString() ?? string.Empty;
      var parts = errorMessage.Split('|');

      if (parts.Length >= 2)
      {
        Prompts.Message(parts[1], parts[0]);
      }
      else
      {
        Prompts.Message(null, parts[0]);
      }
      return false;
    }

    if (PART_EditingAdorner != null && ShowEditingAdorner)
    {
      PART_EditingAdorner.IsAdornerVisible = false;
    }
    // Set last, so any failure path above leaves the control editable.
    IsReadOnly = true;

    return true;
  } // EndEditing

  protected override void OnTextChanged(TextChangedEventArgs e)
  {
    base.OnTextChanged(e);

    // This will remove the error status from the textbox
    var expression = BindingOperations.GetBindingExpressionBase(this, TextProperty);
    if (expression != null) Validation.ClearInvalid(expression);

    var saveButton = PART_SaveButton;
    if (saveButton != null) saveButton.IsEnabled = IsTextValid;
  }

  /// <summary>
  /// Set when a context menu starts opening, so that the focus change it causes does not end
  /// editing. It is reset after the next focus-loss preview whether or not it was used.
  /// </summary>
  private bool contextMenuOpening;

  protected override void OnContextMenuOpening(ContextMenuEventArgs e)
  {
    contextMenuOpening = true;
    base.OnContextMenuOpening(e);
  }

  protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
  {
    if (!contextMenuOpening)
    {
      // Always return false if there's an validation error, as we won't return focus to the control.
      var hasError = Validation.GetHasError(this);
      var succeeded = EndEditing(saveChanges: !hasError);
      // Handling PreviewLostKeyboardFocus cancels the focus change, so a failed EndEditing keeps
      // focus in the editor.
      e.Handled = !succeeded;
    }
    contextMenuOpening = false;
    base.OnPreviewLostKeyboardFocus(e);
  }

  public override void OnApplyTemplate()
  {
    base.OnApplyTemplate();

    // The parts are looked up by their field names, so the template must use those exact names.
    PART_EditingAdorner = this.GetRequiredTemplatePart<XamlAdorner>(nameof(PART_EditingAdorner));
    PART_SaveButton = this.GetRequiredTemplatePart<Button>(nameof(PART_SaveButton));
  }

  private void SaveButton_Click(object sender, RoutedEventArgs e)
  {
    // The result is ignored; if saving fails, the control simply stays in editing mode.
    EndEditing(saveChanges: true);
  }

  private void CancelButton_Click(object sender, RoutedEventArgs e)
  {
    EndEditing(saveChanges: false);
  }
} // EditableTextBlock
