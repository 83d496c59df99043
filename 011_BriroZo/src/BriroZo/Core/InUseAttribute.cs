/*
 * An attribute built with a name and a usage string; it exposes no members.
 */
namespace BriroZo.Core
{
    public sealed class InUseAttribute(string name, string usage) : Attribute()
    {
    }
}
