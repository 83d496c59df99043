/*
 * Wraps delegates as an ICommand for bindings. Execute calls the action, and CanExecute calls the
 * predicate or returns true when no predicate was given. The last predicate result for a null
 * parameter is cached and re-checked on each CommandManager requery, and CanExecuteChanged is
 * raised only when that cached result flips.
 */
using System.Windows.Input;

namespace BriroZo.Wpf.Commands;

public sealed class RelayCommand : ICommand
{
    public RelayCommand(Action<object?> execute, Func<object?, bool>? canExecute = null)
    {
        _execute    = execute;
        _canExecute = canExecute;

        // The cache starts false, so a predicate that is true at construction raises
        // CanExecuteChanged here, before any handler can have subscribed.
        EvaluateCanExecute();

        CommandManager.RequerySuggested += CommandManager_RequerySuggested;
    }

    private void CommandManager_RequerySuggested(object? sender, EventArgs e) => EvaluateCanExecute();

    public event EventHandler? CanExecuteChanged;

    private bool _cachedCanExecuteResult;

    public bool CanExecute() => CanExecute(null);

    public bool CanExecute(object? parameter) => _canExecute is null || _canExecute(parameter);

    public void Execute() => Execute(null);  // Invoke command with no parameter.

    public void Execute(object? parameter) => _execute(parameter);

    private void EvaluateCanExecute(object? parameter = null)
    {
        bool previous = _cachedCanExecuteResult;

        _cachedCanExecuteResult = CanExecute(parameter);

        if (_cachedCanExecuteResult != previous)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private readonly Func<object?, bool>? _canExecute;
    private readonly Action<object?>      _execute;
}
