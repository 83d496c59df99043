/*
 * Centers a modal dialog on the window that was active when the scope was created. The constructor
 * records that window's center point. The base class then watches the parent window and reports
 * the handle of the window that takes activation from it, and OnHandleObtained attaches a nested
 * NativeWindow to that handle. On the dialog's first WM_WINDOWPOSCHANGING, the nested handler
 * rewrites the proposed position so the dialog's center lands on the recorded point, then stops
 * intervening. Disposing detaches the dialog handler before the base class detaches from the
 * parent.
 */
using System;
using BriroZo.Win32;
using BriroZo.Win32.Constants;
using BriroZo.Win32.Structures;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using static System.Runtime.InteropServices.Marshal;

namespace BriroZo.Wpf.Scopes;

public class CenterModalWindowScope
    : ModalWindowScope
{
    /// <summary>
    /// Captured once at construction, so it ignores any later movement of the parent window.
    /// </summary>
    readonly Point CenterForDialog;

    public CenterModalWindowScope()
    {
        CenterForDialog = WindowExtensions.GetWindowCenter(ParentWindow);
    }

    protected override void OnHandleObtained(IntPtr modalHwnd)
    {
        // The handler takes over the dialog's messages from here until it is released in Dispose.
        dialogWndProcHandler = new DialogWndProcHandler(modalHwnd, CenterForDialog);
        base.OnHandleObtained(modalHwnd);
    }

    DialogWndProcHandler dialogWndProcHandler;
    private class DialogWndProcHandler
        : NativeWindow
    {
        public DialogWndProcHandler(IntPtr hwnd, Point centerForDialog)
        {
            this.centerForDialog = centerForDialog;
            AssignHandle(hwnd);
        }

        protected override void WndProc(ref Message mi)
        {
            base.WndProc(ref mi);

            // Only the first successful WM_WINDOWPOSCHANGING is changed, so later moves by the
            // user pass through untouched.
            if (isComplete) return;

            var msg = (WM)mi.Msg;

            switch (msg)
            {
                case WM.SHOWWINDOW:
                case WM.WINDOWPOSCHANGING:

                    if (msg == WM.WINDOWPOSCHANGING)
                    {
                        // The size comes from the dialog's normal placement rectangle. If no
                        // placement is returned, the message is left alone and isComplete stays
                        // false, so the next WM_WINDOWPOSCHANGING tries again.
                        var wp = User32.GetWindowPlacement(Handle);
                        if (!wp.HasValue)
                        {
                            return;
                        }

                        var rect = wp.Value.rcNormalPosition;
                        var dialogSize = rect.Size;
                        var wndPos   = PtrToStructure<WINDOWPOS>(mi.LParam);
                        // Clearing these flags makes the system apply the x, y, cx and cy written
                        // below instead of keeping the current position and size.
                        wndPos.flags &= ~(SWP.NOSIZE | SWP.NOMOVE);
                        // For example, a center of (800, 450) and a 400×300 dialog give x = 800 −
                        // 200 = 600 and y = 450 − 150 = 300.
                        wndPos.x     =  (Int32)(centerForDialog.X - dialogSize.width / 2);
                        wndPos.y     =  (Int32)(centerForDialog.Y - dialogSize.height / 2);
                        wndPos.cx    =  dialogSize.width;
                        wndPos.cy    =  dialogSize.height;
                        // Writes the edited WINDOWPOS back into the buffer lParam points to, which
                        // is where the system reads the proposed position from.
                        StructureToPtr(wndPos, mi.LParam, true);
                        isComplete   = true;
                    }

                    break;

                default: break;
            }
        }

        bool       isComplete;
        readonly Point centerForDialog;
    }

    private bool isDisposed;

    protected override void Dispose(bool manuallyCalled)
    {
        if (isDisposed) return;

        isDisposed = true;

        if (manuallyCalled)
        {
            // Only an explicit Dispose touches the managed handler; a finalizer run skips it and
            // goes straight to the base release.
            dialogWndProcHandler?.ReleaseHandle();
            dialogWndProcHandler = null;
        }

        base.Dispose(manuallyCalled);
    }
}
