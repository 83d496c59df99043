/*
 * Code-behind for a progress window that shows caller-supplied content and a progress bar, with
 * optional cancellation. A caller can await DialogLoadedTask before updating it, set
 * PercentComplete to drive the bar, and watch CancellationTokenSource to learn that the user
 * cancelled, which also closes the window.
 */
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BriroZo.Core.Exceptions;
using BriroZo.Wpf.Windows;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
///     Interaction logic for ProgressDialog.xaml
/// </summary>
public partial class ProgressDialog
{
	/// <summary>
	/// This completes on the first Loaded event and gives callers an awaitable signal that the
	/// window is shown.
	/// </summary>
	private readonly TaskCompletionSource DialogLoadedCompletionSource = new();

	/// <summary>
	/// This is null when the dialog was created without cancel support.
	/// </summary>
	public readonly CancellationTokenSource? CancellationTokenSource;

		public ProgressDialog(bool supportsCancel = true)
	{
		InitializeComponent();

		this.RemoveWindowButtons(WindowButtons.Close);
			// TrySetResult keeps any later Loaded event from throwing on the already completed
			// source.
			Loaded += (s, e) => DialogLoadedCompletionSource.TrySetResult();

		if (supportsCancel)
		{
			CancellationTokenSource = new CancellationTokenSource();
			// Cancelling the token closes the window, whether the cancel comes from the button or
			// from code.
			CancellationTokenSource.Token.Register(Close);
		}

		if (CancellationTokenSource is not null)
			CancelButton.Visibility = Visibility.Visible;
	}

	public Task DialogLoadedTask => DialogLoadedCompletionSource.Task;

	public object? MainContent
	{
		get => MainContentPresenter.Content;
		set => MainContentPresenter.Content = value;
	}

	private double? _percentComplete;

	public double? PercentComplete
	{
		get => _percentComplete;
		set
		{
			_percentComplete = value;
			// Null leaves the bar exactly as it was.
			if (_percentComplete is null)
				return;

			// Values outside the bar's Minimum..Maximum switch it to indeterminate, parked at
			// Minimum, instead of showing a wrong fill.
			if (_percentComplete.Value.IsInRange(MainProgressBar.Minimum, MainProgressBar.Maximum))
			{
				MainProgressBar.Value = _percentComplete.Value;
				MainProgressBar.IsIndeterminate = false;
			} else
			{
				MainProgressBar.Value = MainProgressBar.Minimum;
				MainProgressBar.IsIndeterminate = true;
			}
		}
	}

	private void OKButton_Click(object sender, RoutedEventArgs e)
	{
		DialogResult = true;
	}

	private void CancelButton_Click(object sender, RoutedEventArgs e)
	{
		Cancel();
	}

	/// <summary>
	/// This throws NotSupportedException when the dialog was created without cancel support.
	/// </summary>
	public void Cancel()
	{
		(CancellationTokenSource ?? throw new System.NotSupportedException(nameof(Cancel))).Cancel();
	}
}
