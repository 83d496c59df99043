/*
 * Base for dialogs hosted inside a window: it draws as a Border with rounded corners, routes the
 * OK and Cancel commands to optional callbacks, and stops its window from closing while the dialog
 * is loaded. On Loaded it finds the owning window and cancels every Closing event; Unloaded
 * removes that handler, so closing works again once the dialog leaves the tree.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Dialogs;

public class DialogBase : Border
{
    private Window? _owningWindow;

    static DialogBase()
    {
        CornerRadiusProperty.OverrideMetadata(typeof(DialogBase), new FrameworkPropertyMetadata(new CornerRadius(5)));
    }

    public DialogBase()
    {
        InitializeCommands();

        Loaded += Loaded_Handler;
        Unloaded += Unloaded_Handler;
    }

    protected virtual void InitializeCommands()
    {
        CommandBindings.Add(DialogCommands.OK, OK_Executed, OK_CanExecute)
                       .Add(DialogCommands.Cancel, Cancel_Executed, Cancel_CanExecute);
    }

    protected virtual void OK_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // OK stays disabled until an OkAction is assigned; Cancel follows the same rule with
        // CancelAction.
        e.CanExecute = OkAction != null;
    }

    protected virtual void OK_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        OkAction?.Invoke(this);
    }

    protected virtual void Cancel_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = CancelAction != null;
    }

    protected virtual void Cancel_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        CancelAction?.Invoke(this);
    }

    /// <summary>
    /// Set only by Loaded_Handler, so reading this before the first Loaded event throws.
    /// </summary>
    protected Window OwningWindow => _owningWindow ?? throw new InvalidOperationException("No owning window");

    public delegate void OkActionDelegate(DialogBase dialog);
    public OkActionDelegate? OkAction { get; set; }

    public delegate void CancelActionDelegate(DialogBase dialog);
    public CancelActionDelegate? CancelAction { get; set; }

    private void Loaded_Handler(object sender, RoutedEventArgs e)
    {
        // If the dialog is not inside a Window, GetWindow returns null and the next line throws.
        _owningWindow = Window.GetWindow(this);
        OwningWindow.Closing += OwningWindow_Closing;
    }

    private void Unloaded_Handler(object sender, RoutedEventArgs e) =>
        OwningWindow.Closing -= OwningWindow_Closing;

    private void OwningWindow_Closing(object sender, CancelEventArgs e) => e.Cancel = true;
}
