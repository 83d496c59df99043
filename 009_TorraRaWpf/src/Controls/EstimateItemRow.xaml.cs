/*
 * Row control for an estimate item; its constructor only loads its markup.
 */
using System.Windows.Controls;
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.Controls;

public partial class EstimateItemRow : UserControl
{
    public EstimateItemRow() => InitializeComponent();
}
