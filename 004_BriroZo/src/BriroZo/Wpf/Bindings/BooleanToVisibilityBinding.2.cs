/*
 * A binding preset with a BooleanToVisibilityConverter, whose Invert and UseHidden options are
 * exposed as binding properties so markup can set them.
 */
using System.Windows;
using System.Windows.Data;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Bindings;

public class BooleanToVisibilityBinding : Binding
{
    /// <summary>
    /// Casts the base converter back, so these properties only work while the converter set in the
    /// constructor stays in place.
    /// </summary>
    BooleanToVisibilityConverter Converter => (BooleanToVisibilityConverter)base.Converter;

    public BooleanToVisibilityBinding() => base.Converter = new BooleanToVisibilityConverter();
    public BooleanToVisibilityBinding(string path) : this() => base.Path = new PropertyPath(path);

    public bool Invert
    {
        get => Converter.Invert;
        set => Converter.Invert = value;
    }

    public bool UseHidden
    {
        get => Converter.UseHidden;
        set => Converter.UseHidden = value;
    }
}
