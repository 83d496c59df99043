using System.Windows;
using System.Windows.Input;

namespace BriroZo.Wpf.Input;


/// <summary>
/// Represents a wait cursor scope which automatically restores the original cursor when the scope
/// ends.
/// </summary>
public class WaitCursorScope : Core.Scopes.ScopeBase<WaitCursorScope>
{
    private Cursor? originalOverrideCursor;

    /// <summary>
    /// Construct a <see cref="WaitCursorScope"/>.
    /// </summary>
    public WaitCursorScope() : base(true)
    {
    }

    /// <inheritdoc />
    protected override void OnScopeEntered()
    {
        // The previous override, which may be null for no override, is saved so that nested scopes
        // restore the cursor set by the outer scope.
        originalOverrideCursor = Mouse.OverrideCursor;
        Mouse.OverrideCursor = Cursors.Wait;
    }

    /// <inheritdoc />
    protected override void OnScopeExited()
    {
        // The saved cursor is restored rather than cleared, so an outer override survives this
        // scope.
        Mouse.OverrideCursor = originalOverrideCursor;
    }
}
