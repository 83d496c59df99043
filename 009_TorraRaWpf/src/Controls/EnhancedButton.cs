using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// A button that shows its command's text when no content is given, so a row of command buttons
/// needs only the Command (and CommandTarget) in XAML.
/// </summary>
public class EnhancedButton : Button
{
    static EnhancedButton()
    {
        CommandProperty.OverrideMetadata(typeof(EnhancedButton), new FrameworkPropertyMetadata(null, OnCommandChanged));
    }

    private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var button = (EnhancedButton)d;
        if (button.Content is null && e.NewValue is RoutedUICommand command)
            button.Content = command.Text;
    }
}
