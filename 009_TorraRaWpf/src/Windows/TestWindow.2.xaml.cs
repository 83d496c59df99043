/*
 * Test window with a single shared instance. Its button calls ShowPlugin, and its one-time Loaded
 * handler currently does nothing.
 */
using System.CodeDom.Compiler;
using System.Windows.Markup;
using System.Windows;

namespace TorraRa.Wpf.Windows;
/// <summary>
/// Interaction logic for TestWindow.xaml
/// </summary>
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
        // The handler detaches itself, so later Loaded events, such as after re-showing, do not
        // reach it.
        Loaded -= TestWindow_Loaded;
      }

    private void TestButton_Click(object sender, RoutedEventArgs e)
    {
        ShowPlugin();
    }
  }
