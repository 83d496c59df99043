/*
 * Keeps one observable list of proxies for each manager type, one proxy per context file in the
 * context's default folder, and reads, writes, duplicates and deletes those files. Each file holds
 * a length-prefixed JSON header describing the proxy (written by BinaryWriter.Write(string)),
 * followed by the context's JSON body, either AES-encrypted or plain UTF-8. Proxies read only the
 * header when the folder is scanned and load the full context on first access to Context. They
 * hold the context through a weak reference and follow its name and last access through
 * PropertyChanged. Shared is created once per TManager, and its constructor creates the folder and
 * fills the list through Refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Windows.IO;
using Newtonsoft.Json;
using Serilog;

namespace TorraRa.Model;

public abstract class ContextManager<TContext, TManager>
    where TContext : Context<TContext>
    where TManager : ContextManager<TContext, TManager>, new()
{
    /// <summary>
    /// Copied from Context&lt;TContext&gt; at construction; ContextProxy keeps its own static copy
    /// for building file names.
    /// </summary>
    private readonly FileTypeDetailsAttribute FileTypeDetails;
    /// <summary>
    /// Backing list for Proxies, which exposes it read-only; ContextProxyCollection.GetOrCreate
    /// adds to it through Items.
    /// </summary>
    public readonly ObservableCollection<ContextProxy> _contextProxies;

    /// <summary>
    /// Default passphrase for every Load and Save overload that is not given one, including
    /// ContextProxy.Load and ContextProxy.Save.
    /// </summary>
    internal const string Passphrase = "REPLACE_WITH_PASSPHRASE";

    /// <summary>
    /// Built by the static initializer of each closed generic type, so each TManager gets one
    /// instance, and building it touches the disk.
    /// </summary>
    public static readonly TManager Shared = new TManager();

    protected ContextManager()
    {
        FileTypeDetails = Context<TContext>.FileTypeDetails;
        // The folder must exist before Refresh lists its files.
        Context<TContext>.DefaultFolder.Create();

        _contextProxies = new ObservableCollection<ContextProxy>();
        Proxies = new ContextProxyCollection(_contextProxies);
        // Filled here so Shared already lists the existing files when it is first used.
        Refresh();
    }

    public ContextProxyCollection Proxies { get; }

    public void Refresh()
    {
        // remove from collection if file does not existing
        foreach (ContextProxy contextProxy in _contextProxies.ToList())
        {
            // Iterating a ToList copy lets entries be removed from the live collection during the
            // loop; a proxy whose file was deleted outside this manager is dropped.
            if (!contextProxy.ContextFile.Exists)
            {
                _contextProxies.Remove(contextProxy);
            }
        }

        // add to collection if file exists
        foreach (FileInfo fileInfo in ContextFiles
                     .Where(fileInfo => !fileInfo.Name.StartsWith("."))
                     .Where(fileInfo => !_contextProxies.Any(contextProxy => contextProxy.ContextFile.FullName == fileInfo.FullName)))
        {
            // Files whose names start with a dot, and files already tracked by full path, are
            // skipped; a file whose header cannot be read is logged and left out rather than
            // stopping the scan.
            try
            {
                var contextProxy = ContextProxy.FromFile(fileInfo);
                _contextProxies.Add(contextProxy);
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"contextFile: {fileInfo.FullName}");
            }
        }
    }

    /// <summary>
    /// Re-evaluated on every access, so each call lists the folder again with the file type's
    /// search pattern.
    /// </summary>
    public FileInfo[] ContextFiles => Context<TContext>.DefaultFolder.GetFiles(Context<TContext>.FileTypeDetails.SearchPattern);

    [DebuggerHidden]
    public void ValidateProposedName(string newName, params ContextProxy[] excludedProxies)
    {
        // Rejects names that TrimToNull turns into null, such as an empty or whitespace-only name.
        if (newName.TrimToNull() is null)
        {
            throw new InvalidOperationException("The name cannot be blank");
        }

        // Compared ignoring case against every proxy except the excluded ones; with proxies "Plan"
        // and "Draft", "plan" fails unless the "Plan" proxy is passed as excluded, which lets a
        // renamed proxy keep its own name.
        if (Proxies.Except(excludedProxies).Any(proxy => proxy.Name.Equals(newName, StringComparison.OrdinalIgnoreCase)))
        {
            throw new InvalidOperationException($"The name '{newName}' is already in use");
        }
    }

    /// <summary>
    /// Finds the proxy already holding this exact instance, or registers a new one with a unique
    /// name and file, then writes it; the write happens because that proxy now holds the loaded
    /// context.
    /// </summary>
    public void Save(TContext context) => Proxies.GetOrCreate(context).Save();

    public TContext Duplicate(ContextProxy contextProxy, string newName) => Duplicate(contextProxy.Context, newName);

    public TContext Duplicate(TContext sourceContext, string newName)
    {
        // Validated first so a taken or blank name fails before anything is copied or written.
        ValidateProposedName(newName);

        // A JSON round trip gives an independent copy, so later edits do not reach the source;
        // only members that Json.NET serializes are carried over.
        var jsonStr = JsonConvert.SerializeObject(sourceContext);
        var newContext = JsonConvert.DeserializeObject<TContext>(jsonStr)!;
        newContext.Name = newName;
        // Saving adds the copy to Proxies and creates its file.
        this.Save(newContext);

        return newContext;
    }

    public void Delete(TContext context)
    {
        // Does nothing when no proxy currently holds this instance, for example a context read
        // with the static Load.
        if (Proxies.TryGet(context, out ContextProxy? contextProxy))
        {
            this.Delete(contextProxy);
        }
    }

    public void Delete(ContextProxy contextProxy)
    {
        // Only proxies in this manager's list can be deleted; the file goes first, so a failed
        // delete leaves the proxy listed.
        if (!Proxies.Contains(contextProxy)) throw new InvalidOperationException("ContextProxy not owned by this ContextManager");

        contextProxy.ContextFile.Delete();
        _contextProxies.Remove(contextProxy);
    }

    public static TContext Load(string filename, string passphrase) => Load(filename, true, passphrase);

    public static TContext Load(string filename, bool isEncrypted = true, string passphrase = Passphrase)
    {
        using (var fileStream = new FileStream(filename, FileMode.Open))
        using (var binaryReader = new BinaryReader(fileStream))
        {
            // The header is length-prefixed, so reading it moves the stream to the start of the
            // body; its content is not used here.
            binaryReader.ReadString(); // skip metadata

            // The body has no length prefix and runs to the end of the file, as Save_Worker writes
            // it.
            var encryptedBytes = binaryReader.ReadBytesToEnd();
            var decryptedString = isEncrypted
                ? BriroZo.Core.Encryption.AESSymmetric.DecryptString(encryptedBytes, passphrase)
                : System.Text.Encoding.UTF8.GetString(encryptedBytes);
            var context = JsonConvert.DeserializeObject<TContext>(decryptedString);

            // Deserializing the JSON literal null yields null rather than throwing, so it is
            // turned into an error here.
            if (context is null) throw new Exception($"Unable to read Context from '{filename}'");

            return context;
        }
    }

    public static void Save(TContext context, string filename, string passphrase) => Save(context, filename, true, passphrase);

    /// <summary>
    /// Wraps the context in a temporary proxy that is not added to any list, so saving to an
    /// arbitrary path leaves Proxies unchanged.
    /// </summary>
    public static void Save(TContext context, string filename, bool encrypt = true, string passphrase = Passphrase) => Save_Worker(new ContextProxy
    {
        Name = context.Name,
        Version = context.Version,
        Context = context,
        ContextFile = new FileInfo(filename)
    }, encrypt, passphrase);

    private static void Save_Worker(ContextProxy contextProxy, bool encrypt = true, string passphrase = Passphrase)
    {
        // Stamped before the header is serialized so the file records this save time.
        contextProxy.TouchLastAccessed();

        // The header is the proxy's own JSON; Context and ContextFile are marked JsonIgnore and
        // stay out of it.
        var headerMeta = JsonConvert.SerializeObject(contextProxy);

        var jsonStr = JsonConvert.SerializeObject(contextProxy.Context);
        var encryptedBytes = encrypt
            ? BriroZo.Core.Encryption.AESSymmetric.EncryptString(jsonStr, passphrase)
            : System.Text.Encoding.UTF8.GetBytes(jsonStr);

        // https://stackoverflow.com/questions/13271448/how-to-work-with-files-safely-resolving-concurrent-access-race-conditions
        var src = contextProxy.ContextFile.FullName;
        // Writing to a sibling file first keeps the target from being left half-written; the .bak
        // path receives the previous contents on a replace.
        var tmp = src + ".tmp"; // tmp location (same directory)
        var bak = src + ".bak"; // backup location (so you can pull file version history)

        // Write the file to tmp location
        using (var fileStream = new FileStream(tmp, FileMode.Create))
        using (var binaryWriter = new BinaryWriter(fileStream))
        {
            binaryWriter.Write(headerMeta);
            binaryWriter.Write(encryptedBytes);
            // Flush(true) pushes the data through the operating system's buffers before the file
            // is swapped in.
            fileStream.Flush(true);
        }

        // Move the files over each other
        if (File.Exists(src))
        {
            // File.Replace puts the new file in place and moves the old one to the .bak path; with
            // no earlier file there is nothing to back up, so a plain move is used.
            File.Replace(tmp, src, bak);
        }
        else
        {
            File.Move(tmp, src);
        }
    }

    /// <summary>
    /// Stands for one context file: it keeps the header values and, while something else keeps it
    /// alive, the loaded context.
    /// </summary>
    public class ContextProxy : ObservableStorage, IContextProxy
    {
        public static string ContextTypeName = typeof(TContext).Name;

        /// <summary>
        /// Only the header string is read, so scanning a folder does not decrypt or parse bodies.
        /// </summary>
        public static ContextProxy FromFile(FileInfo contextFile)
        {
            // read metadata
            string? jsonStr = null;
            using (var fileStream = new FileStream(contextFile.FullName, FileMode.Open))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                jsonStr = binaryReader.ReadString();
            }

            if (jsonStr is null) throw new Exception("Missing Context Header");

            // read Context
            ContextProxy? contextProxy = null;
            // In Globals.TomAndJerryMode, a header that fails to deserialize is treated as a file
            // of plain context JSON with no header. The whole file is read as UTF-8, and a proxy
            // is built for a file named after the context in the default folder and saved in the
            // header format, encrypted by default. If that fails too, the error is logged, the
            // proxy stays null and the check below throws.
            if (Globals.TomAndJerryMode)
            {
                try
                {
                    contextProxy = JsonConvert.DeserializeObject<ContextProxy>(jsonStr);
                }
                catch (JsonSerializationException)
                {
                    // try to read w/o encryption...
                    var jsonString = string.Empty;
                    using (var fileStream = new FileStream(contextFile.FullName, FileMode.Open))
                    using (var binaryReader = new BinaryReader(fileStream))
                    {
                        var bytes = binaryReader.ReadAllBytes();
                        jsonString = System.Text.Encoding.UTF8.GetString(bytes);
                    }

                    try
                    {
                        var context = JsonConvert.DeserializeObject<TContext>(jsonString);
                        if (context is null) throw new Exception("Unable to read Context");
                        var fileName = FileTypeDetails.AddExtensionTo(context.Name);
                        // The path comes from the context's name, not from the file that was read,
                        // so the rewritten file may sit at another path; that path is the one set
                        // on the returned proxy.
                        contextFile = Context<TContext>.DefaultFolder.GetFile(fileName);
                        contextProxy = new ContextProxy { Context = context, ContextFile = contextFile };
                        contextProxy.Save();
                    }
                    catch (Exception exc)
                    {
                        Log.Error($"Shizz!! - {exc.Message}!");
                    }
                }
            }
            else
            {
                contextProxy = JsonConvert.DeserializeObject<ContextProxy>(jsonStr);
            }

            if (contextProxy is null) throw new Exception("Unable to read Context Proxy");

            // ContextFile is JsonIgnore, so the path is set from the file rather than from the
            // header.
            contextProxy.ContextFile = contextFile;
            return contextProxy;
        }

        public ContextProxy()
        {
        }

        [JsonProperty()]
        public string Name
        {
            // A loaded context's name takes precedence, so renames show before any save; otherwise
            // the header value is used, and a proxy with neither throws.
            get => ContextIfLoaded?.Name ?? GetProperty<string>() ?? throw new PropertyNotSetException(nameof(Name));
            internal set => SetProperty(value);
        }

        [JsonProperty()]
        public DateTime? LastAccessed { get => GetProperty<DateTime?>(); private set => SetProperty(value); }

        public void TouchLastAccessed()
        {
            this.LastAccessed = DateTime.Now;
        }

        [JsonProperty()]
        public BriroZo.Core.VersionInfo Version { get; internal set; } = new BriroZo.Core.VersionInfo(1, 0, 0, 0);

        [JsonProperty()]
        public string? License { get => GetProperty<string?>(); internal set => SetProperty(value); }

        [JsonIgnore]
        public TContext Context
        {
            // When nothing is held or the weak target has been collected, reads and decrypts
            // ContextFile with the default passphrase and keeps the result through the setter.
            get => this.ContextIfLoaded ?? (this.Context = Load());
            internal set
            {
                // Assigning the same instance again returns early, so the handler is never
                // attached twice.
                if (ContextIfLoaded == value) return;

                if (ContextIfLoaded is not null)
                {
                    // Detached from the previous context so its changes stop updating this proxy.
                    ContextIfLoaded.PropertyChanged -= Context_PropertyChanged;
                }

                if (value is not null)
                {
                    this.Name = value.Name;
                    // Held weakly so the proxy does not keep a context alive; once it is
                    // collected, the next read of Context loads it again from the file.
                    this.contextWeakRef = new WeakReference<TContext>(value);
                    value.PropertyChanged += Context_PropertyChanged;
                }
                else
                {
                    this.contextWeakRef = null;
                }
            }
        }

        [JsonIgnore]
        internal TContext? ContextIfLoaded => this.contextWeakRef == null ? null : this.contextWeakRef.GetTarget();

        #region Event Handlers

        private void Context_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // we are only dealing with events raised by the context
            if (sender is not TContext context)
                return;

            // Any property change of the context counts as an access.
            this.TouchLastAccessed();

            // A rename in the context is copied into the stored Name and raises Name's change
            // notification on the proxy.
            if (e.PropertyName == nameof(Context.Name))
            {
                this.SetProperty(context.Name, propertyName: nameof(Name));
            }
        }

        #endregion

        // provides an efficient way to do type checking using the interface instead of the concrete types - since only the public API is used in that interface
        string IContextProxy.Name => Name;

        DateTime? IContextProxy.LastAccessed => this.LastAccessed;

        string IContextProxy.ContextTypeName => ContextTypeName;

        FileInfo IContextProxy.ContextFile => ContextFile;

        void IContextProxy.Save() => Save();

        [JsonIgnore]
        public FileInfo ContextFile { get => GetProperty<FileInfo>() ?? throw new PropertyNotSetException(nameof(ContextFile)); set => SetProperty(value); }

        private WeakReference<TContext>? contextWeakRef // non-public to prevent direct access (use this.Context instead)
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Uses the default passphrase; a plain-text file needs isEncrypted set to false.
        /// </summary>
        public TContext Load(bool isEncrypted = true) => ContextManager<TContext, TManager>.Load(this.ContextFile.FullName, isEncrypted);

        public void Save(bool encrypt = true)
        {
            // Writes only while a context is loaded, since the body comes from it; otherwise it
            // returns without touching the file.
            if (ContextIfLoaded is not null) ContextManager<TContext, TManager>.Save_Worker(this, encrypt);
        }

        /// <summary>
        /// Used by FromFile and GetOrCreate to turn context names into file names.
        /// </summary>
        public static BriroZo.Windows.IO.FileTypeDetailsAttribute FileTypeDetails = Context<TContext>.FileTypeDetails;
    }

    /// <summary>
    /// Read-only view over the manager's list; GetOrCreate is the one member that adds to it,
    /// through Items.
    /// </summary>
    public class ContextProxyCollection : ReadOnlyObservableCollection<ContextProxy>
    {
        public ContextProxyCollection(ObservableCollection<ContextProxy> contextProxies) : base(contextProxies)
        {
        }

        /// <summary>
        /// Matches by loaded instance, so a proxy whose context was collected or never loaded is
        /// not found; First throws when nothing matches.
        /// </summary>
        public ContextProxy this[TContext context] => this.First(proxy => proxy.ContextIfLoaded == context);

        /// <summary>
        /// Case-insensitive match that returns the first hit or null.
        /// </summary>
        public ContextProxy? TryGet(string name) => this.FirstOrDefault(contextProxy => contextProxy.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        public bool TryGet(string name, [NotNullWhen(true)] out ContextProxy? contextProxy)
        {
            contextProxy = TryGet(name);
            return contextProxy is not null;
        }

        public ContextProxy? TryGet(TContext context) => this.FirstOrDefault(proxy => proxy.ContextIfLoaded == context);
        public bool TryGet(TContext context, [NotNullWhen(true)] out ContextProxy? contextProxy)
        {
            contextProxy = TryGet(context);
            return contextProxy is not null;
        }

        internal ContextProxy GetOrCreate(TContext context)
        {
            // Reuses the proxy already holding this instance, so repeated saves go to the same
            // file.
            var contextProxy = this.FirstOrDefault(proxy => proxy.ContextIfLoaded == context);
            if (contextProxy is not null)
            {
                return contextProxy;
            }

            var existingNames = this.Select(q => q.Name);
            // Renames the context itself so it differs, ignoring case under the current culture,
            // from every existing proxy name; the file is named from the result but not written
            // here.
            context.Name = context.Name.MakeUnique(existingNames, StringComparison.CurrentCultureIgnoreCase);
            var fileName = ContextProxy.FileTypeDetails.AddExtensionTo(context.Name);
            var contextFile = Context<TContext>.DefaultFolder.GetFile(fileName);

            contextProxy = new ContextProxy
            {
                Context = context,
                ContextFile = contextFile
            };
            // Adding through Items changes the shared list and raises its change notification.
            this.Items.Add(contextProxy);

            return contextProxy;
        }

        public ImmutableHashSet<string> GetUsedNames(ContextProxy? excludingProxy = null)
        {
            var others = excludingProxy is null ? this : this.Where(proxy => proxy != excludingProxy);
            // The set ignores case, so IsNameInUse("PLAN") is true when a proxy is named "plan".
            return others.Select(proxy => proxy.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
        }

        public string PrepName(string proposedName, ContextProxy? excludingProxy = null)
        {
            var used = GetUsedNames(excludingProxy);
            // Returns a name outside the used set, while the excluded proxy's own name stays
            // available to it.
            return proposedName.MakeUnique(used, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsNameInUse(string proposedName, ContextProxy? excludingProxy = null) => GetUsedNames(excludingProxy).Contains(proposedName);

    }
}
