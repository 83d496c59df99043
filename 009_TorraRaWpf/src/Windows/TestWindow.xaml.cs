/*
 * Provides a test window whose button runs the first text generator plug-in found and shows the
 * generated text in a message box.
 */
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
        // The handler unsubscribes itself, so it runs only on the first Loaded event and does
        // nothing else.
        Loaded -= TestWindow_Loaded;
    }

    private void TestButton_Click(object sender, RoutedEventArgs e)
    {
        ShowPlugin();
    }

    /// <summary>
    /// Runs the first text generator plug-in found and shows the text it generates.
    /// </summary>
    private void ShowPlugin()
    {
        // Takes the first Info of the text generator type. When there is none, a message is shown
        // and nothing runs.
        if (Plugins.PluginsManager.Default.AllPluginInfos.OfType<Plugins.TextGenerator.Info>().FirstOrDefault() is not { } plugin)
        {
            MessageBox.Show("No TextGeneratorPlugin found");
            return;
        }

        plugin.Show(this, result => MessageBox.Show(result.GeneratedText, "Generated Text"));
    }
}
