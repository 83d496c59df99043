/*
 * A user control that takes its item collection through an ItemsSource property borrowed from
 * ItemsControl.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public partial class PhotosList : UserControl
{
    /// <summary>
    /// AddOwner reuses ItemsControl's property identifier instead of registering a new one, with
    /// null as this control's default.
    /// </summary>
    public static readonly DependencyProperty
        ItemsSourceProperty = ItemsControl.ItemsSourceProperty
                                                       .AddOwner
                                                       (
                                                           typeof(PhotosList),
                                                           new FrameworkPropertyMetadata(null)
                                                       );

    public PhotosList() => InitializeComponent();

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }
}
