using System.Windows.Controls;
using BriroZo.Wpf.Persistence;

namespace TorraRa.Wpf;

public static class DefinitionStorageExtensions
{
    /// <summary>
    /// Keeps a grid's row and column sizes under key, through the grid's layout text.
    /// </summary>
    public static DefinitionStorage Initialize(this DefinitionStorage storage, string key, Grid grid) =>
        storage.Initialize(key, grid, grid.GetLayout, grid.SetLayout);
}
