/*
 * Pairs a settable IsSelected flag with a way to list selectable children and a selection reset.
 */
using System.Collections.Generic;

namespace BriroZo.Core.Interfaces
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
        IEnumerable<ISelectable> GetSelectableChildren();
        void ResetSelection();
    }
}
