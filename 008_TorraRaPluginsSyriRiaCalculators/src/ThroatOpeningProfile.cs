using System.Windows.Media;

namespace TorraRa.Plugins.SyriRia.Calculators;

/// <summary>
/// Name is saved with the settings and matched on restore, so renaming a profile breaks restoring
/// older settings.
/// </summary>
public record ThroatOpeningProfile(string Name, Geometry Geometry, Type ThroatOpeningType)
{
    /// <remarks>
    /// Dimensions are 60x40.
    /// </remarks>
    public static readonly ThroatOpeningProfile Rectangle = new ("Rectangle", Geometry.Parse("M0,0 L60,0 60,40 0,40 Z"), typeof(RectangleThroatOpening));

    /// <remarks>
    /// Dimensions are 50x80x40 (top x bottom x height).
    /// </remarks>
    public static readonly ThroatOpeningProfile Trapezoid = new ("Trapezoid", Geometry.Parse("M15,0 L65,0 80,40 0,40 Z"), typeof(TrapezoidThroatOpening));

    /// <summary>
    /// This array's order is the order shown in the selector.
    /// </summary>
    public static readonly ThroatOpeningProfile[] All = new [] {
        Rectangle,
        Trapezoid,
    };
}
