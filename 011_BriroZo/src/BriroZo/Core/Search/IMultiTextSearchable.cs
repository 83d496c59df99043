/*
 * Contract that returns an array of strings the implementer offers for text searching.
 */
namespace BriroZo.Core.Search;

public interface IMultiTextSearchable
{
    string[] GetSearchableText();
}
