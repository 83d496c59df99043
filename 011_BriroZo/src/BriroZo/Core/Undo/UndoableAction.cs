/*
 * Pairs a description with the delegates that apply and revert one change; all three are required,
 * and only this assembly can build it or call the delegates.
 */
namespace BriroZo.Core.Undo;

public sealed class UndoableAction : ObservableObject
{
	 internal UndoableAction(string description, Action doAction, Action undoAction)
	{
		Description = description ?? throw new ArgumentNullException(nameof(description));
		Do = doAction ?? throw new ArgumentNullException(nameof(doAction));
		Undo = undoAction ?? throw new ArgumentNullException(nameof(undoAction));
	}

	public string Description { get; }

	internal Action Do { get; }
	internal Action Undo { get; }

	public override string ToString() => Description;
}
