/*
 * Loads a settings object from a JSON file in its base constructor and saves it back as indented
 * JSON, falling back to InitializeNew when the file is absent or cannot be read or parsed. The
 * generic subclass resolves file names in the user local data folder and exposes one shared
 * instance.
 */
namespace BriroZo.Core.Settings;

/// <summary>JSON Serializable application settings.</summary>
public abstract class JsonPersistedFile : PersistableFile
{
    [JsonIgnore]
    public bool IsValid = true;

    private protected JsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false)
    {
        FileInfo = fileInfo;

        // The base constructor has already registered this object for SaveAll, so IsValid is
        // cleared to keep Save from writing for it.
        if (!fileInfo.Exists & exceptionIfMissing)
        {
            IsValid = false;
            throw new Exception("You are missing the following required file:\n\n" + fileInfo.FullName);
        }

        if (fileInfo.Exists)
        {
            try
            {
                var json = FileInfo.ReadContentsAsString();
                if (json != null)
                    JsonConvert.PopulateObject(json, this);
            }
            catch
            {
                // Read or parse errors propagate only in strict mode; otherwise defaults come from
                // InitializeNew.
                if (exceptionIfMissing)
                    throw;

                InitializeNew();
            }
        }
        else
        {
            InitializeNew();
        }
    }

    protected virtual void InitializeNew()
    {
    }

    public override void Save()
    {
        if (!IsValid)
            return;

        var json = JsonConvert.SerializeObject(this, Formatting.Indented);
        FileInfo.Write(json);
    }

    [JsonIgnore]
    public FileInfo FileInfo { get; }
}

/// <summary>Base class for defining various application settings groups.</summary>
public abstract class JsonPersistedFile<T> : JsonPersistedFile where T : JsonPersistedFile, new()
{
    protected JsonPersistedFile(string fileName, bool exceptionIfMissing = false)
        : this(ApplicationInfo.UserLocalDataFolder.GetFile(fileName), exceptionIfMissing)
    {
    }

    protected JsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false)
        : base(fileInfo, exceptionIfMissing)
    {
    }

    public static readonly T Shared = new T();
}
