/*
 * Defines the ComponentResourceKeys under which the theme's brushes are looked up. Each key has a
 * matching XAML markup extension that resolves it as a dynamic resource, so elements follow brush
 * changes when dictionaries are replaced at runtime. Every key comes from ResourceKeyGenerator,
 * given a lambda that names the field being initialised. GetAccentColorBrushKey lets code pick one
 * of the five accent shades by value instead of by field.
 */
using System.Windows;
using System.Windows.Media;

#nullable disable

namespace BriroZo.Wpf.Resources
{
    /// <summary>
    /// A ComponentResourceKey pairs a type with an id, which lets these resources live in theme
    /// dictionaries and still be found from any assembly that references the key.
    /// </summary>
    public static class Brushes
    {
        /// <summary>
        /// The lambda refers to the very field being initialised, whose value is still null while
        /// its initializer runs.
        /// </summary>
        public static ComponentResourceKey AccentColorLightLightBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentColorLightLightBrushKey);

        public static ComponentResourceKey AccentColorLightBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentColorLightBrushKey);

        public static ComponentResourceKey AccentColorBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentColorBrushKey);

        public static ComponentResourceKey AccentColorDarkBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentColorDarkBrushKey);

        public static ComponentResourceKey AccentColorDarkDarkBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentColorDarkDarkBrushKey);

        /// <summary>
        /// Returns the associated ComponenentResourceKey for the given shading value.
        /// </summary>
        public static ComponentResourceKey GetAccentColorBrushKey(Shading shading)
        {
            // Maps each of the five Shading values to its key. Any other value, such as an integer
            // cast to Shading, throws ArgumentOutOfRangeException.
            return shading switch
            {
                Shading.LightLight => AccentColorLightLightBrushKey,
                Shading.Light => AccentColorLightBrushKey,
                Shading.Normal => AccentColorBrushKey,
                Shading.Dark => AccentColorDarkBrushKey,
                Shading.DarkDark => AccentColorDarkDarkBrushKey,
                _ => throw new System.ArgumentOutOfRangeException(nameof(shading)),
            };
        }

        /// <summary>
        /// The key used for text drawn over the accent colour.
        /// </summary>
        public static ComponentResourceKey AccentTextBrushKey = ResourceKeyGenerator.GenerateKey(() => AccentTextBrushKey);

        /// <summary>
        /// Background color for application normal (i.e. not modal) windows.
        /// </summary>
        public static ComponentResourceKey WindowBackgroundKey = ResourceKeyGenerator.GenerateKey(() => WindowBackgroundKey);

        /// <summary>
        /// Background color for controls that have default white background.
        /// </summary>
        public static ComponentResourceKey ControlBackgroundKey = ResourceKeyGenerator.GenerateKey(() => ControlBackgroundKey);

        /// <summary>
        /// Background color for modal windows.
        /// </summary>
        public static ComponentResourceKey DialogBackgroundKey = ResourceKeyGenerator.GenerateKey(() => DialogBackgroundKey);

        /// <summary>
        /// Background color for controls that can contain a <see cref="Panel"/> with <see cref="LayoutSettings.ToggleDimAdornment(System.Windows.UIElement)"/>.
        /// </summary>
        public static ComponentResourceKey DimmableBackgroundKey = ResourceKeyGenerator.GenerateKey(() => DimmableBackgroundKey);

        /// <summary>
        /// The border brush; Metrics supplies the matching border width.
        /// </summary>
        public static ComponentResourceKey ControlBorderBrushKey = ResourceKeyGenerator.GenerateKey(() => ControlBorderBrushKey);

        public static ComponentResourceKey ToolBarBackgroundBrushKey = ResourceKeyGenerator.GenerateKey(() => ToolBarBackgroundBrushKey);

        public static ComponentResourceKey ErrorTextBrushKey = ResourceKeyGenerator.GenerateKey(() => ErrorTextBrushKey);

        /// <summary>
        /// A background key reached from XAML through VoidBackgroundBrushExtension.
        /// </summary>
        public static ComponentResourceKey VoidBackgroundKey = ResourceKeyGenerator.GenerateKey(() => VoidBackgroundKey);
    }

    /// <summary>
    /// Writing this extension in XAML is the same as a DynamicResource reference to
    /// AccentColorLightLightBrushKey. The lookup keeps tracking the key, so a changed brush is
    /// picked up without reloading the element.
    /// </summary>
    public class AccentColorLightLightBrush
       : DynamicResourceExtension
    {
        public AccentColorLightLightBrush()
            : base(Brushes.AccentColorLightLightBrushKey)
        { }
    }

    public class AccentColorLightBrush
       : DynamicResourceExtension
    {
        public AccentColorLightBrush()
            : base(Brushes.AccentColorLightBrushKey)
        { }
    }

    public class AccentColorBrush
       : DynamicResourceExtension
    {
        public AccentColorBrush()
            : base(Brushes.AccentColorBrushKey)
        { }
    }

    public class AccentColorDarkBrush
       : DynamicResourceExtension
    {
        public AccentColorDarkBrush()
            : base(Brushes.AccentColorDarkBrushKey)
        { }
    }

    public class AccentColorDarkDarkBrush
       : DynamicResourceExtension
    {
        public AccentColorDarkDarkBrush()
            : base(Brushes.AccentColorDarkDarkBrushKey)
        { }
    }

    /// <summary>
    /// Same pattern as the accent shades, for the text brush key.
    /// </summary>
    public class AccentTextBrush
       : DynamicResourceExtension
    {
        public AccentTextBrush()
            : base(Brushes.AccentTextBrushKey)
        { }
    }

    /// <summary>
    /// Returns the brush for <see cref="Brushes.WindowBackgroundKey"/>.
    /// </summary>
    public class WindowBackgroundExtension
       : DynamicResourceExtension
    {
        /// <summary>
        /// The key is fixed when the constructor runs. The extension has no settable properties to
        /// redirect it.
        /// </summary>
        public WindowBackgroundExtension()
            : base(Brushes.WindowBackgroundKey)
        { }
    }

    /// <summary>
    /// Returns the brush for <see cref="Brushes.ControlBackgroundKey"/>.
    /// </summary>
    public class ControlBackgroundExtension
       : DynamicResourceExtension
    {
        public ControlBackgroundExtension()
            : base(Brushes.ControlBackgroundKey)
        { }
    }

    public class DialogBackgroundExtension
       : DynamicResourceExtension
    {
        public DialogBackgroundExtension()
            : base(Brushes.DialogBackgroundKey)
        { }
    }

    public class DimmableBackgroundExtension
       : DynamicResourceExtension
    {
        public DimmableBackgroundExtension()
            : base(Brushes.DimmableBackgroundKey)
        { }
    }

    public class ControlBorderBrushExtension
       : DynamicResourceExtension
    {
        public ControlBorderBrushExtension()
            : base(Brushes.ControlBorderBrushKey)
        { }
    }

    public class ToolBarBackgroundBrushExtension
       : DynamicResourceExtension
    {
        public ToolBarBackgroundBrushExtension()
            : base(Brushes.ToolBarBackgroundBrushKey)
        { }
    }

    public class ErrorTextBrushExtension
       : DynamicResourceExtension
    {
        public ErrorTextBrushExtension()
            : base(Brushes.ErrorTextBrushKey)
        { }
    }

    /// <summary>
    /// Like every DynamicResourceExtension here, a key that cannot be found does not throw. The
    /// target property simply keeps its default value until the resource appears.
    /// </summary>
    public class VoidBackgroundBrushExtension
       : DynamicResourceExtension
    {
        public VoidBackgroundBrushExtension()
            : base(Brushes.VoidBackgroundKey)
        { }
    }
}
