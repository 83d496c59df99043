/*
 * Code-behind for the main menu; its constructor only loads the XAML markup.
 */
using System.Windows.Controls;

namespace TorraRa.Wpf.Menus;

public partial class MainMenu
{
    public MainMenu()
    {
        InitializeComponent();
    }
}
