/*
 * Holds one process-wide LayoutScale plus a ResetLayout command. Setting the scale raises
 * StaticPropertyChanged. GetLayoutScaleBinding builds a Binding to that static property and passes
 * each value through a caller-supplied conversion, so bound targets update whenever the scale
 * changes.
 */
using BriroZo.Core.Exceptions;
using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Input;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BriroZo.Wpf.Layout
{
    public static class LayoutManager
    {
        public static readonly RoutedUICommand ResetLayout = CommandHelper.CreateUiCommand(
            "Reset Layout...",
            "ResetLayout",
            typeof(LayoutManager)
        );
        private static double _layoutScale = 1;
        public static double LayoutScale
        {
            get => _layoutScale;
            set
            {
                // The equality check runs before any snapping, so it compares the raw incoming
                // value with the stored one.
                if (_layoutScale == value)
                    return;
                // Zero and negative scales are rejected with InvalidPropertyValueException.
                if (value <= 0)
                    throw new InvalidPropertyValueException("LayoutScale must be positive");
                // Values near 1 are snapped to exactly 1, as judged by IsInRange(0.98, 1.02); for
                // example, 1.01 is stored as 1.
                _layoutScale = value.IsInRange(0.98, 1.02) ? 1 : value;
                StaticPropertyChanged?.Notify(nameof(LayoutScale));
            }
        }

        /// <summary>
        /// The binding has a path to the static PropertyInfo and no Source. The InlineConverter
        /// casts the bound value to double before calling convert, so convert always receives the
        /// current scale.
        /// </summary>
        public static Binding GetLayoutScaleBinding(Func<double, object> convert)
        {
            return new Binding()
            {
                Path = new PropertyPath(typeof(LayoutManager).GetProperty(nameof(LayoutScale))),
                Converter = new InlineConverter()
                {
                    Convert = (layoutScale) => convert((double)layoutScale)
                }
            };
        }

        /// <summary>
        /// WPF finds this static event by its name to refresh bindings on static properties, so
        /// both its name and its signature must stay as they are.
        /// </summary>
        public static event PropertyChangedEventHandler StaticPropertyChanged;
    }
}
