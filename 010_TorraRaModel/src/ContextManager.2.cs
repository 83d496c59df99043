/*
 * Manages a folder of saved contexts of one type, where each file holds a JSON header describing
 * the context followed by the context body, which is encrypted by default. The shared manager
 * creates the folder and scans it when it is built. Refresh drops entries whose file is gone and
 * reads only the header of each new file into a proxy, so contexts can be listed without loading
 * their bodies. A proxy loads its context on first access and keeps only a weak reference to it,
 * following the context's name through change events. Saving, duplicating and deleting go through
 * the proxy collection, which keeps names unique regardless of case.
 */
using BriroZo.Windows.IO;
using Newtonsoft.Json;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using BriroZo.Core;
using BriroZo.Core.Encryption;
using BriroZo.Core.Security;

namespace TorraRa.Model;


public abstract class ContextManager<TContext, TManager>
	where TContext : Context<TContext>
	where TManager : ContextManager<TContext, TManager>, new()
{
	#region STATIC
	public static readonly TManager Shared = new();

	public class ContextProxy : BriroZo.Core.ObservableStorage, IContextProxy
	{
		/// <summary>
		/// Reads only the leading length-prefixed string, which Save_Worker writes as the
		/// serialized proxy, and builds a proxy from it without reading the body. Throws when no
		/// proxy can be built; Refresh logs such files and skips them.
		/// </summary>
		public static ContextProxy FromFile(FileInfo contextFile)
		{
			string? contextProxyHeader = null;
			using (FileStream file = new FileStream(contextFile.FullName, FileMode.Open))
				using (BinaryReader binReader = new BinaryReader(file))
					contextProxyHeader = binReader.ReadString();

			if (contextProxyHeader is null)
				throw new Exception("Missing Context Header");

			// Step 2: Deserialize the header back into the ContextProxy
			ContextProxy? contextProxy = null;

			// With the global mode flag on, a header that fails to parse is treated as a file
			// holding a bare JSON context. The whole file is read as UTF-8, parsed as a context,
			// and written out again in header-plus-body form under a file named from the context
			// in the default folder.
			if (BriroZo.Core.Globals.TomAndJerryMode)
			{
				try
				{
					contextProxy = JsonConvert.DeserializeObject<ContextProxy>(contextProxyHeader);
				}
				catch (JsonSerializationException)
				{
					string contextStr = string.Empty;
					using (FileStream file = new FileStream(contextFile.FullName, FileMode.Open))
						using (BinaryReader binReader = new BinaryReader(file))
						{
							byte[] contextBytes = binReader.ReadAllBytes();
							contextStr = System.Text.Encoding.UTF8.GetString(contextBytes);
						}

					try
					{
						TContext contx = JsonConvert.DeserializeObject<TContext>(contextStr);
						string filename = FileTypeDetails.AddExtensionTo(contx.Name);
						contextFile = FileTypeDetails.DefaultFolder.GetFile(filename);
						contextProxy = new ContextProxy
						{
							Context = contx,
							ContextFile = contextFile
						};
						contextProxy.Save();
					}
					catch (Exception ex2)
					{
						// If this recovery fails, the proxy stays null and the check below throws.
						Serilog.Log.Error("Shizz!! - " + ex2.Message + "!");
					}
				}
			}
			else
			{
				contextProxy = JsonConvert.DeserializeObject<ContextProxy>(contextProxyHeader);
			}


			if (contextProxy is null)
				throw new Exception("Unable to read Context Proxy");

			// Step 3: Assign the ContextFile (since it's not serialized)
			contextProxy.ContextFile = contextFile;

			return contextProxy;

		}

		/// <summary>
		/// Static fields are per closed generic type, so each context type keeps its own type name
		/// and file details.
		/// </summary>
		public static string ContextTypeName = typeof(TContext).Name;
		public static FileTypeDetailsAttribute FileTypeDetails = Context<TContext>.FileTypeDetails;

		[JsonProperty]
		public string Name
		{
			// Prefers the live context's name, then the value read from the header, and throws
			// when neither is set.
			get => ContextIfLoaded?.Name ?? GetProperty<string?>() ?? throw new BriroZo.Core.Exceptions.PropertyNotSetException(nameof(Name));
			internal set => SetProperty(value);
		}

		[JsonProperty]
		public DateTime? LastAccessed
		{
			get => GetProperty<DateTime?>();
			private set => SetProperty<DateTime?>(value);
		}

		public void TouchLastAccessed() => LastAccessed = DateTime.Now;

		[JsonProperty]
		public string? License
		{
			get => GetProperty<string?>();
			internal set => SetProperty(value);
		}

		[JsonProperty]
		public VersionInfo Version { get; internal set; } = new VersionInfo(1, 0, 0, 0);

		[JsonIgnore]
		public TContext Context
		{
			get
			{
				// When no live instance is held, loads from ContextFile with decryption and passes
				// the result through the setter, so the weak reference and the change subscription
				// get set up.
				TContext context = ContextIfLoaded ??
					Load()  // Not yet loaded
					.Also(c => Context = c);  // load and save weak ref to loaded context
				return context;
			}
			// Moves the change subscription from the old context to the new one, and assigning
			// null clears the reference. Assigning the instance already held returns early, so the
			// handler is never subscribed twice.
			internal set
			{
				TContext? existingContext = ContextIfLoaded;
				if (existingContext == value)
					return;

				if (existingContext is not null)
					existingContext.PropertyChanged -= Context_PropertyChanged;

				if (value is TContext context) {
					Name = value.Name;
					// Only a weak reference is kept, so an unused context can be collected; the
					// next Context access then loads it from disk again.
					contextWeakRef = new WeakReference<TContext>(context);
					value.PropertyChanged += Context_PropertyChanged;
				}
				else
				{
					contextWeakRef = null;
				}
			}
		}

		[JsonIgnore]
		internal TContext? ContextIfLoaded => contextWeakRef?.GetTarget();

		/// <summary>
		/// Any property change on the live context updates LastAccessed in memory. A rename is
		/// copied into the stored Name, so the name stays available after the context is collected.
		/// </summary>
		private void Context_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (sender is not TContext context)
				return;

			TouchLastAccessed();

			switch (e.PropertyName)
			{
				case nameof(Context.Name):
					SetProperty(context.Name, nameof(Name));
					break;
			}
		}

		// IContexProxy explicit impl
		string IContextProxy.Name => Name;
		DateTime? IContextProxy.LastAccessed => LastAccessed;
		string IContextProxy.ContextTypeName => ContextTypeName;
		FileInfo IContextProxy.ContextFile => ContextFile;
		void IContextProxy.Save() => Save();

		private WeakReference<TContext>? contextWeakRef = null;

		[JsonIgnore]
		public FileInfo ContextFile
		{
			// Not serialized; FromFile sets it to the file that was actually read.
			get => GetProperty<FileInfo>() ?? throw new BriroZo.Core.Exceptions.PropertyNotSetException(nameof(ContextFile));
			set => SetProperty(value);
		}

		/// <summary>
		/// Each call reads a new instance from disk; it neither reuses nor sets Context.
		/// </summary>
		public TContext Load(bool isEncrypted = true) => Load(ContextFile.FullName, isEncrypted);

		/// <summary>
		/// Writes nothing while no live context is held, for example before first access or after
		/// it has been collected.
		/// </summary>
		public void Save(bool encrypt = true)
		{
			if (ContextIfLoaded is not null)
				Save_Worker(this, encrypt);
		}
	}

	public class ContextProxyCollection : ReadOnlyObservableCollection<ContextProxy>
	{
		public ContextProxyCollection(ObservableCollection<ContextProxy> contextProxies) : base(contextProxies) { }

		/// <summary>
		/// Throws when no proxy holds this exact context as its live instance; TryGet returns null
		/// instead.
		/// </summary>
		public ContextProxy this[TContext context] => this.First(proxy => proxy.ContextIfLoaded == context);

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

		/// <summary>
		/// For a context not yet tracked, renames it so it is unique among current proxy names,
		/// names its file in the default folder after it, and adds a new proxy. No file is written
		/// here.
		/// </summary>
		internal ContextProxy GetOrCreate(TContext context)
		{
			ContextProxy? proxy = this.FirstOrDefault(proxy => proxy.ContextIfLoaded == context);
			if (proxy is not null)
				return proxy;

			var proxyNames = this.Select(q => q.Name);
			context.Name = context.Name.MakeUnique(proxyNames, StringComparison.CurrentCultureIgnoreCase, 1);
			string filename = ContextProxy.FileTypeDetails.AddExtensionTo(context.Name);
			FileInfo file = ContextProxy.FileTypeDetails.DefaultFolder.GetFile(filename);

			proxy = new ContextProxy
			{
				Context = context,
				ContextFile = file
			};

			Items.Add(proxy);
			return proxy;
		}
		public ImmutableHashSet<string> GetUsedNames(ContextProxy? excludingProxy = null)
		{
			var proxies = excludingProxy == null ? this : this.Where(proxy => proxy != excludingProxy);
			return proxies.Select(proxy => proxy.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
		}
		/// <summary>
		/// excludingProxy lets a proxy being renamed keep its own name instead of colliding with
		/// itself.
		/// </summary>
		public string PrepName(string proposedName, ContextProxy? excludingProxy = null)
		{
			var proxyNames = GetUsedNames(excludingProxy);
			return proposedName.MakeUnique(proxyNames, StringComparison.OrdinalIgnoreCase, 1);
		}

		public bool IsNameInUse(string proposedName, ContextProxy? excludingProxy = null) =>
			GetUsedNames(excludingProxy).Contains(proposedName);
	}

	#endregion

	#region The rest

	public readonly ObservableCollection<ContextProxy> _contextProxies;

	readonly FileTypeDetailsAttribute FileTypeDetails;

	protected ContextManager()
	{
		FileTypeDetails = Context<TContext>.FileTypeDetails;
		// The folder must exist before Refresh lists its files.
		FileTypeDetails.DefaultFolder.Create();
		_contextProxies = new ObservableCollection<ContextProxy>();
		Proxies = new ContextProxyCollection(_contextProxies);
		Refresh();
	}

	public ContextProxyCollection Proxies { get; }

	public void Refresh()
	{
		// Remove any contextProxies that are "known" but no longer exist
		var proxiesWithMissingFiles = _contextProxies.ToList().Where(p => p.ContextFile.Exists == false);
		// The ToList copy lets proxies be removed from the collection while the filtered list is
		// enumerated.
		foreach(var proxyWithMissingFile in proxiesWithMissingFiles)
			_contextProxies.Remove(proxyWithMissingFile);
		
		// Dot-prefixed files are skipped, and files already tracked by full path are not read
		// again, so repeated calls add only new files.
		var q = ContextFiles.Where(fileInfo => fileInfo.Name.StartsWith(".") == false);
		var r = q.Where(fileInfo => _contextProxies.Any(contextProxy => contextProxy.ContextFile!.FullName == fileInfo.FullName) == false);
		var contextFilesToAdd = r;
		foreach (var contextFile in contextFilesToAdd)
		{
			try
			{
				// A file with an unreadable header is logged and left out, and the scan continues.
				var contextProxy = ContextProxy.FromFile(contextFile);
				_contextProxies.Add(contextProxy);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "contextFile: " + contextFile.FullName);
			}
		}


	}

	public FileInfo[] ContextFiles => Context<TContext>.FileTypeDetails.DefaultFolder.GetFiles(Context<TContext>.FileTypeDetails.SearchPattern);

	#region Key Operators
	public void ValidateProposedName(string newName, params ContextProxy[] excludedProxies)
	{
		// Blank or whitespace-only names are rejected; the duplicate check then compares newName
		// as given, ignoring case, against every proxy except the excluded ones.
		string? trimmedName = newName.TrimToNull();
		if (trimmedName is null)
			throw new InvalidOperationException("The name cannot be blank");

		if (Proxies.Except(excludedProxies).Any(proxy => proxy.Name.Equals(newName, StringComparison.OrdinalIgnoreCase)))
			throw new InvalidOperationException($"The name '{newName}' is already in use");
	}


	public void Save(TContext context)
	{
		// Registering may rename the context to keep names unique before it is written encrypted.
		var proxy = Proxies.GetOrCreate(context);
		proxy.Save(true);
	}

	public TContext Duplicate(ContextProxy contextProxy, string newName) => Duplicate(contextProxy.Context, newName);

	public TContext Duplicate(TContext sourceContext, string newName)
	{
		// The copy is made by a JSON round trip, so only serialized state carries over. Because
		// the copy is a new instance, Save registers it as a new proxy.
		ValidateProposedName(newName);

		// Serialize & deserialize to create a duplicate
		string json = JsonConvert.SerializeObject(sourceContext);
		TContext duplicatedContext = JsonConvert.DeserializeObject<TContext>(json);

		// Update the duplicated context's Name
		duplicatedContext.Name = newName;

		// Save the new context
		Save(duplicatedContext);

		// Return
		return duplicatedContext;
	}

	public void Delete(TContext context)
	{
		// Does nothing when no proxy holds this context as its live instance.
		if (Proxies.TryGet(context, out ContextProxy contextProxy))
			Delete(contextProxy);
	}

	public void Delete(ContextProxy contextProxy)
	{
		if (!Proxies.Contains(contextProxy))
			throw new InvalidOperationException("ContextProxy not owned by this ContextManager");

		// The file is deleted first, so if the delete throws, the proxy stays in the list.
		contextProxy.ContextFile.Delete();
		_contextProxies.Remove(contextProxy);
	}
	#endregion

	public static TContext Load(string filename, bool isEncrypted = true)
	{
		using FileStream file = new FileStream(filename, FileMode.Open);
		using BinaryReader binReader = new BinaryReader(file);

		// Skips the header, then treats the remaining bytes as the body, decrypting it with the
		// class passphrase or decoding it as plain UTF-8 when isEncrypted is false.
		binReader.ReadString();  // we ignore the Context Proxy Header... its only use is for determining the list.
		var db = binReader.ReadBytesToEnd();
		string decodedDB = isEncrypted ? db.DecryptString(Passphrase) : System.Text.Encoding.UTF8.GetString(db);
		return JsonConvert.DeserializeObject<TContext>(decodedDB);
	}

	public static void Save(TContext context, string filename, bool encrypt = true)
	{
		// Builds a temporary proxy that is not added to any manager, only to produce the header;
		// the given path is used as is.
		ContextProxy proxy = new ContextProxy
		{
			Name = context.Name,
			Version = context.Version,
			Context = context,
			ContextFile = new FileInfo(filename)
		};

		Save_Worker(proxy, encrypt);
	}

	static void Save_Worker(ContextProxy contextProxy, bool encrypt = true)
	{
		// The save time is stamped before serializing so the header records it. The header is
		// written as a length-prefixed string that ReadString reads back, and the body as raw
		// bytes that run to the end of the file. FileMode.Create truncates any longer older file.
		contextProxy.TouchLastAccessed();
		// Save the ContextProxy
		var jsonContextProxy = JsonConvert.SerializeObject(contextProxy);
		var jsonContext = JsonConvert.SerializeObject(contextProxy.Context);
		var encryptedContext = encrypt ? jsonContext.EncryptString(Passphrase) : System.Text.Encoding.UTF8.GetBytes(jsonContext);
		using (FileStream file = new FileStream(contextProxy.ContextFile.FullName, FileMode.Create))
			using (BinaryWriter writer = new BinaryWriter(file))
			{
				writer.Write(jsonContextProxy);
				writer.Write(encryptedContext);
			}
	}
	#endregion

	const string Passphrase = "<passphrase>";
}
