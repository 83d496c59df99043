/*
 * A plain ContentPresenter subclass that PageBanner uses as its item container.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public class PageBannerItemContainer : ContentPresenter
{
}
