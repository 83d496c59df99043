namespace BriroZo.Wpf.Controls.Adorners;

using System.Windows.Documents;

/// <summary>
/// <see cref="IAdornerProvider"/> is implemented by objects that provide an <see cref="Adorner"/>.
/// </summary>
public interface IAdornerProvider
{
    /// <summary>
    /// The interface fixes no rule on null results or reused instances.
    /// </summary>
    Adorner ProvideAdorner();
}
