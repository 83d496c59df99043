/*
 * Defines resource keys for four shared brushes and exposes each brush as a static property that
 * looks it up in application resources on every read. It also supplies one markup extension per
 * key so XAML can use the brush as a dynamic resource. The key fields are shared by the lookup
 * properties and the extensions, so both reach the same resource entry.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using TorraRa.Wpf.Editors;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Input;
using BriroZo.Wpf.Collections;
using BriroZo.Wpf;

namespace TorraRa.Wpf.Resources
{
    public partial class Brushes : ResourceDictionary
    {
        #region Resource Keys

        public static ComponentResourceKey WindowBackgroundBrushKey = ResourceKeyGenerator.GenerateKey(() => WindowBackgroundBrushKey);
        public static ComponentResourceKey ControlBackgroundBrushKey = ResourceKeyGenerator.GenerateKey(() => ControlBackgroundBrushKey);

        public static ComponentResourceKey LibraryAccentColorBrushKey = ResourceKeyGenerator.GenerateKey(() => LibraryAccentColorBrushKey);
        public static ComponentResourceKey ReportAccentColorBrushKey = ResourceKeyGenerator.GenerateKey(() => ReportAccentColorBrushKey);

        #endregion Resource Keys

        #region Brushes

        /// <summary>
        /// TryFindResource returns null when no resource has the key, so these properties yield
        /// null rather than throwing. A resource under the key that is not a Brush makes the cast
        /// throw. Each read repeats the lookup, so a replaced resource is picked up on the next
        /// access.
        /// </summary>
        public static Brush? WindowBackgroundBrush => (Brush?)Application.Current.TryFindResource(WindowBackgroundBrushKey);
        public static Brush? ControlBackgroundBrush => (Brush?)Application.Current.TryFindResource(ControlBackgroundBrushKey);

        public static Brush? LibraryAccentColorBrush => (Brush?)Application.Current.TryFindResource(LibraryAccentColorBrushKey);
        public static Brush? ReportAccentColorBrush => (Brush?)Application.Current.TryFindResource(ReportAccentColorBrushKey);
        #endregion Brushes
    }

    //============================================================

    public class WindowBackgroundBrushExtension : DynamicResourceExtension
    {
        /// <summary>
        /// As a DynamicResourceExtension, the target property follows the resource when it is
        /// replaced at run time, unlike a one-time static lookup.
        /// </summary>
        public WindowBackgroundBrushExtension() : base(Brushes.WindowBackgroundBrushKey) { }
    }

    public class ControlBackgroundBrushExtension : DynamicResourceExtension
    {
        public ControlBackgroundBrushExtension() : base(Brushes.ControlBackgroundBrushKey) { }
    }

    public class LibraryAccentColorBrushExtension : DynamicResourceExtension
    {
        public LibraryAccentColorBrushExtension() : base(Brushes.LibraryAccentColorBrushKey) { }
    }

    public class ReportAccentColorBrushExtension : DynamicResourceExtension
    {
        public ReportAccentColorBrushExtension() : base(Brushes.ReportAccentColorBrushKey) { }
    }
}
