/*
 * Turns the Enter key into a focus move. Setting Enabled hooks PreviewKeyDown on the element, and
 * on Enter the handler calls FocusNext on that element and marks the key handled. A TextBox that
 * carries the behavior itself gets special cases. Multiline boxes that accept Return keep their
 * Enter. A box with a selection first spends Enter on collapsing or widening that selection, as
 * SelectionBehaviorOverride directs, and only a later Enter moves focus.
 */
using BriroZo.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

/// <summary>
/// Changes the behavior of the Enter key to move focus to the next focusable control.
/// </summary>
public static class EnterAdvancesFocus
{
    public static readonly DependencyProperty EnabledProperty = DependencyProperty.RegisterAttached(
        "Enabled",
        typeof(bool),
        typeof(EnterAdvancesFocus),
        new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(UIElement))]
    public static bool GetEnabled(UIElement uiElement) => (bool)uiElement.GetValue(EnabledProperty);
    public static void SetEnabled(UIElement uiElement, bool value) => uiElement.SetValue(EnabledProperty, value);

    public enum SelectionBehaviorOverride
    {
        None,
        SelectAll,
        MoveToStart,
        MoveToEnd,
        MoveToSelectionStart,
        MoveToSelectionEnd,
    }

    /// <summary>
    /// Defaults to MoveToSelectionEnd, so with no explicit setting the first Enter on selected text
    /// only drops the caret just after the selection.
    /// </summary>
    public static readonly DependencyProperty SelectionBehaviorOverrideProperty = DependencyProperty.RegisterAttached(
        "SelectionBehaviorOverride",
        typeof(SelectionBehaviorOverride),
        typeof(EnterAdvancesFocus),
        new FrameworkPropertyMetadata(SelectionBehaviorOverride.MoveToSelectionEnd));

    [AttachedPropertyBrowsableForType(typeof(TextBox))]
    public static SelectionBehaviorOverride GetSelectionBehaviorOverride(TextBox textBox)
    {
        return (SelectionBehaviorOverride)textBox.GetValue(SelectionBehaviorOverrideProperty);
    }

    public static void SetSelectionBehaviorOverride(TextBox textBox, SelectionBehaviorOverride value)
    {
        textBox.SetValue(SelectionBehaviorOverrideProperty, value);
    }

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        var element = (UIElement)sender;
        var newValue = (bool)e.NewValue;
        // Removing before adding keeps exactly one subscription, so repeated true assignments
        // don't run the handler twice per key, and false leaves it detached.
        element.PreviewKeyDown -= UIElement_PreviewKeyDown;
        if (newValue)
            element.PreviewKeyDown += UIElement_PreviewKeyDown;
    }

    private static void UIElement_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Enter in a multiline text box should be allowed
            if (sender is TextBox textBox)
            {
                // The handler's sender is the element that carries Enabled, not the focused child.
                // When the behavior sits on a container, these TextBox checks are skipped and
                // Enter always moves focus.
                if (textBox.AcceptsReturn)
                    return;
                if (textBox.HasSelection())
                {
                    var behavior = GetSelectionBehaviorOverride(textBox);

                    switch (behavior)
                    {
                        // If all text is already selected, break leaves the switch and falls
                        // through to moving focus; otherwise this Enter only selects everything.
                        case SelectionBehaviorOverride.SelectAll:
                            if (textBox.IsAllSelected())
                                break;
                            textBox.SelectAll();
                            return;

                        case SelectionBehaviorOverride.MoveToStart:
                            textBox.Select(0, 0);
                            return;

                        case SelectionBehaviorOverride.MoveToEnd:
                            textBox.Select(textBox.Text.Length, 0);
                            return;

                        case SelectionBehaviorOverride.MoveToSelectionStart:
                            textBox.SelectionLength = 0;
                            return;

                        case SelectionBehaviorOverride.MoveToSelectionEnd:
                            // Example: SelectionStart 3 and SelectionLength 4 put the caret at
                            // index 7 with nothing selected.
                            var pos = textBox.SelectionStart + textBox.SelectionLength;
                            textBox.Select(pos, 0);
                            return;
                    }
                }
            }

            // Reached by non-TextBox senders, by boxes with no selection, and by the None and
            // already-all-selected SelectAll cases. Every early return above leaves e.Handled
            // false, so that Enter keeps routing.
            var uiElement = (UIElement)sender;
            uiElement.FocusNext(false);
            e.Handled = true;
        }
    }
}
