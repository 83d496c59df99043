/*
 * Base class for a WPF application that adds branding, resource reading, startup styling,
 * save-on-exit, crash handling and single-instance support. Branding reads a JSON file from the
 * application's pack resources and copies any values it holds onto ApplicationInfo and the accent
 * brush resources. The three GetResource…IfExists methods share one rule: anything that goes wrong
 * gives null instead of an exception. Unhandled UI-thread exceptions are logged and shown in a
 * dialog, and then the application shuts down, which also runs the save in OnExit. Single-instance
 * support uses a named EventWaitHandle: the first process creates it and waits on it, and any
 * later process signals it so the first one can react.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Threading;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Branding;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.Resources;
using Newtonsoft.Json;
using Serilog;

namespace BriroZo.Wpf
{
	public abstract class ApplicationBase : Application
	{
		protected ApplicationBase()
		{
			// The handler is installed only when no debugger is attached, so while debugging,
			// exceptions still reach the debugger unhandled.
			if (!Debugger.IsAttached) base.DispatcherUnhandledException += GlobalExceptionHandler;
		}

		protected void InitializeBranding()
		{
			// A missing or unreadable resource gives null, and branding is then skipped without an
			// error.
			var brandingInfoJson = this.GetResourceStringIfExists(@"Resources\Branding\BrandingInfo.json");
			if (brandingInfoJson == null)
				return;

			BrandingInfo? brandingInfo = JsonConvert.DeserializeObject<BrandingInfo>(brandingInfoJson!);
			if (brandingInfo == null) return;

			// A value changes only when the JSON supplies it, so a key left out keeps the existing
			// ApplicationInfo default.
			if (brandingInfo.ProductName != null) ApplicationInfo.ProductName = brandingInfo.ProductName;
			if (brandingInfo.CompanyName != null) ApplicationInfo.CompanyName = brandingInfo.CompanyName;
			if (brandingInfo.Description != null) ApplicationInfo.Description = brandingInfo.Description;
			if (brandingInfo.CopyrightNotice != null) ApplicationInfo.CopyrightNotice = brandingInfo.CopyrightNotice;
			// Each accent color that is present replaces the application-level brush under the
			// matching key with a new solid brush.
			if (brandingInfo.AccentColor != null) this.Resources[Brushes.AccentColorBrushKey] = new System.Windows.Media.SolidColorBrush(brandingInfo.AccentColor.Value);
			if (brandingInfo.AccentColorLight != null) this.Resources[Brushes.AccentColorLightBrushKey] = new System.Windows.Media.SolidColorBrush(brandingInfo.AccentColorLight.Value);
			if (brandingInfo.AccentColorDark != null) this.Resources[Brushes.AccentColorDarkBrushKey] = new System.Windows.Media.SolidColorBrush(brandingInfo.AccentColorDark.Value);
		}

		public Stream GetResourceStreamIfExists(string resourcePath)
		{
			try
			{
				var resourceUri = new Uri("pack://application:,,,/" + resourcePath);
				var resourceInfo = Application.GetResourceStream(resourceUri);
				if (resourceInfo == null) return null;
				return resourceInfo.Stream;
			}
			catch
			{
				return null;
			}
		}

		public string GetResourceStringIfExists(string resourcePath)
		{
			try
			{
				var stream = GetResourceStreamIfExists(resourcePath);

				if (stream == null)
					return null;

				// Disposing the reader also disposes the resource stream.
				using var reader = new StreamReader(stream);

				return reader.ReadToEnd();
			}
			catch
			{
				return null;
			}
		}

		public byte[] GetResourceBytesIfExists(string resourcePath)
		{
			try
			{
				var stream = GetResourceStreamIfExists(resourcePath);

				if (stream == null)
					return null;

				using var memoryStream = new MemoryStream();
				stream.CopyTo(memoryStream); // copy input stream to memory stream
				return memoryStream.ToArray(); // convert memory stream to byte[]
			}
			catch
			{
				return null;
			}
		}

		protected override void OnStartup(StartupEventArgs e)
		{
			// FindResource throws when no implicit Window style exists, so that style is required.
			// Making it the default Style metadata lets Window subclasses, which don't pick up a
			// style keyed by typeof(Window), use it as well.
			var style = Current.FindResource(typeof(Window));

			FrameworkElement.StyleProperty.OverrideMetadata(typeof(Window), new FrameworkPropertyMetadata(style));

			// Unlike the Window style, the dialog style is optional: TryFindResource returns null
			// when it is absent.
			var dialogStyle = Current.TryFindResource(typeof(Dialogs.DialogWindowBase));

			if (dialogStyle != null)
			{
				FrameworkElement.StyleProperty.OverrideMetadata(typeof(Dialogs.DialogWindowBase), new FrameworkPropertyMetadata(dialogStyle));
			}

			base.OnStartup(e);
		}

		protected override void OnExit(ExitEventArgs e)
		{
			// Files are saved before the base class raises the Exit event.
			PersistableFile.SaveAll();

			base.OnExit(e);
		}

		protected virtual void GlobalExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled stops WPF's default crash. Shutdown then exits in
			// order, so OnExit still saves the persistable files.
			e.Handled = true;
			Log.Information(e.Exception, $"There was a fatal error!");
			ExceptionDialog.Show(e.Exception);
			Current.Shutdown();
		}

		#region Single Instance Application Support

		public static string SingleInstanceId { get; private set; }

		public static bool InitializeAsFirstInstance(string singleInstanceId)
		{
			// This may be called only once per process; a second call throws even with the same
			// id.
			if (SingleInstanceId != null) throw new AlreadyInitializedException(singleInstanceId);
			SingleInstanceId = singleInstanceId;

			// The named event can be seen by every process, so all instances that use the same id
			// share one handle.
			string waitHandleName = "SingleInstanceWaitHandle:" + singleInstanceId;

			// If the handle already exists, another instance created it; it is signalled, and
			// false tells the caller that this process is not the first.
			if (System.Threading.EventWaitHandle.TryOpenExisting(waitHandleName, out var waitHandle))
			{
				waitHandle.Set();

				return false;
			}

			// LongRunning gives the loop its own thread, since it blocks on WaitOne with no end.
			// AutoReset makes each Set wake one wait and then reset, so every launch gives one
			// callback.
			new Task(() => 
			{
				var waitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset, waitHandleName);

				while (waitHandle.WaitOne())
				{
					// The signal arrives on a background thread, so the callback is marshalled
					// onto the UI dispatcher. It is skipped when the current application is not an
					// ApplicationBase.
					if (Current is ApplicationBase applicationBase)
						Current.Dispatcher.BeginInvoke(applicationBase.OtherInstanceLaunched);
				}
			}, TaskCreationOptions.LongRunning).Start();

			return true;
		}

		/// <summary>
		/// This becomes true as soon as InitializeAsFirstInstance has run, even in a process where
		/// it returned false.
		/// </summary>
		public static bool IsSingleInstance => SingleInstanceId != null;

		/// <summary>
		/// By default the main window is brought forward; nothing happens when there is no main
		/// window.
		/// </summary>
		protected virtual void OtherInstanceLaunched()
		{
			var window = Current.MainWindow;
			if (window == null) return ;
			window.BringToFront();
		}

		#endregion
	}
}
