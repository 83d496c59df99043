using System.Windows;
using System.Windows.Media;
using BriroZo.Wpf;

namespace TorraRa.Wpf.Resources
{
    public partial class Brushes : ResourceDictionary
    {

        /// <summary>
        /// Brush ResourceKey for the Window Background Color
        /// </summary>
        public static ComponentResourceKey WindowBackgroundBrushKey = ResourceKeyGenerator.GenerateKey(() => WindowBackgroundBrushKey);

        /// <summary>
        /// The brush is looked up on every read, so it follows theme changes. It needs
        /// Application.Current, gives null when no resource has the key, and the cast throws if the
        /// value is not a Brush.
        /// </summary>
        public static Brush WindowBackgroundBrush => (Brush) System.Windows.Application.Current.TryFindResource(WindowBackgroundBrushKey);

        /// <summary>
        /// Brush ResourceKey for the Control Background Color
        /// </summary>
        public static ComponentResourceKey ControlBackgroundBrushKey = ResourceKeyGenerator.GenerateKey(() => ControlBackgroundBrushKey);

        /// <summary>
        /// Same lookup rules as WindowBackgroundBrush.
        /// </summary>
        public static Brush ControlBackgroundBrush => (Brush)System.Windows.Application.Current.TryFindResource(ControlBackgroundBrushKey);

        /// <summary>
        /// Brush ResourceKey for Libarary main accent color
        /// </summary>
        public static ComponentResourceKey LibraryAccentColorBrushKey = ResourceKeyGenerator.GenerateKey(() => LibraryAccentColorBrushKey);
        
        /// <summary>
        /// Same lookup rules as WindowBackgroundBrush.
        /// </summary>
        public static Brush LibraryAccentColorBrush => (Brush)System.Windows.Application.Current.TryFindResource(LibraryAccentColorBrushKey);

        /// <summary>
        /// Brush ResourceKey for Report main accent color
        /// </summary>
        public static ComponentResourceKey ReportAccentColorBrushKey = ResourceKeyGenerator.GenerateKey(() => ReportAccentColorBrushKey);
        
        /// <summary>
        /// Same lookup rules as WindowBackgroundBrush.
        /// </summary>
        public static Brush ReportAccentColorBrush => (Brush)System.Windows.Application.Current.TryFindResource(ReportAccentColorBrushKey);
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Brushes.WindowBackgroundBrushKey">WindowBackgroundBrush</see>
    /// </summary>
    public class WindowBackgroundBrushExtension : DynamicResourceExtension
    {
        /// <summary>
        /// In XAML this is written {WindowBackgroundBrush}, since the Extension suffix may be
        /// dropped. Being dynamic, it updates when the resource under the key is replaced.
        /// </summary>
        public WindowBackgroundBrushExtension() : base(Resources.Brushes.WindowBackgroundBrushKey)
        {
        }
    }
    
    /// <summary>
    /// Dynamic Resource Extension for <see cref="Brushes.ControlBackgroundBrushKey">ControlBackgroundBrush</see>
    /// </summary>
    public class ControlBackgroundBrushExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {ControlBackgroundBrush} in XAML, and it updates when the resource is replaced.
        /// </summary>
        public ControlBackgroundBrushExtension() : base(Resources.Brushes.ControlBackgroundBrushKey)
        {
        }
    }

    /// <summary>
    /// Dynamic Resource Extension for <see cref="Brushes.LibraryAccentColorBrushKey">LibraryAccentColorBrush</see>
    /// </summary>
    public class LibraryAccentColorBrushExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {LibraryAccentColorBrush} in XAML, and it updates when the resource is replaced.
        /// </summary>
        public LibraryAccentColorBrushExtension() : base(Resources.Brushes.LibraryAccentColorBrushKey)
        {
        }
    }
    
    /// <summary>
    /// Dynamic Resource Extension for <see cref="Brushes.ReportAccentColorBrushKey">ReportAccentColorBrush</see>
    /// </summary>
    public class ReportAccentColorBrushExtension : DynamicResourceExtension
    {
        /// <summary>
        /// Written {ReportAccentColorBrush} in XAML, and it updates when the resource is replaced.
        /// </summary>
        public ReportAccentColorBrushExtension() : base(Resources.Brushes.ReportAccentColorBrushKey)
        {
        }
    }

}
