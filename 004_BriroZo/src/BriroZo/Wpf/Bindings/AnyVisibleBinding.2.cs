using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Creates a binding that binds an <see cref="UIElement.Visibility"/> to multiple <see cref="FrameworkElement"/> and returns
/// <see cref="Visibility.Visible"/> if any of the bindings has <see cref="UIElement.Visibility"/> of <see cref="Visibility.Visible"/>.
/// </summary>
public class AnyVisibleBinding : MultiBinding
{
    /// <summary>
    /// Read inside the converter at each conversion, so setting it after construction, as XAML
    /// does, still applies.
    /// </summary>
    public bool IncludeHidden { get; set; } = false;
    public AnyVisibleBinding()
    {
        // Values that are not a Visibility are skipped. With no child bindings, or none of them
        // visible, the result is Collapsed.
        Converter = new LambdaMultiConverter(items => items.Any(item => item is Visibility visibility &&
                                                                        (visibility == Visibility.Visible ||
                                                                         IncludeHidden && visibility == Visibility.Hidden))
                                                               ? Visibility.Visible
                                                               : Visibility.Collapsed);
    }
}
