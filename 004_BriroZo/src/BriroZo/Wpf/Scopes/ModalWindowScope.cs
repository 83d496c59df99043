/*
 * Subclasses the application's active window so it can find the next window that takes activation
 * from it, which is treated as a modal dialog. It then passes that dialog's handle once to
 * OnHandleObtained and to the HandleObtained delegate. Dispose or the finalizer ends the
 * subclassing.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using BriroZo.Win32.Constants;

namespace BriroZo.Wpf.Scopes;

public  class ModalWindowScope
    : NativeWindow
 ,IDisposable
{
    protected Window ParentWindow;

    protected ModalWindowScope()
    {
        // Throws when no window is active, because there would be no parent whose deactivation
        // could be watched.
        ParentWindow = System.Windows.Application.Current.GetActiveWindow()
                    ?? throw new InvalidOperationException(GetType().Name + " requires that a window is active before use.");
        var parentWin     = new WindowInteropHelper(ParentWindow);
        // Creates the HWND if the window has not been shown yet, so AssignHandle always receives a
        // real handle.
        parentWin.EnsureHandle();
        AssignHandle(parentWin.Handle);
    }

    ~ModalWindowScope()
    {
        Dispose(false);
    }

    protected sealed override void WndProc(ref Message mi)
    {
        base.WndProc(ref mi);

        var msg = (WM)mi.Msg;

        // After the first report, messages are only passed through.
        if (isHookActive)
        {
            return;
        }


        // A zero wParam on WM_ACTIVATE means the window is being deactivated, and lParam then
        // holds the handle of the window being activated in its place.
        if (msg == WM.ACTIVATE && mi.WParam == IntPtr.Zero)
        {
            isHookActive = true;
            OnHandleObtained(mi.LParam);
        }
    }

    public delegate void HandleObtainedDelegate(IntPtr modalHwnd);

    public HandleObtainedDelegate HandleObtained
    {
        get;
        set;
    }
    
    bool isHookActive;

    protected virtual void OnHandleObtained(IntPtr hwndOfModalWindow)
    {
        HandleObtained?.Invoke(hwndOfModalWindow);
    }

    bool isDisposed;

    protected virtual void Dispose(bool manuallyCalled)
    {
        if (isDisposed)
        {
            return;
        }

        isDisposed = true;
        // Detaches from the parent window's messages. The isDisposed check ensures this happens
        // only once.
        ReleaseHandle();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
