/*
 * Lets markup create a ColorSwatch with a given Color; each ProvideValue call builds a new swatch.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;

namespace BriroZo.Wpf.Controls
{
public class ColorSwatchExtension : MarkupExtension
{
    public ColorSwatchExtension(Color color) => Color = color;
    public Color Color { get; }

    public override object ProvideValue(IServiceProvider serviceProvider) => new ColorSwatch() { Color = Color };
}
}
