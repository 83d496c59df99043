using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BriroZo.Wpf.Converters;


namespace BriroZo.Wpf.Bindings;

/// <summary>
/// Provides a preset <see cref="Binding"/> for nullable <see cref="string">strings</see>, allowing for string transformations, such as trimming and line handling.
/// </summary>
public class NullableStringBinding : Binding
{
    /// <summary>
    /// One converter per binding; the flag properties below configure this instance.
    /// </summary>
    private readonly NullableStringConverter _converter = new NullableStringConverter();
    public NullableStringBinding(string path)
    {
        Path = new PropertyPath(path);
        Converter = _converter;
        // Pushes to the source on every text change rather than on focus loss, so the converter's
        // transformations run per keystroke.
        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
    }

    /// <summary>
    /// Trim input and current text on the bound control.
    /// </summary>
    public bool Trim
    {
        get => _converter.Trim;
        set => _converter.Trim = value;
    }

    /// <summary>
    /// Set to null instead of empty string.
    /// </summary>
    public bool NullIfEmpty
    {
        get => _converter.NullIfEmpty;
        set => _converter.NullIfEmpty = value;
    }

    /// <summary>
    /// Removes all empty lines from input value.
    /// </summary>
    public bool RemoveEmptyLines
    {
        get => _converter.RemoveEmptyLines;
        set => _converter.RemoveEmptyLines = value;
    }

    /// <summary>
    /// Shows binding error and exception.
    /// </summary>
    public bool ShowErrors
    {
        get => ValidatesOnNotifyDataErrors;
        // Errors are only reported if the source implements INotifyDataErrorInfo.
        set => ValidatesOnNotifyDataErrors = value;
    }
}
