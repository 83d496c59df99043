/*
 * Subclasses the currently active WPF window to learn the handle of a modal window opened over it.
 * When the parent receives WM_ACTIVATE with WA_INACTIVE, LParam holds the window taking
 * activation. That handle is reported once through OnHandleObtained and the HandleObtained
 * callback.
 */
using System.Windows.Interop;

using BriroZo.Win32;

namespace BriroZo.Wpf.Scopes;

public class ModalWindowScope : System.Windows.Forms.NativeWindow, IDisposable
{
	protected ModalWindowScope()
	{
		ParentWindow = Application.Current.GetActiveWindow();

		// Throws when no window is active, since there is then no parent to hook.
		if (ParentWindow == null)
			throw new InvalidOperationException(
				GetType().Name + " requires that a window is active before use.");

		var hwp = new WindowInteropHelper(ParentWindow);
		// EnsureHandle creates the HWND even if the window has not been shown yet, so AssignHandle
		// has a handle to subclass.
		hwp.EnsureHandle();
		AssignHandle(hwp.Handle);
	}

	protected Window ParentWindow;

	bool isHookActive;

	protected sealed override void WndProc(ref System.Windows.Forms.Message mi)
	{
		base.WndProc(ref mi);

		var msg = (Constants.WM)mi.Msg;
		// After the first report, later activation changes are ignored.
		if (isHookActive)
			return;

		switch (msg)
		{
			case Constants.WM.ACTIVATE when mi.WParam == (nint)WA.INACTIVE:
				isHookActive = true;
				OnHandleObtained(mi.LParam);
				break;
		}
	}

	public delegate void HandleObtainedDelegate(nint modalHwnd);

	public HandleObtainedDelegate HandleObtained { get; set; }

	protected virtual void OnHandleObtained(nint hwndOfModalWindow)
	{
		HandleObtained?.Invoke(hwndOfModalWindow);
	}

	~ModalWindowScope()
	{
		Dispose(false);
	}

	bool isDisposed = false;

	protected virtual void Dispose(bool manuallyCalled)
	{
		if (isDisposed) return;
		isDisposed = true;
		ReleaseHandle();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
