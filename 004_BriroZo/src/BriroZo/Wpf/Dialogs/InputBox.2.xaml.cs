/*
 * Prompts for one text value and lets the caller supply a validator. The validator runs on load,
 * on every text change and on OK. Its message is shown, and OK is disabled while that message is
 * non-blank. DialogResult is set true only after a passing run.
 */
using System.Windows;
using System.Windows.Controls;
using static BriroZo.Wpf.Dialogs.InputBox;
using System.Runtime.CompilerServices;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
/// Interaction logic for InputBox.xaml
/// </summary>
public partial class InputBox
{
    public InputBox()
    {
        InitializeComponent();

        this.RemoveWindowButtons(WindowButtons.All);

        // Validation runs once on load, so OK starts disabled if the initial value already fails.
        Loaded += (_, _) => RunValidation();
    }

    public string Message
    {
        get => MessageTextBlock.Text.TrimToNull();
        set => MessageTextBlock.Text = value;
    }

    public string Value
    {
        get => ValueTextBox.Text.TrimToNull();
        set => ValueTextBox.Text = value;
    }

    public string ErrorText
    {
        get => ErrorTextBlock.Text.TrimToNull();
        set => ErrorTextBlock.Text = value;
    }


    public object OkButtonContent
    {
        get => OkButton.Content;
        set => OkButton.Content = value;
    }
        
    public object CancelButtonContent
    {
        get => CancelButton.Content;
        set => CancelButton.Content = value;
    }

    /// <summary>
    /// Receives the Value getter's result and returns an error message, where null or whitespace
    /// means valid. When it is unset, every value passes.
    /// </summary>
    public ValidationDelegate Validate { get; set; }

    private bool RunValidation()
    {
        // ErrorText is read back through its getter. IsNullOrWhiteSpace then treats a validator
        // result of null, empty or spaces as a pass.
        ErrorText = Validate?.Invoke(Value);
        var isValid = string.IsNullOrWhiteSpace(ErrorText);

        OkButton.IsEnabled = isValid;
        return isValid;
    }

    private void ValueTextBox_TextChanged(object sender, TextChangedEventArgs e) => RunValidation();

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        // Validation is rerun here instead of relying on the button state, so the dialog closes
        // only if the current text passes.
        var isValid = RunValidation();

        if (isValid)
            DialogResult = true;
    }

    public delegate string ValidationDelegate(string value);
}
