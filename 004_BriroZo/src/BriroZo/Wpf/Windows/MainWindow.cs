/*
 * A Window subclass with an empty constructor, adding nothing to Window.
 */
using System.Windows;

namespace BriroZo.Wpf.Windows;

#nullable enable

public class MainWindow : Window
{
	public MainWindow()
	{
	}
}
