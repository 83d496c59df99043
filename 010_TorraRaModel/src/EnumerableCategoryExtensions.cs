/*
 * Deep-copies categories through a Newtonsoft.Json round trip, so only JsonProperty members carry
 * over and the returned copies belong to no collection.
 */
using Newtonsoft.Json;

namespace TorraRa.Model;

public static class EnumerableCategoryExtensions
{
    public static Category[] Clone(this IEnumerable<Category> target)
    {
        var serializedTarget = JsonConvert.SerializeObject(target);
        return JsonConvert.DeserializeObject<Category[]>(serializedTarget) ?? throw new InvalidOperationException("Failed to clone categories");
    }
}
