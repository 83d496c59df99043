/*
 * While an instance is alive, the app-wide wait cursor override is shown; Dispose puts back
 * whatever override was in place before, which may be none.
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

#nullable enable

public sealed class WaitCursor
:
IDisposable
{
	private readonly Cursor
	previousCursor;

	public WaitCursor()
	{
		this.previousCursor = Mouse.OverrideCursor;
		Mouse.OverrideCursor = Cursors.Wait;
	}

	public void
	Dispose()
	{
		Mouse.OverrideCursor = this.previousCursor;
	}
}
