using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Layout;

namespace BriroZo.Wpf.Windows;

public partial class DialogWindow
{
    /// <summary>
    /// This establishes behaviors for the OK and Cancel buttons
    /// on the dialog.
    /// </summary>
    private void InitializeCommands()
    {
        // Wire up custom dialog command behaviors so that the OK and Cancel buttons work according to our specs.
        // If we wanted the buttons to behave according to default behaviors, we could just remove these bindings.
        // The standard behavior for buttons is to provide a default click event handler that sets the DialogResult
        // property of the dialog.
        CommandBindings.Add(DialogCommands.OK, Ok_Executed, Ok_CanExecute)
                       .Add(DialogCommands.Cancel, Cancel_Executed, Cancel_CanExecute);
    }

    /// <summary>
    /// Marked handled so the query stops here. Without IsOkAllowed, OK is always enabled.
    /// </summary>
    private void Ok_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = IsOkAllowed?.Invoke() ?? true;
    }

    private void Ok_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        // When set, OkAction replaces closing. The dialog stays open unless the action sets
        // DialogResult or closes it.
        if (OkAction != null)
            OkAction(this);
        else
            DialogResult = true;
    }

    private void Cancel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Without IsCancelAllowed, Cancel is always enabled, including through Escape via
        // IsCancel.
        e.CanExecute = IsCancelAllowed?.Invoke() ?? true;
    }

    private void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // When set, CancelAction replaces closing, just as OkAction does.
        if (CancelAction != null)
            CancelAction(this);
        else
            DialogResult = false;
    }

    /// <summary> Show a dialog containing the specified content, without an owner. </summary>
    public static bool? ShowDialog(object content)
    {
        return new DialogWindow(content).ShowDialog();
    }

    /// <summary> Show a dialog containing the specified content with the specified owner. </summary>
    public static bool? ShowDialog(Window owner, object content)
    {
        return new DialogWindow(content).ShowDialog(owner);
    }

    public DialogWindow(object content)
    {
        this.RemoveWindowButtons(WindowButtons.Minimize | WindowButtons.Maximize);
        // Must run before DialogContent is assigned, because it creates MainContentPresenter.
        InitializeComponent();
        InitializeCommands();
        DialogContent = content;
    }

    public Func<bool>? IsOkAllowed { get; set; }
    public Func<bool>? IsCancelAllowed { get; set; }
    public Action<DialogWindow>? OkAction { get; set; }
    public Action<DialogWindow>? CancelAction { get; set; }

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

    public object DialogContent
    {
        get => MainContentPresenter.Content;
        set => MainContentPresenter.Content = value;
    }

    /// <summary>
    /// The action ignores sender and arguments.
    /// </summary>
    public void AddButton(string text, Action action)
    {
        AddButton(text, (_, _) => action());
    }

    /// <summary>
    /// Added buttons follow OK and Cancel and do not close the dialog themselves.
    /// </summary>
    public void AddButton(string text, RoutedEventHandler handler)
    {
        var button = new Button { Content = text };
        button.Click += handler;

        // Add the new button to the ButtonPanel
        ButtonPanel.Children.Add(button);
    }

    /// <summary>
    /// Stored as a WindowStateManager attached value on this window.
    /// </summary>
    public string WindowStateKey
    {
        get => WindowStateManager.GetWindowStateKey(this);
        set => WindowStateManager.SetWindowStateKey(this, value);
    }
}
