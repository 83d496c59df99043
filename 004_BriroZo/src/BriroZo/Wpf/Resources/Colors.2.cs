/*
 * Holds resource keys for the theme's colors, with markup extensions that reference them
 * dynamically; AccentColorExtension picks one of five accent keys by Shading.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Resources;

public class Colors
{
    /// <summary>
    /// Returns the key fields declared below; any Shading outside the five named members throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static ComponentResourceKey GetAccentColorKey(Shading shading) => shading switch
    {
        Shading.LightLight => AccentColorLightLightKey,
        Shading.Light => AccentColorLightKey,
        Shading.Normal => AccentColorKey,
        Shading.Dark => AccentColorDarkKey,
        Shading.DarkDark => AccentColorDarkDarkKey,
        _ => throw new ArgumentOutOfRangeException(nameof(shading))
    };

    public static ComponentResourceKey WindowBackgroundColorKey = GenerateKey(() => WindowBackgroundColorKey),
        AccentColorKey = GenerateKey(() => AccentColorKey),
        AccentColorLightKey = GenerateKey(() => AccentColorLightKey),
        AccentColorLightLightKey = GenerateKey(() => AccentColorLightLightKey),
        AccentColorDarkKey = GenerateKey(() => AccentColorDarkKey),
        AccentColorDarkDarkKey = GenerateKey(() => AccentColorDarkDarkKey);
}

public class WindowBackgroundColorExtension() : DynamicResourceExtension(Colors.WindowBackgroundColorKey);

/// <summary>
/// The key is chosen once, at construction. The parameterless form, needed for XAML use without
/// arguments, picks Normal.
/// </summary>
public class AccentColorExtension(Shading shading) : DynamicResourceExtension(Colors.GetAccentColorKey(shading))
{
    public AccentColorExtension() : this(Shading.Normal) { }
}
