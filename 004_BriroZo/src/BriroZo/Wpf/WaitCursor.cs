/*
 * Forces the wait cursor app-wide until Dispose restores the previous override, so nested uses
 * unwind correctly.
 */
using System.Windows.Input;

namespace BriroZo.Wpf;

public sealed class WaitCursor : IDisposable
{
    private readonly Cursor previousCursor;

    public WaitCursor()
    {
        previousCursor = Mouse.OverrideCursor;
        Mouse.OverrideCursor = Cursors.Wait;
    }

    public void Dispose()
    {
        Mouse.OverrideCursor = previousCursor;
    }
}
