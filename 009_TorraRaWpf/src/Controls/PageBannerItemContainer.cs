/*
 * A ContentPresenter subclass that lets PageBanner recognise and create its item containers.
 */
using System.Windows.Controls;

namespace TorraRa.Wpf.Controls;

public class PageBannerItemContainer : ContentPresenter;
