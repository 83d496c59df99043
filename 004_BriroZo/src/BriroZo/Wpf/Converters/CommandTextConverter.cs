using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// The parameter is passed from XAML as a string and parsed by name into ModeEnum; an unparsable or
/// missing parameter falls back to TextAndShortcut.
/// </summary>
[ValueConversion(typeof(ICommand), typeof(string), ParameterType = typeof(ModeEnum))]
public class CommandTextConverter : MarkupExtension, IValueConverter
{
    public enum ModeEnum
    {
        TextAndShortcut,
        TextOnly,
        ShortcutOnly
    }

    #region Convert method overloads

    /// <summary>
    /// Converts a given <see cref="ICommand"/> into a <see cref="string"/> using default parameters <see cref="ModeEnum.TextAndShortcut"/>.
    /// </summary>
    public static string Convert(ICommand command)
    {
        return Convert(command, ModeEnum.TextAndShortcut);
    }

    /// <summary>
    /// Converts a given <see cref="ICommand"/> into a <see cref="string"/> using the given parameter.
    /// </summary>
    public static string Convert(ICommand command, ModeEnum mode)
    {
        if (command == null)
            throw new ArgumentNullException(nameof(command));

        // Retrieve command text and shortcut string
        if (command is not RoutedUICommand routedUICommand)
            return command.GetType().Name;

        // Text is skipped only in ShortcutOnly mode and the shortcut only in TextOnly mode, so
        // TextAndShortcut fetches both.
        var commandText = mode != ModeEnum.ShortcutOnly
                              ? routedUICommand.Text
                              : null;

        // Only the first KeyGesture is shown; mouse gestures are ignored, and a command without a
        // key gesture yields null here.
        var commandShortcut = mode != ModeEnum.TextOnly
                                  ? routedUICommand.InputGestures.OfType<KeyGesture>().FirstOrDefault()?.DisplayString
                                  : null;

        // Both parts give "Copy (Ctrl+C)"; otherwise whichever part is non-null is returned, or
        // null if neither exists.
        return commandText != null && commandShortcut != null
                   ? $"{commandText} ({commandShortcut})"
                   : commandText ?? commandShortcut;
    }

    #endregion

    #region IValueConverter implementation

    /// <summary>
    /// Converts. The <paramref name="value"/> must be an <see cref="ICommand"/>, and the
    /// <paramref name="parameter"/> may name one of the <see cref="ModeEnum"/> values.
    /// Will return null if no command is given.
    /// </summary>
    object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var command = (ICommand)value;

        //if no command - return null
        if (command == null)
            return null;

        // The cast throws if the parameter is a non-string object; a null parameter makes TryParse
        // fail and uses the default mode.
        return Enum.TryParse<ModeEnum>((string)parameter, out var mode) ? Convert(command, mode) : Convert(command);
    }

    /// <summary>
    /// Not supported.
    /// </summary>
    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    #endregion

    /// <summary>
    /// Provides a value.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
