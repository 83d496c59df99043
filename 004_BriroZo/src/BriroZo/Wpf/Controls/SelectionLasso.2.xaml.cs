namespace BriroZo.Wpf.Controls;

/// <summary>Interaction logic for SelectionLasso.xaml</summary> 
public partial class SelectionLasso : LayerPanel
{ 
    /// <summary>
    /// Has no logic of its own. SelectionLassoManager sizes it, and the caller's action positions
    /// it.
    /// </summary>
    public SelectionLasso() => InitializeComponent();
}
