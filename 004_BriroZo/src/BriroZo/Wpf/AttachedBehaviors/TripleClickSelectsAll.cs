/*
 * Makes a triple click select all the content of any TextBoxBase, including a RichTextBox, while
 * the attached Enabled property is true. It does this by listening to the preview left-button
 * event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BriroZo.Wpf.AttachedBehaviors;

public static class TripleClickSelectsAll
{
    public static readonly DependencyProperty EnabledProperty =
        DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(TripleClickSelectsAll),
            new FrameworkPropertyMetadata(false, Enabled_Changed));

    [AttachedPropertyBrowsableForType(typeof(TextBoxBase))]
    public static bool GetEnabled(TextBoxBase textBoxBase) =>
        (bool)textBoxBase.GetValue(EnabledProperty);

    public static void SetEnabled(TextBoxBase textBoxBase, bool value) =>
        textBoxBase.SetValue(EnabledProperty, value);

    private static void Enabled_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        TextBoxBase textBoxBase = (TextBoxBase)sender;
        if ((bool)e.NewValue)
            textBoxBase.PreviewMouseLeftButtonDown += TextBoxBase_PreviewMouseLeftButtonDown;
        else
            textBoxBase.PreviewMouseLeftButtonDown -= TextBoxBase_PreviewMouseLeftButtonDown;
    }

    private static void TextBoxBase_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // ClickCount counts rapid successive clicks, so only the third click acts, and a fourth
        // reports 4 and is ignored. The event is not marked handled, so normal mouse handling
        // still follows.
        if (e.ClickCount != 3)
            return;

        ((TextBoxBase)sender).SelectAll();
    }
}
