// Stand-in for Xceed.Wpf.Toolkit.ColorPicker (Extended WPF Toolkit is not served here).
// Only what TorraRa.Wpf uses: SelectedColor, SelectedColorChanged and the Show* flags its XAML sets.
// The choice is a drop-down of the named WPF colours, each shown with a swatch.
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit;

/// <summary>
/// Derives from ComboBox, whereas the Extended WPF Toolkit's ColorPicker is a Control with its own
/// popup, so here the colour is chosen from a plain drop-down list of named colours.
/// </summary>
public class ColorPicker : ComboBox
{
    public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
        nameof(SelectedColor), typeof(Color?), typeof(ColorPicker),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

    public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
        nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

    /// <summary>
    /// These five flags are stored, but nothing in this stub reads them, so setting them changes
    /// nothing on screen; in the toolkit they show or hide the advanced button, the colour lists
    /// and the drop-down button.
    /// </summary>
    public static readonly DependencyProperty ShowAdvancedButtonProperty  = DependencyProperty.Register(nameof(ShowAdvancedButton),  typeof(bool), typeof(ColorPicker), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowAvailableColorsProperty = DependencyProperty.Register(nameof(ShowAvailableColors), typeof(bool), typeof(ColorPicker), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowDropDownButtonProperty  = DependencyProperty.Register(nameof(ShowDropDownButton),  typeof(bool), typeof(ColorPicker), new PropertyMetadata(true));
    public static readonly DependencyProperty ShowRecentColorsProperty    = DependencyProperty.Register(nameof(ShowRecentColors),    typeof(bool), typeof(ColorPicker), new PropertyMetadata(false));
    public static readonly DependencyProperty ShowStandardColorsProperty  = DependencyProperty.Register(nameof(ShowStandardColors),  typeof(bool), typeof(ColorPicker), new PropertyMetadata(true));

    private bool Updating;

    public ColorPicker()
    {
        foreach (var property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            Items.Add(new NamedColor(property.Name, (Color)property.GetValue(null)!));

        var panel = new FrameworkElementFactory(typeof(StackPanel));
        panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
        var swatch = new FrameworkElementFactory(typeof(Border));
        swatch.SetValue(WidthProperty, 16.0);
        swatch.SetValue(HeightProperty, 12.0);
        swatch.SetValue(Border.BorderBrushProperty, Brushes.Gray);
        swatch.SetValue(Border.BorderThicknessProperty, new Thickness(1));
        swatch.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
        swatch.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding(nameof(NamedColor.Brush)));
        var label = new FrameworkElementFactory(typeof(TextBlock));
        label.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(NamedColor.Name)));
        panel.AppendChild(swatch);
        panel.AppendChild(label);
        ItemTemplate = new DataTemplate { VisualTree = panel };
    }

    public Color? SelectedColor
    {
        get => (Color?)GetValue(SelectedColorProperty);
        set => SetValue(SelectedColorProperty, value);
    }

    public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
    {
        add => AddHandler(SelectedColorChangedEvent, value);
        remove => RemoveHandler(SelectedColorChangedEvent, value);
    }

    public bool ShowAdvancedButton  { get => (bool)GetValue(ShowAdvancedButtonProperty);  set => SetValue(ShowAdvancedButtonProperty, value); }
    public bool ShowAvailableColors { get => (bool)GetValue(ShowAvailableColorsProperty); set => SetValue(ShowAvailableColorsProperty, value); }
    public bool ShowDropDownButton  { get => (bool)GetValue(ShowDropDownButtonProperty);  set => SetValue(ShowDropDownButtonProperty, value); }
    public bool ShowRecentColors    { get => (bool)GetValue(ShowRecentColorsProperty);    set => SetValue(ShowRecentColorsProperty, value); }
    public bool ShowStandardColors  { get => (bool)GetValue(ShowStandardColorsProperty);  set => SetValue(ShowStandardColorsProperty, value); }

    private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var picker = (ColorPicker)d;
        var newColor = (Color?)e.NewValue;

        // Show the chosen colour in the list; a colour that has no name is added to it.
        picker.Updating = true;
        if (newColor is null)
            picker.SelectedItem = null;
        else
        {
            var item = picker.Items.OfType<NamedColor>().FirstOrDefault(c => c.Color == newColor.Value);
            if (item is null)
                picker.Items.Add(item = new NamedColor(newColor.Value.ToString(), newColor.Value));
            picker.SelectedItem = item;
        }
        picker.Updating = false;

        picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, newColor, SelectedColorChangedEvent));
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (!Updating && SelectedItem is NamedColor chosen)
            SelectedColor = chosen.Color;
    }

    public sealed class NamedColor(string name, Color color)
    {
        public string Name { get; } = name;
        public Color Color { get; } = color;
        public Brush Brush { get; } = new SolidColorBrush(color);
    }
}
