/*
 * Centers a modal dialog over the window that was active when the scope was created. The
 * constructor records that window's center. Once the base scope reports the dialog's handle, a
 * nested NativeWindow subclasses the dialog. That hook rewrites the dialog's first
 * WM_WINDOWPOSCHANGING so its normal-position size sits around the recorded center. An explicit
 * Dispose detaches the dialog hook before the base releases the parent hook.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

using BriroZo.Core.InteropServices;
using BriroZo.Win32;
using BriroZo.Win32.Structures;

namespace BriroZo.Wpf.Scopes;

public class CenterModalWindowScope : ModalWindowScope
{
	public CenterModalWindowScope()
	{
		CenterForDialog = ParentWindow.GetWindowCenter();
	}

	readonly Point CenterForDialog;

	protected override void OnHandleObtained(nint modalHwnd)
	{
		dialogWndProcHandler = new DialogWndProcHandler(modalHwnd, CenterForDialog);
		base.OnHandleObtained(modalHwnd);
	}

	class DialogWndProcHandler : NativeWindow
	{
		public DialogWndProcHandler(nint hwnd, Point centerForDialog)
		{
			this.centerForDialog = centerForDialog;
			AssignHandle(hwnd);
		}

		protected override void WndProc(ref Message mi)
		{
			base.WndProc(ref mi);

			// Only the first WINDOWPOSCHANGING is rewritten, so afterwards the dialog can be moved
			// or resized freely.
			if (isComplete)
				return;

			var msg = (Constants.WM)mi.Msg;
			switch (msg)
			{
				case Constants.WM.WINDOWPOSCHANGING:
				case Constants.WM.WINDOWPOSCHANGED:
					if (msg == Constants.WM.WINDOWPOSCHANGING)
					{
						var wpw = User32.GetWindowPlacement(Handle);

						// With no placement available the message passes through unchanged, and
						// the hook stays armed for the next one.
						if (wpw is null)
							return;
						SIZE size = wpw.Value.rcNormalPosition.Size;

						var wp = (WINDOWPOS)Marshal.PtrToStructure(mi.LParam, typeof(WINDOWPOS));
						// Clearing NOSIZE and NOMOVE makes the system apply the x, y, cx and cy
						// written below.
						wp.flags &= ~(Constants.SWP.NOSIZE | Constants.SWP.NOMOVE);

						// Example: a center of (500, 400) and a size of 300×200 give x = 350 and y
						// = 300.
						wp.x = (int)(centerForDialog.X - size.width / 2);
						wp.y = (int)(centerForDialog.Y - size.height / 2);
						wp.cx = size.width;
						wp.cy = size.height;

						Marshal.StructureToPtr(wp, mi.LParam, true);

						isComplete = true;
					}
					break;
			}
		}

		readonly Point centerForDialog;
		bool isComplete = false;
	}

	DialogWndProcHandler dialogWndProcHandler;

	bool isDisposed;

	protected override void Dispose(bool manuallyCalled)
	{
		if (isDisposed) return;
		isDisposed = true;

		// The dialog hook is detached only on an explicit Dispose, not from the finalizer.
		if (manuallyCalled)
		{
			dialogWndProcHandler?.ReleaseHandle();
			dialogWndProcHandler = null;
		}

		base.Dispose(manuallyCalled);
	}
}
