using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TorraRa.Plugins.SyriRia.Calculators;

// Written for TorraRa Reports from their callers: the calc: inputs of SystemHeightCalculator.xaml.

/// <summary>
/// A text box for one number. Number holds the text as typed and binds two-way to the calculator
/// settings' string properties, whose IDataErrorInfo reports what is wrong with it; typing is held
/// to the characters that can make up the number.
/// </summary>
public abstract class NumericTextBox : TextBox
{
    public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
        nameof(Number), typeof(string), typeof(NumericTextBox),
        new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                      (d, e) => ((NumericTextBox)d).Number_Changed((string?)e.NewValue))
        {
            DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        });

    public string? Number
    {
        get => (string?)GetValue(NumberProperty);
        set => SetValue(NumberProperty, value);
    }

    private void Number_Changed(string? number)
    {
        if (Text != (number ?? ""))
            Text = number ?? "";
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        if (Number != Text)
            Number = Text;
    }

    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
        // The text as it would be after this input replaces the selection.
        var proposedText = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
        if (!IsAllowedText(proposedText))
        {
            e.Handled = true;
            return;
        }
        base.OnPreviewTextInput(e);
    }

    /// <summary>
    /// Whether the text can stand in the box while the number is typed; "" always can.
    /// </summary>
    protected abstract bool IsAllowedText(string text);
}

/// <summary>
/// Whole, non-negative numbers, such as feet.
/// </summary>
public class IntegerTextBox : NumericTextBox
{
    protected override bool IsAllowedText(string text) => text.All(char.IsAsciiDigit);
}

/// <summary>
/// Non-negative numbers with at most one decimal separator, such as inches.
/// </summary>
public class DecimalTextBox : NumericTextBox
{
    protected override bool IsAllowedText(string text)
    {
        var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        var parts = text.Split(separator);
        return parts.Length <= 2 && parts.All(part => part.All(char.IsAsciiDigit));
    }
}

/// <summary>
/// A length in the current units (Globals.CurrentDimensionFormatter), typed as a decimal number.
/// </summary>
public class DimensionTextBox : DecimalTextBox
{
}
