using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

using BriroZo.Wpf;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// Enlarges (or shrinks) the source <see cref="Thickness" /> on convert
/// and performs the inverse operation on convert back.
/// </summary>
/// <returns>
/// On convert: The enlarged (or shrunk) <see cref="Thickness" />.
/// On convert back: The shrunk (or enlarged) <see cref="Thickness" />.
/// </returns>
[ValueConversion(typeof(Thickness), typeof(Thickness))]
public class ThicknessConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ThicknessConverter" /> class with multipliers of <c>0</c>.
    /// </summary>
    public ThicknessConverter() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ThicknessConverter" /> class with equal multipliers.
    /// </summary>
    /// <param name="scaleFactor"></param>
    public ThicknessConverter(double scaleFactor)
    {
        // Chained assignment gives all four sides the same factor; the locals only carry it along.
        var right = BottomScaleFactor = RightScaleFactor = scaleFactor;
        var left = TopScaleFactor = right;
        LeftScaleFactor = left;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ThicknessConverter" /> class with specifics for each
    /// <see cref="Thickness.Left" />/<see cref="Thickness.Right" /> and
    /// <see cref="Thickness.Top" />/<see cref="Thickness.Bottom" />.
    /// </summary>
    /// <param name="leftRightScaleFactor"><see cref="LeftScaleFactor" /> and <see cref="RightScaleFactor" />.</param>
    /// <param name="topBottomScaleFactor"><see cref="TopScaleFactor" /> and <see cref="BottomScaleFactor" />.</param>
    public ThicknessConverter(double leftRightScaleFactor, double topBottomScaleFactor)
        => (LeftScaleFactor, RightScaleFactor, TopScaleFactor, BottomScaleFactor)
         = (leftRightScaleFactor, leftRightScaleFactor, topBottomScaleFactor, topBottomScaleFactor);

    /// <summary>
    /// Initializes a new instance of the <see cref="ThicknessConverter" /> class with specifics for each
    /// <see cref="Thickness.Left" />, <see cref="Thickness.Right" />, <see cref="Thickness.Top" />, and
    /// <see cref="Thickness.Bottom" />.
    /// </summary>
    /// <param name="leftScaleFactor"></param>
    /// <param name="topScaleFactor"></param>
    /// <param name="rightScaleFactor"></param>
    /// <param name="bottomScaleFactor"></param>
    public ThicknessConverter(double leftScaleFactor, double topScaleFactor, double rightScaleFactor, double bottomScaleFactor)
        => (LeftScaleFactor, TopScaleFactor, RightScaleFactor, BottomScaleFactor)
         = (leftScaleFactor, topScaleFactor, rightScaleFactor, bottomScaleFactor);

    /// <summary>
    /// With the default factors of 0, ConvertBack always returns Binding.DoNothing.
    /// </summary>
    public double LeftScaleFactor { get; set; }
    public double TopScaleFactor { get; set; }
    public double RightScaleFactor { get; set; }
    public double BottomScaleFactor { get; set; }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Thickness is a struct, so unboxing null would throw. DoNothing leaves the target as it
        // is. Any other non-Thickness value makes the cast throw.
        if (value == null) return Binding.DoNothing;
        return ((Thickness)value).Scale(LeftScaleFactor, TopScaleFactor, RightScaleFactor, BottomScaleFactor);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A zero factor on any side cannot be undone, so nothing is written back. The target keeps
        // its current value.
        if (value == null || LeftScaleFactor == 0 || TopScaleFactor == 0 || RightScaleFactor == 0 || BottomScaleFactor == 0)
        {
            return Binding.DoNothing;
        }

        return ((Thickness)value).DeScale(LeftScaleFactor, TopScaleFactor, RightScaleFactor, BottomScaleFactor);
    }

    /// <summary>
    /// Returning this lets the converter be written inline in XAML as a markup extension.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
