/*
 * Base WPF application. When no debugger is attached, it turns unhandled UI-thread exceptions into
 * a logged error, a dialog and a shutdown. It applies optional branding from an embedded JSON
 * resource and reads pack resources as a stream, string or bytes, returning null on any failure.
 * At startup it makes the app's Window style the default for all windows, and it saves persistable
 * files on exit. InitializeBranding reads its file through GetResourceStringIfExists, which goes
 * through GetResourceStreamIfExists.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Settings;
using BriroZo.Wpf;
using BriroZo.Wpf.Branding;
using BriroZo.Wpf.Dialogs;
using BriroZo.Wpf.ViewModels;
using Newtonsoft.Json;
using Brushes = BriroZo.Wpf.Resources.Brushes;

namespace BriroZo.Wpf;

public abstract partial class ApplicationBase : Application
{
    protected ApplicationBase()
    {
        // Under a debugger the handler is not installed, so exceptions are not caught here.
        if(Debugger.IsAttached == false)
        {
            DispatcherUnhandledException += GlobalExceptionHandler;
        }
    }

    /// <summary>
    /// Each value overrides ApplicationInfo or an accent brush only when present. A missing file, a
    /// null JSON result or a null field leaves the existing value.
    /// </summary>
    protected void InitializeBranding()
    {
        var brandingInfoString = this.GetResourceStringIfExists(@"Resources\Branding\BrandingInfo.json");
        
        if(brandingInfoString == null)
        {
            return;
        }

        var brandingInfo = JsonConvert.DeserializeObject<BrandingInfo>(brandingInfoString);
        
        if(brandingInfo == null)
        {
            return;
        }

        var productName = brandingInfo.ProductName;
        if(productName != null)
        {
            ApplicationInfo.ProductName = productName;
        }

        var companyName = brandingInfo.CompanyName;
        if(companyName != null)
        {
            ApplicationInfo.CompanyName = companyName;
        }

        var description = brandingInfo.Description;
        if(description != null)
        {
            ApplicationInfo.Description = description;
        }

        var copyrightNotice = brandingInfo.CopyrightNotice;
        if(copyrightNotice != null)
        {
            ApplicationInfo.CopyrightNotice = copyrightNotice;
        }

        if(brandingInfo.AccentColor is {} accentColor)
        {
            // The new brush replaces the application-level resource under the key defined by the
            // Brushes class.
            Resources[Brushes.AccentColorBrushKey] = new SolidColorBrush(accentColor);
        }
        
        if(brandingInfo.AccentColorLight is {} accentColorLight)
        {
            Resources[Brushes.AccentColorLightBrushKey] = new SolidColorBrush(accentColorLight);
        }
        
        if(brandingInfo.AccentColorDark is {} accentColorDark)
        {
            Resources[Brushes.AccentColorDarkBrushKey] = new SolidColorBrush(accentColorDark);
        }
    }

    public Stream? GetResourceStreamIfExists(string resourcePath)
    {
        try
        {
            return GetResourceStream(new Uri($"pack://application:,,,/{resourcePath}"))?.Stream;
        }
        catch
        {
            return null;
        }
    }
    
    public string? GetResourceStringIfExists(string resourcePath)
    {
        try
        {
            var stream = this.GetResourceStreamIfExists(resourcePath);
            if(stream == null)
            {
                return null;
            }
            
            // Disposing the reader also closes the resource stream.
            using var reader = new StreamReader(stream);
        
            return reader.ReadToEnd();
        }
        catch
        {
            return null;
        }
    }
    
    public byte[]? GetResourceBytesIfExists(string resourcePath)
    {
        try
        {
            var stream = this.GetResourceStreamIfExists(resourcePath);
            
            if(stream == null)
            {
                return null;
            }
            
            using MemoryStream ms = new();
            // Copies from the stream's current position to its end.
            stream.CopyTo(ms);
            
            return ms.ToArray();
        }
        catch
        {
            return null;
        }
    }
    
    protected override void OnStartup(StartupEventArgs e)
    {
        // Implicit styles match only the exact type, so the style keyed by typeof(Window) is set
        // as the default Style in Window's metadata. FindResource throws if that style is missing,
        // while the DialogWindowBase style is optional. OverrideMetadata may be called only once
        // per type, so this startup path must run once per process.
        FrameworkElement.StyleProperty.OverrideMetadata(typeof(Window),
            new FrameworkPropertyMetadata(Current.FindResource(typeof(Window))));
        
        var dialogWindowStyle = Current.TryFindResource(typeof(DialogWindowBase));
        
        if(dialogWindowStyle != null)
        {
            FrameworkElement.StyleProperty.OverrideMetadata(typeof(DialogWindowBase),
                new FrameworkPropertyMetadata(dialogWindowStyle));
        }
        
        // The styles are registered before base.OnStartup raises Startup, so windows created in
        // Startup handlers get them.
        base.OnStartup(e);
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Runs before base.OnExit raises the Exit event.
        PersistableFile.SaveAll();
        base.OnExit(e);
    }

    protected virtual void GlobalExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Marking the exception handled stops WPF's default crash. The error is then logged, shown
        // to the user, and the application shuts down.
        e.Handled = true;
        Serilog.Log.Information(e.Exception, "There was a fatal error!");

        ExceptionDialog.Show(e.Exception);
        Current.Shutdown();
    }
}
