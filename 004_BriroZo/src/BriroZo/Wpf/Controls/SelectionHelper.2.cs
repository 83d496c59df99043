/*
 * Defines an attached bool IsSelected, false by default. Because it is registered with Inherits,
 * setting it on an element makes its descendants read the same value unless they set their own.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public static class SelectionHelper
{
    public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(
        "IsSelected", typeof(bool), typeof(SelectionHelper),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));
    public static bool GetIsSelected(DependencyObject obj) => (bool)obj.GetValue(IsSelectedProperty);
    public static void SetIsSelected(DependencyObject obj, bool value) => obj.SetValue(IsSelectedProperty, value);
}
