namespace BriroZo.Wpf;

/// <summary>
/// <see cref="IAlignable"/> is implemented by objects that expose an <see cref="Wpf.Alignment"/>.
/// </summary>
public interface IAlignable
{
    /// <summary>
    /// Read-only here; flags may combine, e.g. Top|Left equals TopLeft.
    /// </summary>
    Alignment Alignment { get; }
}
