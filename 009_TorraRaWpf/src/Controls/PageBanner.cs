/*
 * A banner control with a title and an optional subtitle that also shows items. It uses its own
 * default style key, docks to the top of a DockPanel by default, and is not a tab stop. Each item
 * is wrapped in a PageBannerItemContainer unless it already is one.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public class PageBanner : ItemsControl
{
    /// <summary>
    /// Defaults to the "[Set Title]" text, which shows until a title is assigned.
    /// </summary>
    public static readonly
        DependencyProperty TitleProperty
            = DependencyProperty
                .Register(
                    "Title",
                    typeof(String),
                    typeof(PageBanner),
                    new FrameworkPropertyMetadata("[Set Title]")
                );

    public static readonly DependencyProperty
        SubtitleProperty
            = DependencyProperty
                .Register(
                    "Subtitle",
                    typeof(String),
                    typeof(PageBanner),
                    new FrameworkPropertyMetadata(null)
                );

    static PageBanner()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(typeof(PageBanner)));
        // Only the default changes; an explicit DockPanel.Dock on an instance still wins.
        DockPanel.DockProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(Dock.Top));
        IsTabStopProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(false));
    }

    public String? Title
    {
        get => (String?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public String? Subtitle
    {
        get => (String?)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }

    /// <summary>
    /// Items that are already containers are used as they are; all others get a new container.
    /// </summary>
    protected override Boolean IsItemItsOwnContainerOverride(Object item)                    => item is PageBannerItemContainer;
    protected override DependencyObject GetContainerForItemOverride() => new PageBannerItemContainer();
}
