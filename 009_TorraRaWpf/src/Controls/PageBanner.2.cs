/*
 * An ItemsControl banner with a title, "[Set Title]" until set, and a subtitle, styled by its
 * default style key. By default it docks to the top in a DockPanel and is not a tab stop. Any item
 * that is not already a PageBannerItemContainer is wrapped in one.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public class PageBanner : ItemsControl
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty
        .Register(nameof(Title), typeof(string), typeof(PageBanner), new FrameworkPropertyMetadata("[Set Title]"));

    public static readonly DependencyProperty SubtitleProperty = DependencyProperty
        .Register(nameof(Subtitle), typeof(string), typeof(PageBanner), new FrameworkPropertyMetadata(default(PropertyChangedCallback)));
    

    static PageBanner()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(typeof(PageBanner)));
        DockPanel.DockProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(Dock.Top));
        IsTabStopProperty.OverrideMetadata(typeof(PageBanner), new FrameworkPropertyMetadata(false));
    }


    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string Subtitle
    {
        get => (string)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }


    protected override bool IsItemItsOwnContainerOverride(object item) => item is PageBannerItemContainer;

    protected override DependencyObject GetContainerForItemOverride() => new PageBannerItemContainer();
}
