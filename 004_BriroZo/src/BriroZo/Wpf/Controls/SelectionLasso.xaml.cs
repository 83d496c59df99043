/*
 * The visual drawn as the selection rectangle; its content comes from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls;

public partial class SelectionLasso : LayerPanel
{
    public SelectionLasso()
    {
        InitializeComponent();
    }
}
