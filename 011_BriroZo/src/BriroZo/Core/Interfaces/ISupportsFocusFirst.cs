/*
 * Contract with one parameterless FocusFirst method, whose behaviour each implementer defines.
 */
namespace BriroZo.Core.Interfaces;

public interface ISupportsFocusFirst
{
    void FocusFirst();
}
