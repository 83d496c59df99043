/*
 * Deep-copies a sequence of narratives by serializing it to JSON and reading it back as a new
 * array, throwing when that yields null.
 */
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>Provides extensions on IEnumerable of NarrativeItem</summary>
public static class EnumerableNarrativeExtensions
{
    public static Narrative[] Clone(this IEnumerable<Narrative> target)
    {
        return JsonConvert.DeserializeObject<Narrative[]>(JsonConvert.SerializeObject(target))
            ?? throw new InvalidOperationException("Failed to clone narratives");
    }
}
