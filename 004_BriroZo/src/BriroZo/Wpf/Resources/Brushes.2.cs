/*
 * Defines resource keys for the theme's brushes and a markup extension for each, so XAML can name
 * a brush with a short element name instead of spelling out its key. Each extension is a
 * DynamicResourceExtension bound to one key, so properties set through it follow later changes to
 * the resource under that key. GetAccentColorBrushKey maps a Shading level to one of the five
 * accent brush keys.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Resources;

public static class Brushes
{
    /// <summary>
    /// Each key is built once by GenerateKey during static initialization. A dynamic reference to a
    /// key that has no matching resource leaves the target property without a value from it.
    /// </summary>
    public static ComponentResourceKey
        AccentColorLightLightBrushKey = GenerateKey(() => AccentColorLightLightBrushKey),
        AccentColorLightBrushKey = GenerateKey(() => AccentColorLightBrushKey),
        AccentColorBrushKey = GenerateKey(() => AccentColorBrushKey),
        AccentColorDarkBrushKey = GenerateKey(() => AccentColorDarkBrushKey),
        AccentColorDarkDarkBrushKey = GenerateKey(() => AccentColorDarkDarkBrushKey),
        AccentTextBrushKey = GenerateKey(() => AccentTextBrushKey),
        WindowBackgroundKey = GenerateKey(() => WindowBackgroundKey),
        ControlBackgroundKey = GenerateKey(() => ControlBackgroundKey),
        DialogBackgroundKey = GenerateKey(() => DialogBackgroundKey),
        DimmableBackgroundKey = GenerateKey(() => DimmableBackgroundKey),
        ControlBorderBrushKey = GenerateKey(() => ControlBorderBrushKey),
        ToolBarBackgroundBrushKey = GenerateKey(() => ToolBarBackgroundBrushKey),
        ErrorTextBrushKey = GenerateKey(() => ErrorTextBrushKey),
        VoidBackgroundKey = GenerateKey(() => VoidBackgroundKey);

    /// <summary>
    /// Covers the five named Shading members; any other value, such as an integer cast to Shading,
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static ComponentResourceKey GetAccentColorBrushKey(Shading shading) => shading switch
    {
        Shading.LightLight => AccentColorLightLightBrushKey,
        Shading.Light => AccentColorLightBrushKey,
        Shading.Normal => AccentColorBrushKey,
        Shading.Dark => AccentColorDarkBrushKey,
        Shading.DarkDark => AccentColorDarkDarkBrushKey,
        _ => throw new ArgumentOutOfRangeException(nameof(shading))
    };
}

/// <summary>
/// The parameterless constructors let XAML use these as markup extensions without arguments.
/// </summary>
public class AccentColorLightLightBrush() : DynamicResourceExtension(Brushes.AccentColorLightLightBrushKey);

public class AccentColorLightBrush() : DynamicResourceExtension(Brushes.AccentColorLightBrushKey);

public class AccentColorBrush() : DynamicResourceExtension(Brushes.AccentColorBrushKey);

public class AccentColorDarkBrush() : DynamicResourceExtension(Brushes.AccentColorDarkBrushKey);

public class AccentColorDarkDarkBrush() : DynamicResourceExtension(Brushes.AccentColorDarkDarkBrushKey);

public class AccentTextBrush() : DynamicResourceExtension(Brushes.AccentTextBrushKey);

public class WindowBackgroundExtension() : DynamicResourceExtension(Brushes.WindowBackgroundKey);

public class ControlBackgroundExtension() : DynamicResourceExtension(Brushes.ControlBackgroundKey);

public class DialogBackgroundExtension() : DynamicResourceExtension(Brushes.DialogBackgroundKey);

public class DimmableBackgroundExtension() : DynamicResourceExtension(Brushes.DimmableBackgroundKey);

public class ControlBorderBrushExtension() : DynamicResourceExtension(Brushes.ControlBorderBrushKey);

public class ToolBarBackgroundBrushExtension() : DynamicResourceExtension(Brushes.ToolBarBackgroundBrushKey);

public class ErrorTextBrushExtension() : DynamicResourceExtension(Brushes.ErrorTextBrushKey);

public class VoidBackgroundBrushExtension() : DynamicResourceExtension(Brushes.VoidBackgroundKey);
