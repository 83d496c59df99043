using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core;
using Newtonsoft.Json;

namespace TorraRa.Plugins;

/// <summary>
/// Provides a base class for plugins that generate textual output.
/// </summary>
public abstract class TextGenerator : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Raised when a property changes.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="propertyName">Name of property.</param>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    /// <summary>
    /// Gets the current settings.
    /// </summary>
    /// <typeparam name="T">Settings type.</typeparam>
    /// <param name="settingsJSON">Settings formatted as JSON.</param>
    /// <returns></returns>
    protected T? GetSettings<T>(string? settingsJSON) where T : class
    {
        // A null value means there are no saved settings. A value that fails to parse also gives
        // null, so callers must fall back to defaults in both cases.
        if (settingsJSON is null) return null;
        try
        {
            return JsonConvert.DeserializeObject<T>(settingsJSON);
        }
        catch
        {
            return null;
        }
    }
 
    /// <summary>
    /// Gets the settings as JSON.
    /// </summary>
    /// <typeparam name="T">Settings type.</typeparam>
    /// <param name="settings">Settings.</param>
    /// <returns></returns>
    protected string? GetSettingsJSON<T>(T? settings)
    {
        // A null value gives null, and so does a serialization failure, so null here does not tell
        // the two apart.
        if (settings is null) return null;
        try
        {
            return JsonConvert.SerializeObject(settings);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Calls the current plugin to get its current generated text.
    /// </summary>
    /// <returns></returns>
    protected abstract Result GetResult();

    /// <summary>
    /// Delegate for handling results.
    /// </summary>
    /// <param name="result">Result.</param>
    public delegate void GeneratedTextHandler(Result.Success result);

    /// <summary>
    /// Defines the result from calling GetResult. Success results contain the generated text, while Failure results contain the error text.
    /// </summary>
    public abstract record Result
    {
        /// <summary>
        /// Defines the results of a successful text generation.
        /// </summary>
        /// <param name="GeneratedText">Valid text.</param>
        /// <param name="TextGenerationMode">Generation mode.</param>
        /// <param name="WarningText">Warning text.</param>
        /// <param name="SettingsJSON">Current settings.</param>
        public sealed record Success(string GeneratedText, TextGenerationMode TextGenerationMode, string? WarningText = null,
                                     string? SettingsJSON = null) : Result;

        /// <summary>
        /// Defines the results of an erroneous text generation.
        /// </summary>
        /// <param name="ErrorText">Error text.</param>
        public sealed record Failure(string ErrorText) : Result;
    }

    /// <summary>
    /// Defines information about Text Generator plugins.
    /// </summary>
    /// <param name="pluginType">Plugin type.</param>
    /// <param name="attribute">Plugin attribute.</param>
    public record Info(Type pluginType, PluginAttribute attribute) : PluginInfo(pluginType, attribute)
    {
        /// <summary>
        /// Shows the Text Generator dialog.
        /// </summary>
        /// <param name="owner">Owner window.</param>
        /// <param name="handler">Generated text handler.</param>
        /// <returns></returns>
        public bool? Show(Window? owner, GeneratedTextHandler handler) => Show(owner, null, handler);

        /// <summary>
        /// Shows the Text Generator dialog.
        /// </summary>
        /// <param name="owner">Owner window.</param>
        /// <param name="pluginSettingsJSON">Plugin settings as JSON.</param>
        /// <param name="handler">Generated text handler.</param>
        /// <returns></returns>
        public bool? Show(Window? owner, string? pluginSettingsJSON, GeneratedTextHandler handler)
        {
            // The settings JSON is the only constructor argument. Every text generator therefore
            // needs a public constructor taking one string parameter, and that parameter may
            // receive null.
            var args = new object?[] { pluginSettingsJSON };
            // A new control is created each time the dialog opens. Only the settings JSON carries
            // state from one use to the next.
            var plugin = (TextGenerator)Activator.CreateInstance(PluginType, args)!;

            var dialog = new BriroZo.Wpf.Windows.DialogWindow(plugin)
            {
                Title = this.Name,
                OkAction = dialog =>
                {
                    // The result is requested only when OK is pressed, not as the user edits.
                    var result = plugin.GetResult();
                    switch (result)
                    {
                        case Result.Success success:
                        {
                            // DialogResult becomes true only in this branch, and setting it closes
                            // the modal window.
                            dialog.DialogResult = true;
                            // A warning does not block the result: the text still reaches the
                            // handler below.
                            if (success.WarningText is string warningText)
                            {
                                Globals.Post(() => MessageBox.Show(dialog, warningText, "Warning", MessageBoxButton.OK,
                                                                   MessageBoxImage.Warning));
                            }
                            handler(success);
                            break;
                        }
                        case Result.Failure failure:
                        {
                            // On failure DialogResult is left unset, so the dialog stays open and
                            // the user can correct the input and press OK again.
                            MessageBox.Show(dialog, failure.ErrorText, "Errors Found", MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                            return;
                        }
                    }
                },
                SizeToContent = SizeToContent.WidthAndHeight
            };
            // The OK button is relabelled to describe its action.
            dialog.OkButton.Content = "Insert";
            return dialog.ShowDialog(owner);
        }
    }
}
