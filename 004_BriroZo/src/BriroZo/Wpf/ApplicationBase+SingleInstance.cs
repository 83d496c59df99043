/*
 * Lets only one process run per id. The first caller creates a named auto-reset event and a
 * long-running task that waits on it. A later launch finds the event, signals it and gets false.
 * Each signal posts OtherInstanceLaunched to the UI dispatcher, which by default brings the main
 * window to the front. A second call in the same process throws.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BriroZo.Core.Exceptions;

namespace BriroZo.Wpf;

public abstract partial class ApplicationBase
{
    public static string? SingleInstanceId { get; private set; }
    
    public static bool InitializeAsFirstInstance(string singleInstanceId)
    {
        if(SingleInstanceId != null)
        {
            throw new AlreadyInitializedException(singleInstanceId);
        }
        
        // This is set before the existence check, so IsSingleInstance is true in a second launch
        // too.
        SingleInstanceId = singleInstanceId;
        
        var waitHandleName = "SingleInstanceWaitHandle:" + singleInstanceId;
        if(EventWaitHandle.TryOpenExisting(waitHandleName, out var waitHandle))
        {
            waitHandle.Set();
            return false;
        }

        new Task(() =>
        {
            var waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, waitHandleName);
            // AutoReset returns the event to unsignaled after each wake, so each Set from another
            // launch gives one callback.
            while(waitHandle.WaitOne())
            {
                if(Current is ApplicationBase applicationBase)
                {
                    // The loop runs on a worker thread, so the callback is queued to the UI
                    // thread.
                    Current.Dispatcher.BeginInvoke(applicationBase.OtherInstanceLaunched);
                }
            }
        }, TaskCreationOptions.LongRunning).Start();
            
        return true;
    }
    
    public static bool IsSingleInstance => SingleInstanceId != null;
    
    protected virtual void OtherInstanceLaunched()
    {
        if(Current.MainWindow is not {} mainWindow)
        {
            return;
        }

        mainWindow.BringToFront();
    }
}
