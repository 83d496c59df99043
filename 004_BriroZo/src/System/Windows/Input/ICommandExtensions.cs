namespace System.Windows.Input;
/// <summary>   Extensions for <see cref="ICommand"/>. </summary>
public static class ICommandExtensions
{
	/// <summary>   Executes the command <em>if</em> it is able to be executed. </summary>
	/// <param name="command">  The command to execute. </param>
	/// <param name="parameter">The command parameter. </param>
	/// <returns>   True if it executes, false if it cannot. </returns>
	public static bool TryExecute(this ICommand command, object? parameter = null)
	{
		// CanExecute and Execute get the same parameter. An exception thrown by Execute reaches
		// the caller.
		if (!command.CanExecute(parameter))
		{
			return false;
		}
		command.Execute(parameter);
		return true;
	}
}
