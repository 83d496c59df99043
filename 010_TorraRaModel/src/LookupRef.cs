using BriroZo.Core.Interfaces;
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>
/// A saved reference to an item of a list kept elsewhere (narrative types, the company's
/// inspectors): the item's key, and its display value, which older files hold alone and which
/// finds the item when the key does not.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class LookupRef<TKey, TDisplay, TItem>
    where TKey : struct
    where TItem : class, IIdentifiable<TKey>, LookupRef<TKey, TDisplay, TItem>.Item
{
    public interface Item
    {
        TDisplay LookupRef_DisplayValue { get; }
    }

    [JsonProperty]
    public TKey? Key { get; set; }

    [JsonProperty]
    public TDisplay? DisplayValue { get; set; }

    public TItem? Get(IEnumerable<TItem> items)
    {
        if (Key is { } key && items.FirstOrDefault(item => EqualityComparer<TKey>.Default.Equals(item.Id, key)) is { } byKey)
            return byKey;

        return DisplayValue is null ? null : items.FirstOrDefault(item => EqualityComparer<TDisplay>.Default.Equals(item.LookupRef_DisplayValue, DisplayValue));
    }

    public void Set(TItem? item)
    {
        Key = item?.Id;
        DisplayValue = item is null ? default : item.LookupRef_DisplayValue;
    }
}
