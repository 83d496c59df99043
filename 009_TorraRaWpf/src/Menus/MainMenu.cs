#region

using System.Windows.Controls;

#endregion

namespace TorraRa.Wpf.Menus;

/// <summary>
/// The application's main menu.
/// </summary>
public partial class MainMenu : Menu
{
    /// <summary>
    /// All menu content comes from the XAML loaded here.
    /// </summary>
    public MainMenu()
    {
        InitializeComponent();
    }
}
