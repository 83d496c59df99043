/*
 * Selection contract with a settable IsSelected flag, a way to list selectable children, and a
 * reset method.
 */
using System.Collections.Generic;

namespace BriroZo.Core.Interfaces;

public interface ISelectable
{
    bool IsSelected { get; set; }

    IEnumerable<ISelectable> GetSelectableChildren();

    void ResetSelection();
}
