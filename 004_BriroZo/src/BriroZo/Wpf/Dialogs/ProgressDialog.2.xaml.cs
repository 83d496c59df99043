using System;
using System.Adornment;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core.Exceptions;
using System.Runtime.CompilerServices;
using System.MathEx;
using System.Windows.Markup;
using NotSupportedException = BriroZo.Core.Exceptions.NotSupportedException;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
/// A progress dialog that provides a progress bar in the middle section
/// and "OK" and "Cancel" buttons. The "Cancel" button is only shown when cancellation is supported.
/// </summary>
public partial class ProgressDialog
{
    /// <summary>
    /// This completes on Loaded so callers can await DialogLoadedTask before starting work that
    /// updates the dialog.
    /// </summary>
    private readonly TaskCompletionSource DialogLoadedCompletionSource;

    /// <summary>
    /// This stays null when the dialog is constructed without cancel support.
    /// </summary>
    public readonly CancellationTokenSource CancellationTokenSource;

    public ProgressDialog(bool supportsCancel = true)
    {
        DialogLoadedCompletionSource = new TaskCompletionSource();

        InitializeComponent();

        this.RemoveWindowButtons(WindowButtons.Close);

        // TrySetResult is used because Loaded can fire more than once, and a second SetResult
        // would throw.
        Loaded += (s, e) => DialogLoadedCompletionSource.TrySetResult();

        if (supportsCancel)
        {
            CancellationTokenSource = new CancellationTokenSource();
            // Any cancel closes the window, whether it comes from the button or from a caller.
            // Token callbacks run on the thread that calls Cancel, so cancel from the UI thread.
            CancellationTokenSource.Token.Register(Close);
        }

        // The Cancel button is shown exactly when a token source exists.
        if (CancellationTokenSource != null)
            CancelButton.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// A task that will run when the dialog is fully loaded.
    /// </summary>
    public Task DialogLoadedTask => DialogLoadedCompletionSource.Task;

    /// <summary>
    /// The main body of content in the dialog above the progress bar and below the window chrome.
    /// </summary>
    public object MainContent
    {
        get => MainContentPresenter.Content;
        set => MainContentPresenter.Content = value;
    }

    private double? _percentComplete;
    /// <summary>
    /// The precentage (0-100) of loading complete. A null value leaves the progress bar unchanged; a value outside
    /// the progress bar's range displays it in marque (indeterminate) mode.
    /// </summary>
    public double? PercentComplete
    {
        get => _percentComplete;
        set
        {
            // The value is stored even when it is null. Null returns early, so the bar keeps its
            // last value and mode.
            _percentComplete = value;

            if (!_percentComplete.HasValue)
                return;

            // For example, 42.5 shows a determinate bar at 42.5. Values such as 150 or -1 reset
            // the bar to Minimum and switch it to indeterminate.
            if (_percentComplete.Value.IsInRange(MainProgressBar.Minimum, MainProgressBar.Maximum))
            {
                MainProgressBar.Value = _percentComplete.Value;
                MainProgressBar.IsIndeterminate = false;
            }
            else
            {
                MainProgressBar.Value = MainProgressBar.Minimum;
                MainProgressBar.IsIndeterminate = true;
            }
        }
    }

    /// <summary>
    /// Closes the window only when the dialog was opened with ShowDialog.
    /// </summary>
    private void OKButton_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    private void CancelButton_Click(object sender, RoutedEventArgs e) => Cancel();

    /// <summary>
    /// Invokes the <see cref="CancellationTokenSource"/> if supported, otherwise throws <see cref="NotSupportedException"/>.
    /// </summary>
    /// <exception cref="NotSupportedException"/>
    public void Cancel() => (CancellationTokenSource ?? throw new NotSupportedException(nameof(Cancel))).Cancel();
}
