using System.Windows.Threading;

using System.Threading;
using System.Threading.Tasks;

namespace System.Windows;

public static class DispatcherExtensions
{
	/// <summary>   Invoke the given action after a specified number of milliseconds. </summary>
	public static void InvokeAfter(this Dispatcher dispatcher, int milliseconds, Action action)
	{
		// This returns at once. The delay runs on a thread-pool thread, and only the action itself
		// runs on the dispatcher's thread.
		Task.Factory.StartNew(() =>
		{
			Thread.Sleep(milliseconds);
			dispatcher.Invoke(action);
		});
	}
}
