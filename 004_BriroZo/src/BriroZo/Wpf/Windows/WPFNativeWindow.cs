/*
 * Hooks a WinForms NativeWindow onto a WPF window's handle so subclasses can handle its messages;
 * Dispose or the finalizer releases the handle.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace BriroZo.Wpf.Windows;

public abstract class WPFNativeWindow : NativeWindow, IDisposable
{
   bool alreadyDisposed;

   public WPFNativeWindow(Window window)
   {
      Window = window;
      var helper = new WindowInteropHelper(window);
      // Creates the handle before the window is shown, so it can be attached here.
      helper.EnsureHandle();
      base.AssignHandle(helper.Handle);
   }

   ~WPFNativeWindow()
   {
      Dispose(false);
   }

   public Window Window { get; }

   public void Dispose()
   {
      Dispose(true);
      GC.SuppressFinalize(this);
   }

   protected virtual void Dispose(bool disposing)
   {
      // Stops a second call from releasing the handle again.
      if (alreadyDisposed) return;
      alreadyDisposed = true;
      ReleaseHandle();
   }
}
