using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace BriroZo.Wpf.Windows;

/// <summary>
/// A <see cref="NativeWindow"/> that wraps a target <see cref="Window"/>.
/// </summary>
/// <remarks>
/// This is a convenience class for subclassing a WPF <see cref="Window"/> that provides the basis for creating a NativeWindow
/// assigned to the <see cref="Window"/>'s Forms handle.
/// </remarks>
public abstract class WPFNativeWindow : NativeWindow, System.IDisposable
{
    /// <summary>
    /// Constructs a new native window for the specified <see cref="Window"/>.
    /// </summary>
    /// <param name="window">The <see cref="Window"/> whose handle will be the basis for this <see cref="NativeWindow"/>.</param>
    public WPFNativeWindow(Window window)
    {
        Window = window;

        WindowInteropHelper pinvoke = new(window);
        // The HWND is created here if the window has never been shown, so a handle always exists
        // to assign.
        pinvoke.EnsureHandle();
        // From here on, window messages for this handle pass through this NativeWindow until
        // ReleaseHandle is called.
        AssignHandle(pinvoke.Handle);
    }

    /// <summary>
    /// The finalizer also releases the handle, so a wrapper that is never disposed still detaches
    /// once collected.
    /// </summary>
    ~WPFNativeWindow() { Dispose(false); }

    /// <summary>Gets the <see cref="System.Windows.Window"/> whose handle this <see cref="NativeWindow"/> is assigned to.</summary>
    public Window Window { get; }

    bool alreadyDisposed;

    // IDispose pattern: https://msdn.microsoft.com/en-us/library/system.idisposable.aspx

    /// <summary>Dispose of the window.</summary>
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Release any acquired resources. <see cref="alreadyDisposed"/> guards against multiple calls.
    /// </summary>
    /// <param name="disposing">False when called from the destructor; True if called from user code.</param>
    protected virtual void Dispose(bool disposing)
    {
        // Makes repeated Dispose calls, or Dispose followed by the finalizer, release the handle
        // only once.
        if (alreadyDisposed) return;
        alreadyDisposed = true;

        ReleaseHandle();

        if (disposing)
        {
            // dispose of other things, like the cursor if necessary
        }
    }
}
