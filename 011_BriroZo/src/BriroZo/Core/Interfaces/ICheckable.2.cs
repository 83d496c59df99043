/*
 * Interface for objects with a settable checked state.
 */
namespace BriroZo.Core.Interfaces;

public interface ICheckable
{
    bool IsChecked { get; set; }
}
