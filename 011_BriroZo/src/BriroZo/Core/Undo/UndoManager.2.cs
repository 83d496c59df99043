/*
 * Keeps undo and redo lists of actions, exposed read-only, and keeps UndoText and RedoText in step
 * with their last entries through collection change handlers. New actions run and go onto the undo
 * list, clearing the redo list; Undo and Redo move the last action between the two lists and run
 * its undo or do delegate.
 */
namespace BriroZo.Core.Undo;

public class UndoManager : ObservableObject
{
    public UndoManager()
    {
        UndoStack = new ReadOnlyObservableCollection<UndoableAction>(_undoStack);
        RedoStack = new ReadOnlyObservableCollection<UndoableAction>(_redoStack);

        _undoStack.CollectionChanged += (s, e) => UpdateUndoText();
        _redoStack.CollectionChanged += (s, e) => UpdateRedoText();

        // Calling both updaters once replaces the initial texts before any collection has changed.
        UpdateUndoText();
        UpdateRedoText();
    }

    private ObservableCollection<UndoableAction> _undoStack { get; } =  new ObservableCollection<UndoableAction>();
    private ObservableCollection<UndoableAction> _redoStack { get; } = new ObservableCollection<UndoableAction>();

    private void UpdateUndoText()
    {
        var lastUndoable = UndoStack.LastOrDefault();
        UndoText = lastUndoable != null ? $"Undo {lastUndoable.Description}" : "Nothing to undo";
    }

    private void UpdateRedoText()
    {
        var lastUndoable = RedoStack.LastOrDefault();
        RedoText = lastUndoable != null ? $"Redo {lastUndoable.Description}" : "Nothing to redo";
    }

    public ReadOnlyObservableCollection<UndoableAction> UndoStack { get; }
    public ReadOnlyObservableCollection<UndoableAction> RedoStack { get; }

    public void PerformUndoableAction(string description, Action doAction, Action undoAction)
    {
        var undoable = new UndoableAction(description, doAction, undoAction);
        // If doAction throws, nothing is recorded and the redo list is kept.
        undoable.Do();

        _undoStack.Add(undoable);
        _redoStack.Clear();
    }

    private string _undoText = "Pat Example";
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

        var undoable = _undoStack.Last();
        // The action leaves the undo list before undoAction runs, so if that delegate throws it
        // ends up on neither list.
        _undoStack.Remove(undoable);
        undoable.Undo();
        _redoStack.Add(undoable);
    }

    private string _redoText;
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

        // Redo replays the original doAction, not a separate redo delegate.
        var undoable = _redoStack.Last();
        _redoStack.Remove(undoable);
        undoable.Do();
        _undoStack.Add(undoable);
    }
}
