/*
 * Base for plugin controls that build text inside a dialog. Info.Show creates the control with the
 * saved settings JSON as its single constructor argument, hosts it in a DialogWindow labelled
 * Insert, and on OK calls GetResult. A success sets the dialog result, posts any warning and
 * passes the result to the handler; a failure only shows its error text. GetSettings and
 * GetSettingsJSON convert settings to and from JSON, giving null for null input or any conversion
 * error.
 */
using BriroZo.Core;
using BriroZo.Wpf.Windows;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Plugins;

public abstract class TextGenerator : UserControl, INotifyPropertyChanged
{
	protected abstract Result GetResult();

	public event PropertyChangedEventHandler? PropertyChanged;

	protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	protected T? GetSettings<T>(string? settingsJSON)
		where T : class
	{
		if (settingsJSON is null)
			return null;

		try { return JsonConvert.DeserializeObject<T>(settingsJSON); }
		catch { return null; }
	}

	protected string? GetSettingsJSON<T>(T? settings)
	{
		if (settings is null)
			return null;

		try { return JsonConvert.SerializeObject(settings); }
		catch { return null; }
	}

	public record Info(Type pluginType, PluginAttribute attribute) : PluginInfo(pluginType, attribute)
	{
		public bool? Show(Window? owner, GeneratedTextHandler handler) => Show(owner, null, handler);

		public bool? Show(Window? owner, string? pluginSettingsJSON, GeneratedTextHandler handler)
		{
			// The plugin type needs a public one-parameter constructor accepting the settings
			// string, which is null through the shorter Show overload.
			var generator = (TextGenerator)Activator.CreateInstance(PluginType, pluginSettingsJSON)!;
			var dialog = new DialogWindow(generator)
			{
				Title = Name,
				OkAction = dialog =>
				{
					// Shadows the outer owner so message boxes are parented to the dialog itself.
					Window owner = dialog;
					switch (generator.GetResult())
					{
						case Result.Success result:
							// The warning is posted instead of shown at once, so the handler runs
							// before the warning box appears.
							owner.DialogResult = true;

							if (result.WarningText is { } warningText)
								Globals.Post(() => MessageBox.Show(owner, warningText, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning));

							handler(result);
							break;

						case Result.Failure failure:
							MessageBox.Show(owner, failure.ErrorText, "Errors Found", MessageBoxButton.OK, MessageBoxImage.Warning);
							break;
					}
				},
				SizeToContent = SizeToContent.WidthAndHeight,
			};

			dialog.OkButton.Content = "Insert";

			return dialog.ShowDialog(owner);
		}
	}

	public abstract record Result
	{
		public sealed record Success(
			string GeneratedText,
			TextGenerationMode TextGenerationMode,
			string? WarningText,
			string? SettingsJSON
		) : Result();

		public sealed record Failure(string ErrorText) : Result();
	}

	/// <summary>
	/// Called only for successful results.
	/// </summary>
	public delegate void GeneratedTextHandler(Result.Success result);
}
