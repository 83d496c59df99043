/*
 * Records actions so they can be undone and redone: PerformUndoableAction runs one and pushes it
 * on the undo stack, Undo reverts the top action and moves it to the redo stack, Redo reruns it
 * and moves it back. Handlers on both stacks refresh UndoText and RedoText from each stack's top
 * entry.
 */
using System.Collections.ObjectModel;

namespace BriroZo.Core.Undo;

public class UndoManager : ObservableObject
{
	ObservableCollection<UndoableAction> _undoStack {get;} = new ObservableCollection<UndoableAction>();
	ObservableCollection<UndoableAction> _redoStack {get;} = new ObservableCollection<UndoableAction>();

	public UndoManager()
	{
		UndoStack = new ReadOnlyObservableCollection<UndoableAction>(_undoStack);
		RedoStack = new ReadOnlyObservableCollection<UndoableAction>(_redoStack);

		_undoStack.CollectionChanged += (s, e) => UpdateUndoText();
		_redoStack.CollectionChanged += (s, e) => UpdateRedoText();

		// Sets both texts now, replacing the field initial values, because the handlers fire only
		// on later changes.
		UpdateUndoText();
		UpdateRedoText();
	}

	void UpdateUndoText()
	{
		var undoAction = UndoStack.LastOrDefault();
		UndoText = undoAction != null
			? $"Undo {undoAction.Description}"
			: "Nothing to undo";
	}

	void UpdateRedoText()
	{
		var redoAction = RedoStack.LastOrDefault();
		RedoText = redoAction != null
			? $"Redo {redoAction.Description}"
			: "Nothing to redo";
	}

	public ReadOnlyObservableCollection<UndoableAction> UndoStack { get; }
	public ReadOnlyObservableCollection<UndoableAction> RedoStack { get; }

	public void PerformUndoableAction(string description, Action doAction, Action undoAction)
	{
		var undoableAction = new UndoableAction(description, doAction, undoAction);
		// The action runs before it is recorded, so an exception from doAction leaves both stacks
		// untouched.
		undoableAction.Do();

		_undoStack.Add(undoableAction);

		// A new action discards redo history: after doing A and B, undoing B, then doing C, the
		// undo stack is A, C and the redo stack is empty.
		_redoStack.Clear();
	}

	#region Undo

	string _undoText = "Jordan Sample";
	public string UndoText
	{
		get => _undoText;
		private set => SetProperty(value, ref _undoText);
	}

	public bool CanUndo => !UndoStack.IsEmpty();

	public void Undo()
	{
		if (!CanUndo)
			throw new InvalidOperationException(nameof(Undo));

		var undoableAction = _undoStack.Last();
		// The action leaves the undo stack before its undo delegate runs, so if that delegate
		// throws it is on neither stack.
		_undoStack.Remove(undoableAction);

		undoableAction.Undo();
		_redoStack.Add(undoableAction);
	}

	#endregion

	#region Redo

	string _redoText = string.Empty;
	public string RedoText
	{
		get => _redoText;
		private set => SetProperty(value, ref _redoText);
	}

	public bool CanRedo => !RedoStack.IsEmpty();

	public void Redo()
	{
		if (!CanRedo)
			throw new InvalidOperationException(nameof(Redo));

		var undoableAction = _redoStack.Last();
		_redoStack.Remove(undoableAction);

		undoableAction.Do();
		_undoStack.Add(undoableAction);
	}

	#endregion
}
