/*
 * Fills the instance's own members from a JSON file when constructed and writes them back indented
 * on Save. A missing file, or one that fails to read or parse, leads to InitializeNew, unless
 * exceptionIfMissing is set, in which case the constructor throws.
 */
using System.IO;

using Newtonsoft.Json;

namespace BriroZo.Core.Settings;

public abstract class JsonPersistedFile : PersistableFile
{
	private protected JsonPersistedFile(FileInfo fileInfo, bool exceptionIfMissing = false)
	{
		FileInfo = fileInfo;

		if (!fileInfo.Exists &
		    exceptionIfMissing)
		{
			IsValid = false;
			throw new Exception("You are missing the following required file:\n\n" +
			                    fileInfo
				                    .FullName);
		}

		if (fileInfo.Exists)
			try
			{
				var contents = FileInfo.ReadContentsAsString();
				if (contents != null)
					JsonConvert.PopulateObject(contents, this);
			}
			catch
			{
				if (exceptionIfMissing)
					throw;

				InitializeNew();
			}
		else
			InitializeNew();
	}

	protected virtual void InitializeNew() { }

	public override void Save()
	{
		// A cleared IsValid turns Save into a no-op.
		if (!IsValid) return;

		var json = JsonConvert.SerializeObject(this, Formatting.Indented);
		FileInfo.Write(json);
	}

	[JsonIgnore] public bool IsValid = true;
	[JsonIgnore] public FileInfo FileInfo { get; }
}
