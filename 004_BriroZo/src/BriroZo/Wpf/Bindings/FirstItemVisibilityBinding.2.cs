using System.Windows;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Binds the visibility of an element to visible for its first item in an <see cref="System.Windows.Controls.ItemsControl"/>.<br/>
/// If the <see cref="FrameworkElement"/> is not the item in the <see cref="System.Windows.Controls.ItemsControl"/>,
/// <see cref="Visibility.Visible"/> will be returned.
/// </summary>
public class FirstItemVisibilityBinding : AlternatingIndexBinding
{
    public bool Invert { get; set; } = false;
    public bool UseHidden { get; set; } = false;

    public FirstItemVisibilityBinding()
    {
        Converter = new LambdaConverter(value =>
        {
            // Anything but an int, such as an unresolved binding, yields Visible regardless of
            // Invert.
            if (value is not int index) return Visibility.Visible;

            var firstItem = index == 0;
            // Invert flips the result: index 0 with Invert set gives Collapsed, or Hidden when
            // UseHidden is set.
            return firstItem ^ Invert ? Visibility.Visible
                : UseHidden ? Visibility.Hidden
                : Visibility.Collapsed;
        });
    }
}
