using System;
using System.Adornment;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Interop;
using BriroZo.Core;
using BriroZo.Win32;

namespace BriroZo.Wpf.Dialogs;

/// <summary>
/// Base window for all of the dialog boxes. Generally provides a default behavior that matches
/// standard WPF dialog patterns such as <see cref="AutoMinWidth"/> and <see cref="AutoMinHeight"/> which
/// automatically calculate <see cref="Window.MinWidth"/> and <see cref="Window.MinHeight"/> as ceilings
/// of the content's <see cref="UIElement.DesiredSize"/>.
/// </summary>
public class DialogWindowBase : Window
{
    /// <summary>
    /// Both default to true, so every dialog's minimum size follows its measured content unless a
    /// dialog turns this off.
    /// </summary>
    public static readonly DependencyProperty AutoMinWidthProperty = DependencyProperty.Register(nameof(AutoMinWidth), typeof(bool), typeof(DialogWindowBase),
        new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty AutoMinHeightProperty = DependencyProperty.Register(nameof(AutoMinHeight), typeof(bool), typeof(DialogWindowBase),
        new FrameworkPropertyMetadata(true));

    /// <summary>
    /// Override the default metadata values of various Window Properties to match sane defaults for dialog boxes.
    /// </summary>
    static DialogWindowBase()
    {
        // These defaults apply to every dialog type, and a derived window or its XAML can still
        // override them.
        WindowStyleProperty.OverrideMetadata(typeof(DialogWindowBase), new FrameworkPropertyMetadata(WindowStyle.ToolWindow));
        SizeToContentProperty.OverrideMetadata(typeof(DialogWindowBase), new FrameworkPropertyMetadata(SizeToContent.WidthAndHeight));
    }

    public DialogWindowBase()
    {
        // This goes through the Owner setter below, so a startup location is always chosen. The
        // owner is null when there is no application or main window.
        Owner = Application.Current?.MainWindow;
    }

    /// <summary>
    /// Defaults to the <see cref="Application.MainWindow"/>. Also overrides 
    /// <see cref="Window.WindowStartupLocation"/> if a non-null value is set for the window (such as in the default case).
    /// Note that this can also control whether the <see cref="Window.WindowStartupLocation"/> specifies centering over the parent.
    /// </summary>
    public new Window Owner
    {
        get => base.Owner;
        set
        {
            // Because this property uses "new", code that holds the dialog as a plain Window sets
            // base.Owner directly and skips the startup-location choice.
            base.Owner = value;
            // If there's no owner, we need to set it to center on the screen instead, since otherwise it will just display top/left.
            var ownerLoaded = Owner?.IsLoaded ?? false;
            // An owner that is not loaded yet counts as no owner, so the dialog centers on the
            // screen.
            WindowStartupLocation = ownerLoaded ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
        }
    }

    /// <summary>
    /// Calculates the <see cref="Window.MinWidth"/> based on the <see cref="UIElement.DesiredSize"/> ceiling.
    /// </summary>
    public bool AutoMinWidth
    {
        get => (bool)GetValue(AutoMinWidthProperty);
        set => SetValue(AutoMinWidthProperty, value);
    }

    /// <summary>
    /// Calculates the <see cref="Window.MinHeight"/> based on the <see cref="UIElement.DesiredSize"/> ceiling.
    /// </summary>
    public bool AutoMinHeight
    {
        get => (bool)GetValue(AutoMinHeightProperty);
        set => SetValue(AutoMinHeightProperty, value);
    }

    /// <inheritdoc />
    protected override Size MeasureOverride(Size availableSize)
    {
        var results = base.MeasureOverride(availableSize);

        // Rounding up keeps the minimum a whole number not below the measured size. For example,
        // 312.4 becomes 313.
        if (AutoMinWidth)
            MinWidth = Math.Ceiling(results.Width);

        if (AutoMinHeight)
            MinHeight = Math.Ceiling(results.Height);

        return results;
    }
}
