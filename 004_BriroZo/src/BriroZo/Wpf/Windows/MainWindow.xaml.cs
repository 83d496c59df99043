/*
 * A plain Window subclass with an empty constructor and nothing added.
 */
using System.Windows;

namespace BriroZo.Wpf.Windows;

public class MainWindow : Window
{
    public MainWindow()
    {
    }
}
