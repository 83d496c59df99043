/*
 * Runs its action when disposing it empties the stack shared by all DeferScope instances.
 */
namespace BriroZo.Core.Scopes;

public class DeferScope : ScopeBase<DeferScope>
{
	private readonly Action DeferredAction;

	public DeferScope(Action deferredAction) : base(true)
	{
		DeferredAction = deferredAction;
	}

	protected override void OnScopeExited()
	{
		DeferredAction();
	}
}
