/*
 * Loads an observable, validating object's properties from a JSON file and writes them back, with
 * virtual hooks before and after each step; the constructor loads and then validates at once.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace BriroZo.Core.Persistence;

public abstract class FileBasedObservableValidator<T> : ObservableValidator
    where T : FileBasedObservableValidator<T>
{
    public FileBasedObservableValidator(FileInfo persistenceFile)
    {
        PersistenceFile = persistenceFile;
        // Reload runs inside the base constructor, so overridden hooks execute before any derived
        // constructor body.
        Reload();
        ValidateAllProperties();
    }

    [JsonIgnore]
    public FileInfo PersistenceFile { get; }

    protected virtual void OnBeforeReload()
    {
    }

    protected virtual void OnAfterReload()
    {
    }

    protected virtual void OnBeforeSave()
    {
    }

    protected virtual void OnAfterSave()
    {
    }

    public void Reload()
    {
        OnBeforeReload();
        var json = PersistenceFile.ReadContentsAsString();
        if (json != null)
            JsonConvert.PopulateObject(json, this);

        OnAfterReload();
    }

    public void Save()
    {
        OnBeforeSave();
        var json = JsonConvert.SerializeObject(this, Formatting.Indented);
        PersistenceFile.Write(json);

        OnAfterSave();
    }
}
