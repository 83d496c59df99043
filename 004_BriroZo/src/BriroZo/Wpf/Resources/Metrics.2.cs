using System.Windows;

namespace BriroZo.Wpf.Resources;

public static class Metrics
{
    public static ComponentResourceKey
        ControlBorderWidthKey = GenerateKey(() => ControlBorderWidthKey),
        LayoutSpacingKey = GenerateKey(() => LayoutSpacingKey);
}

/// <summary>
/// Convenience class for referencing the dynamic <see cref="Metrics.ControlBorderWidthKey"/> resource
/// </summary>
public sealed class ControlBorderWidthExtension() : DynamicResourceExtension(Metrics.ControlBorderWidthKey);

/// <summary>
/// This follows changes to the spacing value. LayoutThicknessExtension instead reads the value once
/// at load.
/// </summary>
public sealed class LayoutSpacingExtension() : DynamicResourceExtension(Metrics.LayoutSpacingKey);
