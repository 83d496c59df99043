using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Binds the <see cref="UIElement.Visibility"/> property to the <see cref="TextBlock.Text"/> of the <see cref="TextBlock"/> it is declared on.
/// </summary>
public class TextToVisibilityBinding : SelfBinding
{
    /// <summary>
    /// Source is the TextBlock's own Text, so the element's visibility follows its own text.
    /// </summary>
    public TextToVisibilityBinding() : base(TextBlock.TextProperty)
    {
        base.Converter = new StringToVisibilityConverter();
    }

    public bool UseHidden
    {
        get => Converter.UseHidden;
        set => Converter.UseHidden = value;
    }

    /// <summary>
    /// Casts back to the converter set in the constructor; replacing base.Converter breaks
    /// UseHidden and ComparisonMode.
    /// </summary>
    StringToVisibilityConverter Converter => (StringToVisibilityConverter)base.Converter;

    public StringComparisonMode ComparisonMode
    {
        get => Converter.ComparisonMode;
        set => Converter.ComparisonMode = value;
    }
}
