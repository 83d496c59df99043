/*
 * Runs an action on a dispatcher after a delay: a started task sleeps and then hands the action to
 * Invoke, so the caller returns at once.
 */
using System;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;

public static class DispatcherExtensions
{
    public static void InvokeAfter(this Dispatcher dispatcher, int milliseconds, Action action)
    {
        Task.Factory.StartNew(() =>
        {
            Thread.Sleep(milliseconds);
            dispatcher.Invoke(action);
        });
    }
}
