/*
 * Shows the wait cursor across the application while the scope is active. It sets
 * Mouse.OverrideCursor on entry and puts back the earlier override on exit.
 */
using System.Windows.Input;
using BriroZo.Core.Scopes;

namespace BriroZo.Wpf.Input;

public class WaitCursorScope : ScopeBase<WaitCursorScope>
{
    public WaitCursorScope() : base(true) { }

    private Cursor originalOverrideCursor;

    protected override void OnScopeEntered()
    {
        // Saving the existing override means exiting restores it instead of clearing it to null.
        originalOverrideCursor = Mouse.OverrideCursor;

        Mouse.OverrideCursor = Cursors.Wait;
    }

    protected override void OnScopeExited()
    {
        Mouse.OverrideCursor = originalOverrideCursor;
    }
}
