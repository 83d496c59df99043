/*
 * Looks up the image registered for a command in CommandHelper.CommandImages, picking the normal
 * or disabled image. Binding calls pass a string parameter that selects between them, and code can
 * call the static overloads directly.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Converters;

[ValueConversion(
	typeof(ICommand),
	typeof(Image),
	ParameterType = typeof(bool))]
public class CommandImageSourceConverter : MarkupExtension,IValueConverter
{
	object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		var command = (ICommand)value;
		// A null command in a binding yields no image, while the static overloads throw for null
		// instead.
		if (command is null)
		{
			return null;
		}

		// "False" selects the disabled image. A null or unparseable string falls back to the
		// one-argument overload, which uses the normal image. A non-string parameter makes the
		// cast throw.
		return bool.TryParse((string)parameter, out var isEnabled) ? Convert(command, isEnabled) : Convert(command);
	}

	object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	public static ImageSource? Convert(ICommand command)
	{
		return Convert(command, true);
	}

	public static ImageSource? Convert(ICommand command, bool isEnabled)
	{
		if (command is null)
		{
			throw new ArgumentNullException(nameof(command));
		}

		var imageInfo = CommandHelper.CommandImages[command];

		// No registered entry means no image rather than an error.
		if (imageInfo is not null)
		{
			return isEnabled ? imageInfo.NormalImage : imageInfo.DisabledImage;
		}

		return null;
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
