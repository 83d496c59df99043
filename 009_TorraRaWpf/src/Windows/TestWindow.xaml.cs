using System.Windows;

using TorraRa.Model;

namespace TorraRa.Wpf.Windows;

public partial class TestWindow : Window
{
    public static TestWindow Shared { get; } = new TestWindow();

    public TestWindow()
    {
        InitializeComponent();
        Loaded += TestWindow_Loaded;
    }

    private void TestWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // The handler removes itself, so it runs on the first load only.
        Loaded -= TestWindow_Loaded;
    }

    private void TestButton_Click(object sender, RoutedEventArgs e)
    {
        ShowPlugin();
    }
}
