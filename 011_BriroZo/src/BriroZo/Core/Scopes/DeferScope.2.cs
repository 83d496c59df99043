/*
 * Runs its action on dispose once no other DeferScope remains on ScopeBase's shared stack.
 */
namespace BriroZo.Core.Scopes;

public class DeferScope : ScopeBase<DeferScope>
{
    private readonly Action DeferredAction;

    public DeferScope(Action deferredAction) : base(true) =>
        DeferredAction = deferredAction;

    protected override void OnScopeExited() =>
        DeferredAction();
}
