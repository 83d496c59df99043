/*
 * Defines an attached bool IsSelected, false by default, that inherits down the element tree:
 * setting it on a container makes every descendant read the same value unless a descendant sets
 * its own.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public static class SelectionHelper
{
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.RegisterAttached(
            "IsSelected",
            typeof(bool),
            typeof(SelectionHelper),
            new FrameworkPropertyMetadata(
                false, FrameworkPropertyMetadataOptions.Inherits));
    
    public static bool GetIsSelected(DependencyObject obj) =>
        (bool)obj.GetValue(IsSelectedProperty);
    
    public static void SetIsSelected(DependencyObject obj, bool value) =>
        obj.SetValue(IsSelectedProperty, value);
}
