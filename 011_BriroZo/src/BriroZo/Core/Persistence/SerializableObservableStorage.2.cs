using BriroZo.Core.Exceptions;

namespace BriroZo.Core.Persistence;

/// <summary>
/// Provide a mechanism to keep a shared instance of observable state which can be serialized to a persistable string.
/// This is generally a 'you provide the destination even and file and we'll save the state in some sort of semi-real-time way' situation.
/// </summary>
public class SerializableObservableStorage<T> : ObservableStorage
    where T : SerializableObservableStorage<T>, new()
{
    private static T? _current;

    public static T Current
    {
        [DebuggerHidden]
        get => _current ?? throw new PropertyNotInitializedException(nameof(Current));
    }

    /// <summary>
    /// Call once per T; a second call throws even if the first fell back to new T().
    /// </summary>
    public static void Init(string? persistenceString = null)
    {
        if (_current != null)
            throw new AlreadyInitializedException(_current);

        if (!string.IsNullOrWhiteSpace(persistenceString))
        {
            try
            {
                // Can yield null, e.g. for the JSON text "null"; the fallback below covers that.
                _current = JsonConvert.DeserializeObject<T>(persistenceString);
            }
            catch (JsonReaderException)
            {
                //Oh well.
            }
        }

        // Blank or unreadable input ends here with a new T; other JSON exceptions are not caught
        // above.
        _current ??= new T();
    }

    [JsonIgnore]
    public string PersistenceString => JsonConvert.SerializeObject(this, Formatting.Indented);
}
