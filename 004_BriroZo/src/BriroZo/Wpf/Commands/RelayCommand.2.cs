using System.Windows.Input;
namespace BriroZo.Wpf.Commands;

/// <summary>
/// A command whose sole purpose is to 
/// relay its functionality to other objects by invoking delegates. The
/// default return value for the CanExecute method is 'true'.
/// </summary>
public sealed class RelayCommand : ICommand
{
    #region Constructors


    public bool CanExecute() => CanExecute(null);

    /// <summary>
    /// With no predicate, the command can always run.
    /// </summary>
    public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

    public void Execute() => Execute(null);

    public void Execute(object parameter) => _execute(parameter);

    private void CommandManager_RequerySuggested(object sender, EventArgs e)
    {
        EvaluateCanExecute();
    }

    private void EvaluateCanExecute(object parameter = null)
    {
        // CanExecuteChanged is raised only when the result actually changes, which avoids needless
        // requery churn.
        bool prevValue = _cachedCanExecuteResult;

        _cachedCanExecuteResult = CanExecute(parameter);

        if (_cachedCanExecuteResult != prevValue)
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Creates a new command.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    /// <param name="canExecute">The execution status logic.</param>
    public RelayCommand(Action<object> execute,
                        Func<object, bool> canExecute = null)
    {
        // execute is not checked here, so a null delegate fails only when Execute is called.
        _execute = execute;
        _canExecute = canExecute;
        // The first evaluation sets the cached result without raising the event when it stays
        // false; a predicate that starts true raises it once during construction.
        EvaluateCanExecute();
        // CommandManager holds RequerySuggested handlers weakly, so this subscription does not
        // keep the command alive.
        CommandManager.RequerySuggested += CommandManager_RequerySuggested;
    }

    #endregion

    #region ICommand Members
    public event EventHandler CanExecuteChanged;



    #endregion

    #region Members

    private readonly Func<object, bool> _canExecute;
    private readonly Action<object> _execute;

    /// <summary>
    /// This cache is always evaluated with a null parameter, so a predicate that depends on the
    /// parameter is not reflected here.
    /// </summary>
    private bool _cachedCanExecuteResult;
    #endregion
}
