/*
 * Declares ComponentResourceKeys for theme colours: the window background and five accent shades.
 * Markup extensions resolve them as dynamic resources. The accent extension chooses its shade
 * through GetAccentColorKey, so XAML can name a Shading instead of a key.
 */
using System.Windows;
using System.Windows.Media;

#nullable disable

namespace BriroZo.Wpf.Resources
{
    public class Colors
    {
        public static ComponentResourceKey WindowBackgroundColorKey = ResourceKeyGenerator.GenerateKey(() => WindowBackgroundColorKey);

        public static ComponentResourceKey AccentColorKey = ResourceKeyGenerator.GenerateKey(() => AccentColorKey);

        public static ComponentResourceKey AccentColorLightKey = ResourceKeyGenerator.GenerateKey(() => AccentColorLightKey);

        public static ComponentResourceKey AccentColorLightLightKey = ResourceKeyGenerator.GenerateKey(() => AccentColorLightLightKey);

        public static ComponentResourceKey AccentColorDarkKey = ResourceKeyGenerator.GenerateKey(() => AccentColorDarkKey);

        public static ComponentResourceKey AccentColorDarkDarkKey = ResourceKeyGenerator.GenerateKey(() => AccentColorDarkDarkKey);

        /// <summary>
        /// Returns the associated ComponenentResourceKey for the given shading value.
        /// </summary>
        public static ComponentResourceKey GetAccentColorKey(Shading shading)
        {
            // Same mapping as Brushes.GetAccentColorBrushKey, but returning colour keys. Values
            // outside the five shades throw ArgumentOutOfRangeException.
            return shading switch
            {
                Shading.LightLight => AccentColorLightLightKey,
                Shading.Light => AccentColorLightKey,
                Shading.Normal => AccentColorKey,
                Shading.Dark => AccentColorDarkKey,
                Shading.DarkDark => AccentColorDarkDarkKey,
                _ => throw new System.ArgumentOutOfRangeException(nameof(shading)),
            };
        }
    }

    /// <summary>
    /// Returns the color for <see cref="Colors.WindowBackgroundColorKey"/>.
    /// </summary>
    public class WindowBackgroundColorExtension
       : DynamicResourceExtension
    {
        public WindowBackgroundColorExtension()
            : base(Colors.WindowBackgroundColorKey)
        { }
    }

    /// <summary>
    /// Returns the color for <see cref="Colors.AccentColorKey"/>.
    /// </summary>
    public class AccentColorExtension
       : DynamicResourceExtension
    {
        /// <summary>
        /// The parameterless form is what a bare use of the extension in XAML calls, and it
        /// resolves the Normal shade.
        /// </summary>
        public AccentColorExtension() : this(Shading.Normal)
        { }

        /// <summary>
        /// XAML can pass the shade as a positional argument, and its text is converted to the
        /// Shading enum. The key is chosen once, here, and only that key is tracked afterwards.
        /// </summary>
        public AccentColorExtension(Shading shading) : base(Colors.GetAccentColorKey(shading))
        { }
    }
}
