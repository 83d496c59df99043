/*
 * A user control that exposes ItemsControl's ItemsSource property through AddOwner, so callers can
 * bind its photo collection the same way they would bind a list.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public partial class PhotosList : UserControl
{
    public static readonly DependencyProperty ItemsSourceProperty = ItemsControl.ItemsSourceProperty.AddOwner(typeof(PhotosList), new FrameworkPropertyMetadata());

    public PhotosList() => InitializeComponent();

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }
}
