/*
 * Contract for objects that expose a boolean checked state that can be read and set.
 */
namespace BriroZo.Core.Interfaces;

public interface ICheckable
{
    bool IsChecked { get; set; }
}
